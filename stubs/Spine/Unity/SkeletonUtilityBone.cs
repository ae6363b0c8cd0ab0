// Stand-in for Spine.Unity.SkeletonUtilityBone: a transform tied to a skeleton bone (Spine runtime).
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonUtilityBone : MonoBehaviour
    {
        public enum Mode { Follow, Override }

        public string boneName;
        public Mode mode;
        [NonSerialized] public Bone bone;

        // Follow: there is no posed skeleton to follow, so the transform stays as placed.
        // Override: the bone takes this transform's local position.
        void Update()
        {
            if (mode != Mode.Override)
                return;
            if (bone == null)
            {
                SkeletonAnimation owner = GetComponentInParent<SkeletonAnimation>();
                if (owner == null || owner.skeleton == null)
                    return;
                bone = owner.skeleton.FindBone(boneName);
                if (bone == null)
                    return;
            }
            bone.X = transform.localPosition.x;
            bone.Y = transform.localPosition.y;
        }
    }
}
