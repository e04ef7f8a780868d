/*
 * Spin animation contract: take a SpinResult, play it as a coroutine, and stop when asked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan
{
    public interface IAnimationPlayer
    {
        IEnumerator Play();

        void SetSpinResult(SpinResult spinResult);

        void Stop();
    }
}
