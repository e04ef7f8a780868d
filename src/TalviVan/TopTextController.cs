/*
 * Drives a headline ImageText shown during a slot rotation. On Awake it registers itself as the
 * static Instance, tints the text from the current theme's colour and loads a list of phrases.
 * OnRotationStart shows a random phrase, and OnRotationStoped clears it.
 */
using LitJson;
using EvleRio;
using static TalviVan.SlotsResourcesLoader;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    public class TopTextController : MonoBehaviour
    {
        public static TopTextController Instance;
        private ImageText TopText;

        private List<string> description;

        private void Awake()
        {
            Instance = this;
            TopText = GetComponent<ImageText>();

            var jsonData = ThemeConfigPool.GetCurrentConfig().TopTextColor;
            if (jsonData != null)
            {
                // Colour arrives as 0–255 integer channels and is scaled to Unity's 0–1 range, so
                // 255, 128, 0 becomes 1, about 0.502, 0.
                float r = (long)jsonData[0] / 255f;
                float g = (long)jsonData[1] / 255f;
                float b = (long)jsonData[2] / 255f;
                TopText.color = new Color(r,g,b);
            }

            description = ReadConfig();
        }

        public void OnRotationStart()
        {
            // The integer Random.Range excludes its upper bound, and the list always holds the
            // default phrase, so the index stays in range.
            TopText.text = description[Random.Range(0, description.Count)];
        }

        public void OnRotationStoped()
        {
            TopText.text = string.Empty;
        }

        private List<string> ReadConfig()
        {
            var descriptions = new List<string>();
            // This fixed first entry keeps the list non-empty when the theme has no description
            // data.
            descriptions.Add("Good Luck !");
            var name = ThemeManager.GetInstance().GetThemeNameNotVIP();
            // The key is built from the lowercased theme name, so a theme named Ocean reads
            // slots__ocean__description.
            var route = "slots__" + name.ToLower() + "__description";
            var json = ThemeResourcesLoader.GetJsonData(route);

            if (json != null)
            {
                for (int i = 0; i < json.Count; i++)
                {
                    // Each element is cast to string, so the JSON data must be an array of
                    // strings.
                    descriptions.Add((string)json[i]);
                }
            }
            return descriptions;
        }
    }
}
