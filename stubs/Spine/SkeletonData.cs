// Stands in for spine-csharp's data classes (Spine.SkeletonData, Animation, AnimationStateData, Skeleton), with no art: every animation has a fixed length.
using System.Collections.Generic;

namespace Spine
{
    /// <summary>An animation: only its name and length, as there are no bones or timelines.</summary>
    public class Animation
    {
        internal Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }

        /// <summary>Seconds one play takes; SkeletonData.DefaultDuration unless set.</summary>
        public float Duration { get; set; }

        public override string ToString() { return Name; }
    }

    /// <summary>
    /// A skeleton's data. The art (the exported skeleton) is missing, so the animation names are
    /// unknown: any name is found, as an animation of DefaultDuration seconds made on the first
    /// lookup and kept, so every later lookup and every AnimationState on this data share it.
    /// </summary>
    public class SkeletonData
    {
        /// <summary>The length of an animation whose art is missing.</summary>
        public const float DefaultDuration = 1f;

        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        internal SkeletonData() { }

        /// <summary>The animation of that name; null only for a null name.</summary>
        public Animation FindAnimation(string animationName)
        {
            if (animationName == null) return null;
            Animation found;
            if (!animations.TryGetValue(animationName, out found))
            {
                found = new Animation(animationName, DefaultDuration);
                animations[animationName] = found;
            }
            return found;
        }
    }

    /// <summary>The data an AnimationState plays from (mixes are not kept: changes are cuts).</summary>
    public class AnimationStateData
    {
        public AnimationStateData(SkeletonData skeletonData) { SkeletonData = skeletonData; }

        public SkeletonData SkeletonData { get; private set; }
    }

    /// <summary>A skeleton instance; there are no bones, slots or attachments to pose.</summary>
    public class Skeleton
    {
        internal Skeleton(SkeletonData data) { this.data = data; }

        internal readonly SkeletonData data;

        /// <summary>Puts bones and slots back to the setup pose: there are none here, so nothing changes.</summary>
        public void SetToSetupPose() { }
    }
}
