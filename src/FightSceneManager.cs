/*
 * Runs one fight scene. Awake sets up the UI context and five lane heights. Init picks the stage
 * data by game mode, and GameStart loads the background, the player, the spawn intervals and an
 * optional timer. Update then feeds monsters through ArcadesStep and SpawnMonsterByWave using
 * shared wave counters, while mode-specific coroutines ramp up difficulty over time. Event
 * handlers for kills, death, weapon exhaustion, exit, ad completion and the opening movie update
 * those counters; every ending path checks and sets isGameFinish, so only the first one writes the
 * result into GameData and posts a fight-end event.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;
using AnimationState = Spine.AnimationState;

public class FightSceneManager : MonoBehaviour
{
	#region variables
	
	/// <summary>
	/// Seconds left on the stage clock, counted down by TimerTick only when the stage limitTime is
	/// not -1.
	/// </summary>
	private int      timeRemind;
	private Coroutine timerCoroutine;
	
	/// <summary>
	/// Vertical offsets of the five lanes above the ground, filled in Awake and indexed by lane
	/// number 0 to 4.
	/// </summary>
	private float[] monsterLines;
	/// <summary>
	/// Must already hold five entries, because GameStart assigns them by index instead of adding.
	/// </summary>
	public  List<Transform> groundLines = new List<Transform>();

	private float currIntervalTime;

	private StageData stageData;

	private bool isGameFinish;
	private bool isFightStart;

	private GameMode gameMode;
	
	private int totalMonsterNum; 
	private int currIntervalTimeIndex;
	/// <summary>
	/// Monsters spawned in the current small wave; reset to zero when that wave's refresh time has
	/// elapsed.
	/// </summary>
	private float currMonsterNum;
	/// <summary>
	/// currMonsterBigWaveNum counts spawns in the current big wave, while
	/// currSurplusMonsterNumBigWave rises on each spawn and falls on each non-ragdoll kill, so it
	/// tracks how many of them are still alive.
	/// </summary>
	private float currMonsterBigWaveNum;
	private float currSurplusMonsterNumBigWave;
	private int currWave;

	private float currRefreshTime;
	/// <summary>
	/// Set once the running spawn total reaches stageData.monsterNum, or on a boss-mode win; after
	/// that SpawnMonsterByWave does nothing.
	/// </summary>
	private bool isEnterMaxNum;

	private float currMonsterTotalNum;

	private GameObject bgObject;
	private Transform  ground;
	private float      offsetY;
	private float rewardCoin;

	/// <summary>
	/// Endless-mode bonuses: the currAdditive fields are running totals added to each new monster,
	/// the additive fields are the per-step increments, and the scale fields multiply those
	/// increments so the growth compounds.
	/// </summary>
	private float currAdditiveHealth;
	private float additiveHealth;
	private float healthIntervalTime;

	private float additiveIntervalTime;
	private float additiveScale;

	private float currAdditiveSpeed;
	private float additiveSpeed;
	private float speedIntervalTime;

	private float additiveSpeedIntervalTime;
	private float additiveSpeedScale;
	
	private float currAdditiveCoin;
	private float additiveCoin;
	private float coinIntervalTime;

	private float additiveCoinIntervalTime;
	private float additiveCoinScale;
	
	private int currBossRefreshIndex;
	private float currBossTime;
	/// <summary>
	/// True while an endless-mode boss is alive; Update suspends all endless spawning until
	/// MonsterKilled clears it for that boss.
	/// </summary>
	private bool isBossSpawn;

	private Character boss;
	private int endlessKillNum;

	private bool isStartTeacherTrain;
	private List<Character> monsters;
	/// <summary>
	/// Failures so far in this fight, shared by death, weapon exhaustion and timeout, so only the
	/// first failure offers a revive.
	/// </summary>
	private int              deadTime;

	/// <summary>
	/// Counts boss-mode wins; from the second one onward no double-coin ad is offered.
	/// </summary>
	private int doubleCoinTime;
	private bool isRagdollDead;
	
	/// <summary>
	/// Working copy of the stage intervals, so ControlMonsterIntervalTime can shrink it without
	/// changing stageData.
	/// </summary>
	private float[] monsterAppearInterval;
	#endregion

	#region Unity CallBacks

	private void Awake()
	{
		ContextManager.Instance.Init();
		UIManager.Instance.Init();
		ContextManager.Instance.Push(new FightContext());
		
		monsterLines = new float[5];
		monsterLines[0] = GameData.Instance.gloabalConstantData.downToUp1;
		monsterLines[1] = GameData.Instance.gloabalConstantData.downToUp2;
		monsterLines[2] = GameData.Instance.gloabalConstantData.downToUp3;
		monsterLines[3] = GameData.Instance.gloabalConstantData.downToUp4;
		monsterLines[4] = GameData.Instance.gloabalConstantData.downToUp5;
		// offsetY is the ground height used for the player and for every spawn position.
		offsetY = -5;
	}

	private void OnEnable()
	{
		// OnDisable removes the same six handlers, so the subscriptions live only while this
		// component is enabled.
		XJEventManager.Instance.AddListener(XJEventType.MonsterKilled,   MonsterKilled);
		XJEventManager.Instance.AddListener(XJEventType.CharacterDead,   CharacterDead);
		XJEventManager.Instance.AddListener(XJEventType.weaponNumUseUp,  WeaponUseUp);
		XJEventManager.Instance.AddListener(XJEventType.GameExit,        GameExit);
		XJEventManager.Instance.AddListener(XJEventType.WatchAdsEnd,     WatchAdsFinish);
		XJEventManager.Instance.AddListener(XJEventType.MovieStage1Finish,     WatchStage1Finish);
	}

	private void OnDisable()
	{
		XJEventManager.Instance.RemoveListener(XJEventType.MonsterKilled,   MonsterKilled);
		XJEventManager.Instance.RemoveListener(XJEventType.CharacterDead,   CharacterDead);
		XJEventManager.Instance.RemoveListener(XJEventType.weaponNumUseUp,  WeaponUseUp);
		XJEventManager.Instance.RemoveListener(XJEventType.GameExit,        GameExit);
		XJEventManager.Instance.RemoveListener(XJEventType.WatchAdsEnd,     WatchAdsFinish);
		XJEventManager.Instance.RemoveListener(XJEventType.MovieStage1Finish,     WatchStage1Finish);
		
		// Leaving the scene also requests an interstitial ad for the GameMiddle slot.
		PluginManager.Instance.RequestInterstitial(AdsPosition.GameMiddle);
	}

	private void Start()
	{
		// Each fight ending pauses TimeManager, so a new scene unpauses after setup.
		Init();
		if (TimeManager.Instance.IsPaused)
		{
			TimeManager.Instance.UnPause(true);
		}
	}

	private void Init()
	{
		XJEventManager.Instance.PostNotification(XJEventType.GameStart, this, null);
		monsters = new List<Character>();
		gameMode = GameData.Instance.gameMode;
		switch (gameMode)
		{
			case GameMode.PracticeMode:
				// Stage keys are "100" for practice, "200" plus the chosen progress for boss mode
				// (progress 3 gives "203"), and "1000" for endless.
				stageData = GameData.Instance.copyDataDictionary[100 + ""];
				gameObject.AddComponent<TeacherStage>();
				StartCoroutine(SpawnRagdoll());
				break;
			case GameMode.BossMode:
				int currEnterProcess = GameData.Instance.dataUnion.currEnterProcess;
				stageData = GameData.Instance.copyDataDictionary[200 + currEnterProcess + ""];
				// The first time stage 1 is entered, the plot animation plays and Init returns
				// before GameStart; WatchStage1Finish starts spawning and calls GameStart once the
				// movie ends.
				if (currEnterProcess == 1 && !GameData.Instance.dataUnion.isWatchFirstStageMovie)
				{
					GameData.Instance.dataUnion.isWatchFirstStageMovie = true;
					GameObject plotPrefab = ResourceManager.Instance.GetObjectFromPool("View/FightScene/PlotAnimation", true, 1);
					plotPrefab.transform.localPosition = Vector3.zero;
					plotPrefab.transform.localScale = Vector3.one;
					plotPrefab.transform.SetParent(transform, false);
					return;
				}
				else
				{
					StartCoroutine(SpawnArcades());
				}
				break;
			case GameMode.EndlessMode:
				stageData = GameData.Instance.copyDataDictionary[1000 + ""];
				StartCoroutine(SpawnEndless());
				break;
		}
		GameStart();
	}

	private void GameStart()
	{
		string scene = stageData.scene;
		// The background prefab must contain Ground/ground and Ground/groundLine0 to groundLine4;
		// each line is moved to its lane height above the ground.
		GameObject objectBg = Resources.Load("prefab/Background/" + scene) as GameObject;
		bgObject = Instantiate(objectBg);
		ground = bgObject.transform.Find("Ground/ground");
		for (int i = 0; i < 5; i++)
		{
			groundLines[i] = bgObject.transform.Find("Ground/groundLine" + i);
			groundLines[i].transform.position = ground.position + new Vector3(0, monsterLines[i], 0);
		}

		GameData.Instance.dataUnion.mainCharacter = CreatePlayer();

		monsterAppearInterval = new float[stageData.monsterAppearInterval.Length];
		for (int i = 0; i < monsterAppearInterval.Length; i++)
		{
			monsterAppearInterval[i] = stageData.monsterAppearInterval[i];
		}
		XJEventManager.Instance.PostNotification(XJEventType.FightStart, this, null);
		// A limitTime of -1 means the stage has no clock.
		if (stageData.limitTime != -1)
		{
			timeRemind = stageData.limitTime;
			timerCoroutine = StartCoroutine(TimerTick());
		}
		StartCoroutine(StartFight());
	}

	IEnumerator StartFight()
	{
		// Update spawns nothing until this 0.3 second delay has passed.
		yield return new WaitForSeconds(0.3f);
		isFightStart = true;
	}

	// Update is called once per frame
	void Update()
	{
		if (isFightStart)
		{
			// Practice spawning waits for isStartTeacherTrain, which is set three seconds after
			// the ragdoll dies.
			if (gameMode == GameMode.PracticeMode)
			{
				if(isStartTeacherTrain)
					ArcadesStep();
			}

			if (gameMode == GameMode.BossMode)
			{
				ArcadesStep();
			}

			if (gameMode == GameMode.EndlessMode)
			{
				if (!isBossSpawn)
				{
					ArcadesStep();
					SpawnBossByTime();
				}
			}
		}
	}

	private void ArcadesStep()
	{
		// Big-wave gate. Example: with maxNumPerBigWave 10 and refreshNumPerBigWave 3, after ten
		// spawns nothing more appears until at most three of them are still alive; then the
		// big-wave count resets and spawning resumes.
		if (currMonsterBigWaveNum >= stageData.maxNumPerBigWave)
		{
			if (currSurplusMonsterNumBigWave <= stageData.refreshNumPerBigWave)
			{
				currMonsterBigWaveNum = 0;
				SpawnMonsterByWave();
			}
		}
		else
		{
			SpawnMonsterByWave();
		}
	}

	IEnumerator SpawnRagdoll()
	{
		yield return new WaitForSeconds(Random.Range(0.5f, 1.1f));
		
		// Practice begins with a single ragdoll in the middle lane, 5 units right of the camera;
		// its death starts the weapon tutorial in MonsterKilled.
		CreateOpponent("100", new Vector3(Camera.main.transform.position.x + 5, offsetY + monsterLines[2], 0), 2, CharacterType.Ragdoll);
		
		yield return null;
	}

	IEnumerator SpawnRagdollWave()
	{
		yield return new WaitForSeconds(3);
		totalMonsterNum = stageData.monsterNum;
		isStartTeacherTrain = true;
		yield return null;
	}
	
	IEnumerator SpawnArcades()
	{
		StartCoroutine("ControlMonsterIntervalTime");
		// Boss-mode spawning itself runs from Update; this only starts the interval speed-up and
		// loads the kill target used for the win check.
		totalMonsterNum = stageData.monsterNum;
		yield return null;
	}
	
	IEnumerator SpawnEndless()
	{
		// Endless mode never reaches the spawn cap; its difficulty comes from the four ramp
		// coroutines started below.
		stageData.monsterNum = int.MaxValue;
		StartCoroutine("ControlMonsterIntervalTime");
		StartCoroutine("ControlMonsterHealth");
		StartCoroutine("ControlMonsterHealthAdditiveScale");
		StartCoroutine("ControlMonsterSpeed");
		StartCoroutine("ControlMonsterSpeedAdditiveScale");
		yield return null;
	}

	private void SpawnMonsterByWave()
	{
		if(isEnterMaxNum) return;
		
		// currWave indexes both maxNumPerWave and maxRefreshTimePerWave but wraps by the latter's
		// length, so the two arrays need matching lengths.
		if (currMonsterNum < stageData.maxNumPerWave[currWave])
		{
			currIntervalTime += Time.deltaTime;
			float interval = monsterAppearInterval[currIntervalTimeIndex] ;
			
			// One monster per elapsed interval, cycling through the intervals. Example: with
			// intervals {2, 1}, monsters appear at 2 s, then 1 s later, then 2 s later, and so on.
			if (currIntervalTime >= interval)
			{
				currIntervalTime = 0;
				currIntervalTimeIndex = (currIntervalTimeIndex + 1) % monsterAppearInterval.Length;
				// With int bounds Random.Range excludes the upper bound, so the lane is 0 to 4.
				int randomLayer = Random.Range(0, 5);
				string id = string.Empty;
				// Boss stages always spawn bossRandID[0] and report it as the boss; other stages
				// pick a random id from monsterRandID.
				if (stageData.stageType == StageType.Boss)
				{
					if (stageData.bossRandID.Length == 0)
					{
						Debug.Log("大怪随机ID不正确 长度为0");
					}
					id = stageData.bossRandID[0];
				}
				else
				{
					if (stageData.monsterRandID.Length == 0)
					{
						Debug.Log("小怪随机ID不正确 长度为0");
					}
					id = stageData.monsterRandID[Random.Range(0, stageData.monsterRandID.Length)];
				}
				// New monsters appear 15 units right of the camera, at the chosen lane height.
				Character monster = CreateOpponent(id, new Vector3(Camera.main.transform.position.x + 15, offsetY + monsterLines[randomLayer], 0), randomLayer);
				currMonsterNum++;
				currMonsterTotalNum++;
				if (stageData.stageType == StageType.Boss)
				{
					boss = monster;
					XJEventManager.Instance.PostNotification(XJEventType.BossCreate, this, new BossEventArgs(boss));
				}
				if (currMonsterTotalNum >= stageData.monsterNum)
				{
					isEnterMaxNum = true;
				}

				currMonsterBigWaveNum++;
				currSurplusMonsterNumBigWave++;
			}
		}
		else
		{
			// Once the wave is full, the next wave starts after maxRefreshTimePerWave[currWave]
			// seconds, whether or not its monsters are dead.
			currRefreshTime += Time.deltaTime;
			if (currRefreshTime >= stageData.maxRefreshTimePerWave[currWave])
			{
				currMonsterNum = 0;
				currIntervalTime = 0;
				currRefreshTime = 0;
				currWave = (currWave + 1) % stageData.maxRefreshTimePerWave.Length;
			}
		}
	}

	private void SpawnBossByTime()
	{
		// Each boss waits for the next entry of bossAppearInterval, wrapping around, and always
		// lands in the middle lane.
		currBossTime += Time.deltaTime;
		if (currBossTime >= stageData.bossAppearInterval[currBossRefreshIndex])
		{
			currBossTime = 0;
			currBossRefreshIndex = (currBossRefreshIndex + 1) % stageData.bossAppearInterval.Length;
			int layer = 2;
			string id = stageData.bossRandID[Random.Range(0, stageData.bossRandID.Length)];
			boss = CreateOpponent(id, new Vector3(Camera.main.transform.position.x + 15, offsetY + monsterLines[layer], 0), layer);
			XJEventManager.Instance.PostNotification(XJEventType.BossCreate, this, new BossEventArgs(boss));
			isBossSpawn = true;
		}
	}
	
	IEnumerator ControlMonsterIntervalTime()
	{
		// Each wait counts from the previous step. Example: speedUpNode {30, 30} with speedUpScale
		// 0.9 turns an interval of 2 into 1.8 after 30 s and 1.62 after 60 s; after that it does
		// not change.
		for (int i = 0; i < stageData.speedUpNode.Length; i++)
		{
			yield return new WaitForSeconds(stageData.speedUpNode[i]);
			for (int j = 0; j < monsterAppearInterval.Length; j++)
			{
				monsterAppearInterval[j] *= stageData.speedUpScale;
			}
		}
	}
	
	public IEnumerator ControlMonsterHealth()
	{
		healthIntervalTime = stageData.healthIntervalTime;
		additiveHealth = stageData.additiveHealth;
		while (true)
		{
			yield return new WaitForSeconds(healthIntervalTime);
			// The bonus reaches only monsters created after this step; because
			// ControlMonsterHealthAdditiveScale multiplies additiveHealth, later steps can add
			// more than earlier ones.
			currAdditiveHealth += additiveHealth;
		}
	}
	public IEnumerator ControlMonsterHealthAdditiveScale()
	{
		additiveIntervalTime = stageData.additiveIntervalTime;
		additiveScale = stageData.additiveScale;
		while (true)
		{
			yield return new WaitForSeconds(additiveIntervalTime);
			additiveHealth *= additiveScale;
		}
	}
	
	public IEnumerator ControlMonsterSpeed()
	{
		speedIntervalTime = stageData.speedIntervalTime;
		additiveSpeed = stageData.additiveSpeed;
		while (true)
		{
			yield return new WaitForSeconds(speedIntervalTime);
			currAdditiveSpeed += additiveSpeed;
			// Clamp with the value as its own minimum acts only as an upper cap, so the bonus
			// never exceeds maxAdditiveSpeed.
			currAdditiveSpeed = Mathf.Clamp(currAdditiveSpeed, currAdditiveSpeed, stageData.maxAdditiveSpeed);
		}
	}
	public IEnumerator ControlMonsterSpeedAdditiveScale()
	{
		additiveSpeedIntervalTime = stageData.additiveSpeedIntervalTime;
		additiveSpeedScale = stageData.additiveSpeedScale;
		while (true)
		{
			yield return new WaitForSeconds(additiveSpeedIntervalTime);
			additiveSpeed *= additiveSpeedScale;
		}
	}
	
	#region CreateCharacter

	private Character CreatePlayer()
	{
		GameObject objectPlayer = Resources.Load("Prefab/Character/player") as GameObject;
		GameObject player = Instantiate(objectPlayer);
		// The player starts at x 0 on the ground height, and the camera follows it.
		player.transform.position = new Vector3(0, offsetY, 0);
		player.transform.localScale = Vector3.one;
		
		Character character = player.GetComponent<Character>();
		character.Initialize(CharacterType.Player, "0");
        CameraMove.Instance.SetCameraMode(CameraMode.FollowTarget, player.transform);
		return character;
	}

	private Character CreateOpponent(string characterId, Vector3 position, int layer = 0, CharacterType type = CharacterType.Opponent)
	{
		// The prefab is chosen by the npc entry's modelAction, so the id must exist in
		// npcDataDictionary.
		GameObject objectOpponent = Resources.Load("Prefab/Character/" + ("opponent" + GameData.Instance.npcDataDictionary[characterId].modelAction)) as GameObject;
		GameObject opponent = Instantiate(objectOpponent);
		opponent.transform.position = position;
		opponent.transform.localScale = GameData.Instance.npcDataDictionary[characterId].magnification * Vector3.one;
		SkeletonRagdoll2D ragdoll2d = opponent.GetComponentInChildren<SkeletonRagdoll2D>();
		// The physics layer, the sorting layer and the character mask all use "GroundLine" plus
		// the lane; the prefab needs a SkeletonRagdoll2D and a MeshRenderer in its children.
		ragdoll2d.colliderLayer = LayerMask.NameToLayer("GroundLine" + layer);

		MeshRenderer meshRenderer = opponent.GetComponentInChildren<MeshRenderer>();
		meshRenderer.sortingLayerName = "GroundLine" + layer;
		
		Character character = opponent.GetComponent<Character>();
		character.currLayerMask = LayerMask.NameToLayer("GroundLine" + layer);
		character.Initialize(type, characterId);
		// Tracked so a revive can reposition every living monster; MonsterKilled removes only
		// non-ragdoll kills.
		monsters.Add(character);
		if (gameMode == GameMode.EndlessMode)
		{
			// Endless bonuses apply only at creation, and Blood is reset to the raised maximum.
			character.MaxBlood += currAdditiveHealth;
			character.Blood = character.MaxBlood;
			character.SetInitHealth(character.Blood, character.MaxBlood);
			character.MaxSpeed += currAdditiveSpeed;
			// The coin bonus steps with kills. Example: with 25 kills, coinIntervalTime 10,
			// additiveCoin 5, additiveCoinIntervalTime 20 and additiveCoinScale 1.5, the reward is
			// 2*5 = 10, times 1*1.5, giving 15, capped at maxAdditiveCoin. Below
			// additiveCoinIntervalTime kills the scale is 0, so nothing is added.
			float reward = (int) (endlessKillNum / stageData.coinIntervalTime) * stageData.additiveCoin;
			float additiveScale = (int) (endlessKillNum / stageData.additiveCoinIntervalTime) * stageData.additiveCoinScale;
			reward *= additiveScale;
			reward = Mathf.Clamp(reward, reward, stageData.maxAdditiveCoin);
			character.ProvideCoin += reward;
		}
		return character;
	}

	private Character CreateBoss(string characterId, Vector3 position)
	{
		Character character = CreateOpponent(characterId, position);
		XJEventManager.Instance.PostNotification(XJEventType.BossCreate, this, new BossEventArgs(character));
		return character;
	}

	IEnumerator BossDash()
	{
		// Two seconds after the last practice wave monster dies, opponent "2000" arrives in the
		// middle lane, 25 units right of the camera.
		yield return new WaitForSeconds(2f);
		CreateOpponent("2000", new Vector3(Camera.main.transform.position.x + 25, offsetY + monsterLines[2], 0), 2, CharacterType.Opponent);
	}
	#endregion
	
	#endregion

	#region EventArgs

	private void MonsterKilled(object sender, System.EventArgs args)
	{
		Character monster = (Character) sender;
		if (monster.CharacterType == CharacterType.Ragdoll)
		{
			isRagdollDead = true;
			GameData.Instance.dataUnion.teacherStep = TeacherStep.Attack;
			// The tutorial weapon pickup is placed 9 units left of the player; TeacherWeapon
			// equips it when the player comes within 2 units.
			GameObject pref = ResourceManager.Instance.GetObjectFromPool("Prefab/Weapon/TeacherWeapon", true, 1);
			pref.transform.position = GameData.Instance.dataUnion.mainCharacter.transform.position + new Vector3(-9, 0, 0);
			StartCoroutine(SpawnRagdollWave());
		}
		else
		{
			totalMonsterNum--;
			currSurplusMonsterNumBigWave--;
			rewardCoin += monster.ProvideCoin;
			monsters.Remove(monster);
			switch (GameData.Instance.gameMode)
			{
				case GameMode.PracticeMode:
					if (totalMonsterNum <= 0)
					{
						StartCoroutine("BossDash");
					}

					break;
				case GameMode.BossMode:
					if (totalMonsterNum <= 0)
					{
						isEnterMaxNum = true;
						// Progress advances and the first-finish reward is added only when the
						// entered stage equals the saved boss progress, so replays pay just the
						// collected coins.
						if (GameData.Instance.dataUnion.currEnterProcess == GameData.Instance.profileData.CurrBossProcess)
						{
							GameData.Instance.profileData.CurrBossProcess++;
							rewardCoin += stageData.firstFinishReward;
						}

						GameData.Instance.dataUnion.currCoinReward = (int) rewardCoin;
						GameData.Instance.dataUnion.adsResult = AdsResult.Double;
						// The first win offers a double-coin ad; later wins do not.
						doubleCoinTime++;
						if (doubleCoinTime >= 2)
						{
							GameData.Instance.dataUnion.adsResult = AdsResult.None;
						}
						else
						{
							GameData.Instance.dataUnion.adsResult = AdsResult.Double;
						}

						Character mainCharacter = GameData.Instance.dataUnion.mainCharacter;
						mainCharacter.FinishedAttack();
						mainCharacter.transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "idle0";
						isFightStart = false;
						XJEventManager.Instance.PostNotification(XJEventType.FightEndSuccess, this, null);
						isGameFinish = true;
						TimeManager.Instance.Pause(false);
					}

					break;

				case GameMode.EndlessMode:
					// The kill count is stored in GameData, and GameDataNeedUpdate is posted so
					// listeners refresh it.
					endlessKillNum++;
					GameData.Instance.dataUnion.currEndlessKillNum = endlessKillNum;
					XJEventManager.Instance.PostNotification(XJEventType.GameDataNeedUpdate, this, null);
					if (monster == boss)
					{
						isBossSpawn = false;
					}
					break;
			}
		}
	}

	private void WeaponUseUp(object sender, System.EventArgs args)
	{
		StartCoroutine("ResultByWeaponUseUp");
	}

	private void CharacterDead(object sender, System.EventArgs args)
	{
		// Dead monsters held by ObjectReturnScript are destroyed at once, and the result follows a
		// second later.
		ObjectReturnScript.instance.CleanAllObject();
		StartCoroutine("ResultByCharacterDead");
	}

	private void GameExit(object sender, System.EventArgs args)
	{
		Debug.Log("exit");
		// An exit from a boss stage still pays for damage dealt to the boss; a practice exit pays
		// 100 coins if the ragdoll died, and nothing otherwise.
		CalculateBossReward();
		GameData.Instance.dataUnion.currCoinReward = (int) rewardCoin;
		GameData.Instance.dataUnion.failReason = FailReason.GameExit;
		GameData.Instance.dataUnion.adsResult = AdsResult.None;
		isFightStart = false;
		if (gameMode == GameMode.PracticeMode)
		{
			GameData.Instance.dataUnion.adsResult = AdsResult.None;
			GameData.Instance.dataUnion.currCoinReward = isRagdollDead ? 100 : 0;
		}

		XJEventManager.Instance.PostNotification(XJEventType.FightEndFail, this, null);
		isGameFinish = true;
		TimeManager.Instance.Pause(false);
	}

	private void CalculateBossReward()
	{
		if (stageData.stageType == StageType.Boss && boss != null)
		{
			// Pays the fraction of health removed. Example: Blood 300 of MaxBlood 1000 with
			// ProvideCoin 50 gives (1 - 0.3) * 50 = 35 coins.
			rewardCoin += (1 - boss.Blood / boss.MaxBlood) * boss.ProvideCoin;
		}
	}

	IEnumerator TimerTick()
	{
		while (true)
		{
			// Ticks once per second and stops when the fight ends or in endless mode; at zero it
			// hands over to ResultByTimeOut, so a limitTime of 60 ends the fight about 60 s after
			// the timer starts.
			yield return new WaitForSeconds(1);
			if(isGameFinish || gameMode == GameMode.EndlessMode) break;
			timeRemind--;
			if (timeRemind <= 0)
			{
				StartCoroutine("ResultByTimeOut");
				break;
			}
		}
	}

	IEnumerator ResultByCharacterDead()
	{
		yield return new WaitForSeconds(1);

		// isGameFinish is checked after the one-second delay, so an ending registered in the
		// meantime takes precedence.
		if (!isGameFinish)
		{
			CalculateBossReward();
			GameData.Instance.dataUnion.currCoinReward = (int) rewardCoin;
			GameData.Instance.dataUnion.failReason = FailReason.characterDead;
			deadTime++;
			// The first failure offers a revive ad; the second and later ones offer none.
			if (deadTime >= 2)
			{
				GameData.Instance.dataUnion.adsResult = AdsResult.None;
			}
			else
			{
				GameData.Instance.dataUnion.adsResult = AdsResult.Revive;
			}

			if (gameMode == GameMode.EndlessMode)
			{
				// Endless runs never offer a revive; they save the kill count when it ties or
				// beats the profile best.
				if (endlessKillNum >= GameData.Instance.profileData.EndlessKillCount)
				{
					GameData.Instance.profileData.EndlessKillCount = endlessKillNum;
				}

				GameData.Instance.dataUnion.adsResult = AdsResult.None;
			}

			if (gameMode == GameMode.PracticeMode)
			{
				GameData.Instance.dataUnion.adsResult = AdsResult.None;
				// A practice failure always pays a flat 100 coins.
				GameData.Instance.dataUnion.currCoinReward = 100;
			}

			isFightStart = false;
			XJEventManager.Instance.PostNotification(XJEventType.FightEndFail, this, null);
			isGameFinish = true;
		}
	}

	IEnumerator ResultByWeaponUseUp()
	{
		yield return new WaitForSeconds(1);

		// Endless mode ignores running out of weapon uses.
		if (!isGameFinish && gameMode != GameMode.EndlessMode)
		{
			CalculateBossReward();
			GameData.Instance.dataUnion.currCoinReward = (int) rewardCoin;
			deadTime++;
			if (deadTime >= 2)
			{
				GameData.Instance.dataUnion.adsResult = AdsResult.None;
			}
			else
			{
				GameData.Instance.dataUnion.adsResult = AdsResult.Revive;
			}

			GameData.Instance.dataUnion.failReason = FailReason.weaponUseUp;
			isFightStart = false;
			XJEventManager.Instance.PostNotification(XJEventType.FightEndFail, this, null);
			isGameFinish = true;
			TimeManager.Instance.Pause(false);
		}
	}

	IEnumerator ResultByTimeOut()
	{
		yield return new WaitForSeconds(0.01f);
		if (!isGameFinish)
		{
			Debug.Log("time out");
			CalculateBossReward();
			GameData.Instance.dataUnion.currCoinReward = (int) rewardCoin;
			deadTime++;
			if (deadTime >= 2)
			{
				GameData.Instance.dataUnion.adsResult = AdsResult.None;
			}
			else
			{
				GameData.Instance.dataUnion.adsResult = AdsResult.Revive;
			}

			GameData.Instance.dataUnion.failReason = FailReason.timeOut;
			isFightStart = false;
			XJEventManager.Instance.PostNotification(XJEventType.FightEndFail, this, null);
			isGameFinish = true;
			TimeManager.Instance.Pause(false);
		}
	}

	private void WatchAdsFinish(object sender,System.EventArgs args)
	{
		// Only a Revive result restarts the fight; other ad outcomes are ignored here.
		if (GameData.Instance.dataUnion.adsResult == AdsResult.Revive)
		{
			Debug.Log("revive");
			// The player is rebuilt from its prefab with full bullets, the clock restarts from
			// limitTime, and the coin count starts again from zero.
			Destroy(GameData.Instance.dataUnion.mainCharacter.gameObject);
			GameData.Instance.dataUnion.mainCharacter = CreatePlayer();
			Character mainCharacter = GameData.Instance.dataUnion.mainCharacter;
			mainCharacter.State = CharacterState.PrepareAttack;
			isFightStart = true;
			isGameFinish = false;
			StopCoroutine(timerCoroutine);
			//time
			if (stageData.limitTime != -1)
			{
				timeRemind = stageData.limitTime;
				timerCoroutine = StartCoroutine(TimerTick());
			}

			//bullet
			mainCharacter.CurrentWeaponCount = mainCharacter.WeaponData.maxBulletNum;
			//reward coin
			rewardCoin = 0;
			//position
			mainCharacter.transform.position += new Vector3(-10, 0, 0);
			//attack
			mainCharacter.FinishedAttack();
			//monster position
			for (int i = 0; i < monsters.Count; i++)
			{
                // Hurt-box effects are cleared before each monster is moved back to 15 units right
                // of the camera in its own lane, set to walking and has its AI reset.
                CharacterHurtBox[] hurtBoxes = monsters[i].GetComponentsInChildren<CharacterHurtBox>();
				for (var j = 0; j < hurtBoxes.Length; j++)
				{
					hurtBoxes[j].DestroyEffect();
				}
				Vector3 pos = monsters[i].transform.position;
				monsters[i].transform.position = new Vector3(Camera.main.transform.position.x + 15, pos.y, pos.z);
				monsters[i].State = CharacterState.GroundWalk;
				monsters[i].moveDirection.groundType = GroundMovementType.GroundRun;
				monsters[i].ai.ResetData();
			}

			TimeManager.Instance.UnPause(false);
			XJEventManager.Instance.PostNotification(XJEventType.CharacterRevive, this, null);
			// Unpauses time and pops the top UI context so play resumes.
			ContextManager.Instance.Pop();
		}
	}
	
	private void WatchStage1Finish(object sender,System.EventArgs args)
	{
		// Init returned early for the movie, so spawning and GameStart begin here.
		StartCoroutine(SpawnArcades());
		GameStart();
	}

	#endregion
	
}
