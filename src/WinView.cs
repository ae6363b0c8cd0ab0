/*
 * Defines the win screen's context and view. InitOnce finds the child widgets, localizes the title
 * and shows the day in boss mode. It reads the current coin total and this fight's reward, decides
 * what the ad button does, and wires the back, weapon and next buttons to scene loads. It then
 * runs CoinCache, which credits the reward and counts the reward label up, while RefreshCoin
 * counts the total up and ParticleCoin flies pooled coin effects to the gold icon. Watching the ad
 * runs CoinCache again with rewardGold doubled. AlertNextWeapon marks the weapon button when the
 * weapon after the last owned one is affordable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using DG.Tweening;
public class WinContext : BaseContext
{
    public WinContext() : base(Singleton<UIManager>.Instance.GetUIType("WinView"))
    {
    }
}


public class WinView : BaseView
{
    private Button btn_back;
    private Button btn_weapon_choose;
    private Button btn_next;
    private Button btn_special;
    private Text copyGold;
    private Text DayText;
    private ParticleSystem particle;
    private GameObject gold;
    //真实金币
    private int preGold;
    //奖励金币
    private int rewardGold;
    //当前奖励金币
    private int coinCache;
    private Text name;
    /// <summary>
    /// The world point that coin effects spawn around. It is read from the coin icon after
    /// CoinCache's 0.8 s delay.
    /// </summary>
    private Vector3 ParticleStartPositon;

    /// <summary>
    /// The world position of the gold icon that every coin effect flies to.
    /// </summary>
    private Vector3 ParticleEndPosition;

    /// <summary>
    /// A marker on the weapon button that AlertNextWeapon switches on when enableWeaponIndex is not
    /// -1.
    /// </summary>
    private GameObject tipPoint;

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        AudioManager.Instance.PlayTone(ToneType.Win);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // Kills every running tween without completing it, including any counter, scale or
        // coin-path tween this view started.
        DOTween.KillAll(false);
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
        tipPoint = transform.Find("bg/btn_weapon_choose/tipPoint").gameObject;
        
        
        btn_back = transform.Find("bg/btn_back").GetComponent<Button>();

        btn_weapon_choose = transform.Find("bg/btn_weapon_choose").GetComponent<Button>();

        btn_next = transform.Find("bg/btn_next").GetComponent<Button>();

        btn_special = transform.Find("bg/btn_special").GetComponent<Button>();

        name = transform.Find("bg/lab_win").GetComponent<Text>();

        name.text = LTLocalization.GetText("82");

        DayText = transform.Find("bg/Day").GetComponent<Text>();

        if (GameData.Instance.gameMode == GameMode.BossMode)
        {
            DayText.text = "DAY" + GameData.Instance.dataUnion.currEnterProcess;

        }

        copyGold = transform.Find("bg/coin/lab_coin_num").GetComponent<Text>();

        gold = transform.Find("gold").gameObject;

        particle = transform.Find("gold/icon/Gold_coin_collection").GetComponent<ParticleSystem>();

        ParticleEndPosition = transform.Find("gold/icon").gameObject.transform.position;

        preGold = GameData.Instance.profileData.Coin;//加成前金币
        
        rewardGold = GameData.Instance.dataUnion.currCoinReward;//加成金币

        // This first check uses the total before the reward is credited; CoinCache checks again
        // after crediting.
        AlertNextWeapon();

        gold.transform.Find("goldText").GetComponent<Text>().text = string.Empty + preGold;                    //总共金币数

        // Only Double gives the special button a click handler and a label; None hides the button.
        switch (GameData.Instance.dataUnion.adsResult)
        {
            case AdsResult.None:

                btn_special.gameObject.SetActive(false);

                break;
            case AdsResult.Double:

                btn_special.onClick.AddListener(WatchAds);

                btn_special.transform.Find("Text").GetComponent<Text>().text = LTLocalization.GetText("93");

                break;
            case AdsResult.Revive:
                break;
        }


        btn_back.onClick.AddListener(() => {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);

            // Hiding the particle parent also hides any pooled coin effects still flying, since
            // ParticleCoin parents them there.
            transform.Find("particle").gameObject.SetActive(false);
            DOTween.KillAll(false);

            SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
            HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.HomeView;
           
        });
        btn_weapon_choose.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);

            transform.Find("particle").gameObject.SetActive(false);
            DOTween.KillAll(false);

            SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
            HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.ChooseWeaponView;

        });
        btn_next.onClick.AddListener(
            ()=> {

                AudioManager.Instance.PlayTone(ToneType.ButtonClick);

                if (GameData.Instance.gameMode == GameMode.PracticeMode)
                {
                    transform.Find("particle").gameObject.SetActive(false);
                    DOTween.KillAll(false);
                    
                    SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
                    HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.HomeView;
                }
                else
                {
                    // Advances to the next boss day before loading the fight scene. FightView
                    // reads currEnterProcess and adds 200 to get its copy data key, so day 3 uses
                    // key 203.
                    GameData.Instance.dataUnion.currEnterProcess++;

                    // Past bossProcessNum, the click returns without loading a scene, but the
                    // increment is kept.
                    if (GameData.Instance.dataUnion.currEnterProcess > GameData.Instance.dataUnion.bossProcessNum)
                    {
                        return;
                    }
                    transform.Find("particle").gameObject.SetActive(false);
                    DOTween.KillAll(false);

                    SMSceneManager.Instance.LoadScreen(SceneType.FIGHTSCENE);
                    
                }
            });

        // The reward counter starts at zero, so the first CoinCache counts up from 0 to the
        // reward.
        coinCache = 0;

        StartCoroutine(CoinCache());
    }

    void WatchAds()
    {
        AudioManager.Instance.PlayTone(ToneType.ButtonClick);
        
        PluginManager.Instance.ShowRewardAds(AdsFinshed);

    }

    void AdsFinshed()
    {
        btn_special.gameObject.SetActive(false);

        StartCoroutine(CoinCache());
    }

    IEnumerator CoinCache()
    {
        // This assigns the total rather than adding to it, so the result depends on preGold, which
        // RefreshCoin changes between runs.
        GameData.Instance.profileData.Coin = preGold + GameData.Instance.dataUnion.currCoinReward;
        // Checked again now that the reward is part of the profile total.
        AlertNextWeapon();

        yield return new WaitForSeconds(0.8f);

        ParticleStartPositon = transform.Find("bg/coin/tex_coin").gameObject.transform.position;

        // Tweens coinCache from its current value to rewardGold over one second. OnUpdate copies
        // each step into the reward label, so a reward of 50 counts from 0 to 50 on the first run.
        var t = DOTween.To(
            () => { return coinCache; },
            x =>
            {
                coinCache = x;
            },
            rewardGold,
            1
            );

        t.OnUpdate(() =>
        {                                    
            copyGold.text = coinCache + string.Empty;
        });
        // With a zero reward the counter tween still runs, but the total count-up and the coin
        // flight are skipped.
        if (rewardGold != 0)
        {
            StartCoroutine(RefreshCoin());

            StartCoroutine(ParticleCoin());
            
        }

    }

    IEnumerator RefreshCoin()
    {
        yield return new WaitForSeconds(1);

        // After a one-second delay, the collection particle plays while preGold is tweened up to
        // the credited profile total and the total label grows to 1.2 scale.
        particle.Play();

        var t = DOTween.To(
        () => { return preGold; },
        x =>
        {
            preGold = x;
        },
        GameData.Instance.profileData.Coin,
        1);

        t.OnUpdate(() =>
        {
            gold.transform.Find("goldText").GetComponent<Text>().text = preGold + string.Empty;
        });

        gold.transform.Find("goldText").DOScale(new Vector3(1.2f, 1.2f, 1.2f), 1);

        yield return new WaitForSeconds(0.8f);

        // After 0.8 s the label shrinks back to normal scale over 0.2 s and the particle stops.
        gold.transform.Find("goldText").DOScale(new Vector3(1, 1, 1), 0.2f);

        particle.Stop();
        // Sets the counter to the single reward and doubles the target for a later ad-triggered
        // CoinCache, which then counts from the reward to twice it, for example from 50 to 100.
        coinCache = rewardGold;

        rewardGold *= 2;
        preGold += GameData.Instance.dataUnion.currCoinReward;
    }

    IEnumerator ParticleCoin()
    {
        // Spawns ten pooled coin effects 0.03 s apart. Each appears at a random point within ±3 on
        // x and ±1.5 on y of the start position, flies to the gold icon in one second on a
        // Catmull-Rom path with cubic ease-in, and goes back to the pool when the path completes.
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(0.03f);

            GameObject obj = ZendaRa.ResourceManager.Instance.GetObjectFromPool("View/FightScene/ParticleCoin", true, (int)PoolInfo.FightEffect, null, false);
            obj.transform.localScale = Vector3.one * 1.5f;
            obj.transform.SetParent(this.transform.Find("particle"));
            obj.transform.position = new Vector3(UnityEngine.Random.Range(ParticleStartPositon.x - 3, ParticleStartPositon.x + 3), UnityEngine.Random.Range(ParticleStartPositon.y - 1.5f, ParticleStartPositon.y + 1.5f), 0);
            var tweener =obj.transform.DOPath(new Vector3[] { obj.transform.position ,ParticleEndPosition},1, PathType.CatmullRom, PathMode.TopDown2D, 10, Color.red).SetEase(Ease.InCubic);
            tweener.OnComplete(() =>
            {
                DestroyObj(obj);
            });

        }

    }
     void DestroyObj(GameObject obj)
    {
        ResourceManager.Instance.ReturnObjectToPool(obj);
    }
    /// <summary>
    /// Finds the highest index of an owned weapon in weaponDataList. If another weapon follows it
    /// and the profile coins reach that weapon's upgradeCoinCost, its index goes into
    /// enableWeaponIndex; otherwise -1 does. For example, with weapons 0 and 1 owned, weapon 2
    /// costing 300 and 350 coins, the result is 2. If nothing is owned, index stays -1, so weapon 0
    /// is the one checked.
    /// </summary>
    void AlertNextWeapon()
    {
        int index = -1;
        for (int i = 0; i < GameData.Instance.weaponDataList.Count; i++)
        {                                                                   
            if (GameData.Instance.weaponDataList[i].Own)
            {
                if (i == GameData.Instance.weaponDataList.Count)
                {
                    return;
                }

                index = i;
            }
        }
       
        // When the last owned weapon is the final one in the list, there is no next weapon to
        // offer.
        if (index >= GameData.Instance.weaponDataList.Count-1)
        {   
            GameData.Instance.dataUnion.enableWeaponIndex = -1;
        }
        else if (GameData.Instance.profileData.Coin >= GameData.Instance.weaponDataList[index + 1].upgradeCoinCost)        //是否可购买
        {
            GameData.Instance.dataUnion.enableWeaponIndex = index + 1;
        }
        else
        {
            GameData.Instance.dataUnion.enableWeaponIndex = -1;
        }
        
        // tipPoint is only switched on here, never switched off.
        if(GameData.Instance.dataUnion.enableWeaponIndex != -1)
        {
            tipPoint.SetActive(true);
        }
    }
}
