/*
 * Holds static references to the shared slot UI prefabs, fetched by name from a loader, plus the
 * Image, Text and Button components of three of them. Init fills every field from a loader whose
 * cache has "slots__basics__prefabs__<lowercased name>" objects, and Clear nulls them all. The
 * finalizer calls Clear, so garbage collection of any instance also wipes these shared static
 * fields.
 */
using EvleRio;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    public class SlotsPrefabs
    {
        public static GameObject Background;
        public static GameObject FastSpin;
        public static GameObject Viewport;
        public static GameObject Viewport2;
        public static GameObject ColumnContainer;
        public static GameObject ColumnPanel;
        public static GameObject PaytablePanel;
        static GameObject LabelText;
        static GameObject RawImage;
        static GameObject RawButton;
        public static Image image { get; private set; }
        public static Button button;
        public static Text label;

        ~SlotsPrefabs()
        {
            Clear();
        }

        public static void Init(ResourcesLoader loader)
        {
            Background = GetSlotsCommonPrefab(loader, "Background");
            FastSpin = GetSlotsCommonPrefab(loader, "FastSpin");
            Viewport = GetSlotsCommonPrefab(loader, "Viewport");
            Viewport2 = GetSlotsCommonPrefab(loader, "Viewport_2");
            ColumnContainer = GetSlotsCommonPrefab(loader, "ColumnContainer");
            ColumnPanel = GetSlotsCommonPrefab(loader, "ColumnPanel");
            PaytablePanel = GetSlotsCommonPrefab(loader, "PaytablePanel");
            LabelText = GetSlotsCommonPrefab(loader, "text");
            RawImage = GetSlotsCommonPrefab(loader, "image");
            RawButton = GetSlotsCommonPrefab(loader, "button");
            // GetComponent is called on the fetched objects, so the "image", "text" and "button"
            // prefabs must exist in the loader or Init throws here.
            image = RawImage.GetComponent<Image>();
            label = LabelText.GetComponent<Text>();
            button = RawButton.GetComponent<Button>();
        }

        /// <summary>
        /// For example "Viewport_2" gives "slots__basics__prefabs__viewport_2". The key is already
        /// flattened, so the "/" replacement in GetGameObject changes nothing.
        /// </summary>
        static GameObject GetSlotsCommonPrefab(ResourcesLoader loader, string name)
        {
            return loader.GetGameObject("slots__basics__prefabs__" + name.ToLower());
        }

        public static void Clear()
        {
            Background = null;
            FastSpin = null;
            Viewport = null;
            Viewport2 = null;
            ColumnContainer = null;
            ColumnPanel = null;
            PaytablePanel = null;
            LabelText = null;
            RawImage = null;
            RawButton = null;
            image = null;
            label = null;
            button = null;
        }
    }
}
