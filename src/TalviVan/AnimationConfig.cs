/*
 * Parses the animation table once into two lookups by animation name, one for asset paths and one
 * for scales, which callers then query.
 */
using System.Collections.Generic;
using LitJson;

namespace TalviVan
{
    /// <summary>
    /// A bundle's "&lt;prefix&gt;animation" text asset: {"animation name": {"paths": [asset names], "scale": float}, ...}.
    /// One path is a spine prefab, more are the frames of a frame animation.
    /// </summary>
    public class AnimationConfig
    {
        private readonly Dictionary<string, List<string>> paths = new Dictionary<string, List<string>>();
        private readonly Dictionary<string, float> scales = new Dictionary<string, float>();

        public AnimationConfig(string json)
        {
            JsonData data = JsonMapper.ToObject(json);
            foreach (string name in data.Keys)
            {
                JsonData animation = data[name];
                List<string> list = new List<string>();
                JsonData pathList = JsonUtil.GetJsonData(animation, "paths");
                // An entry without paths gets an empty list, not null, so GetPathList gives null
                // only for an unknown or null name.
                for (int i = 0; pathList != null && i < pathList.Count; i++)
                {
                    list.Add(pathList[i].ToString());
                }
                paths[name] = list;
                // A missing scale reads as 1, the same value GetScale gives for an unknown or null
                // name.
                scales[name] = JsonUtil.GetFloat(animation, "scale", 1f);
            }
        }

        public List<string> GetPathList(string name)
        {
            List<string> list;
            return name != null && paths.TryGetValue(name, out list) ? list : null;
        }

        public float GetScale(string name)
        {
            float scale;
            return name != null && scales.TryGetValue(name, out scale) ? scale : 1f;
        }

        public void Clear()
        {
            paths.Clear();
            scales.Clear();
        }
    }
}
