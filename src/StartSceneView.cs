/*
 * Runs the start screen: on Start it keeps the screen awake, finds the tip text and play button,
 * creates the framework from its prefab with a load callback, and requests a game-start
 * interstitial. The play button is wired only once loading reports success; pressing it sends a
 * first-time player into the fight scene in practice mode and everyone else to the home scene.
 */
using UnityEngine;
using ZendaRa;
using UnityEngine.UI;

public class StartSceneView : MonoBehaviour
{

	public StartSceneView ()
	{

	}
    private Text Tiptext;
    private Button startButton;
    void Start()
    {
        // -1 is Unity's SleepTimeout.NeverSleep value.
        Screen.sleepTimeout = -1;
        Tiptext = transform.Find("startSceneView/Play_Button/describe").GetComponent<Text>();
        startButton = transform.Find("startSceneView/Play_Button").GetComponent<Button>();
        ZendaRaFramework.Create("Prefab/FrameWork").loadEvent = LoadEventSuccess;
        PluginManager.Instance.RequestInterstitial(AdsPosition.GameStart);
    }

  

    void Update()
    {

    }

    private void LoadEventSuccess(LoadEvenetType type)
    {
        if (type == LoadEvenetType.SUCCESS)
        {
            Tiptext.gameObject.SetActive(true);
            Tiptext.text = LTLocalization.GetText("1");
            startButton.onClick.AddListener(LoadHomeScene);
        }
        else if (type == LoadEvenetType.NETWORK_TIMEOUT)
        {
            Tiptext.gameObject.SetActive(true);
            Tiptext.text = LTLocalization.GetText("2");
        }
    }
    private void LoadHomeScene()
    {
        AudioManager.Instance.PlayTone(ToneType.EnterClick);
        // Disabling the button blocks a second press while the scene loads.
        startButton.enabled = false;
        Tiptext.gameObject.SetActive(false);
        // GetInt returns 0 for a missing key, so this branch runs on the first press ever.
        if (PlayerPrefs.GetInt("isFirstPlay") == 0)
        {
            PlayerPrefs.SetInt("isFirstPlay", 1);
            GameData.Instance.gameMode = GameMode.PracticeMode;
            SMSceneManager.Instance.LoadScreen(SceneType.FIGHTSCENE);
        }
        else
        {
            SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
        }

    }


}
