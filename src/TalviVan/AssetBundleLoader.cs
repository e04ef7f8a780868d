/*
 * Contract for loading bundles as a coroutine, reporting progress and releasing resources.
 */
using System.Collections;
using UnityEngine;

namespace TalviVan
{
    /// <summary>
    /// AssetBundle Loader
    /// </summary>
    public interface AssetBundleLoader
    {
        IEnumerator LoadAll();

        float GetPercentage();

        void Cleanup();
    }
}
