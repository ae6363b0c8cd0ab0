/*
 * Defines the pause screen's context and view. Pushing a PauseContext shows PauseView. InitOnce
 * looks up the child texts and buttons by path, localizes the two labels, starts the icon
 * animation and wires the buttons. Resume pops the context, while quit pops it and then posts
 * GameExit. When the view exits, OnExit undoes the pause and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class PauseContext : BaseContext
{
    public PauseContext() : base(Singleton<UIManager>.Instance.GetUIType("PauseView"))
    {
    }
}


public class PauseView : BaseView
{
    private Button resume;
    private Button quit;
    private Text quitText;
    private Text resumeText;
    private Animator anim;

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);

        // This matches the TimeManager.Pause(true) made by FightView's pause button before it
        // pushed this context, so leaving the view lets the game run again.
        TimeManager.Instance.UnPause(true);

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

        resumeText = transform.Find("resume/Text").GetComponent<Text>();

        resumeText.text = LTLocalization.GetText("91");

        resume = transform.Find("resume").GetComponent<Button>();

        quitText = transform.Find("quit/Text").GetComponent<Text>();

        quitText.text = LTLocalization.GetText("92");

        quit = transform.Find("quit").GetComponent<Button>();

        anim = transform.Find("Icon").GetComponent<Animator>();

        // Plays the animator state named Icon on layer 2.
        anim.Play("Icon", 2);
        resume.onClick.AddListener(
            () =>
            {
                AudioManager.Instance.PlayTone(ToneType.ButtonClick);

                Singleton<ContextManager>.Instance.Pop();
            });

        // The context is popped before GameExit is posted, so the pause view is taken off the
        // stack before any GameExit listener runs.
        quit.onClick.AddListener(
            () =>
            {
                AudioManager.Instance.PlayTone(ToneType.ButtonClick);

                Singleton<ContextManager>.Instance.Pop();

                Singleton<XJEventManager>.Instance.PostNotification(XJEventType.GameExit, this,null);

            });

    }
}
