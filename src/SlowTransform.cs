/*
 * On start, uses iTween to scale the object toward scale_X and scale_Y, ping-ponging endlessly
 * with the set time, delay and easing.
 */
using UnityEngine;

public class SlowTransform : MonoBehaviour
{

    public float scale_X;

    public float scale_Y;

    public float time;

    public float delay;

    public iTween.EaseType easeType;


    // Use this for initialization
    void Start()
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", scale_X, "y", scale_Y, "delay", delay, "time", time, "easeType", easeType, "loopType", iTween.LoopType.pingPong));
    }
}
