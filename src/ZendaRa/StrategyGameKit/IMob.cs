/*
 * A mob contract with animation state, facing, current and previous velocity, grounding, velocity
 * setters, Translate and an animation-change event; a second interface links a collider to its
 * IMob.
 */
using System;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public interface IMob
    {
        AnimationState AnimationState { get; }
        int FacingDirection { get; }
        int LastFacedDirection { get; }

        Vector2 Velocity { get; }
        Vector2 PreviousVelocity { get; }
        bool Grounded{ get; }

        void SetVelocityX(float x);
        void SetVelocityY(float y);
        void Translate(float x, float y, bool applyYTransformsInWorldSpace);

        event EventHandler<AnimationEventArgs> ChangeAnimationState;
    }
    public interface IRaycastColliderWithIMob
    {
        IMob Mob { get; set; }
    }
}
