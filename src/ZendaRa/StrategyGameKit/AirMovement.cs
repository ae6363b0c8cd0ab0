/*
 * Drives a character in its Air state. It starts a jump when the character is still grounded,
 * steers left or right at a fixed speed, and integrates vertical velocity each frame. The rise is
 * controlled so that it eases into a precomputed peak height. jumpStart allows only one jump per
 * period of control and is cleared in LosingControl.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class AirMovement : Movement
    {
        #region Global Vars

        public float speed;
        public float jumpHeight;
        /// <summary>
        /// Launch speed reaching jumpHeight under gravity; character.Gravity is expected to be
        /// negative.
        /// </summary>
        protected float initialVelocity;
        protected bool jumpStart;
        /// <summary>
        /// World y the rise is steered toward, fixed when the jump starts.
        /// </summary>
        protected float expectedJumpPeak;
        protected bool showJumpStartedAnimation;
        #endregion

        #region implemented abstract members of Movement

        public override Movement  Init(Character character)
        {
            return base.Init(character);
        }

        void Start()
        {
            characterState = CharacterState.Air;
        }

        public override bool DoMove()
        {
            // The jump check comes before the moves so that the launch velocity set by DoJump is
            // applied in this same frame.
            if (WantsJump())
            {
                DoJump();
            }
            //apply movement
            MoveInX();
            MoveInY();

            return true;
        }

        public override void GainingControl()
        {
        }

        public override bool LosingControl()
        {
            jumpStart = false;
            return false;
        }

        #endregion

        #region Methods
        #region move
        #region moveX
        private bool WantsJump()
        {
            if (!enabled) return false;

            // A jump starts only once per control period: after DoJump, jumpStart stays true until
            // LosingControl.
            if (character.State == CharacterState.Air && character.Grounded && !jumpStart)
            {
                return true;
            }

            return false;
        }

        public void DoJump()
        {
            // From v² = -2gh. For example, gravity -20 and jumpHeight 2.5 give sqrt(100) = 10
            // units/s.
            initialVelocity = Mathf.Sqrt(-2 * character.Gravity * jumpHeight);
            jumpStart = true;
            expectedJumpPeak = character.transform.position.y + jumpHeight;
            character.SetVelocityY(initialVelocity);
        }

        #endregion
        #region moveY

        protected void MoveInX()
        {
            switch (character.moveDirection.horizontalDirection)
            {
                case Direction.Left:
                    character.SetVelocityX(-speed);
                    // Horizontal steps move the transform by speed times frame time in the
                    // character's own space; the vertical step below moves in world space.
                    character.Translate(-speed * TimeManager.FrameTime, 0, false);
                    break;
                case Direction.Right:
                    character.SetVelocityX(speed);
                    character.Translate(speed * TimeManager.FrameTime, 0, false);
                    break;
                default:
                    character.SetVelocityX(0);
                    break;
            }
        }

        protected void MoveInY()
        {
            if (!character.Grounded || character.Velocity.y > 0)
            {
                // Gravity is added unless the character is rising and still below the peak; at or
                // past the peak, normal falling takes over.
                if (!(character.Velocity.y > 0 && expectedJumpPeak - character.transform.position.y > 0))
                {
                    character.AddVelocity(0, TimeManager.FrameTime * character.Gravity);
                }
                else
                {
                    float remainigHeight = expectedJumpPeak - character.transform.position.y;
                    // Each frame sets the speed needed to just reach the peak from here. For
                    // example, 0.1 units left under gravity -20 gives sqrt(4) = 2 units/s.
                    float expectedJumpSpeed = Mathf.Sqrt(-2 * remainigHeight * character.Gravity);
                    // A floor of 0.001 units per frame keeps the speed from shrinking toward zero
                    // below the peak. With a frame time of 0.02, speeds under 0.05 become 0.05.
                    if (expectedJumpSpeed * TimeManager.FrameTime < 0.001f) { expectedJumpSpeed = 0.001f / TimeManager.FrameTime; }
                    character.SetVelocityY(expectedJumpSpeed);
                }
            }
            else
            {
                // On the ground, vertical speed is zeroed only when no jump has been started, so
                // the launch velocity is not cancelled on its first frame.
                if (!jumpStart)
                {
                    character.SetVelocityY(0);
                }
            }

            // The vertical step is applied in world space, so the rise and fall stay vertical.
            character.Translate(0, character.Velocity.y * TimeManager.FrameTime, true);
        }
        #endregion
        #endregion
        #region animation
        public override AnimationState AnimationState
        {
            get
            {
                // showJumpStartedAnimation is not changed in this class, so IDLE is returned
                // unless something else sets it.
                if(showJumpStartedAnimation)
                {
                    return ZendaRa.StrategyGameKit.AnimationState.JUMP;
                }
                return ZendaRa.StrategyGameKit.AnimationState.IDLE;
            }
        }
        #endregion
        #endregion
    }
}
