// Stands in for spine-unity's Spine.Unity.SkeletonGraphic (a UI Graphic playing a skeleton's animations) and SkeletonDataAsset, run each frame by the engine stand-in.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    /// <summary>
    /// The exported skeleton asset. Its art is missing, so its data knows no names: every animation
    /// found in it lasts SkeletonData.DefaultDuration unless its Duration is set. The engine's asset is
    /// a ScriptableObject, which the engine stand-in does not have, so it is a plain engine Object.
    /// </summary>
    public class SkeletonDataAsset : Object
    {
        SkeletonData skeletonData;
        AnimationStateData stateData;

        internal SkeletonData GetSkeletonData()
        {
            if (skeletonData == null) skeletonData = new SkeletonData();
            return skeletonData;
        }

        public AnimationStateData GetAnimationStateData()
        {
            if (stateData == null) stateData = new AnimationStateData(GetSkeletonData());
            return stateData;
        }
    }

    /// <summary>
    /// A skeleton drawn in a UI canvas (nothing is drawn here). On Awake it makes its Skeleton and
    /// AnimationState from skeletonDataAsset (or at first use of either, if that comes earlier) and
    /// starts startingAnimation on track 0 when one is set; each Update advances the AnimationState
    /// by Time.deltaTime. Setting startingAnimation later changes nothing, as in Spine.
    /// </summary>
    [RequireComponent(typeof(CanvasRenderer))]
    public class SkeletonGraphic : MaskableGraphic
    {
        /// <summary>
        /// The prefab's data. A component added with the art missing gets a blank asset (as a placeholder's
        /// data would); Instantiate copies the reference, so copies share their animations' lengths.
        /// </summary>
        public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset { name = "SkeletonData" };

        public string startingAnimation;
        public bool startingLoop;

        Skeleton skeleton;
        AnimationState state;

        public Skeleton Skeleton { get { Initialize(); return skeleton; } }

        public AnimationState AnimationState { get { Initialize(); return state; } }

        /// <summary>The material the skeleton is drawn with: a "SkeletonGraphicDefault" material until one is set; copies share it.</summary>
        public override Material material
        {
            get
            {
                if (base.material == null)
                    base.material = new Material(Shader.Find("Spine/SkeletonGraphic")) { name = "SkeletonGraphicDefault" };
                return base.material;
            }
            set { base.material = value; }
        }

        void Awake() { Initialize(); }

        void Initialize()
        {
            if (state != null) return;
            if (skeletonDataAsset == null) skeletonDataAsset = new SkeletonDataAsset { name = "SkeletonData" };
            skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData());
            state = new AnimationState(skeletonDataAsset.GetAnimationStateData());
            if (!string.IsNullOrEmpty(startingAnimation)) state.SetAnimation(0, startingAnimation, startingLoop);
        }

        void Update()
        {
            if (state != null) state.Update(Time.deltaTime);
        }
    }
}
