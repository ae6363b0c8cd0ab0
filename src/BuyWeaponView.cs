/*
 * Offers ways to unlock the weapon currently selected in WeaponScrollRectHelper, showing its
 * attack range, bullet count and picture. InitOnce builds up to three purchase buttons (coin, IAP,
 * video ad) from the weapon's cost fields and lays them out by how many apply, and OnResume runs
 * InitOnce again. Coin and ad buttons receive UnLockWeapon as their completion callback, while an
 * IAP purchase arrives as an IapEvent and is matched against the weapon's product id before
 * calling it. UnLockWeapon marks the weapon owned, makes it the current weapon, refreshes the
 * weapon list and pops this context; exit and pause both destroy the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class BuyWeaponView : BaseView
{
    private Button close;
    private ButtonIap buttonIap;
    private ButtonCoin buttonCoin;
    private ButtonAds buttonAds;
    private Text textAds;

    private Image weaponImage;
    private Text attackValueText;
    private Text weaponNumText;

    private List<WeaponData> weaponDateList;
    private WeaponData weaponInfo;

    private List<Transform> buttonTransformList;

    /// <summary>
    /// X positions for the left and right button when exactly two buttons show.
    /// </summary>
    private float pos1 = -144f;
    private float pos2 = 144f;

    private int index;

    private IapProduct currentIapProduct;
    /// <summary>
    /// X position for a single button; nothing here assigns it, so it stays at 0.
    /// </summary>
    private float pos0;

    private void OnEnable()
    {
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.IapEvent, Success);
    }

    private void OnDisable()
    {
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.IapEvent, Success);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        Destroy(this.gameObject);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        Destroy(this.gameObject);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        // Weapon scrolling is disabled while this panel is up; the close button and UnLockWeapon
        // re-enable it.
        WeaponScrollRectHelper.Instance.enabled = false;
        InitOnce();
    }

    public override void InitOnce()
    {
        base.InitOnce();
        transform.parent = HomeSceneMainMenuView.Instance.gameObject.transform.Find("unlockWeapon");
        // The scroll helper's CurrentIndex indexes weaponDataList directly, so it must be within
        // the list's range.
        index = WeaponScrollRectHelper.Instance.CurrentIndex;

        weaponDateList = GameData.Instance.weaponDataList;
        weaponInfo = weaponDateList[index];

        buttonIap = transform.Find("bg/button_iap").GetComponent<ButtonIap>();
        buttonCoin = transform.Find("bg/button_coin").GetComponent<ButtonCoin>();
        buttonAds = transform.Find("bg/button_ads").GetComponent<ButtonAds>();
        textAds = transform.Find("bg/button_ads/Text").GetComponent<Text>();


        weaponImage = transform.Find("bg/Image").GetComponent<Image>();
        attackValueText = transform.Find("bg/Image/attack/value").GetComponent<Text>();
        // Attack is shown as a range, e.g. values 10 and 15 display as "10-15".
        attackValueText.text = weaponInfo.attackValue + "-" + weaponInfo.attackValue2;

        weaponNumText = transform.Find("bg/Image/weaponNum/value").GetComponent<Text>();
        weaponNumText.text = string.Empty + weaponInfo.maxBulletNum;
        weaponImage.sprite = Resources.Load<Sprite>("Texture/Weapons/" + weaponInfo.weaponPic);
        weaponImage.SetNativeSize();

        // Buttons are collected in the order coin, IAP, ad, and SetButtonPosition lays them out
        // from this order.
        buttonTransformList = new List<Transform>();
        if (weaponInfo.upgradeCoinCost > 0)
        {
            buttonCoin.coinText.text = weaponInfo.upgradeCoinCost + string.Empty;
            buttonTransformList.Add(buttonCoin.transform);
            buttonCoin.Init(weaponInfo, GameCashType.Coin, UnLockWeapon);
        }
        // "-1" means the weapon has no IAP option. Otherwise the shared dictionary entry is
        // retagged as a Weapon product carrying this weapon's id, which changes the entry for
        // every later reader.
        if (weaponInfo.upgradeMoneyCostId != "-1")
        {
            GameData.Instance.iapProductDictionary[weaponInfo.upgradeMoneyCostId].iapProductType = IapProductType.Weapon;
            GameData.Instance.iapProductDictionary[weaponInfo.upgradeMoneyCostId].productId = weaponInfo.weaponId;
            buttonIap.Init(GameData.Instance.iapProductDictionary[weaponInfo.upgradeMoneyCostId], IapProductType.Weapon);
            currentIapProduct = GameData.Instance.iapProductDictionary[weaponInfo.upgradeMoneyCostId];
            buttonTransformList.Add(buttonIap.transform);
        }
        if (weaponInfo.upgradeVideoCost > 0)
        {
            buttonTransformList.Add(buttonAds.transform);
            buttonAds.Init(weaponInfo, GameCashType.VideoCoin, UnLockWeapon);
        }

        SetButtonPosition();

        close = transform.Find("bg/button_close").GetComponent<Button>();
        close.onClick.AddListener(() =>
        {
            WeaponScrollRectHelper.Instance.enabled = true;
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            Singleton<ContextManager>.Instance.Pop();
        });
    }

    /// <summary>
    /// Only counts 1 and 2 are laid out: one button goes to pos0, two go to pos1 and pos2. With
    /// zero or three buttons nothing is activated or moved here; for example coin and IAP costs
    /// without a video cost give [coin, IAP] at x = -144 and x = 144.
    /// </summary>
    private void SetButtonPosition()
    {
        if (buttonTransformList.Count == 1)
        {
            buttonTransformList[0].gameObject.SetActive(true);
            buttonTransformList[0].localPosition = new Vector3(pos0, buttonTransformList[0].localPosition.y, buttonTransformList[0].localPosition.z);
        }
        if (buttonTransformList.Count == 2)
        {
            buttonTransformList[0].gameObject.SetActive(true);
            buttonTransformList[1].gameObject.SetActive(true);
            buttonTransformList[0].localPosition = new Vector3(pos1, buttonTransformList[0].localPosition.y, buttonTransformList[0].localPosition.z);
            buttonTransformList[1].localPosition = new Vector3(pos2, buttonTransformList[1].localPosition.y, buttonTransformList[1].localPosition.z);
        }
    }
    /// <summary>
    /// Shared completion path for the coin, ad and IAP routes: marks the weapon owned, sets it as
    /// the profile's current weapon, re-enables and refreshes the weapon list, then pops this
    /// context.
    /// </summary>
    public void UnLockWeapon()
    {
        weaponInfo.Own = true;
        GameData.Instance.profileData.CurrWeaponId = weaponInfo.weaponId;
        WeaponScrollRectHelper.Instance.enabled = true;
        WeaponScrollRectHelper.Instance.weaponItemManager.Init(true);
        WeaponScrollRectHelper.Instance.weaponItemManager.Choose();
        WeaponScrollRectHelper.Instance.UnChoose();
        Singleton<ContextManager>.Instance.Pop();
    }

    private void Success(object sender, System.EventArgs args)
    {
        IapEventArgs iapEvent = (IapEventArgs)args;
        if (iapEvent.IapProduct.iapProductType != IapProductType.Weapon)
        {
            return;
        }
        if (iapEvent.Success)
        {
            var iapProductDictionary = GameData.Instance.iapProductDictionary;
            // Unlocks only when the purchased id equals the id of this weapon's product entry;
            // failures and other weapons' products are ignored.
            if (iapEvent.IapProduct.id == iapProductDictionary[weaponInfo.upgradeMoneyCostId].id)
            {
                UnLockWeapon();
            }
        }
    }
}
