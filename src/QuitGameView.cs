/*
 * Quit confirmation dialog: InitOnce finds the buttons, sets localized texts and wires them.
 * Confirm kills the running process and cancel pops the context. The static Instance points at
 * this view only while it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;


public class QuitGameContext : BaseContext
{

	public QuitGameContext ()
		: base (UIManager.Instance.GetUIType ("QuitGameView"))
	{
	}
}

public class QuitGameView : BaseView
{
	public static QuitGameView Instance;

	private Button quitYes;
	private Button quitNo;
	private Text describe;
	
	private Text quitYesText;
	private Text quitNoText;

	public override void InitOnce ()
	{
		base.InitOnce ();
		quitYes = transform.Find ("bg/confirm").GetComponent<Button> ();
		quitNo = transform.Find ("bg/cancel").GetComponent<Button> ();
        describe = transform.Find ("bg/Text").GetComponent<Text>();
		
		quitYesText = transform.Find ("bg/confirm/Text").GetComponent<Text> ();
		quitNoText = transform.Find ("bg/cancel/Text").GetComponent<Text> ();
		describe.text = ZendaRa.LTLocalization.GetText("67");
		quitYesText.text = ZendaRa.LTLocalization.GetText("92");
		quitNoText.text = ZendaRa.LTLocalization.GetText("49");



		quitYes.onClick.AddListener (delegate() {
			AudioManager.Instance.PlayTone (ToneType.ButtonClick);
			// Ends the current OS process right after the click tone is requested.
			System.Diagnostics.Process.GetCurrentProcess ().Kill ();
		});



        // Clearing first leaves cancel with a single listener.
        quitNo.onClick.RemoveAllListeners();
		quitNo.onClick.AddListener (delegate() {
			AudioManager.Instance.PlayTone (ToneType.ButtonClick);
			ContextManager.Instance.Pop ();
		});

		
	}

	void OnEnable ()
	{
		Instance = this;
	}

	void OnDisable ()
	{
		Instance = null;
	}

	public override void OnEnter (BaseContext context)
	{
		base.OnEnter (context);
		gameObject.SetActive (true);
	}


	public override void OnExit (BaseContext context)
	{
		base.OnExit (context);
		// Exit hides rather than destroys, and OnEnter shows the same object again.
		gameObject.SetActive (false);
	}


	public override void OnPause (BaseContext context)
	{
		base.OnPause (context);
	}


	public override void OnResume (BaseContext context)
	{
		base.OnResume (context);
	}
}
