// Stand-in for Spine's SkeletonData, Skeleton, Bone and AtlasPage (Spine runtime).
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        readonly List<Animation> animations = new List<Animation>();
        internal readonly List<string> boneNames = new List<string>();

        public List<Animation> Animations { get { return animations; } }

        public Animation FindAnimation(string animationName)
        {
            return animations.Find(a => a.name == animationName);
        }
    }

    public class Bone
    {
        public readonly string name;
        public float X, Y;

        internal Bone(string name)
        {
            this.name = name;
        }
    }

    public class Skeleton
    {
        readonly List<Bone> bones = new List<Bone>();

        public Skeleton(SkeletonData data)
        {
            // Bones get only a name here, with no parent or setup pose, unlike Spine, which builds
            // them from bone data.
            foreach (string name in data.boneNames)
                bones.Add(new Bone(name));
        }

        public List<Bone> Bones { get { return bones; } }

        public Bone FindBone(string boneName)
        {
            return bones.Find(b => b.name == boneName);
        }
    }

    // Only a name for the texture loader interface in the game's Spine folder.
    public class AtlasPage
    {
    }
}
