/*
 * Drives a regular pursuer. While the fight lasts it runs, walks after a random run time, then
 * runs again after a random interval, with its distance to the player steering it. Hits stun it
 * according to the body part struck, and isHoldState blocks further hits until RestoreHoldState
 * clears it. After FightEndFail it closes on the player and eats it at close range. Killed turns
 * it into a ragdoll pushed by the killing hit.
 */
namespace ZendaRa.StrategyGameKit
{
	using global::System;
	using UnityEngine;
	using global::Spine.Unity.Modules;
	using Spine.Unity;
	using UnityEngine.Events;

	public class OpponentAI : AI
	{
		/// <summary>
		/// Reloaded from speedUpTime or NpcData by ResetData, StartFight and RestoreHoldState.
		/// </summary>
		private float currSpeedUpTime;

		private float speedUpTime;

		//保持状态时间
		private float holdTime;

		//减速时间

		private bool isDeceleration;

		/// <summary>
		/// Set by the FightEndFail event. From then on, Decide only closes distance to the player.
		/// </summary>
		private bool isPlayerDeath;

		//跑动时间
		private float minRunTime;

		private float maxRunTime;

		/// <summary>
		/// Seconds the opponent must spend in the distance band before it drops to a walk.
		/// </summary>
		private float runTime;

		private float currRunTime;


		private Character mainCharacter;

		//间隔时间
		private float minIntervalTime;

		private float maxIntervalTime;

		private float intervalTime;

		private float currIntervalTime;

		//跑动距离
		private float activeDistance;

		//距离随机跑动时间
		private float minDistanceRunTime;
		//距离随机跑动时间
		private float maxDistanceRunTime;

		private float currDistanceRunTime;

		private float distanceRunTime;

		private bool isDecideDoFinish;

		/// <summary>
		/// True from the run timer expiring until the interval timer expires. The opponent walks
		/// during that span.
		/// </summary>
		private bool isStartDecide;

		public OpponentAI()
		{
		}

		/// <summary>
		/// Caches the player and rolls the run, interval and distance timers. Decide relies on
		/// these values, so Init must run before it.
		/// </summary>
		public override void Init(Character character)
		{
			base.Init(character);
			character.State = CharacterState.GroundWalk;
			character.moveDirection.groundType = GroundMovementType.GroundRun;

			mainCharacter = GameData.Instance.dataUnion.mainCharacter;

			minIntervalTime = character.NpcData.minIntervalTime;
			maxIntervalTime = character.NpcData.maxIntervalTime;
			intervalTime = UnityEngine.Random.Range(minIntervalTime, maxIntervalTime);

			minRunTime = character.NpcData.minRunTime;
			maxRunTime = character.NpcData.maxRunTime;
			currRunTime = 0;
			runTime = UnityEngine.Random.Range(minRunTime, maxRunTime);

			activeDistance = character.NpcData.activeDistance;

			minDistanceRunTime = character.NpcData.minDistanceRunTime;
			maxDistanceRunTime = character.NpcData.maxDistanceRunTime;

			distanceRunTime = UnityEngine.Random.Range(character.NpcData.minDistanceRunTime, character.NpcData.maxDistanceRunTime);
		}

        /// <summary>
        /// Sets isHoldState, so Damaged ignores every hit until RestoreHoldState is called. It also
        /// reloads both speed-up values from NpcData.
        /// </summary>
        public override void ResetData()
        {
			isDeceleration = false;
			isPlayerDeath = false;
			isHoldState = true;
			character.State = CharacterState.GroundWalk;
			character.moveDirection.groundType = GroundMovementType.GroundRun;
			speedUpTime = character.NpcData.speedUpTime;

			currSpeedUpTime = speedUpTime;


			isInEatSate = false;
			mainCharacter = GameData.Instance.dataUnion.mainCharacter;


		}


        public override void Damaged(DamageInfo info)
        {
            if (character.State == CharacterState.Dead || character.State == CharacterState.Eat)
			{
				return;
			}
			// Hits are ignored while isHoldState is set. A hit on the head or body sets it again,
			// so one such hit blocks all later hits until RestoreHoldState.
			if (!isHoldState)
			{
				// The struck part is stored on the AI before the Damage state is entered.
				character.ai.DamagePart = info.CharacterPart;
				character.State = CharacterState.Damage;

				switch (info.CharacterPart)
				{
					case CharacterPart.Head:

						info.CharacterPart = CharacterPart.Head;

						isHoldState = true;


						break;

					case CharacterPart.Body:

						info.CharacterPart = CharacterPart.Body;

						//进入保护状态,不进入休息状态
						isHoldState = true;

						break;

					case CharacterPart.Defense:

						break;
					default:

						info.CharacterPart = CharacterPart.Other;

						// RestoreHoldState replaces the Damage state just set with walking, so a
						// hit on an Other part only slows the opponent. A Defense hit leaves
						// isHoldState clear.
						RestoreHoldState();

						break;
				}



			}
			else
			{

			}


		}


        /// <summary>
        /// Works like the boss version, except that a skill state does not block the ragdoll and
        /// RagdollRoot is also kept out of the rescale.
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
			if (character.State == CharacterState.Dead || character.State == CharacterState.Eat)
			{
				return;
			}

			character.State = CharacterState.Dead;
			SkeletonRagdoll2D ragdoll = character.transform.Find("skeleton").GetComponent<SkeletonRagdoll2D>();

			ragdoll.colliderLayer = (int)character.currLayerMask;
			ragdoll.Apply();

			string boneName = info.BoneName;

			Transform bone = character.transform.Find("skeleton/" + boneName);
			if (bone != null)
			{

				// The bone is pushed by the causer's velocity times deathPower.
				bone.GetComponent<Rigidbody2D>().AddForce((Vector2)info.damageCauserVelocity * character.NpcData.deathPower);
			}

			if (character.transform.Find("skeleton") != null)
				{

					Transform skeletonTransform = character.transform.Find("skeleton");
					for (int i = 0; i < skeletonTransform.childCount; i++)
					{
						string curName = skeletonTransform.GetChild(i).name;
						if (curName == "collider" 
						 || curName == "SkeletonUtility-Root" 
						 || curName == "Canvas" 
						 || curName == "RagdollRoot")
						{
							continue;

						}
					skeletonTransform.GetChild(i).localScale = this.transform.localScale;

				}

				
			}
		}

		/// <summary>
		/// Checks run in this order: no blood, lost fight, Dead or Eat, and then the timed cycle.
		/// There is no Landscape check and no entry run.
		/// </summary>
		public override CharacterState Decide()
		{
			if (character.Blood <= 0)
			{
				character.State = CharacterState.Dead;
			}

			if(isPlayerDeath && character.State != CharacterState.Eat && character.State != CharacterState.Dead)
            {
				Character mainCharacter = GameData.Instance.dataUnion.mainCharacter;

				float distance = (character.transform.position - mainCharacter.hurtBody.transform.position).magnitude;
				// Measured to the player's hurtBody. For example, a distance of 1.5 gives Eat, 3.5
				// gives running with up-down shifting, and 8 gives a plain run.
				if (distance < 2f)
                {
					character.State = CharacterState.Eat;
				}
				else if (distance < 5f)
				{
					character.State = CharacterState.GroundRun;
					character.moveDirection.groundType = GroundMovementType.GroundUpDownShift;
				}
				else
                {
					character.State = CharacterState.GroundRun;
					character.moveDirection.groundType = GroundMovementType.GroundRun;
				}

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

			if (!isDecideDoFinish)
			{
				//主角已经将他甩开
				float dis = character.transform.position.x - mainCharacter.transform.position.x;
			
				// The gap is positive while the opponent is right of the player. Only inside the
				// band from activeDistance to 25 does the run timer advance.
				if (dis >= activeDistance && dis <= 25)
				{
					//如果还没有开始决策
					currRunTime += UnityEngine.Time.deltaTime;
					// Unlike the boss, no attack can delay this; the opponent walks as soon as the
					// run timer expires.
					if (currRunTime >= runTime)
					{
						//开始第一次决策

						currRunTime = 0;
						runTime = UnityEngine.Random.Range(minRunTime, maxRunTime);
						character.State = CharacterState.GroundWalk;
						character.moveDirection.groundType = GroundMovementType.GroundWalk;

						isStartDecide = true;




					}
					else
					{
						
					}
				}
				//如果大于25米开始追赶
				else if (dis > 25f)
				{
					character.State = CharacterState.GroundWalk;
					character.moveDirection.groundType = GroundMovementType.GroundRun;
				}
				//如果小于则随机后退
				else if (dis < activeDistance)
				{
					// Near the player, the opponent drops to a walk each time the random distance
					// timer expires.
					currDistanceRunTime += UnityEngine.Time.deltaTime;
					if (currDistanceRunTime >= distanceRunTime)
					{
						currDistanceRunTime = 0;
						distanceRunTime = UnityEngine.Random.Range(minDistanceRunTime, maxDistanceRunTime);
						character.State = CharacterState.GroundWalk;
						character.moveDirection.groundType = GroundMovementType.GroundWalk;
					}
				}

			//间隔时间
			if (isStartDecide)
			{
				// When the interval expires, the opponent runs again and the run timer can start
				// the next walk.
				currIntervalTime += UnityEngine.Time.deltaTime;
				if (currIntervalTime >= intervalTime)
				{
					intervalTime = UnityEngine.Random.Range(minIntervalTime, maxIntervalTime);
					currIntervalTime = 0;
					character.State = CharacterState.GroundWalk;
					character.moveDirection.groundType = GroundMovementType.GroundRun;


					//第一次决策
					isStartDecide = false;
				}
			}
			}
            else
            {
				
			}

			return character.State;
		}

		private void OnEnable()
		{
			Singleton<XJEventManager>.Instance.AddListener(XJEventType.FightStart, StartFight);
			Singleton<XJEventManager>.Instance.AddListener(XJEventType.FightEndFail, StartCatchPlayer);
		}

		private void OnDisable()
		{
			Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.FightStart, StartFight);
			Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.FightEndFail, StartCatchPlayer);
		}

		/// <summary>
		/// Puts the opponent back to running when the fight starts.
		/// </summary>
		private void StartFight(object sender, System.EventArgs args)
		{

			character.State = CharacterState.GroundWalk;
			character.moveDirection.groundType = GroundMovementType.GroundRun;
			currSpeedUpTime = speedUpTime;

		}

		private void StartCatchPlayer(object sender, System.EventArgs args)
        {
			isPlayerDeath = true;
        }

        /// <summary>
        /// Ignored while the opponent is dead or eating. Otherwise it clears isHoldState so hits
        /// register again, sets isDeceleration and leaves the opponent walking.
        /// </summary>
        public override void RestoreHoldState()
        {
			if (character.State == CharacterState.Dead
			|| character.State == CharacterState.Eat)
			{
				return;
			}

			currSpeedUpTime = character.NpcData.speedUpTime;


			isHoldState = false;

			isDeceleration = true;
			character.State = CharacterState.GroundWalk;
			character.moveDirection.groundType = GroundMovementType.GroundWalk;

		}

		



	}
}
