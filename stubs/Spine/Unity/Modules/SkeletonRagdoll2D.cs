// Stand-in for Spine.Unity.Modules.SkeletonRagdoll2D: turns the skeleton's bones into loose bodies (Spine runtime).
using UnityEngine;

namespace Spine.Unity.Modules
{
    public class SkeletonRagdoll2D : MonoBehaviour
    {
        public int colliderLayer;
        bool isActive;

        // Makes one child per skeleton bone, named after it, on colliderLayer, with a dynamic
        // Rigidbody2D, where the matching SkeletonUtilityBone stands (else at this object).
        public void Apply()
        {
            SkeletonAnimation owner = GetComponent<SkeletonAnimation>();
            if (isActive || owner == null)
                return;
            isActive = true;
            owner.Initialize(false);
            SkeletonUtilityBone[] utilityBones = GetComponentsInChildren<SkeletonUtilityBone>();
            foreach (Bone b in owner.skeleton.Bones)
            {
                Vector3 position = transform.position;
                foreach (SkeletonUtilityBone u in utilityBones)
                {
                    if (u.boneName == b.name)
                        position = u.transform.position;
                }
                var go = new GameObject(b.name);
                go.layer = colliderLayer;
                go.transform.SetParent(transform, false);
                go.transform.position = position;
                go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            }
        }
    }
}
