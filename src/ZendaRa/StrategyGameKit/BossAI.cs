/*
 * Runs a boss that chases the player along a side-scrolling track. Init rolls every random
 * duration from NpcData. Decide is then called to pick a state. It first runs the boss in to a
 * random point, then loops: run, attack at random times inside a distance band, and then either
 * stop or release its skill. RunAfterDeside and AttackActorFinish close those phases and restart
 * the timers. A FightEndFail event switches the boss to an endless run at the player. Killed turns
 * it into a ragdoll pushed by the killing hit.
 */
namespace ZendaRa.StrategyGameKit
{
	using global::System;
	using UnityEngine;
	using global::Spine.Unity.Modules;
	using Spine.Unity;


	public class BossAI : AI
	{
		/// <summary>
		/// Set by the FightEndFail event. Once true, Decide skips every timer and keeps the boss
		/// running until it is Dead or Eat.
		/// </summary>
		private bool isPlayerDeath;

		/// <summary>
		/// A random x between the player's x and the boss's own x, rolled in Init. The entry run
		/// lasts until the boss's x falls to this value.
		/// </summary>
		private float startRunPosX;

		//进入舞台
		private bool isFinishFirstRun;

		//间隔时间
		private float minIntervalTime;

		private float maxIntervalTime;

		/// <summary>
		/// The wait, in seconds, from starting a decision to the stop-or-skill roll. It is
		/// re-rolled each time it elapses.
		/// </summary>
		private float intervalTime;

		private float currIntervalTime;
		//跑道时间
		private float minRunTime;

		private float maxRunTime;

		/// <summary>
		/// Seconds the boss must spend inside the distance band before it slows to a walk and
		/// starts a decision.
		/// </summary>
		private float runTime;

		private float currRunTime;
		//停止时间
		private float stopTime;

		/// <summary>
		/// Counts up only while decideState is Stop and is compared against stopTime.
		/// </summary>
		private float currStopTime;

		//跑动距离
		private float activeDistance;

		//距离随机跑动时间
		private float minDistanceRunTime;
		//距离随机跑动时间
		private float maxDistanceRunTime;

		private float currDistanceRunTime;

		private float distanceRunTime;

		/// <summary>
		/// Result of the stop-or-skill roll. It is read once isDecideDoFinish is set, to know which
		/// ending to wait for.
		/// </summary>
		private BossDecideState decideState;

		/// <summary>
		/// True while a stop or a skill is in progress. Decide then only waits for it to end, and
		/// RunAfterDeside clears it.
		/// </summary>
		private bool isDecideDoFinish;

		/// <summary>
		/// True from the run timer expiring until the stop-or-skill roll. While it is set, the
		/// attack timer is held.
		/// </summary>
		private bool isStartDecide;

		//进入攻击时间
		private float currActorTime;

		/// <summary>
		/// Random seconds, between minActorTime and maxActorTime, that must pass in the band before
		/// an attack starts.
		/// </summary>
		private float actorTime;

		private float minActorTime;

		private float maxActorTime;

		/// <summary>
		/// Set when an attack starts and cleared by AttackActorFinish or by leaving the band. While
		/// it is set, no decision or roll may begin.
		/// </summary>
		private bool isAttacking;

		private Character mainCharacter;

		public BossAI()
		{

		}

		/// <summary>
		/// Decide reads these fields and the cached player, so Init must run before it. The boss
		/// starts in GroundWalk with run movement, which carries it in until it reaches
		/// startRunPosX.
		/// </summary>
		public override void Init(Character character)
		{
			base.Init(character);
			minIntervalTime = character.NpcData.minIntervalTime;
			maxIntervalTime = character.NpcData.maxIntervalTime;
			intervalTime = UnityEngine.Random.Range(minIntervalTime, maxIntervalTime);

			minRunTime = character.NpcData.minRunTime;
			maxRunTime = character.NpcData.maxRunTime;
			runTime = UnityEngine.Random.Range(minRunTime, maxRunTime);

			minActorTime = character.NpcData.minAttackActorIntervalTime;
			maxActorTime = character.NpcData.maxAttackActorIntervalTime;

			actorTime = UnityEngine.Random.Range(minActorTime, maxActorTime);

			stopTime = character.NpcData.stopTime;
			activeDistance = character.NpcData.activeDistance;

			startRunPosX = UnityEngine.Random.Range(GameData.Instance.dataUnion.mainCharacter.transform.position.x, this.transform.position.x);

			character.State = CharacterState.GroundWalk;
			character.moveDirection.groundType = GroundMovementType.GroundRun;

			mainCharacter = GameData.Instance.dataUnion.mainCharacter;

			minDistanceRunTime = character.NpcData.minDistanceRunTime;
			maxDistanceRunTime = character.NpcData.maxDistanceRunTime;
			distanceRunTime = UnityEngine.Random.Range(character.NpcData.minDistanceRunTime, character.NpcData.maxDistanceRunTime);
		}

        /// <summary>
        /// Returns the boss to running with the chase and attack flags cleared. The timers,
        /// decision flags and entry flag keep their values.
        /// </summary>
        public override void ResetData()
        {
			isPlayerDeath = false;

			isHoldState = true;
			isAttacking = false;
			character.State = CharacterState.GroundWalk;
			character.moveDirection.groundType = GroundMovementType.GroundRun;

			isInEatSate = false;

			mainCharacter = GameData.Instance.dataUnion.mainCharacter;


		}

        /// <summary>
        /// Ignores hits in Landscape mode and while the boss is dead, eating or using its skill. It
        /// never changes the boss's state; it only rewrites the hit part on info, and unlisted
        /// parts become Other.
        /// </summary>
        public override void Damaged(DamageInfo info)
        {
			if (GameData.Instance.gameMode == GameMode.Landscape)
			{
				return;
			}
			if (character.State == CharacterState.Dead || character.State == CharacterState.Eat || character.State == CharacterState.Skill)
			{
				return;
			}

			if(character.State == CharacterState.GroundWalk && character.moveDirection.groundType == GroundMovementType.GroundWalk)
            {
				Debug.Log("damaged...");
			}
			switch (info.CharacterPart)
			{
				case CharacterPart.Head:
					info.CharacterPart = CharacterPart.Head;
					break;
				case CharacterPart.Body:
					info.CharacterPart = CharacterPart.Body;
					break;
				case CharacterPart.Defense:
					break;
				default:
					info.CharacterPart = CharacterPart.Other;
					break;
			}
		}

        /// <summary>
        /// The three attack_shou children under skeleton/collider are destroyed before the state
        /// check, so they are removed even when the boss is already dead or using its skill.
        /// </summary>
        public override void Killed(DamageInfo info)
        {
            for (int i = 0; i < 3; i++)
            {
				Transform attackObj =  character.transform.Find("skeleton/collider/attack_shou" + (i + 1));
				if (attackObj != null)
                {
					GameObject.Destroy(attackObj.gameObject);
                }
            }
			// A boss in its skill state is not turned into a ragdoll.
			if (character.State == CharacterState.Dead || character.State == CharacterState.Eat || character.State == CharacterState.Skill)
			{
				return;
			}

			character.State = CharacterState.Dead;
			SkeletonRagdoll2D ragdoll = character.transform.Find("skeleton").GetComponent<SkeletonRagdoll2D>();

			// The ragdoll's colliders take the character's current layer, cast from currLayerMask
			// to an int.
			ragdoll.colliderLayer = (int)character.currLayerMask;
			ragdoll.Apply();


			string boneName = info.BoneName;

			Transform bone = character.transform.Find("skeleton/" + boneName);

			if (bone != null)
			{

				// The hit bone is pushed by the causer's velocity times deathPower. For example, a
				// velocity of (10, 2) with deathPower 50 gives a force of (500, 100).
				bone.GetComponent<Rigidbody2D>().AddForce((Vector2)info.damageCauserVelocity * character.NpcData.deathPower);

			}

            // Copies this object's local scale onto each visual child of the skeleton, so the
            // loose parts match the character's scale. The collider, SkeletonUtility-Root and
            // Canvas children are skipped.
            if (character.transform.Find("skeleton") != null)
            {
				Transform skeletonTransform = character.transform.Find("skeleton");
				for (int i = 0; i < skeletonTransform.childCount; i++)
				{
					string curName = skeletonTransform.GetChild(i).name;
					if (curName == "collider" ||  curName == "SkeletonUtility-Root" || curName == "Canvas")
					{
						continue;

					}
					skeletonTransform.GetChild(i).localScale = this.transform.localScale;

				}
			}

			
		}

        /// <summary>
        /// Checks run in this order: Landscape mode, no blood, lost fight, Dead or Eat, the entry
        /// run, and then the timed cycle. It always returns the state it leaves on the character.
        /// </summary>
        public override CharacterState Decide()
		{
			if (GameData.Instance.gameMode == GameMode.Landscape)
			{
				return character.State;
			}
			if (character.Blood <= 0)
			{
				character.State = CharacterState.Dead;
			}

			if (isPlayerDeath && character.State != CharacterState.Eat && character.State != CharacterState.Dead)
			{
				Character mainCharacter = GameData.Instance.dataUnion.mainCharacter;

				//如果没有判断距离，就先冲
				float distance = (character.transform.position - mainCharacter.hurtBody.transform.position).magnitude;

				character.State = CharacterState.GroundRun;
				character.moveDirection.groundType = GroundMovementType.GroundRun;

				return character.State;
			}

			if (character.State == CharacterState.Dead)
			{
				return character.State;
			}

			if (character.State == CharacterState.Eat)
			{
				return character.State;
			}

			//角色进入舞台
			if (!isFinishFirstRun)
			{
				// The entry run ends on the first frame the boss's x is at or below startRunPosX.
				// Until then Decide returns early and no timer advances.
				if(transform.position.x <= startRunPosX)
                {
					character.State = CharacterState.GroundWalk;
					character.moveDirection.groundType = GroundMovementType.GroundWalk;

					isFinishFirstRun = true;
                }
			}


			if (!isFinishFirstRun)
            {
				return character.State;
            }

			if (!isDecideDoFinish)
			{
				//主角已经将他甩开
				float dis = character.transform.position.x - mainCharacter.transform.position.x;
			
				// The gap is positive while the boss is right of the player. With activeDistance
				// 8, a gap of 12 advances the run timer, 30 makes the boss run to catch up, and 5
				// advances the distance timer, which switches to walking when it expires.
				if (dis >= activeDistance && dis <= 25)
				{
					//如果还没有开始决策
					currRunTime += UnityEngine.Time.deltaTime;
					// If the run timer expires during an attack, nothing happens and currRunTime
					// keeps growing. The decision then starts on the first frame after
					// AttackActorFinish.
					if (currRunTime >= runTime)
					{
						//开始第一次决策
						if (!isAttacking)
						{
							currRunTime = 0;
							runTime = UnityEngine.Random.Range(minRunTime, maxRunTime);
							character.State = CharacterState.GroundWalk;
							character.moveDirection.groundType = GroundMovementType.GroundWalk;

							isStartDecide = true;
						}


					}
					else if (!isStartDecide && !isAttacking)
					{
						// The attack timer advances only before the run timer expires and outside
						// a decision, so attacks fall between decisions.
						currActorTime += UnityEngine.Time.deltaTime;
						if (currActorTime >= actorTime)
                        {
							currActorTime = 0;
							isAttacking = true;
							actorTime = UnityEngine.Random.Range(minActorTime, maxActorTime);
							character.State = CharacterState.Attack;
                        }
                        else
                        {
                        }

                    }

				}
				//如果大于25米开始追赶
				else if (dis > 25f)
                {
					isAttacking = false;
					character.State = CharacterState.GroundWalk;
					character.moveDirection.groundType = GroundMovementType.GroundRun;
				}
				//如果小于则随机后退
				else if (dis < activeDistance)
                {
					isAttacking = false;
					currDistanceRunTime += UnityEngine.Time.deltaTime;
					if (currDistanceRunTime >= distanceRunTime)
					{
						currDistanceRunTime = 0;
						distanceRunTime = UnityEngine.Random.Range(minDistanceRunTime, maxDistanceRunTime);
						character.State = CharacterState.GroundWalk;
						character.moveDirection.groundType = GroundMovementType.GroundWalk;
					}
				}

			//boss间隔时间
			if (isStartDecide)
			{
				// This check sits inside the not-finished branch, so the interval keeps counting
				// at any gap. A roll that comes due still waits while an attack runs.
				currIntervalTime += UnityEngine.Time.deltaTime;
				if (currIntervalTime >= intervalTime && !isAttacking)
				{
					intervalTime = UnityEngine.Random.Range(minIntervalTime, maxIntervalTime);
					currIntervalTime = 0;
					// The integer Random.Range excludes its upper bound, so value is 0 or 1,
					// giving stop and skill equal odds.
					int value = UnityEngine.Random.Range(0, 2);

					if (value == 0)
					{
						decideState = BossDecideState.Stop;
						character.State = CharacterState.GroundWalk;
						character.moveDirection.groundType = GroundMovementType.GroundStop;
					}

					if (value == 1)
					{
						decideState = BossDecideState.ReleaseSkill;
						character.State = CharacterState.Skill;
					}
					//第二次决策完成
					isDecideDoFinish = true;

					//第一次决策
					isStartDecide = false;
				}
			}
			}
            else
            {
				//停顿之后再跑动
				switch (decideState)
				{
					case BossDecideState.Stop:

						// After stopTime seconds of standing, the boss resumes running.
						currStopTime += UnityEngine.Time.deltaTime;
						Debug.Log("..");
						if (currStopTime >= stopTime)
						{
							currStopTime = 0;
							RunAfterDeside();
						}
						break;
					case BossDecideState.ReleaseSkill:
						// The skill phase ends only when SkillMovement reports the release
						// finished; this wait has no time limit.
						if (character.SkillMovement.IsSkillReleaseFinish)
						{
							Debug.Log("finish");
							RunAfterDeside();
						}
						break;
				}

			}

			return character.State;
		}

		/// <summary>
		/// Closes a stop or a skill. It clears isDecideDoFinish and the run timer, so the cycle
		/// restarts with a full run, and sets run movement.
		/// </summary>
		public void RunAfterDeside()
        {

			isDecideDoFinish = false;
			currRunTime = 0;
			character.State = CharacterState.GroundWalk;
			character.moveDirection.groundType = GroundMovementType.GroundRun;
			Debug.Log("run...");


        }


		/// <summary>
		/// Paired with OnDisable, so a disabled boss does not react to FightEndFail.
		/// </summary>
		private void OnEnable()
		{
			Singleton<XJEventManager>.Instance.AddListener(XJEventType.FightEndFail, StartCatchPlayer);
		}

		private void OnDisable()
		{
			Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.FightEndFail, StartCatchPlayer);
		}

		public virtual void RestoreHoldState()
        {
           
        }

		private void StartCatchPlayer(object sender, System.EventArgs args)
        {
			isPlayerDeath = true;
        }

        /// <summary>
        /// Ends an attack. It clears isAttacking, restarts the attack timer and leaves the boss
        /// walking, so the run timer can start a decision again.
        /// </summary>
        public void AttackActorFinish()
        {
			currActorTime = 0;
			isAttacking = false;
			character.State = CharacterState.GroundWalk;
			character.moveDirection.groundType = GroundMovementType.GroundWalk;
		}
	}

}
