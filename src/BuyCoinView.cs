/*
 * Shows three coin packs, filling each row's IAP button and coin label from entries 0, 1 and 2 of
 * the shared coin list in InitOnce. While the component is enabled it listens for IAP events. A
 * successful coin purchase that matches one of the three packs adds that pack's coins to the
 * profile, plays a sound and starts a coroutine that flies pooled coin particles from the pack
 * icon to the main menu's end position. The main menu's coin display is refreshed for every
 * coin-type event, and exiting the context destroys this view.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class BuyCoinView : BaseView
{
    private IapProduct[] iapProdustArray;

    /// <summary>
    /// Shared reference to GameData's coin list; rows buyCoin_1..3 read indexes 0..2, so the list
    /// needs at least three entries.
    /// </summary>
    private List<CoinData> coinData;

    private ButtonIap ButtonIap1;
    private ButtonIap ButtonIap2;
    private ButtonIap ButtonIpa3;

    private Text GoldCount1;
    private Text GoldCount2;
    private Text GoldCount3;

    private Button Close;

    /// <summary>
    /// Set by Success just before ParticleCoin starts and read on every spawn, so a second purchase
    /// during an animation moves the origin of that animation's remaining coins.
    /// </summary>
    private Vector3 ParticleStartPositon;

    private void OnEnable()
    {
        // Subscribed only while enabled, so Success is not called for purchases that finish while
        // this view is inactive.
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
        // The view object is destroyed when its context exits rather than kept hidden.
        Destroy(this.gameObject);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }

    public override void InitOnce()
    {
        base.InitOnce();
        // Reparents under the main menu's Coin child, so HomeSceneMainMenuView.Instance must
        // already exist.
        transform.parent = HomeSceneMainMenuView.Instance.gameObject.transform.Find("Coin");
        coinData = GameData.Instance.coinDataList;
        ButtonIap1 = transform.Find("bg/buyCoin_1/btn_buy").GetComponent<ButtonIap>();
        ButtonIap2 = transform.Find("bg/buyCoin_2/btn_buy").GetComponent<ButtonIap>();
        ButtonIpa3 = transform.Find("bg/buyCoin_3/btn_buy").GetComponent<ButtonIap>();
        // Each coinData entry's iapProductId must be a key in iapProductDictionary, otherwise the
        // lookup throws KeyNotFoundException.
        ButtonIap1.Init
        (
            GameData.Instance.iapProductDictionary[coinData[0].iapProductId],
            IapProductType.Coin
        );
        ButtonIap2.Init
        (
            GameData.Instance.iapProductDictionary[coinData[1].iapProductId],
            IapProductType.Coin
        );
        ButtonIpa3.Init
        (
            GameData.Instance.iapProductDictionary[coinData[2].iapProductId],
            IapProductType.Coin
        );

        GoldCount1 = transform.Find("bg/buyCoin_1/lab_coin").GetComponent<Text>();
        GoldCount2 = transform.Find("bg/buyCoin_2/lab_coin").GetComponent<Text>();
        GoldCount3 = transform.Find("bg/buyCoin_3/lab_coin").GetComponent<Text>();
        GoldCount1.text = coinData[0].coinNum.ToString();
        GoldCount2.text = coinData[1].coinNum.ToString();
        GoldCount3.text = coinData[2].coinNum.ToString();
        
        // The back button lives under the third pack's row, not directly under bg.
        Close = transform.Find("bg/buyCoin_3/btn_back").GetComponent<Button>();
        Close.onClick.AddListener(() =>
        {
            // The scroll helper may not exist, so it is only re-enabled when an instance is
            // present.
            if (WeaponScrollRectHelper.Instance != null)
            {
                WeaponScrollRectHelper.Instance.enabled = true;
            }
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            Singleton<ContextManager>.Instance.Pop();
        });
    }

    private void Success(object sender, System.EventArgs args)
    {
        // Every IapEvent reaches this handler, and the args are cast directly, so args of any
        // other type would throw InvalidCastException.
        IapEventArgs iapEvent = (IapEventArgs)args;
        if (iapEvent.IapProduct.iapProductType != IapProductType.Coin)
        {
            return;
        }
        if (iapEvent.Success)
        {
            var iapProductDictionary = GameData.Instance.iapProductDictionary;
            // Packs are checked by id in order and only the first match is credited; for example a
            // match on coinData[1] adds coinData[1].coinNum and animates from buyCoin_2. A coin
            // product matching none of the three credits nothing.
            if (iapEvent.IapProduct.id == iapProductDictionary[coinData[0].iapProductId].id)
            {
                GameData.Instance.profileData.Coin += coinData[0].coinNum;
                ParticleStartPositon = transform.Find("bg/buyCoin_1/tex_coin").gameObject.transform.position;
                AudioManager.Instance.PlayTone(ToneType.BuyGold);
                StartCoroutine(ParticleCoin());
            }
            else if (iapEvent.IapProduct.id == iapProductDictionary[coinData[1].iapProductId].id)
            {
                GameData.Instance.profileData.Coin += coinData[1].coinNum;
                ParticleStartPositon = transform.Find("bg/buyCoin_2/tex_coin").gameObject.transform.position;
                AudioManager.Instance.PlayTone(ToneType.BuyGold);
                StartCoroutine(ParticleCoin());
            }
            else if (iapEvent.IapProduct.id == iapProductDictionary[coinData[2].iapProductId].id)
            {
                GameData.Instance.profileData.Coin += coinData[2].coinNum;
                ParticleStartPositon = transform.Find("bg/buyCoin_3/tex_coin").gameObject.transform.position;
                AudioManager.Instance.PlayTone(ToneType.BuyGold);
                StartCoroutine(ParticleCoin());
            }
        }
        // Runs for every coin-type event, failed purchases included, so the displayed coin count
        // is refreshed whatever the outcome.
        HomeSceneMainMenuView.Instance.RefreshCoin();
    }

    /// <summary>
    /// 购买物品时的动画
    /// </summary>
    private IEnumerator ParticleCoin()
    {
        // Spawns 20 coins, one every 0.06 s, so spawning lasts about 1.2 s and, with each flight
        // taking 1 s, the effect ends after about 2.2 s.
        for (int i = 0; i < 20; i++)
        {
            yield return new WaitForSeconds(0.06f);
            GameObject obj =  ResourceManager.Instance.GetObjectFromPool("View/FightScene/ParticleCoin", true, (int)PoolInfo.FightEffect);
            obj.transform.SetParent(this.transform.Find("particle"));
            // Scatters each coin around the start point: x within ±3, y from 1.5 below to 3.5
            // above, z fixed at 0; a start of (2, 1) gives x in [-1, 5] and y in [-0.5, 4.5].
            obj.transform.position =  new Vector3(Random.Range(ParticleStartPositon.x - 3f, ParticleStartPositon.x + 3f),
                Random.Range(ParticleStartPositon.y - 1.5f, ParticleStartPositon.y + 3.5f), 0f);
            // Two-point CatmullRom path to the end position read at spawn time, over 1 s with
            // InCubic easing, so coins start slowly and speed up.
            var tweener = obj.transform.DOPath(new Vector3[2]
                {
                    obj.transform.position,HomeSceneMainMenuView.Instance.ParticleEndPosition
                }, 1f, PathType.CatmullRom, PathMode.Full3D, 10, Color.red).SetEase(Ease.InCubic);
            // Each coin goes back to the pool when its tween completes rather than being
            // destroyed.
            tweener.OnComplete(() => { DestroyObj(obj); });
        }
    }

    private void DestroyObj(GameObject obj)
    {
        ResourceManager.Instance.ReturnObjectToPool(obj);
    }
}
