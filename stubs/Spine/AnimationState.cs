// Stands in for spine-csharp's Spine.AnimationState and TrackEntry: animations queued on tracks by name, timed and looped, with Start/Complete/End events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    /// <summary>
    /// Plays animations on numbered tracks. SetAnimation replaces a track's animation (the old entry
    /// gets End and its queue is dropped; the new one gets Start at once); AddAnimation queues one after the
    /// track's last entry. Update(delta) advances each track: an entry fires Complete each time it
    /// reaches the end of its animation (every loop when looping; a non-looping one then holds its
    /// last frame); a queued entry starts when its predecessor's track time reaches its delay.
    /// Events fire on the entry first, then on the state.
    /// </summary>
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(AnimationStateData data) { Data = data; }

        public AnimationStateData Data { get; private set; }

        public event TrackEntryDelegate Start, End, Complete;

        /// <summary>The entry playing on that track, or null.</summary>
        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var animation = Find(animationName);
            var entry = new TrackEntry(trackIndex, animation, loop);
            var current = GetCurrent(trackIndex);
            if (current != null) EndTrack(current);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        /// <summary>
        /// Queues the animation after the track's last entry. A delay above 0 is the seconds after that
        /// entry starts; 0 or less counts from the end of its animation (the end of its current loop when
        /// it loops). On an empty track it starts at once, after delay seconds when delay is above 0.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var animation = Find(animationName);
            var entry = new TrackEntry(trackIndex, animation, loop);
            var last = GetCurrent(trackIndex);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
            }
            else
            {
                while (last.Next != null) last = last.Next;
                last.Next = entry;
                if (delay <= 0f)
                {
                    float duration = last.Animation.Duration;
                    if (duration > 0f)
                        delay += last.Loop ? duration * (1 + (int)(last.TrackTime / duration)) : Math.Max(duration, last.TrackTime);
                    else
                        delay = last.TrackTime;
                }
            }
            entry.Delay = delay;
            return entry;
        }

        /// <summary>Empties every track: each playing entry gets End, queued ones are dropped.</summary>
        public void ClearTracks()
        {
            var all = tracks.ToArray();
            tracks.Clear();
            foreach (var current in all)
                if (current != null) EndTrack(current);
        }

        /// <summary>Advances every track by delta seconds.</summary>
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                var current = tracks[i];
                float step = delta;
                while (current != null)
                {
                    if (current.Delay > 0f)
                    {
                        current.Delay -= step;
                        if (current.Delay > 0f) break;
                        step = -current.Delay;
                        current.Delay = 0f;
                    }
                    float last = current.TrackTime;
                    current.TrackTime += step;
                    float duration = current.Animation.Duration;
                    bool completed = duration <= 0f
                        ? (current.Loop || (last == 0f && current.TrackTime > 0f))
                        : current.Loop ? Math.Floor(current.TrackTime / duration) > Math.Floor(last / duration)
                        : last < duration && current.TrackTime >= duration;
                    if (completed) Raise(current, current.complete, Complete);
                    if (i >= tracks.Count || tracks[i] != current) break; // a callback changed the track

                    var next = current.Next;
                    if (next == null || current.TrackTime < next.Delay) break;
                    step = current.TrackTime - next.Delay;
                    next.Delay = 0f;
                    current.Next = null;
                    tracks[i] = null;
                    Raise(current, current.end, End);
                    if (i >= tracks.Count || tracks[i] != null) break; // a callback changed the track
                    SetCurrent(i, next);
                    if (i >= tracks.Count || tracks[i] != next) break;
                    current = next;
                }
            }
        }

        Animation Find(string animationName)
        {
            if (animationName == null) throw new ArgumentNullException("animationName");
            var animation = Data.SkeletonData.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, "animationName");
            return animation;
        }

        void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            Raise(entry, entry.start, Start);
        }

        void EndTrack(TrackEntry entry)
        {
            if (tracks.Count > entry.TrackIndex && tracks[entry.TrackIndex] == entry) tracks[entry.TrackIndex] = null;
            entry.Next = null;
            Raise(entry, entry.end, End);
        }

        static void Raise(TrackEntry entry, TrackEntryDelegate own, TrackEntryDelegate state)
        {
            try
            {
                if (own != null) own(entry);
                if (state != null) state(entry);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>One animation on a track, playing or queued.</summary>
    public class TrackEntry
    {
        internal AnimationState.TrackEntryDelegate start, end, complete;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
        }

        public int TrackIndex { get; private set; }
        public Animation Animation { get; private set; }
        public bool Loop { get; set; }

        /// <summary>Seconds before it starts: on a playing entry, counted down by Update; on a queued one, its predecessor's track time at which it starts.</summary>
        public float Delay { get; set; }

        /// <summary>Seconds it has played.</summary>
        public float TrackTime { get; set; }

        /// <summary>The entry queued after it, or null.</summary>
        public TrackEntry Next { get; internal set; }

        /// <summary>True once it has played its animation's length at least once.</summary>
        public bool IsComplete { get { return TrackTime >= Animation.Duration; } }

        public event AnimationState.TrackEntryDelegate Start { add { start += value; } remove { start -= value; } }
        public event AnimationState.TrackEntryDelegate End { add { end += value; } remove { end -= value; } }
        public event AnimationState.TrackEntryDelegate Complete { add { complete += value; } remove { complete -= value; } }

        public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
    }
}
