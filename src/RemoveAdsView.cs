/*
 * Purchase dialog for ad removal: on entry it binds the buy button to product "1000", and while
 * enabled it listens for IAP events. A successful Ads purchase of that product turns ads off
 * through the plugin manager and pops the dialog; the close button also pops it.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class RemoveAdsContext : BaseContext
{

	public RemoveAdsContext ()
		: base (UIManager.Instance.GetUIType ("RemoveAdsView"))
	{
	}
}

public class RemoveAdsView : BaseView
{

	private ButtonIap removeAdsIap;
	private Button closeButton;
	private Text  describe;

	

	public override void InitOnce ()
	{
		base.InitOnce (); 
		// Moves the view under the home menu's RemoveAds child, so HomeSceneMainMenuView.Instance
		// must exist at this point.
		gameObject.transform.parent = HomeSceneMainMenuView.Instance.gameObject.transform.Find ("RemoveAds");

		removeAdsIap = transform.Find ("bg/buy").GetComponent<ButtonIap> ();
		closeButton = transform.Find ("bg/close").GetComponent<Button> ();
        describe    = transform.Find("bg/describe").GetComponent<Text>();
		describe.text = ZendaRa.LTLocalization.GetText("74");
       
		closeButton.onClick.AddListener (CloseView);
	}


	private void CloseView ()
	{
		ContextManager.Instance.Pop ();
	}


	void OnEnable ()
	{
		// Subscribes on enable and unsubscribes on disable, so only an active dialog receives
		// purchase events.
		Singleton<XJEventManager>.Instance.AddListener (XJEventType.IapEvent, SuccessEvent);
	}

	void OnDisable ()
	{
		Singleton<XJEventManager>.Instance.RemoveListener (XJEventType.IapEvent, SuccessEvent);
	}


	public override void OnEnter (BaseContext context)
	{
		base.OnEnter (context);
		removeAdsIap.Init (GameData.Instance.iapProductDictionary ["1000"], IapProductType.Ads);
	}


	public override void OnExit (BaseContext context)
	{
		base.OnExit (context);
		Destroy (gameObject);
	}


	public override void OnPause (BaseContext context)
	{
		base.OnPause (context);
	}


	public override void OnResume (BaseContext context)
	{
		base.OnResume (context);
	}

	private void SuccessEvent (object sender, System.EventArgs args)
	{
		IapEventArgs e = (IapEventArgs)args;
		// Ignores events for other product types, and failed purchases below.
		if(e.IapProduct.iapProductType != IapProductType.Ads)
			return;
		//判断是不是广告商品
		if (e.Success) {
			if (e.IapProduct.id == "1000") {
				ZendaRa.PluginManager.Instance.SetDontShowAds ();
				Debug.Log ("the ads remove success");
				ContextManager.Instance.Pop ();
			}

		}

	}
}
