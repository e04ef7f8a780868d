/*
 * Ad player contract: initialize it, check whether it is ready, then play it.
 */
using UnityEngine;

public delegate void AdCallback(AdPlayResult result);

public enum AdPlayResult
{
    SUCCESS,
    INTERRUPT,
    /// <summary>
    /// FAILED has the same value as INTERRUPT, so a callback cannot tell the two apart.
    /// </summary>
    FAILED = INTERRUPT
}

public interface IAdPlayer
{
    void Initialize();

    bool IsReady();

    void Play(string objName, string mothedName);
}
