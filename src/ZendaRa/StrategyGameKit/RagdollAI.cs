/*
 * Drives a target enemy that stays in whatever state it is given. Hits switch it to the Damage
 * state. No blood or a kill switches it to Dead, and a kill also turns it into a ragdoll pushed by
 * the killing hit.
 */
namespace ZendaRa.StrategyGameKit
{
	using global::System;
	using UnityEngine;
	using global::Spine.Unity.Modules;
	using Spine.Unity;

	public class RagdollAI : AI
	{
        public RagdollAI()
        {
			
        }

        public override void Init(Character character)
        {
            base.Init(character);
			// The dummy starts in EnterStage rather than running.
			character.State = CharacterState.EnterStage;
		}

        public override void ResetData()
        {
        }

        /// <summary>
        /// Every hit is logged with the current blood and sets the Damage state, unless the dummy
        /// is dead or eating. The part on info is rewritten, and unlisted parts become Other.
        /// </summary>
        public override void Damaged(DamageInfo info)
        {
			Debug.Log("blood:" + character.Blood);
			if (character.State == CharacterState.Dead || character.State == CharacterState.Eat)
			{
				return;
			}
			character.State = CharacterState.Damage;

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
        /// Unlike the boss and the opponent, this removes no attack objects and does not rescale
        /// the skeleton children.
        /// </summary>
        public override void Killed(DamageInfo info)
        {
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

				// The force is the causer's velocity times deathPower.
				bone.GetComponent<Rigidbody2D>().AddForce((Vector2)info.damageCauserVelocity * character.NpcData.deathPower);
			}
		}

		/// <summary>
		/// Only no blood changes the state here; every other state is returned as it stands.
		/// </summary>
		public override CharacterState Decide()
		{
			if (character.Blood <= 0)
			{
				character.State = CharacterState.Dead;
			}

			if (character.State == CharacterState.Dead)
			{
				return character.State;
			}

			return character.State;
		}

		/// <summary>
		/// Paired with OnDisable, so the handlers are removed while the dummy is disabled.
		/// </summary>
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

		private void StartFight(object sender, System.EventArgs args)
		{


		}

		private void StartCatchPlayer(object sender, System.EventArgs args)
		{
			
		}
	}
}
