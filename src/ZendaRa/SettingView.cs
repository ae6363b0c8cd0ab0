/*
 * Settings panel: InitOnce finds controls and registers click handlers, and OnResume re-runs Init
 * so the toggles and the no-ads button reflect state changed while another context was on top.
 * Music and sound buttons flip AudioManager flags and redraw their on/off icons. The remaining
 * buttons open email, rating or sharing, push RemoveAdsContext, or pop the context.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
	public class  SettingContext : BaseContext
	{

		public SettingContext ()
			: base (Singleton<UIManager>.Instance.GetUIType ("SettingView"))
		{

		}
	}

	public class SettingView : BaseView
	{
		private Button back;
		private Button music;
		private Button sound;
		private Button advise;
		private Button evaluate;
		private Button share; 
		private Button noads;
		
		
		private GameObject musicOff;
		private GameObject soundOff;
		
		private GameObject musicOn;
		private GameObject soundOn;




		public override void OnEnter (BaseContext context)
		{
			base.OnEnter (context);
		}

		public override void OnExit (BaseContext context)
		{
			base.OnExit (context);
			// Destroyed on exit, so each push of SettingContext builds a new view.
			Destroy (gameObject);

		}


		public override void OnPause (BaseContext context)
		{
			base.OnPause (context);
		}

		public override void OnResume (BaseContext context)
		{
			// Re-reads controls and states on resume, e.g. hiding the no-ads button if AdsDisable
			// became true in the meantime.
			Init ();
			base.OnResume (context);
		}

		public override void InitOnce ()
		{
			Init ();
			// Handlers are registered only here while Init can run again on resume, so each
			// listener is added once.
			Register ();
		}

		private void Init ()
		{
            // Reparents under the home menu's Setting child, so HomeSceneMainMenuView.Instance
            // must exist whenever Init runs.
            gameObject.transform.parent = HomeSceneMainMenuView.Instance.gameObject.transform.Find("Setting");
			back = transform.Find ("bg/btn_back").GetComponent<Button> ();
			music = transform.Find ("bg/btn_music").GetComponent<Button> ();
			sound = transform.Find ("bg/btn_sound").GetComponent<Button> ();
			advise = transform.Find ("bg/btn_advise").GetComponent<Button> ();
			evaluate = transform.Find ("bg/btn_evaluate").GetComponent<Button> ();
       
			share = transform.Find ("bg/btn_share").GetComponent<Button> ();
			noads = transform.Find ("bg/btn_noADS").GetComponent<Button> ();
			if(PluginManager.Instance.AdsDisable)
			{
				noads.gameObject.SetActive(false);
			}
          
			musicOff = transform.Find ("bg/btn_music/off").gameObject;
			soundOff = transform.Find ("bg/btn_sound/off").gameObject;


			musicOn = transform.Find ("bg/btn_music/on").gameObject;
			soundOn = transform.Find ("bg/btn_sound/on").gameObject;

		
			RefreshMusicStatus ();
			RefreshSoundStatus ();

		}

		private void Register ()
		{
			back.onClick.AddListener (OnClickReturnButton);
			music.onClick.AddListener (OnClickMusicButton);

			sound.onClick.AddListener (OnClickSoundButton);

			advise.onClick.AddListener (OnClickAdviseButton);

			evaluate.onClick.AddListener (OnClickEvaluateButton);

			share.onClick.AddListener (OnClickShareButton);

			noads.onClick.AddListener (OnClickNoAdsButton);

		}

		private void OnClickReturnButton ()
		{
			AudioManager.Instance.PlayTone (ToneType.ButtonClick);
			ContextManager.Instance.Pop ();
		}

		private void OnClickMusicButton ()
		{
			// Flips the stored flag first, then redraws the icons from it.
			AudioManager.Instance.MusicStatus = !AudioManager.Instance.MusicStatus;
			RefreshMusicStatus ();
			AudioManager.Instance.PlayTone (ToneType.ButtonClick);
		}

		private void OnClickSoundButton ()
		{
			AudioManager.Instance.SoundStatus = !AudioManager.Instance.SoundStatus;
			RefreshSoundStatus ();
			AudioManager.Instance.PlayTone (ToneType.ButtonClick);
		}

		private void OnClickAdviseButton ()
		{
			AudioManager.Instance.PlayTone (ToneType.ButtonClick);
			Utility.SendEmail (ZendaRaData.Instance.pluginManagerConfig.developerEmail);

		}

		private void OnClickEvaluateButton ()
		{
			AudioManager.Instance.PlayTone (ToneType.ButtonClick);
			Utility.RateUs ();
			
		}


		private void OnClickShareButton ()
		{
			AudioManager.Instance.PlayTone (ToneType.ButtonClick);
			Utility.Share ();

		}

		private void OnClickNoAdsButton ()
		{
			AudioManager.Instance.PlayTone (ToneType.ButtonClick);
			ContextManager.Instance.Push (new RemoveAdsContext ());

		}


		private void RefreshMusicStatus ()
		{
            // Exactly one of the on and off icons is active, matching the flag.
            if ( AudioManager.Instance.MusicStatus)

			{
				musicOff.SetActive (false);
				musicOn.SetActive (true);
			
			}
			else
			{
				musicOff.SetActive (true);
				musicOn.SetActive (false);
				
			}
			
			
		}

		private void RefreshSoundStatus ()
		{
            if ( AudioManager.Instance.SoundStatus)
			{
				soundOff.SetActive (false);
				soundOn.SetActive (true);
				
			}
			else
			{
				soundOff.SetActive (true);
				soundOn.SetActive (false);
				
			}
			
		}


	}
}
