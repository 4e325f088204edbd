// Stand-in for the Spine skeletal-animation runtime (Spine, Spine.Unity): a skeleton component
// with its animation state. Nothing is drawn. As in the runtime, setting a new animation on a
// track ends the entry that was playing there and raises End for it; handlers that set another
// animation from End are served in order after the current one.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        private readonly string name_;

        public Animation(string name)
        {
            name_ = name;
        }

        public string Name
        {
            get { return name_; }
        }
    }

    public class TrackEntry
    {
        // The game reads this field (the runtime's public name is Animation).
        public Animation animation;

        internal TrackEntry(Animation animation)
        {
            this.animation = animation;
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate End;

        // Raised by the runtime when an animation plays to its end; nothing plays out here.
        public event TrackEntryDelegate Complete;

        private readonly Dictionary<int, TrackEntry> tracks_ = new Dictionary<int, TrackEntry>();
        private readonly Queue<TrackEntry> ended_ = new Queue<TrackEntry>();
        private bool draining_;

        // Plays the named animation on the track in place of whatever was playing there.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry current;
            if (tracks_.TryGetValue(trackIndex, out current))
            {
                ended_.Enqueue(current);
            }
            TrackEntry entry = new TrackEntry(new Animation(animationName));
            tracks_[trackIndex] = entry;
            Drain();
            return entry;
        }

        internal string CurrentName(int trackIndex)
        {
            TrackEntry current;
            return tracks_.TryGetValue(trackIndex, out current) ? current.animation.Name : null;
        }

        private void Drain()
        {
            if (draining_)
            {
                return;
            }
            draining_ = true;
            try
            {
                while (ended_.Count > 0)
                {
                    TrackEntry entry = ended_.Dequeue();
                    if (End != null)
                    {
                        End(entry);
                    }
                }
            }
            finally
            {
                draining_ = false;
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        // Runtime state, made on first use and never copied with the component.
        [System.NonSerialized]
        private Spine.AnimationState state_;

        public Spine.AnimationState state
        {
            get
            {
                if (state_ == null)
                {
                    state_ = new Spine.AnimationState();
                }
                return state_;
            }
        }

        public Spine.AnimationState AnimationState
        {
            get { return state; }
        }

        // The name of the animation on track 0; setting a different one plays it there, once.
        public string AnimationName
        {
            get { return state.CurrentName(0); }
            set
            {
                if (value == AnimationName)
                {
                    return;
                }
                state.SetAnimation(0, value, false);
            }
        }
    }
}
