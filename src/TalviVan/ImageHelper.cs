/*
 * Instantiates the shared image prefab under a parent, places and names it, gives it a sprite from
 * SlotsResourcesLoader, and sizes it to that sprite.
 */
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    public static class ImageHelper
    {
        public static Image CreateSlostImage(string name, Transform tf, Vector3 pos, string spritePath, Vector3 scale)
        {
            var img = Object.Instantiate(SlotsPrefabs.image, tf);
            img.GetComponent<RectTransform>().localPosition = pos;
            img.name = name;
            img.overrideSprite = SlotsResourcesLoader.GetSprite(spritePath);
            // Sized after the sprite is set so that it takes the sprite's pixel size; the scale
            // applied afterward multiplies that size.
            img.SetNativeSize();
            img.transform.localScale = scale;
            return img;
        }

        public static Image CreateImage(string name, Transform tf, Vector3 pos, string spritePath, bool anchoredPosition3D = true)
        {
            var img = Object.Instantiate(SlotsPrefabs.image, tf);
            // anchoredPosition3D places the image relative to its anchors, while localPosition
            // places its pivot relative to the parent.
            if (anchoredPosition3D)
            {
                img.GetComponent<RectTransform>().anchoredPosition3D = pos;
            }
            else
            {
                img.GetComponent<RectTransform>().localPosition = pos;
            }
            img.name = name;
            img.overrideSprite = SlotsResourcesLoader.GetSprite(spritePath);
            img.SetNativeSize();
            return img;
        }
    }
}
