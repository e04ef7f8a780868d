/*
 * Runs the whole base animation chain for a spin, and only after it finishes runs the free-spin
 * scene change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.buffalocharge
{
    public class BuffaloChargeAnimationChain : AnimationChain
    {
        public override IEnumerator Play(SpinResult spinResult)
        {
            yield return base.Play(spinResult);
            yield return StartCoroutine(Ani_FreeSpinChangeScene(spinResult));
        }
    }
}
