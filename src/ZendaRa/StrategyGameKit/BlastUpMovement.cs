/*
 * Launches a character up to a set height while it drifts sideways at a fixed speed, then lets it
 * fall until it lands. The first DoMove after control is gained computes the launch velocity and
 * the target peak. Later calls move horizontally and recompute the vertical velocity from the
 * distance left to that peak. Gaining or losing control clears jumpStart, so the next use launches
 * again. On landing the state becomes GroundWalk unless the character is dead.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public class BlastUpMovement : Movement {
		
		[HideInInspector]
		public float 				speed;
		[HideInInspector]
		public float 				blastHeight;
		[HideInInspector]
		public Direction			direction;

		protected bool				jumpStart;
		protected float				initialVelocity;
		protected float				expectedJumpPeak;
		
		
		public override ZendaRa.StrategyGameKit.Movement Init (Character character) {
			return base.Init (character);
		}
		
		void Start () {
			characterState 	= CharacterState.BeatUp;
		}
		
		public override bool DoMove () {

			if (!jumpStart) {
				// From v² = 2·|g|·h, the root is real only when Gravity is negative. For example,
				// Gravity -20 and blastHeight 5 give sqrt(200) ≈ 14.1.
				initialVelocity			= Mathf.Sqrt(-2 * character.Gravity * blastHeight);
				jumpStart				= true;
				expectedJumpPeak		= character.transform.position.y + blastHeight;
				character.SetVelocityY(initialVelocity);
			}
			
			MoveInX ();
			MoveInY ();

			return true;
		}
		
		protected  void MoveInX () {
			switch (direction) {
				case Direction.Left:
					character.SetVelocityX(-speed);
					character.Translate(-speed * TimeManager.FrameTime, 0, false);
					break;
				
				case Direction.Right:
					character.SetVelocityX(speed);
					character.Translate(speed * TimeManager.FrameTime, 0, false);
					break;
				default:
					character.SetVelocityX(0f);
				break;
			}
		}
		
		protected void MoveInY () {		
			if (!character.Grounded || character.Velocity.y > 0) {					
				if (character.Velocity.y > 0 && (expectedJumpPeak - character.transform.position.y) > 0)
				{
					// While rising below the peak, the speed is reset to exactly what would reach
					// the peak from the current height. This makes the rise end at
					// expectedJumpPeak.
					var newVeLocity			= Mathf.Sqrt(-2 * (expectedJumpPeak - character.transform.position.y) * character.Gravity);
					
					// Keeps a minimum step of 0.001 units per frame, so the rise cannot stall just
					// below the peak where the computed speed tends to zero.
					if (newVeLocity * TimeManager.FrameTime < 0.001f) {
						newVeLocity = 0.001f / TimeManager.FrameTime;
					}
					character.SetVelocityY(newVeLocity);					
				}
				else  {
					// Once past the peak, or when not rising, gravity is added to the vertical
					// velocity once per frame.
					character.AddVelocity(0f, TimeManager.FrameTime * character.Gravity);
				}
			} else {
				character.SetVelocityY(0f);
				if (character.State != CharacterState.Dead)
				{
					character.State 	= CharacterState.GroundWalk;
				}
			}
			character.Translate(0f, character.Velocity.y * TimeManager.FrameTime, true);
		}
		
		/// <summary>
		/// The animation state.
		/// </summary>
		public override AnimationState AnimationState {
			get {
			    return AnimationState.BLASTUP;
			}
		}
			
		/// <summary>
		/// Losings the control.
		/// </summary>
		/// <returns><c>true</c>, if control was losinged, <c>false</c> otherwise.</returns>
		public override bool LosingControl ()
		{
			jumpStart		= false;
			return false;
		}
		
		public override void GainingControl ()
		{
			jumpStart			= false;
		}
	}
}
