// Stand-in for the SceneManager transition base classes (SMTransition, SMPostRenderTransition, SMTilesTransition, SMTransitionState).
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum SMTransitionState
{
    Out,
    Hold,
    In
}

// A transition object plays out (covering the screen), loads screenId, plays in and goes.
// Subclasses time each state: Prepare() when it starts, then Process(elapsed) every frame
// while it returns true.
public abstract class SMTransition : MonoBehaviour
{
    public string screenId;
    // An object to take away when the transition is over (e.g. a blocker over the screen).
    public GameObject mask;

    protected SMTransitionState state = SMTransitionState.Out;

    protected virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    protected virtual void Start()
    {
        StartCoroutine(DoTransition());
    }

    // Only the in half is played (nothing is loaded).
    protected virtual bool PlaysInOnly
    {
        get { return false; }
    }

    protected virtual void Prepare()
    {
    }

    protected virtual bool Process(float elapsedTime)
    {
        return false;
    }

    public virtual void OnEnterTransition()
    {
    }

    public virtual void OnExitTRansition()
    {
    }

    IEnumerator DoTransition()
    {
        OnEnterTransition();
        if (!PlaysInOnly)
        {
            yield return Play(SMTransitionState.Out);
            state = SMTransitionState.Hold;
            SceneManager.LoadScene(screenId);
            yield return null;
        }
        yield return Play(SMTransitionState.In);
        OnExitTRansition();
        Destroy(gameObject);
    }

    // Transitions run on unscaled time, so a paused game still changes scene.
    IEnumerator Play(SMTransitionState playState)
    {
        state = playState;
        Prepare();
        float elapsed = 0;
        while (Process(elapsed))
        {
            yield return null;
            elapsed += Time.unscaledDeltaTime;
        }
    }
}

// A transition drawn after the scene by its own camera; OnRender is that drawing (never called
// here: nothing renders).
public abstract class SMPostRenderTransition : SMTransition
{
    protected Camera transitionCamera;

    protected override void Awake()
    {
        base.Awake();
        transitionCamera = GetComponent<Camera>();
        if (transitionCamera == null)
        {
            transitionCamera = gameObject.AddComponent<Camera>();
        }
    }

    protected abstract void OnRender();
}

public class SMTilesTransition : SMPostRenderTransition
{
    public Vector2 preferredTileSize = new Vector2(100, 100);
    public Material holdMaterial;
    public float duration = 1f;
    [HideInInspector]
    public bool JustTransitionIn;

    protected override bool PlaysInOnly
    {
        get { return JustTransitionIn; }
    }

    protected override bool Process(float elapsedTime)
    {
        return elapsedTime < duration;
    }

    protected override void OnRender()
    {
    }
}
