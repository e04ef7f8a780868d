using UnityEngine;

namespace TalviVan
{
    /// <summary>
    /// Gives the reel view the outline of its MeshMask: the view's trigger collider takes the
    /// mask's vertices, so only that shape of the reels shows and takes touches.
    /// </summary>
    public class MeshImage : MonoBehaviour
    {
        public MeshMask mask;

        private void Start()
        {
            PolygonCollider2D outline = GetComponent<PolygonCollider2D>();
            if (outline != null && mask != null)
            {
                outline.points = mask.vertices;
            }
        }
    }
}
