/*
 * Scale-in and fade-out helper for popup objects. InitPop sets the scale to zero, tweens it to the
 * adapted scale or to unit scale, and caches the child Graphic components. DestroyPop then tweens
 * alpha from 1 to 0 over half a second through OnFadeOut and destroys the parent when done.
 * InitPop must run before DestroyPop, because OnFadeOut uses the cached graphics.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUp : MonoBehaviour
{

    public iTween.EaseType easyType;

    void Start()
    {
    }

    Graphic[] graphics;

    public void DestroyPop()
    {
        // iTween calls OnFadeOut and FadeOutEnd by name on this object, so renaming those methods
        // breaks the fade without a compile error.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "delay", 0.0f, "time", 0.5f, "onupdate", "OnFadeOut", "onupdatetarget", this.gameObject, "oncomplete", "FadeOutEnd", "oncompleteparams", "end", "oncompletetarget", this.gameObject));

    }

    public void InitPop(bool isAdaptation)
    {
        Vector3 scale = DynamicAdaptation.GetScaleUniform(transform);

        if (!isAdaptation) scale = Vector3.one;

        // Only graphics that exist at this moment are faded later.
        graphics = transform.GetComponentsInChildren<Graphic>();

        Vector3 initScale = new Vector3(0f, 0f, 0f);

        transform.localScale = initScale;

        iTween.ScaleTo(this.gameObject, iTween.Hash("speed", 4f, "easeType", easyType, "scale",scale));
    }

    void OnFadeOut(float value)
    {
        for (int i = 0; i < graphics.Length; i++)
        {
            Graphic graphic = graphics[i];
            // Keeps each colour's RGB and replaces only its alpha.
            graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, value);
        }
    }

    void FadeOutEnd()
    {

        Destroy(transform.parent.gameObject);
    }

}
