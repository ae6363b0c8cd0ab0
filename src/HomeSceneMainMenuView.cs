/*
 * Drives the home-scene main menu. It finds its buttons, labels and lock icons by child path once,
 * fills them from GameData profile and config tables, and wires each button to a scene load, a
 * pushed context or an overlay panel. OnPause stores the coin total, and RefreshCoin later counts
 * the label up from that stored value to the current one. The weapon overlay and the mode-unlock
 * overlay are plain child objects that are switched on and off, and ReturnHomeScene closes both
 * after redrawing the details.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;
using UnityEngine.UI;
using DG.Tweening;
using Spine;
using Spine.Unity;

public class HomeSceneMainMenuView : BaseView
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDestroy, so it is null whenever no menu object exists.
    /// </summary>
    public static HomeSceneMainMenuView Instance;
    private Button setupButton;
    private Button buyCoin;
    private Button weaponButton;
    private Button closeWeapon;
    private Button practiceButton;
    private Button bossButton;
    private Button endlessButton;
    private Button ranking;
    private GameObject bossLock;
    private GameObject endlessLock;
    private GameObject unLockGameModeView;
    private GameObject weaponView;
    private GameObject monster;
    private GameObject zombiesFatherPoint;
    private GameObject tipPoint;
    private Transform monsterFatherPoint;
    private Text coinText;
    private Text currentWeaponAttack;
    private Text currentBossProgress;
    private Text currentEndlessProgress;
    private Text weaponText;
    private Text arcadeText;
    private Text endlessText;
    private Text trainingText;
    private SkeletonAnimation skeleton;
    private ParticleSystem particleCoin;
    /// <summary>
    /// Captured once in InitOnce from the gold icon's world position, so it reflects the layout at
    /// that moment and not any later move.
    /// </summary>
    private Vector3 particleEndPosition;
    /// <summary>
    /// Coin total as it stood at the last pause; the Refresh tween moves it toward the profile
    /// value and prints it on every tween update.
    /// </summary>
    private int currentGoldCount;
    public Vector3 ParticleEndPosition
    {
        get{return particleEndPosition;}
        set{particleEndPosition = value;}
    }

    public int CurrentGoldCount
    {
        set{currentGoldCount = value;}
        get{return currentGoldCount;}
    }

    /// <summary>
    /// Music started here is stopped again in OnDisable.
    /// </summary>
    void OnEnable()
    {
        Instance = this;
        AudioManager.Instance.PlayMusic(MusicType.GameMenu);

    }

    void OnDisable()
    {
        AudioManager.Instance.StopMusic();

    }
    
	void OnDestroy()
	{
		Instance = null;
	}


	/// <summary>
	/// Every path lookup below must succeed before the four calls at the end, because those calls
	/// write straight into the cached fields. If a child is renamed in the prefab, Find returns
	/// null and the GetComponent call that follows throws.
	/// </summary>
	public override void InitOnce ()
    {
		base.InitOnce();


        setupButton = transform.Find("setup_button").GetComponent<Button>();
        buyCoin = transform.Find("gold/buycoin").GetComponent<Button>();
        coinText = transform.Find("gold/goldText").GetComponent<Text>();
        particleCoin = transform.Find("gold/icon/Gold_coin_collection").GetComponent<ParticleSystem>();
        particleEndPosition = transform.Find("gold/icon").gameObject.transform.position;
        weaponText = transform.Find("bg/scrollrect/mask/Panel/weaponAndarcade/weapon/bg_weapon/name").GetComponent<Text>();
        // Labels come from localization keys and are set only here, not on each enter.
        weaponText.text = LTLocalization.GetText("78");
        arcadeText = transform.Find("bg/scrollrect/mask/Panel/weaponAndarcade/bossmode/bg_bossmode/name").GetComponent<Text>();
        arcadeText.text = LTLocalization.GetText("79");
        endlessText = transform.Find("bg/scrollrect/mask/Panel/trainingAndendless/stagemode/bg_stagemode/name").GetComponent<Text>();
        endlessText.text = LTLocalization.GetText("80");
        trainingText = transform.Find("bg/scrollrect/mask/Panel/trainingAndendless/trainingmode/bg_trainingmode/name").GetComponent<Text>();
        trainingText.text = LTLocalization.GetText("81");
        currentWeaponAttack = transform.Find("bg/scrollrect/mask/Panel/weaponAndarcade/weapon/bg_weapon/value").GetComponent<Text>();
        tipPoint = transform.Find("bg/scrollrect/mask/Panel/weaponAndarcade/weapon/bg_weapon/name/Image").gameObject;
        currentBossProgress = transform.Find("bg/scrollrect/mask/Panel/weaponAndarcade/bossmode/bg_bossmode/progress").GetComponent<Text>();
        currentEndlessProgress = transform.Find("bg/scrollrect/mask/Panel/trainingAndendless/stagemode/bg_stagemode/progress").GetComponent<Text>();
        monsterFatherPoint = transform.Find("bg/scrollrect/mask/Panel/weaponAndarcade/bossmode/monster");
        zombiesFatherPoint = transform.Find("bg/scrollrect/mask/Panel/weaponAndarcade/bossmode/zombies").gameObject;

        weaponButton = transform.Find("bg/scrollrect/mask/Panel/weaponAndarcade/weapon/bg_weapon").GetComponent<Button>();
        closeWeapon = transform.Find("weaponView/bg/btn_back").GetComponent<Button>();
        ranking = transform.Find("bg/scrollrect/mask/Panel/ranking").GetComponent<Button>();

        weaponView = transform.Find("weaponView").gameObject;
        unLockGameModeView = transform.Find("unLockGameModeView").gameObject;



        bossLock = transform.Find("bg/scrollrect/mask/Panel/weaponAndarcade/bossmode/bg_bossmode/lock").gameObject;
        endlessLock = transform.Find("bg/scrollrect/mask/Panel/trainingAndendless/stagemode/bg_stagemode/lock").gameObject;
        practiceButton = transform.Find("bg/scrollrect/mask/Panel/trainingAndendless/trainingmode/bg_trainingmode").GetComponent<Button>();
        bossButton = transform.Find("bg/scrollrect/mask/Panel/weaponAndarcade/bossmode/bg_bossmode").GetComponent<Button>();
        endlessButton = transform.Find("bg/scrollrect/mask/Panel/trainingAndendless/stagemode/bg_stagemode").GetComponent<Button>();
        skeleton = transform.Find("bg/scrollrect/mask/Panel/weaponAndarcade/weapon/weaponDisplay").GetComponent<SkeletonAnimation>();
        // These run last because each one reads fields filled above; SetMenuButtenEvent adds the
        // click listeners.
        WeaponDisplay();
        SetGameLock();
        AlertNextWeapon();
        SetMenuButtenEvent();
	}

	public override void OnEnter(BaseContext context)
	{
		base.OnEnter(context);
        // The static mode on HomeSceneManager decides the entry: ChooseWeaponView opens the weapon
        // overlay at once, and every other value shows the plain menu.
        switch (HomeSceneManager.enterHomeSceneMode)
        {
            case EnterHomeSceneMode.HomeView:
                break;
            case EnterHomeSceneMode.ChooseWeaponView:
                ShowWeapon();
                break;
            default:
                break;
        }

		if(ZendaRaFramework.Instance.AllowRateusPopup)
		{
		}
        // Runs after the mode switch, so the details are refreshed even when the weapon overlay
        // was opened on entry.
        Init();
	}

	public override void OnExit(BaseContext context)
	{
		base.OnExit(context);
	}

	public override void OnPause(BaseContext context)
	{
		base.OnPause(context);
		// The stored total becomes the starting point when RefreshCoin later counts up to the new
		// coin value.
		CurrentGoldCount = GameData.Instance.profileData.Coin;
		
		
	}

	public override void OnResume (BaseContext context)
	{
		base.OnResume(context);
      


        // Coins may have changed while paused, so the next-weapon hint is worked out again on
        // resume.
        AlertNextWeapon();
	}

    private void Init()
    {
        RefreshDetal();
    }

    public void RefreshCoin()
    {
        StartCoroutine(Refresh());
    }

    /// <summary>
    /// Example: paused at 120 coins, now 300. After one second the particles start and the label
    /// counts from 120 to 300 over one second while scaling to 1.2 in 0.8 s. After another second
    /// it shrinks back to 1 in 0.2 s and the particles stop.
    /// </summary>
    IEnumerator Refresh()
    {
        yield return new WaitForSeconds(1f);
		particleCoin.Play ();
        // The getter and setter work on CurrentGoldCount, so the field ends at the profile value
        // and the next call starts from there.
        Tween tween = DOTween.To(() => CurrentGoldCount, x => CurrentGoldCount = x, GameData.Instance.profileData.Coin, 1);
        tween.OnUpdate(() =>
       {
           coinText.text = CurrentGoldCount.ToString();
       });
        transform.Find("gold/goldText").DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.8f);
        yield return new WaitForSeconds(1f);
        transform.Find("gold/goldText").DOScale(new Vector3(1f, 1f, 1f), 0.2f);
		particleCoin.Stop ();
    }

    private void SetMenuButtenEvent()
    {
        setupButton.onClick.AddListener(Setup);
        buyCoin.onClick.AddListener(BuyCoin);
        weaponButton.onClick.AddListener(ShowWeapon);
        closeWeapon.onClick.AddListener(ReturnHomeScene);
		practiceButton.onClick.AddListener (() => {
			GameData.Instance.gameMode = GameMode.PracticeMode;
			// Practice mode loads the fight scene only when copy 100 has open condition -1;
			// otherwise it just logs and stays on the menu.
			if (GameData.Instance.copyDataDictionary["100"].openCondition == -1)
			{
				SMSceneManager.Instance.LoadScreen (SceneType.FIGHTSCENE);
			}
			else
			{
				Debug.Log("id 为 100 的副本 开启条件应该是 -1 可能是配置错误");
			}	
		});
        // Boss mode: a profile flag of 0 opens the unlock overlay for this mode, and any other
        // value pushes the process context through EnterProcess. gameMode is set before the branch
        // in both cases.
        bossButton.onClick.AddListener(() =>{GameData.Instance.gameMode = GameMode.BossMode;if (GameData.Instance.profileData.IsUnlockBoss == 0) {unLockGameModeView.SetActive (true);UnLockGameModeView.Instance.Init (GameMode.BossMode);} else {
				EnterProcess ();
			}});
		// Endless mode uses the same lock check, but when unlocked it loads the fight scene
		// directly.
		endlessButton.onClick.AddListener (() => {GameData.Instance.gameMode = GameMode.EndlessMode;if (GameData.Instance.profileData.IsUnlockEndless == 0) {unLockGameModeView.SetActive (true);UnLockGameModeView.Instance.Init (GameMode.EndlessMode);} else {
				AudioManager.Instance.PlayTone (ToneType.ButtonClick);
				SMSceneManager.Instance.LoadScreen (SceneType.FIGHTSCENE);
			}});
		ranking.onClick.AddListener(() => 
			{
			AudioManager.Instance.PlayTone (ToneType.ButtonClick);
			PluginManager.Instance.ShowLeaderBoard();
        }
        );
    }


	void Setup()
	{
		AudioManager.Instance.PlayTone (ToneType.ButtonClick);
		ContextManager.Instance.Push (new SettingContext ());
	}

	void BuyCoin()
	{
		AudioManager.Instance.PlayTone (ToneType.ButtonClick);
		ContextManager.Instance.Push (new BuyCoinContext ());
		// The weapon scroll helper, when one exists, is disabled while the buy-coin context is
		// pushed.
		if (WeaponScrollRectHelper.Instance != null) {
			WeaponScrollRectHelper.Instance.enabled = false;
		}
	}

	void ShowWeapon()
	{
		AudioManager.Instance.PlayTone (ToneType.ButtonClick);
        weaponView.SetActive(true);
        ChoseWeaponUIManager.Instance.Init();
        ChoseWeaponUIManager.Instance.GetIndexByWeaponId();
    }

    public void RefreshDetal()
    {
        coinText.text = string.Empty + GameData.Instance.profileData.Coin;
        // Boss progress is clamped to the stage count. For example, CurrBossProcess 7 with
        // bossProcessNum 5 shows 5/5 and selects copy 205 below.
        int bossProcess = Mathf.Min(GameData.Instance.profileData.CurrBossProcess, GameData.Instance.dataUnion.bossProcessNum);
        currentBossProgress.text = bossProcess + "/" + GameData.Instance.dataUnion.bossProcessNum;
        currentEndlessProgress.text = GameData.Instance.profileData.EndlessKillCount + string.Empty;
        currentWeaponAttack.text = ":" + GameData.Instance.weaponDataDictionary[GameData.Instance.profileData.CurrWeaponId].attackValue2;
        // Boss copies are keyed from 200 upward, so progress 3 reads copy "203"; the dictionary
        // lookup throws if that key is missing.
        int copyId = bossProcess + 200;
        string logo = GameData.Instance.copyDataDictionary[copyId + string.Empty].logo;
        // The monster from an earlier refresh is destroyed before a new one is taken from the
        // pool, so repeated refreshes do not stack monsters.
        if (monster != null)
        {
            Destroy(monster);
        }
        // Logos 1 to 4 hide the zombie group and place the matching pooled monster at the monster
        // point's origin, scaled by 48. Logo 0, or any other value, places no monster and leaves
        // the zombie group as it was. This method never turns the zombie group back on.
        switch (logo)
        {
            case "0":
                break;
            case "1":
                zombiesFatherPoint.SetActive(false);
                monster = ResourceManager.Instance.GetObjectFromPool("View/HomeScene/Monster1");
                monster.transform.SetParent(monsterFatherPoint);
                monster.transform.localPosition = Vector3.zero;
                monster.transform.localScale = Vector3.one * 48;
                break;
            case "2":
                zombiesFatherPoint.SetActive(false);
                monster = ResourceManager.Instance.GetObjectFromPool("View/HomeScene/Monster2");
                monster.transform.SetParent(monsterFatherPoint);
                monster.transform.localPosition = Vector3.zero;
                monster.transform.localScale = Vector3.one * 48;
                break;
            case "3":
                zombiesFatherPoint.SetActive(false);
                monster = ResourceManager.Instance.GetObjectFromPool("View/HomeScene/Monster3");
                monster.transform.SetParent(monsterFatherPoint);
                monster.transform.localPosition = Vector3.zero;
                monster.transform.localScale = Vector3.one * 48;
                break;
            case "4":
                zombiesFatherPoint.SetActive(false);
                monster = ResourceManager.Instance.GetObjectFromPool("View/HomeScene/Monster4");
                monster.transform.SetParent(monsterFatherPoint);
                monster.transform.localPosition = Vector3.zero;
                monster.transform.localScale =  Vector3.one * 48;
                break;
        }

        
    }

    /// <summary>
    /// Each lock is hidden and its progress shown only when its flag is exactly 1; this method
    /// never shows a lock again.
    /// </summary>
    public void SetGameLock() {
        if (GameData.Instance.profileData.IsUnlockBoss == 1) {
            bossLock.SetActive(false);
            currentBossProgress.gameObject.SetActive(true);
        }
        if (GameData.Instance.profileData.IsUnlockEndless == 1) {
            endlessLock.SetActive(false);
            currentEndlessProgress.gameObject.SetActive(true);
        }      
    }

    /// <summary>
    /// Closes the overlays: the chosen weapon may have changed, so the attack text, monster and
    /// idle animation are redrawn before both overlays are hidden.
    /// </summary>
    public void ReturnHomeScene() {
		AudioManager.Instance.PlayTone (ToneType.ButtonClick);
        RefreshDetal();
        WeaponDisplay();
        weaponView.SetActive(false);
        unLockGameModeView.SetActive(false);
    }

    public void EnterProcess()
    {
		AudioManager.Instance.PlayTone (ToneType.ButtonClick);
		ContextManager.Instance.Push (new ProcessContext ());
    }

    /// <summary>
    /// Maps the current weapon's picture name to a Spine idle animation, with handgun through uzi
    /// becoming idle0_gun0 through idle0_gun3. An unknown name keeps the animation already set.
    /// </summary>
    void WeaponDisplay()
    {
        switch (GameData.Instance.weaponDataDictionary[GameData.Instance.profileData.CurrWeaponId].weaponPic)
        {
            case "stone":
                skeleton.AnimationName = "idle0_stone";
                break;
            case "sickle":
                skeleton.AnimationName = "idle0_sickle";
                break;
            case "axe":
                skeleton.AnimationName = "idle0_axe";
                break;
            case "bow":
                skeleton.AnimationName = "idle0_bow";
                break;
            case "spear":
                skeleton.AnimationName = "idle0_spear";
                break;
            case "handgun":
                skeleton.AnimationName = "idle0_gun0";
                break;
            case "revolver":
                skeleton.AnimationName = "idle0_gun1";
                break;
            case "shotgun":
                skeleton.AnimationName = "idle0_gun2";
                break;
            case "uzi":
                skeleton.AnimationName = "idle0_gun3";
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Finds the highest index of an owned weapon in weaponDataList and marks the next weapon as
    /// reachable when the coins cover its upgradeCoinCost. Example: in a list of 5, weapons 0 to 2
    /// are owned, there are 250 coins and item 3 costs 200, so enableWeaponIndex becomes 3 and the
    /// tip dot shows. Owning the last item, or having too few coins, gives -1. With nothing owned,
    /// currentNum stays -1 and item 0 is checked.
    /// </summary>
    void AlertNextWeapon()
    {
        int currentNum = -1;
        for (int i = 0; i < GameData.Instance.weaponDataList.Count; i++)
        {
            if (GameData.Instance.weaponDataList[i].Own)
            {
                if (i == GameData.Instance.weaponDataList.Count)
                {
                    return;
                }
                currentNum = i;
            }

        }
        if (currentNum >= GameData.Instance.weaponDataList.Count - 1)
        {
            GameData.Instance.dataUnion.enableWeaponIndex = -1;
        }else if (GameData.Instance.profileData.Coin >= GameData.Instance.weaponDataList[currentNum + 1].upgradeCoinCost)
        {
            GameData.Instance.dataUnion.enableWeaponIndex = currentNum + 1;
        }
        else
        {
            GameData.Instance.dataUnion.enableWeaponIndex = -1;
        }

        if (GameData.Instance.dataUnion.enableWeaponIndex != -1)
        {
            tipPoint.SetActive(true);
        }
        else
        {
            tipPoint.SetActive(false);
        }
    }

	void Update () 
	{
		// Escape pushes the quit context when no QuitGameView exists and otherwise pops the top
		// context. Every press also requests an interstitial.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			AudioManager.Instance.PlayTone (ToneType.ButtonClick);
			if (QuitGameView.Instance == null)
			{
				ContextManager.Instance.Push (new QuitGameContext ());
			}
			else
			{
				ContextManager.Instance.Pop();
			}
			PluginManager.Instance.RequestInterstitial (AdsPosition.GameEnd);

		}
	}

}
