/*
 * Before running the base special-feature animation, moves each stored fireball to the last
 * sibling so it draws above the other children of its parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace TalviVan.peachtreasures
{
    public class PeachTreasuresAnimationChain : AnimationChain
    {
        protected override IEnumerator Ani_SpecialFeature(SpinResult result)
        {
            foreach (Image image in PeachTreasures.fires)
            {
                image.transform.SetAsLastSibling();
            }
            yield return base.Ani_SpecialFeature(result);
        }
    }
}
