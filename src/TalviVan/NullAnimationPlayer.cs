/*
 * Finishes after one frame, then destroys this player component.
 */
using System.Collections;
using UnityEngine;

namespace TalviVan
{
    public class NullAnimationPlayer : BaseFeaturePlayer
    {
         public override IEnumerator Play()
        {
            yield return 0;
            GameObject.Destroy(this);
        }
    }
}
