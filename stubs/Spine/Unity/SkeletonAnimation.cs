// Stand-in for Spine.Unity.SkeletonAnimation (and the MeshGenerator name): plays the placeholder animations (Spine runtime).
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public bool loop;
        public float timeScale = 1f;
        [SerializeField] string _animationName;

        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] public AnimationState state;

        // Setting a name starts it on track 0, looping per `loop`; the name already playing with
        // the same loop flag is left running.
        public string AnimationName
        {
            get
            {
                TrackEntry entry = state == null ? null : state.GetCurrent(0);
                return entry == null ? null : entry.animation.name;
            }
            set
            {
                Initialize(false);
                TrackEntry entry = state.GetCurrent(0);
                if (_animationName == value && entry != null && entry.loop == loop)
                    return;
                _animationName = value;
                if (string.IsNullOrEmpty(value))
                    state.ClearTrack(0);
                else
                    state.SetAnimation(0, value, loop);
            }
        }

        // Without a data asset every animation plays with duration 0.
        internal void Initialize(bool overwrite)
        {
            if (state != null && !overwrite)
                return;
            SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData();
            skeleton = new Skeleton(data);
            state = new AnimationState(skeletonDataAsset != null ? skeletonDataAsset.GetAnimationStateData() : new AnimationStateData(data));
            if (!string.IsNullOrEmpty(_animationName))
                state.SetAnimation(0, _animationName, loop);
        }

        void Awake()
        {
            Initialize(false);
        }

        void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }
    }

    // Only a name for the mesh buffers struct in the game's Spine folder.
    public class MeshGenerator
    {
    }
}
