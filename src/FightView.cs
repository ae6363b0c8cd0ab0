using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class FightView : BaseView
{
    private GameObject weaponCount;
    private GameObject time;
    private GameObject killCounts;
    private GameObject residueCountsObj;
    private Button btn_pause;
    private Text weaponCountsText;
    private Text countDownText;
    private Text KillCountText;
    private Text DayText;
    private Text residueCountsText;
    private int currentTime;
    private int process;
    private int limitCount;
    private Character character;
    private int residueCounts;
    private float x;

    void OnEnable()
    {
        AudioManager.Instance.PlayMusic(MusicType.GameScene);
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.MonsterKilled, ShowresidueCounts);
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.GameStart, InitViewBeforeFight);
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.FightStart, ShowUI);
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.FightEndSuccess, Success);
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.GameDataNeedUpdate, UpdateKillCount);
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.FightEndFail, Fail);
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.CharacterRevive, ShowUI);
    }

    void OnDisable()
    {
        AudioManager.Instance.StopMusic();
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.MonsterKilled, ShowresidueCounts);
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.GameStart, InitViewBeforeFight);
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.FightStart, ShowUI);
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.FightEndSuccess, Success);
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.GameDataNeedUpdate, UpdateKillCount);
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.FightEndFail, Fail);
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.CharacterRevive, ShowUI);
    }

    void Start()
    {
        FightViewInitOnce();
    }

    void Update()
    {
#if UNITY_EDITOR
        if (Input.GetKeyUp(KeyCode.F))
        {
                Singleton<XJEventManager>.Instance.PostNotification(XJEventType.FightEndSuccess, this, null);
            
        }
#endif
       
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
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }

    public override void InitOnce()
    {

        FightViewInitOnce();

        Register();
    }

    void FightViewInitOnce()
    {


        btn_pause = transform.Find("bg/btn_pause").GetComponent<Button>();

        weaponCount = transform.Find("bg/weapon").gameObject;

        time = transform.Find("bg/time").gameObject;

        killCounts = transform.Find("bg/killCounts").gameObject;

        DayText = transform.Find("bg/Day").GetComponent<Text>();

        if (GameData.Instance.gameMode == GameMode.BossMode)
        {
            residueCountsObj = transform.Find("bg/residueCounts").gameObject;

            residueCountsText = transform.Find("bg/residueCounts/residueCountsText").GetComponent<Text>();

            residueCounts = GameData.Instance.copyDataDictionary[(GameData.Instance.dataUnion.currEnterProcess + 200) + string.Empty].monsterNum;

            residueCountsText.text = string.Empty + residueCounts;

            residueCountsObj.SetActive(true);
            weaponCount.SetActive(true);
            time.SetActive(true);
        }


        if (GameData.Instance.gameMode == GameMode.BossMode)
        {
            DayText.text = "DAY" + GameData.Instance.dataUnion.currEnterProcess;

        }
        if (GameData.Instance.gameMode == GameMode.EndlessMode)
        {
            killCounts.SetActive(true);
        }

        weaponCountsText = transform.Find("bg/weapon/lab_weapon_num").GetComponent<Text>();

        countDownText = transform.Find("bg/time/lab_time").GetComponent<Text>();

        KillCountText = transform.Find("bg/killCounts/lab_kill_num").GetComponent<Text>();
    }

    void InitViewBeforeFight(object sender, System.EventArgs args)
    {
        switch (GameData.Instance.gameMode)
        {
            case GameMode.PracticeMode:
                process = 100;
                break;
            case GameMode.BossMode:
                process = GameData.Instance.dataUnion.currEnterProcess + 200;
                break;
            case GameMode.EndlessMode:
                process = 1000;
                break;
        }
        limitCount = GameData.Instance.copyDataDictionary[process + string.Empty].limitTime;

    }

    void Fire(object sender, System.EventArgs args)
    {
        Character mainCharacter = (Character)sender;

        if (mainCharacter.CurrentWeaponCount <= 10)
        {

            weaponCountsText.color = Color.red;
        }
        weaponCountsText.text = string.Empty + mainCharacter.CurrentWeaponCount;
    }

    void RefreshTime()
    {

        if (limitCount == -1)
        {
            return;
        }
        currentTime = limitCount;

        countDownText.text = limitCount + "s";

        countDownText.color = Color.white;

        time.SetActive(true);

        StartCoroutine("CountDown");
    }

    IEnumerator CountDown()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            currentTime--;
            countDownText.text = currentTime + "s";
            if (currentTime <= 30)
            {
                countDownText.color = Color.red;
            }
            if (currentTime == 0)
            {
                break;
            }
        }
    }

    void Register()
    {
        btn_pause.onClick.AddListener(OnClickButtonPause);
    }

    void OnClickButtonPause()
    {
        AudioManager.Instance.PlayTone(ToneType.ButtonClick);
        TimeManager.Instance.Pause(true);
        Singleton<ContextManager>.Instance.Push(new PauseContext());
    }

    void Success(object sender, System.EventArgs args)
    {
        transform.Find("bg").gameObject.SetActive(false);

        Singleton<ContextManager>.Instance.Push(new WinContext());
    }

    void Fail(object sender, System.EventArgs args)
    {
        StopCoroutine("CountDown");

        transform.Find("bg").gameObject.SetActive(false);

        Singleton<ContextManager>.Instance.Push(new FailContext());
    }

    void UpdateKillCount(object sender, System.EventArgs args)
    {
        KillCountText.text = GameData.Instance.dataUnion.currEndlessKillNum + string.Empty;
    }

    void ShowUI(object sender, System.EventArgs args)
    {
        character = GameData.Instance.dataUnion.mainCharacter;

        character.FireEvent += Fire;

        transform.Find("bg").gameObject.SetActive(true);

        weaponCountsText.text = string.Empty + GameData.Instance.weaponDataDictionary[GameData.Instance.profileData.CurrWeaponId].maxBulletNum;

        weaponCountsText.color = Color.white;

        RefreshTime();
    }

    void ShowresidueCounts(object sender, System.EventArgs arg)
    {
        residueCounts--;

        if (residueCounts < 0)
        {
            return;
        }

        residueCountsText.text = string.Empty + residueCounts;
    }

}
