/*
 * Attaches animation components to UI images, picking frame or Spine playback from the kind
 * SlotsResourcesLoader reports for an animation name. Each builder that adds a component first
 * calls StopSymbolAnimation, which stops whatever ISymbolAnimation the image already has, then
 * adds a new FrameAnimation, SpineAnimation or BlinkAnimation to the image's GameObject and
 * initialises it. ItemImage overloads read the name, mask and order flags from the item's symbol
 * and forward to the Image overloads. Lookups that find nothing return null, some with a logged
 * error.
 */
using UnityEngine;
using UnityEngine.UI;
using PritaTra;

namespace TalviVan
{
    public class SymbolAnimationBuilder
    {
        public static ISymbolAnimation BuildSymbolAnimation(ItemImage itemImage)
        {
            return BuildSymbolAnimation(itemImage.Image, itemImage.Item.symbol.AnimationName, itemImage.Item.symbol.RemoveMask, itemImage.Item.symbol.Animation_order);
        }

        /// <summary>
        /// Null image gives null. FRAME names get a FrameAnimation, SPINE names a SpineAnimation
        /// with mask and order applied before initialisation; a null name or any other type falls
        /// back to a BlinkAnimation, so a non-null image always yields an animation.
        /// </summary>
        private static ISymbolAnimation BuildSymbolAnimation(Image image, string anName, bool remove_mask, bool animation_order)
        {
            if (image == null)
            {
                return null;
            }
            // The old component is only stopped, not removed, so the new one is added beside it.
            StopSymbolAnimation(image);
            if (anName != null && SlotsResourcesLoader.GetAnimationType(anName) == AnimationType.FRAME)
            {
                FrameAnimation fa = image.gameObject.AddComponent<FrameAnimation>();
                fa.InitAnimationList(anName);
                return fa;
            }
            else if (anName != null && SlotsResourcesLoader.GetAnimationType(anName) == AnimationType.SPINE)
            {
                SpineAnimation sa = image.gameObject.AddComponent<SpineAnimation>();
                sa.RemoveMask(remove_mask);
                sa.AnimationOrder(animation_order);
                sa.InitAnimationObj(anName);
                return sa;
            }
            else
            {
                BlinkAnimation ba = image.gameObject.AddComponent<BlinkAnimation>();
                return ba;
            }
        }

        public static ISymbolAnimation BuildSymbolApperAnimation(ItemImage itemImage)
        {
            return BuildSymbolApperAnimation(itemImage.Image, itemImage.Item.symbol.Appear_Animation, itemImage.Item.symbol.RemoveMask, itemImage.Item.symbol.Animation_order);
        }

        /// <summary>
        /// Unlike the main builder there is no blink fallback: a null name or a type that is
        /// neither FRAME nor SPINE returns null, and when the name is null the image's current
        /// animation is left running.
        /// </summary>
        private static ISymbolAnimation BuildSymbolApperAnimation(Image image, string anName, bool remove_mask, bool animation_order)
        {
            if (image == null)
            {
                return null;
            }
            if (anName == null)
                return null;

            StopSymbolAnimation(image);
            if (SlotsResourcesLoader.GetAnimationType(anName) == AnimationType.FRAME)
            {
                FrameAnimation fa = image.gameObject.AddComponent<FrameAnimation>();
                fa.InitAnimationList(anName);
                return fa;
            }
            else if (SlotsResourcesLoader.GetAnimationType(anName) == AnimationType.SPINE)
            {
                SpineAnimation sa = image.gameObject.AddComponent<SpineAnimation>();
                sa.RemoveMask(remove_mask);
                sa.AnimationOrder(animation_order);
                sa.InitAnimationObj(anName);
                return sa;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Defaults: mask not removed, animation order on.
        /// </summary>
        public static ISymbolAnimation BuildSymbolAnimation(Image image, string anName)
        {
            return BuildSymbolAnimation(image, anName, false, true);
        }
        public static ISymbolAnimation BuildSymbolAnimation(Image image, string anName, bool remove_mask)
        {
            return BuildSymbolAnimation(image, anName, remove_mask, true);
        }

        /// <summary>
        /// Same choice as the private appear builder, but the Spine branch sets neither mask nor
        /// order, leaving SpineAnimation's own defaults.
        /// </summary>
        public static ISymbolAnimation BuildSymbolApperAnimation(Image image, string anName)
        {
            if (image == null)
            {
                return null;
            }
            if (anName == null)
                return null;
            StopSymbolAnimation(image);
            if (SlotsResourcesLoader.GetAnimationType(anName) == AnimationType.FRAME)
            {
                FrameAnimation fa = image.gameObject.AddComponent<FrameAnimation>();
                fa.InitAnimationList(anName);
                return fa;
            }
            else if (SlotsResourcesLoader.GetAnimationType(anName) == AnimationType.SPINE)
            {
                SpineAnimation sa = image.gameObject.AddComponent<SpineAnimation>();
                sa.InitAnimationObj(anName);
                return sa;
            }
            else
            {
                return null;
            }
        }
        public static FrameAnimation BuildFrameAnimation(ItemImage itemImage)
        {
            return BuildFrameAnimation(itemImage.Image, itemImage.Item.symbol.AnimationName);
        }

        /// <summary>
        /// Checks only that the name resolves to an animation, not that its type is FRAME. image
        /// must not be null, since StopSymbolAnimation reads its components.
        /// </summary>
        public static FrameAnimation BuildFrameAnimation(Image image, string anName)
        {
            if (SlotsResourcesLoader.GetAnimation(anName) != null)
            {
                StopSymbolAnimation(image);
                FrameAnimation fa = image.gameObject.AddComponent<FrameAnimation>();
                fa.InitAnimationList(anName);
                return fa;
            }
            else
            {
                Debug.LogError("Animation Name Not Found: " + anName);
                return null;
            }
        }
        public static SpineAnimation BuildSpineAnimation(ItemImage itemImage, bool remove_mask)
        {
            return BuildSpineAnimation(itemImage.Image, itemImage.Item.symbol.AnimationName, remove_mask);
        }

        /// <summary>
        /// Uses the symbol's appear animation name instead of its main one, with animation order
        /// on.
        /// </summary>
        public static SpineAnimation BuildSpineAnimation_Appear(ItemImage itemImage, bool remove_mask)
        {
            return BuildSpineAnimation(itemImage.Image, itemImage.Item.symbol.Appear_Animation, remove_mask);
        }

        public static SpineAnimation BuildSpineAnimation(Image image, string anName, bool remove_mask)
        {
            return BuildSpineAnimation(image, anName, remove_mask, true);
        }
        /// <summary>
        /// Here the Spine object is initialised before order and mask are set, the reverse of the
        /// order in BuildSymbolAnimation.
        /// </summary>
        public static SpineAnimation BuildSpineAnimation(Image image, string anName, bool remove_mask, bool animation_order)
        {
            if (SlotsResourcesLoader.GetAnimation(anName) != null)
            {
                StopSymbolAnimation(image);
                SpineAnimation sa = image.gameObject.AddComponent<SpineAnimation>();
                sa.InitAnimationObj(anName);
                sa.AnimationOrder(animation_order);
                sa.RemoveMask(remove_mask);
                return sa;
            }
            else
            {
                Debug.LogError("Animation Name Not Found: " + anName);
                return null;
            }
        }
        /// <summary>
        /// Unlike the two-argument ItemImage overload, this one takes both mask and order from the
        /// symbol.
        /// </summary>
        public static SpineAnimation BuildSpineAnimation(ItemImage itemImage)
        {
            Debug.Log("当前的itemimage：" + itemImage.Item.symbol.ItemID);
            return BuildSpineAnimation(itemImage.Image, itemImage.Item.symbol.AnimationName, itemImage.Item.symbol.RemoveMask, itemImage.Item.symbol.Animation_order);
        }
        /// <summary>
        /// Mask kept; order on via the three-argument overload.
        /// </summary>
        public static SpineAnimation BuildSpineAnimation(Image image, string anName)
        {
            return BuildSpineAnimation(image, anName, false);
        }
        public static SpineAnimation BuildSpineAnimationWithPath(Image image, string path, string name)
        {
            return BuildSpineAnimationWithPath(image, path, name, false, true);
        }
        /// <summary>
        /// Takes the Spine object from a GameObject loaded by path and sets the animation name
        /// separately, so the name itself is not checked against the loader.
        /// </summary>
        public static SpineAnimation BuildSpineAnimationWithPath(Image image, string path, string name, bool remove_mask, bool animation_order)
        {
            if (SlotsResourcesLoader.GetGameObject(path) != null)
            {
                StopSymbolAnimation(image);
                SpineAnimation sa = image.gameObject.AddComponent<SpineAnimation>();
                // GetGameObject is called again here rather than reusing the checked result.
                sa.InitAnimationObj(SlotsResourcesLoader.GetGameObject(path));
                sa.InitAnimationName(name);
                sa.AnimationOrder(animation_order);
                sa.RemoveMask(remove_mask);
                return sa;
            }
            else
            {
                Debug.LogError("Animation Name Not Found: " + path);
                return null;
            }
        }

        /// <summary>
        /// Requires an Image on animation and a name the loader knows; the Spine object passed on
        /// is the first SkeletonGraphic on animation or its children, which must exist, and mask
        /// and order are left unset.
        /// </summary>
        public static SpineAnimation BuildSpineAnimationWithObj(GameObject animation,string name)
        {
            if (animation.GetComponent<Image>() == null){

                return null;
            
            }
            if (SlotsResourcesLoader.GetAnimation(name) != null)
            {
                StopSymbolAnimation(animation.GetComponent<Image>());
                // The component goes on animation itself, the object whose Image was checked.
                SpineAnimation sa = animation.gameObject.AddComponent<SpineAnimation>();
                sa.InitAnimationObj(animation.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
                sa.InitAnimationName(name);
                return sa;
            }
            else
            {
                Debug.LogError("Animation Name Not Found: " + name);
                return null;
            }
        }

        public static FrameAnimation BuildFireworksAnimation(string fireName, float x, float y)
        {
            return null;
        }

        /// <summary>
        /// image must be non-null; an image with no ISymbolAnimation is left alone.
        /// </summary>
        public static void StopSymbolAnimation(Image image)
        {
            ISymbolAnimation symbolAnimation = image.GetComponent<ISymbolAnimation>();
            if (symbolAnimation != null)
            {
                symbolAnimation.Stop();
            }
        }
    }
}
