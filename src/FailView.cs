/*
 * Drives the defeat screen. InitOnce credits the round's coin reward to the profile at once. It
 * then sets the fail-reason text, the ad button and a mode-specific layout, wires the buttons, and
 * starts the animation chain. CoinCache counts up the reward label, then starts RefreshCoin, which
 * counts up the balance, and ParticleCoin, which flies coins to the gold icon. Both run only when
 * the reward is non-zero. OnExit kills all tweens and destroys the view.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ZendaRa;

public class FailView : BaseView
{
	Button btn_back;
	Button btn_weapon_choose;
	Button btn_restart;
	Button btn_special;
	Button btn_quitPractise;
	Text copyGold;
	Text DayText;
	ParticleSystem particle;
	GameObject gold;
	/// <summary>
	/// Holds the balance before this round's reward, and RefreshCoin tweens it up to the new total.
	/// It is also the number shown on the gold label.
	/// </summary>
	int preGold;
	int rewardGold; // mark current panel's gold
	/// <summary>
	/// Tweened from 0 to rewardGold to drive the reward label.
	/// </summary>
	int coinCache; // cache
	Text name;
	Text QuitText;
	/// <summary>
	/// Sampled in CoinCache after the half-second wait, not in InitOnce; ParticleCoin scatters
	/// spawned coins around it.
	/// </summary>
	Vector3 ParticleStartPositon;
	Vector3 ParticleEndPosition;
	GameObject tipPoint;
	GameMode gamemode; //game mode
	
	public override void OnEnter (BaseContext context)
	{
		base.OnEnter (context);
		AudioManager.Instance.PlayTone(ToneType.Fail);
	}
	
	public override void OnExit (BaseContext context)
	{
		base.OnExit (context);
		// KillAll(false) stops every active tween, not only this view's, so no count-up or
		// coin-path callback touches this view after it is destroyed.
		DOTween.KillAll (false);
		Destroy (this.gameObject);
	}
	
	public override void OnPause (BaseContext context)
	{
		base.OnPause (context);
	}
	
	public override void OnResume (BaseContext context)
	{
		base.OnResume (context);
	}
	
	/// <summary>
	/// Order matters here. The reward is added to the saved coins before AlertNextWeapon runs, so
	/// the affordability check sees the new total.
	/// </summary>
	public override void InitOnce ()
	{
		base.InitOnce ();

		// get ui components
		tipPoint                = transform.Find ("bg/btn_weapon_choose/tipPoint").gameObject;
		btn_back                = transform.Find ("bg/btn_back").GetComponent<Button> ();
		btn_weapon_choose       = transform.Find ("bg/btn_weapon_choose").GetComponent<Button> ();
		btn_restart             = transform.Find ("bg/btn_restart").GetComponent<Button> ();
		btn_special             = transform.Find ("bg/btn_special").GetComponent<Button> ();
		copyGold                = transform.Find ("bg/coin/lab_coin_num").GetComponent<Text> ();
		name                    = transform.Find ("bg/lab_fail").GetComponent<Text> ();
		DayText                 = transform.Find ("bg/Day").GetComponent<Text> ();
		gold                    = transform.Find ("gold").gameObject;
		particle                = transform.Find ("gold/icon/Gold_coin_collection").GetComponent<ParticleSystem> ();
		ParticleEndPosition     = transform.Find ("gold/icon").gameObject.transform.position;

		// gold info init
		preGold                 = GameData.Instance.profileData.Coin;
		rewardGold              = GameData.Instance.dataUnion.currCoinReward;
		// For example, a balance of 500 with a reward of 120 stores 620 immediately, while the
		// gold label starts at 500 and is animated up later.
		GameData.Instance.profileData.Coin = preGold + GameData.Instance.dataUnion.currCoinReward;

		// alert next weapon
		AlertNextWeapon ();

		// set text
		gold.transform.Find ("goldText").GetComponent<Text> ().text = "" + preGold;

		// reason item init
		switch (GameData.Instance.dataUnion.failReason)
		{
			// A fail reason outside these three cases leaves the label's existing text.
			case FailReason.characterDead:
				name.text = LTLocalization.GetText("87");
				break;
			case FailReason.weaponUseUp:
				name.text = LTLocalization.GetText("88");
				break;
			case FailReason.timeOut:
				name.text = LTLocalization.GetText("89");
				break;
		}

		// bonus
		switch (GameData.Instance.dataUnion.adsResult)
		{
			// None hides the special button. Double leaves it visible with no listener added here.
			// Revive wires it to WatchAds and relabels it.
			case AdsResult.None:
				btn_special.gameObject.SetActive (false);
				break;
			case AdsResult.Double:
				break;
			case AdsResult.Revive:
				// Removing before adding keeps WatchAds registered only once if InitOnce runs
				// again.
				btn_special.onClick.RemoveListener (WatchAds);
				btn_special.onClick.AddListener (WatchAds);
				transform.Find ("bg/btn_special/Text").GetComponent<Text>().text = LTLocalization.GetText("94");
				break;
		}

		// game mode efficacy
		switch (GameData.Instance.gameMode) {
			// Practice mode hides the four normal buttons and replaces them with a quit button
			// that also calls ReturnMenu. It then overrides the fail-reason label set above.
			case GameMode.PracticeMode:
				btn_back.gameObject.SetActive (false);
				btn_weapon_choose.gameObject.SetActive (false);
				btn_restart.gameObject.SetActive (false);
				btn_special.gameObject.SetActive (false);
				btn_quitPractise = transform.Find ("bg/btn_quitPractise").GetComponent<Button>();
				btn_quitPractise.gameObject.SetActive (true);
				btn_quitPractise.onClick.AddListener (ReturnMenu);
				QuitText                = transform.Find ("bg/btn_quitPractise/Text").GetComponent<Text> ();
				QuitText.text           = LTLocalization.GetText("92");
				name.text = LTLocalization.GetText("99");
				break;
			case GameMode.BossMode:
				DayText.text = "DAY"+GameData.Instance.dataUnion.currEnterProcess;
				break;
			case GameMode.EndlessMode:
				// Endless mode submits the profile's endless kill count as the score.
				PluginManager.Instance.SubmitScore (GameData.Instance.profileData.EndlessKillCount);
				break;
		}

		// set button click callback
		btn_back.onClick.AddListener(ReturnMenu);
		// The weapon and restart buttons hide the coin container and kill all tweens before
		// loading a scene, so the coin flights and count tweens stop where they are.
		btn_weapon_choose.onClick.AddListener (() => {
			AudioManager.Instance.PlayTone(ToneType.ButtonClick);
			transform.Find ("particle").gameObject.SetActive (false);
			DOTween.KillAll (false);
			SMSceneManager.Instance.LoadScreen (SceneType.HOMESCENE);
			HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.ChooseWeaponView;
		});
		btn_restart.onClick.AddListener (() => {
			AudioManager.Instance.PlayTone(ToneType.ButtonClick);
			transform.Find ("particle").gameObject.SetActive (false);
			DOTween.KillAll (false);
			SMSceneManager.Instance.LoadScreen (SceneType.FIGHTSCENE);
		});

		//cache coin
		coinCache = 0;
		
		// start anim corutine
		StartCoroutine (CoinCache ());
	}

	/// <summary>
	/// Shared by the back button and the practice quit button; it opens the home scene on its main
	/// view.
	/// </summary>
	void ReturnMenu(){
		AudioManager.Instance.PlayTone(ToneType.ButtonClick);
		transform.Find ("particle").gameObject.SetActive (false);
		SMSceneManager.Instance.LoadScreen (SceneType.HOMESCENE);
		HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.HomeView;
	}
	
	void WatchAds()
	{
		AudioManager.Instance.PlayTone(ToneType.ButtonClick);
		PluginManager.Instance.ShowRewardAds (AdsFinshed);
	}
	
	/// <summary>
	/// Reward-ad callback. It hides the special button so the reward can't be claimed twice, then
	/// posts WatchAdsEnd with this view as sender.
	/// </summary>
	void AdsFinshed()
	{
		btn_special.gameObject.SetActive (false);
		Singleton<XJEventManager>.Instance.PostNotification (XJEventType.WatchAdsEnd, this, System.EventArgs.Empty);
	}

	/// <summary>
	/// After a 0.5 s delay, tweens coinCache from 0 to rewardGold over 1 s and refreshes the label
	/// on every update. With a zero reward, the label stays at 0 and no particles or balance
	/// animation start.
	/// </summary>
	IEnumerator CoinCache()
	{
		yield return new WaitForSeconds (0.5f);
		ParticleStartPositon = transform.Find ("bg/coin/tex_coin").gameObject.transform.position;

		// count up the reward coins
		Tween countTween = DOTween.To (() => coinCache, x => coinCache = x, rewardGold, 1f);
		countTween.OnUpdate (() => {
			copyGold.text = coinCache + "";
		});

		if (rewardGold != 0) {
			StartCoroutine (RefreshCoin ());
			StartCoroutine (ParticleCoin ());
		}
	}

	/// <summary>
	/// Starts 1 s after the reward count begins, as that tween finishes. It plays the particle,
	/// tweens preGold up to the saved balance over 1 s, and scales the gold label to 1.2, shrinking
	/// it back after 0.8 s.
	/// </summary>
	IEnumerator RefreshCoin()
	{
		yield return new WaitForSeconds (1f);
		particle.Play ();

		// count up the total coins
		Tween totalTween = DOTween.To (() => preGold, x => preGold = x, GameData.Instance.profileData.Coin, 1f);
		totalTween.OnUpdate (() => {
			gold.transform.Find ("goldText").GetComponent<Text> ().text = preGold + "";
		});

		gold.transform.Find ("goldText").DOScale (new Vector3 (1.2f, 1.2f, 1.2f), 1f);
		yield return new WaitForSeconds (0.8f);
		gold.transform.Find ("goldText").DOScale (Vector3.one, 0.2f);
		particle.Stop ();

		coinCache = rewardGold;
		rewardGold = rewardGold * 2;
		preGold = preGold + GameData.Instance.dataUnion.currCoinReward;
	}

	/// <summary>
	/// Spawns 20 pooled coins, one every 0.03 s, each at a random point within ±3 on x and ±1.5 on
	/// y of the start position, with z set to 0.
	/// </summary>
	IEnumerator ParticleCoin()
	{
		for (int i = 0; i < 20; i++) {
			yield return new WaitForSeconds (0.03f);

			GameObject obj = ResourceManager.Instance.GetObjectFromPool ("View/FightScene/ParticleCoin", true, (int)PoolInfo.FightEffect);
			obj.transform.localScale = Vector3.one * 1.5f;
			// The coin keeps its world position here; the world position is then set directly on
			// the next lines.
			obj.transform.SetParent (transform.Find ("particle"));

			float posX = Random.Range (ParticleStartPositon.x - 3f, ParticleStartPositon.x + 3f);
			float posY = Random.Range (ParticleStartPositon.y - 1.5f, ParticleStartPositon.y + 1.5f);
			obj.transform.position = new Vector3 (posX, posY, 0f);

			// fly the coin to the gold icon
			Vector3[] path = new Vector3[] { obj.transform.position, ParticleEndPosition };
			// Each coin follows a two-point Catmull-Rom path to the gold icon over 1 s with cubic
			// ease-in. The 10 is the path resolution and red is the editor gizmo colour. On
			// completion the coin goes back to the pool.
			Tween tweener = obj.transform.DOPath (path, 1f, PathType.CatmullRom, PathMode.TopDown2D, 10, Color.red).SetEase (Ease.InCubic);
			tweener.OnComplete (() => {
				DestroyObj (obj);
			});
		}
	}

	void DestroyObj(GameObject obj)
	{
		ResourceManager.Instance.ReturnObjectToPool (obj);
	}

	/// <summary>
	/// Treats the weapon list as an ordered unlock chain and checks only the weapon right after the
	/// highest-indexed owned one. For example, with five weapons and indices 0–2 owned, weapon 3 is
	/// offered if Coin covers its upgradeCoinCost. With none owned, index -1 makes weapon 0 the
	/// candidate. Owning the last weapon stores -1.
	/// </summary>
	void AlertNextWeapon()
	{
		// find the last owned weapon
		int lastOwnIndex = -1;
		for (int i = 0; i < GameData.Instance.weaponDataList.Count; i++) {
			if (GameData.Instance.weaponDataList[i].Own) {
				lastOwnIndex = i;
			}
		}

		if (lastOwnIndex >= GameData.Instance.weaponDataList.Count - 1) {
			GameData.Instance.dataUnion.enableWeaponIndex = -1;
		} else if (GameData.Instance.profileData.Coin >= GameData.Instance.weaponDataList[lastOwnIndex + 1].upgradeCoinCost) {
			GameData.Instance.dataUnion.enableWeaponIndex = lastOwnIndex + 1;
		} else {
			GameData.Instance.dataUnion.enableWeaponIndex = -1;
		}

		// The tip dot is only turned on here, never off.
		if (GameData.Instance.dataUnion.enableWeaponIndex != -1) {
			tipPoint.SetActive (true);
		}
	}
}
