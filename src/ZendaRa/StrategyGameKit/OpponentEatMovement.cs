/*
 * Opponent eat state: GainingControl starts a coroutine that keeps spawning blood effects near the
 * main character, and LosingControl stops it and returns them to the pool. Each eat starts with the
 * eat clip, which changes to the looping version once ChangeDetailState has set isInCycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace ZendaRa.StrategyGameKit
{
		public class OpponentEatMovement : EatMovement
		{
				private Transform mainCharacter;
				private List<GameObject> particleList;
				private AnimationState eatAnimation;

				public OpponentEatMovement ()
				{

				}

				public override Movement Init (Character character)
				{
						this.characterState = CharacterState.Eat;

						eatAnimation = AnimationState.opponent_eat;
						particleList = new List<GameObject>();
						return base.Init (character);
				}

				public override void GainingControl ()
				{
						mainCharacter = GameData.Instance.dataUnion.mainCharacter.transform;
						isInCycle = false;
						eatAnimation = AnimationState.opponent_eat;


						// Stopping first means a repeated GainingControl never leaves two StartEat
						// loops running.
						StopAllCoroutines ();
						StartCoroutine ("StartEat");
				}
		
				public override bool LosingControl ()
				{
						StopAllCoroutines ();
						// Null entries are skipped because an effect may already be gone, and the
						// list is cleared so the next eat starts empty.
						for(int i=0;i<particleList.Count;i++)
						{
								if(particleList[i] != null)
								{
										ResourceManager.Instance.ReturnObjectToPool(particleList[i]);
								}
						}
						particleList.Clear();
						return false;
				}

				public IEnumerator StartEat ()
				{
						while (true) {
								// Both calls use Unity's int overload, whose maximum is exclusive,
								// so each wait is 1 or 2 seconds and the offset is 3 to 7 units
								// left of the main character.
								float time = Random.Range (1, 3);
								float dis = Random.Range (-7, -2);
								yield return new WaitForSeconds (time);
								if (mainCharacter != null) {
										GameObject bloodSplashEffect = ParticleManager.Instance.PlayEffect (ParticleType.Blood, mainCharacter.position + new Vector3 (dis, 0, 0));
										particleList.Add (bloodSplashEffect);
								}
						}
			
				}

				public override AnimationState AnimationState {
						get {
								// Once isInCycle is true the cycle clip is written into
								// eatAnimation, and it stays there until GainingControl writes
								// opponent_eat again.
								if (isInCycle) {
										eatAnimation = AnimationState.opponent_eat_cycle;
								}
								return eatAnimation;
						}
				}

				public override bool DoMove ()
				{
						return true;
				}
		
		}
}
