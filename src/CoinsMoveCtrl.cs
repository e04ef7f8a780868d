/*
 * Flies a coin along a path while it grows and then shrinks back, and destroys it when the move
 * ends.
 */
using UnityEngine;

public class CoinsMoveCtrl : MonoBehaviour
{

    void DestroyThis()
    {//结束销毁GameObject
        Destroy(gameObject, 0.1f);
    }
    public void Move(Vector3[] pat, float time)
    {
        Vector3 sc = transform.localScale;
        Vector3 nsc = new Vector3(transform.localScale.x * 2, transform.localScale.y * 2, 1);

        iTween.MoveTo(gameObject, iTween.Hash("time", time, "path", pat, "easetype", iTween.EaseType.linear, "oncomplete", "DestroyThis", "oncompletetarget", gameObject));
        iTween.ScaleTo(gameObject, iTween.Hash("time", time * (1.0f / 1.8f), "scale", nsc, "easetype", iTween.EaseType.linear));
        // The growth takes 1/1.8 of the time and this shrink starts once it ends. For time 1.8 the
        // coin doubles its x and y over 1 s, returns over 0.8 s, and is destroyed 0.1 s after the
        // move's DestroyThis callback.
        iTween.ScaleTo(gameObject, iTween.Hash("time", time * (1 - 1.0f / 1.8f), "scale", sc, "easetype", iTween.EaseType.linear, "delay", time * (1.0f / 1.8f)));
    }
}
