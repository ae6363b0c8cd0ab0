// Stand-in for Spine.Unity.SkeletonDataAsset: a placeholder asset listing animations (with events) and bones (Spine runtime).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    // Loaded from an .asset.json file:
    // {"$type": "SkeletonDataAsset", "bones": ["root", "shenzi"],
    //  "animations": [{"name": "walk", "duration": 1.0, "events": [{"name": "FootStep", "time": 0.3}]}]}
    public class SkeletonDataAsset : ScriptableObject
    {
        [Serializable]
        public class AnimationInfo
        {
            public string name;
            public float duration;
            public List<EventInfo> events = new List<EventInfo>();
        }

        [Serializable]
        public class EventInfo
        {
            public string name;
            public float time;
        }

        public List<AnimationInfo> animations = new List<AnimationInfo>();
        public List<string> bones = new List<string>();

        [NonSerialized] SkeletonData skeletonData;
        [NonSerialized] AnimationStateData stateData;

        /// <summary>
        /// The quiet flag is ignored here, while Spine uses it only to silence error logs. Data is
        /// built once from the lists above instead of being read from skeleton JSON.
        /// </summary>
        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (skeletonData != null)
                return skeletonData;
            skeletonData = new SkeletonData();
            var eventData = new Dictionary<string, EventData>();
            foreach (AnimationInfo info in animations)
            {
                var animation = new Animation(info.name, info.duration);
                foreach (EventInfo e in info.events ?? new List<EventInfo>())
                {
                    if (!eventData.TryGetValue(e.name, out EventData data))
                        eventData[e.name] = data = new EventData(e.name);
                    animation.events.Add(new Event(e.time, data));
                }
                animation.events.Sort((a, b) => a.Time.CompareTo(b.Time));
                skeletonData.Animations.Add(animation);
            }
            skeletonData.boneNames.AddRange(bones ?? new List<string>());
            return skeletonData;
        }

        public AnimationStateData GetAnimationStateData()
        {
            return stateData ?? (stateData = new AnimationStateData(GetSkeletonData(false)));
        }
    }
}
