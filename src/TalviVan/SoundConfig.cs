using System.Collections.Generic;
using LitJson;

namespace TalviVan
{
    /// <summary>
    /// A bundle's "&lt;prefix&gt;sounds" text asset: {"sound name": "asset name", ...}.
    /// </summary>
    public class SoundConfig
    {
        private readonly Dictionary<string, string> paths = new Dictionary<string, string>();

        public SoundConfig(string json)
        {
            JsonData data = JsonMapper.ToObject(json);
            foreach (string name in data.Keys)
            {
                paths[name] = data[name].ToString();
            }
        }

        /// <summary>
        /// The sound's asset name, or null when the bundle has no such sound.
        /// </summary>
        public string GetPath(string name)
        {
            string path;
            return name != null && paths.TryGetValue(name, out path) ? path : null;
        }

        public void Clear()
        {
            paths.Clear();
        }
    }
}
