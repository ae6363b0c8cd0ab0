// Stand-in for Spine's AnimationState, TrackEntry, Animation, Event/EventData and AnimationStateData (Spine runtime).
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string name;
        public float duration;
        internal readonly List<Event> events = new List<Event>(); // sorted by time

        internal Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }
    }

    public class EventData
    {
        public string name;

        internal EventData(string name)
        {
            this.name = name;
        }
    }

    public class Event
    {
        readonly EventData data;
        readonly float time;

        internal Event(float time, EventData data)
        {
            this.time = time;
            this.data = data;
        }

        public EventData Data { get { return data; } }
        public float Time { get { return time; } }
    }

    public class AnimationStateData
    {
        readonly SkeletonData skeletonData;

        public AnimationStateData(SkeletonData skeletonData)
        {
            this.skeletonData = skeletonData;
        }

        public SkeletonData SkeletonData { get { return skeletonData; } }
    }

    public class TrackEntry
    {
        public Animation animation;
        internal bool loop;
        internal float trackTime;
        internal float animationLast = -1f; // time within the current cycle already played; -1 = none
        internal int cycle;
        internal bool completed;
    }

    public class AnimationState
    {
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryEventDelegate Event;

        readonly AnimationStateData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(AnimationStateData data)
        {
            this.data = data;
        }

        // An animation the skeleton data lacks plays as an empty one of duration 0.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // The Spine runtime throws an ArgumentException for an animation it cannot find, where
            // this stub plays an empty one.
            Animation animation = data.SkeletonData.FindAnimation(animationName) ?? new Animation(animationName, 0f);
            var entry = new TrackEntry { animation = animation, loop = loop };
            while (tracks.Count <= trackIndex)
                tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < tracks.Count)
                tracks[trackIndex] = null;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        // Advances every track: fires the animation's events as their times pass and marks the
        // entry completed at the end of each loop (a single play then holds its last frame).
        public void Update(float delta)
        {
            // Events are raised here during Update, whereas the Spine runtime queues them and
            // raises them when the state is applied to a skeleton.
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null)
                    continue;
                entry.trackTime += delta;
                float duration = entry.animation.duration;
                if (duration <= 0f)
                {
                    if (entry.loop || !entry.completed)
                        OnComplete(entry);
                    continue;
                }
                if (!entry.loop)
                {
                    float t = System.Math.Min(entry.trackTime, duration);
                    Fire(entry, t);
                    if (!entry.completed && entry.trackTime >= duration)
                        OnComplete(entry);
                    continue;
                }
                while (tracks[i] == entry)
                {
                    float local = entry.trackTime - entry.cycle * duration;
                    if (local < duration)
                    {
                        Fire(entry, local);
                        break;
                    }
                    Fire(entry, duration);
                    entry.cycle++;
                    entry.animationLast = -1f;
                    OnComplete(entry);
                }
            }
        }

        // Fires the events in (animationLast, time]; a handler may replace the entry meanwhile.
        void Fire(TrackEntry entry, float time)
        {
            float last = entry.animationLast;
            entry.animationLast = time;
            foreach (Event e in entry.animation.events)
            {
                if (e.Time > last && e.Time <= time && Event != null)
                    Event(entry, e);
            }
        }

        void OnComplete(TrackEntry entry)
        {
            // Only this flag is set; the Spine runtime also raises its Complete event for the
            // entry.
            entry.completed = true;
        }
    }
}
