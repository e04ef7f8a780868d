/*
 * Base behaviour for popups. The static factory creates a prefab under a shared canvas held by
 * GameManager, attaches the requested BasePop subclass and can open it. Opening shows a "mask"
 * object, plays the subclass's open sound and runs a scale-in tween. Closing plays the close
 * sound, hides the mask and destroys the popup's parent. Subclasses change the sounds by
 * overriding GetOpenSound and GetCloseSound. Close needs Open to have run first, because only Open
 * stores the mask.
 */
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

public class BasePop : MonoBehaviour
{
    protected GameObject mask;

    public virtual void Open(bool popPlay = true)
    {
        // The mask is searched for under the parent, not under this object, so the prefab has to
        // place it beside the popup. It is cached here so that Close can hide it.
        mask = TranformHelper.FindTransformWithName(transform.parent, "mask").gameObject;
        mask.SetActive(true);
        BaseSoundPlayer.Instance.Play(Resources.Load(GetOpenSound()) as AudioClip);


        if (popPlay)
        {
            // Starting at half size lets the tween grow the popup up to the device-adapted scale.
            transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            iTween.ScaleTo(gameObject, iTween.Hash("speed", 4f, "easeType", iTween.EaseType.easeInBack, "scale", new Vector3(DynamicAdaptation.GetScalePercentage(), DynamicAdaptation.GetScalePercentage(), DynamicAdaptation.GetScalePercentage())));
        }

    }
  

    public virtual void Close()
    {
        BaseSoundPlayer.Instance.Play(Resources.Load(GetCloseSound()) as AudioClip);

        mask.SetActive(false);
        // Destroying the parent removes the whole popup hierarchy, including the mask object.
        Destroy(transform.parent.gameObject);
    }

    /// <summary>
    /// By default there is no sound path. Subclasses return a Resources path instead.
    /// </summary>
    protected virtual string GetOpenSound()
    {
        return null;
    }

    protected virtual string GetCloseSound()
    {
        return null;
    }

    /// <summary>
    /// Returns null if any step throws. The exception is logged and any half-built instance is
    /// destroyed. With bOpen false the popup is not opened, so mask stays unset until Open is
    /// called.
    /// </summary>
    public static T OpenAndDisplay<T>(string prefabResourcePath, bool bOpen = true,  bool bPopPlay = true) where T : BasePop
    {
        GameObject go = null;
        T res = null;

        try
        {
            // Creates the shared canvas on first use and reactivates it on later calls.
            if (GameManager.Instance.systemParent == null)
            {
                GameManager.Instance.systemParent = GameObject.Instantiate(GameManager.Instance.canvas);

            }
            else
            {
                GameManager.Instance.systemParent.SetActive(true);
            }

            go = GameObject.Instantiate(Resources.Load(prefabResourcePath) as GameObject, GameManager.Instance.systemParent.transform, false);

            res = go.AddComponent<T>();

            if (bOpen)
            {
                res.Open(bPopPlay);
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogException(ex);

            if (go != null)
            {
                GameObject.Destroy(go);
                go = null;
            }
        }

        return res;



    }
}
