using UnityEngine;

namespace TalviVan
{
    /// <summary>
    /// The outline of a custom-shaped reel mask, made on the theme's ViewMask prefab and copied
    /// onto the reel view (PlayingScene.ReSetViewMask).
    /// </summary>
    public class MeshMask : MonoBehaviour
    {
        public Vector2[] vertices;
        public int[] triangles;
    }
}
