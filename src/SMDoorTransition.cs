/*
 * Plays a door animation with a full-screen shader overlay as a scene-transition effect. Prepare
 * picks the door clip for the current state and sets the run length. OnRender draws the overlay
 * each frame until Process reports the time is up. Update then removes the transition once the
 * "on" clip has finished.
 */
using UnityEngine;
using ZendaRa;

//门转场实现
[AddComponentMenu("Scripts/SceneManager/Door Transition")]
public class SMDoorTransition : SMPostRenderTransition{
	public float pixelateStartOffset;
	public float maxBlockSize = 50F;
	public float pixelateDuration = 2F;
	
	public float fadeStartOffset = 1.5F;
	public float fadeDuration = 0.5F;
	
	
	private Material material;
	private float duration;
	
	private float pixelateProgress;
	private float fadeProgress;
	
	public GameObject[] objShowArray;

	protected Animator doorAnimator;

	protected GameObject lodingObj;


	private Transform loadTran;
	
	protected override void Awake(){
		base.Awake();
		doorAnimator = transform.Find("Canvas/men").GetComponent<Animator>();
		lodingObj = transform.Find("Canvas/loading").gameObject;
		loadTran = transform.Find("Canvas/loading/load").transform;
		loadTran.RotateAround(Vector3.zero,Vector3.forward,360);
	}
	
	
	protected override void Prepare() {
		if(material == null) {
			material = new Material(Shader.Find("Scene Manager/Pixelate Effect"));
		}
		
		// The run lasts until the later of the two effects ends. With the defaults, 0 + 2 and 1.5
		// + 0.5 both give 2 seconds.
		duration = Mathf.Max(pixelateStartOffset + pixelateDuration, fadeStartOffset + fadeDuration);
		
		switch(state) {
		case SMTransitionState.In:
			doorAnimator.Play("on");
			if(AudioManager.Instance != null){
			}
			lodingObj.SetActive(false);
			break;
		case SMTransitionState.Out:
			if(AudioManager.Instance != null){
			}
			doorAnimator.Play("off");
			lodingObj.SetActive(true);
			break;
		default:
			break;
		}
	}

	protected override bool Process(float elapsedTime) {
		// Returning false ends this transition's timed phase. Removing the object is left to
		// Update.
		return elapsedTime < duration;
	}
	
	protected override void OnRender() {
		GL.PushMatrix();
		GL.LoadOrtho();
		GL.LoadIdentity();
		
		DrawImage();
		
		GL.PopMatrix();
	}
	
	private void DrawImage() {
		// The block size grows linearly from 1 at progress 0 to 51 at progress 1 when maxBlockSize
		// is 50. The +1 keeps it from reaching 0.
		material.SetFloat("_BlockSize", pixelateProgress * maxBlockSize + 1);
		material.SetFloat("_FadeOffset", fadeProgress);
		
		// The quad is drawn once for each shader pass, in unit coordinates that LoadOrtho maps to
		// the whole screen.
		for (int i = 0 ; i < material.passCount ; ++i) {
			material.SetPass(i);
			
			GL.Begin(GL.QUADS);
			GL.TexCoord3(0, 0, 0); GL.Vertex3(0, 0, 0);
			GL.TexCoord3(0, 1, 0); GL.Vertex3(0, 1, 0);
			GL.TexCoord3(1, 1, 0); GL.Vertex3(1, 1, 0);
			GL.TexCoord3(1, 0, 0); GL.Vertex3(1, 0, 0);
			GL.End();
		}
	}
	
	public override void OnEnterTransition() {
		base.OnEnterTransition();
		transitionCamera.enabled = false;
	}
	
	public override void OnExitTRansition() {
		base.OnExitTRansition();
		transitionCamera.enabled = true;
	}
	
	AnimatorStateInfo animatorInfo;

	/// <summary>
	/// 检查动画状态播放完成
	/// </summary>
	void Update(){
		animatorInfo = doorAnimator.GetCurrentAnimatorStateInfo(0);
		// normalizedTime above 1 means the clip has played through once. Only the "on" clip ends
		// the transition.
		if(animatorInfo.normalizedTime > 1 && animatorInfo.IsName("on")){
			//场景切换完成
			Destroy(mask);
			Destroy(this.gameObject);
		}
	}
}
