/*
 * Defines the context and view for the process screen; the view only wires its back button, which
 * plays a click and pops the context stack.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class ProcessContext : BaseContext
{

	public ProcessContext ()
		: base (UIManager.Instance.GetUIType ("ProcessView"))
	{

	}
}

public class ProcessView : BaseView
{
	private Button back;
	private Text dayTitle;


	public override void OnEnter (BaseContext context)
	{
		base.OnEnter (context);
	}

	public override void OnExit (BaseContext context)
	{
		base.OnExit (context);
		// Destroys the view on exit, so a later push builds a fresh one.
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

	public override void InitOnce ()
	{
		base.InitOnce ();
		Init ();
		// Register uses the button that Init finds, so Init must run first.
		Register ();
	}

	private void Init ()
	{
		back = transform.Find ("bg/btn_back").GetComponent<Button> ();
	}

	private void Register ()
	{
		back.onClick.AddListener (OnClickReturnButton);
	}

	private void OnClickReturnButton ()
	{
		AudioManager.Instance.PlayTone (ToneType.ButtonClick);
		ContextManager.Instance.Pop ();
	}
}
