/*
 * Panel for buying the endless-mode unlock: Init finds its children, sets localized texts and, for
 * endless mode, binds the IAP button to the product keyed by copy entry "1000"'s unlock price.
 * While enabled it listens for IAP events. A successful GameMode purchase marks endless unlocked
 * when the id matches, then refreshes the home menu locks and returns home.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;


public class UnLockGameModeView : MonoBehaviour
{
	public static UnLockGameModeView Instance = null;

    private ButtonIap buttonIap;
    private Text textIap;

    private Button buttonConfirm;
    private Text textConfirm;
	private Text Tips;



	
	void Awake ()
	{
		Instance = this;
	}
	
	
	void OnEnable ()
	{
		Singleton<XJEventManager>.Instance.AddListener (XJEventType.IapEvent, new System.EventHandler (Success));
	}
	
	void OnDisable ()
	{
		Singleton<XJEventManager>.Instance.RemoveListener (XJEventType.IapEvent, new System.EventHandler (Success));
	}
	public void Init (GameMode gameMode)
	{




        buttonIap = transform.Find("Unlock").GetComponent<ButtonIap>();

        buttonConfirm = transform.Find("Confirm").GetComponent<Button>();

        textConfirm = transform.Find("Confirm/Text").GetComponent<Text>();

		Tips = transform.Find ("Tips").GetComponent<Text> ();
		
		textConfirm.text = ZendaRa.LTLocalization.GetText("48");

		if (gameMode == GameMode.EndlessMode) {
			
			Tips.text = ZendaRa.LTLocalization.GetText("77");

			// The unlock price is turned into a string and used as the product dictionary key;
			// Success repeats this lookup to compare ids.
			buttonIap.Init (GameData.Instance.iapProductDictionary [GameData.Instance.copyDataDictionary ["1000"].unlockPrice + string.Empty], IapProductType.GameMode);


		}

		buttonConfirm.onClick.AddListener (delegate() {
			HomeSceneMainMenuView.Instance.ReturnHomeScene();

		});

	}
	
	private void Success (object sender, System.EventArgs args)
	{


		IapEventArgs e = (IapEventArgs)args;
        if (e.IapProduct.iapProductType != IapProductType.GameMode)
            return;
        if (e.Success)
        {
			Debug.Log ("111");
			if(e.IapProduct.id == GameData.Instance.iapProductDictionary[GameData.Instance.copyDataDictionary ["1000"].unlockPrice + string.Empty].id)
			{
                GameData.Instance.profileData.IsUnlockEndless = 1;
			}
            
			// Runs for any successful GameMode purchase, whether or not the id matched.
			HomeSceneMainMenuView.Instance.SetGameLock();
            HomeSceneMainMenuView.Instance.ReturnHomeScene();
        
		}

	}
	
}
