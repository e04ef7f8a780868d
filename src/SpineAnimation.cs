/*
 * Plays a Spine skeleton animation over a UI Image and then removes itself. One of the
 * InitAnimationObj overloads stores the prefab, and InitAnimationObj(string) or InitAnimationName
 * stores the animation name. Play then starts a coroutine chain that waits out the delay,
 * instantiates the prefab, moves it under this object and waits one animation length. Stop puts
 * back the Image's sprite and color, removes any Mask, and destroys both the instance and this
 * component. For a single play, Stop is called automatically at the end.
 */
using TalviVan;
using System;
using System.Collections;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class SpineAnimation : MonoBehaviour, ISymbolAnimation
{


    private string Name;
    private Image ImageSource;
    private GameObject spinObj;
    private Sprite InitSprite;
    private Coroutine animationCoroutine;

    /// <summary>
    /// Live instance of the prefab. It is created under the UI root's parent and moved under this
    /// object one frame later, so OnDestroy destroys it explicitly.
    /// </summary>
    private GameObject spineAnimation;

    /// <summary>
    /// When true, the Image's Mask is removed and the Image is made fully transparent during play.
    /// When false, a Mask is added so the Spine instance is clipped to the Image.
    /// </summary>
    private bool _RemoveMask = false;

    /// <summary>
    /// When true, the instance becomes the first child, so it is drawn before, and therefore
    /// behind, the object's other UI children.
    /// </summary>
    private bool _AnimationOrder = true;

    private Color originColor;

    /// <summary>
    /// Captures the starting sprite and color so Stop can put them back. Both stay at their
    /// defaults if there is no Image.
    /// </summary>
    private void Awake()
    {

        ImageSource = GetComponent<Image>();
        if (ImageSource != null)
        {
            InitSprite = ImageSource.sprite;
            originColor = ImageSource.color;
        }
    }

    public void InitAnimationObj(string name)
    {
        Name = name;
        GameObject sprites = TalviVan.SlotsResourcesLoader.GetAnimationSpine(name);
         InitAnimationObj(sprites);

       

    }

    public void InitAnimationObj(GameObject spinObj)
    {
      
        this.spinObj = spinObj;
        if (this.spinObj == null)
        {
            return;
        }


    }

    public void InitAnimationName(string name)
    {
        Name = name;
        if (Name == null)
        {
            return;
        }

    }

    public void RemoveMask(bool remove)
    {

        _RemoveMask = remove;

    }

    public void AnimationOrder(bool order)
    {

        _AnimationOrder = order;

    }

    public string GetAnimationName()
    {
        return Name;
    }

    /// <summary>
    /// 播放
    /// </summary>
    public void Play()
    {
        Play(2f, 0, 1);
    }

    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="totalTime">播放時間</param>
    /// <param name="delayTime">延遲時間</param>
    /// <param name="loops">
    /// 1 播放一次spine动画
    /// >1 循环播放spine动画
    /// 其它 不播放 </param>
    /// 
    public void Play(float totalTime, float delayTime, int loops)
    {
        // A loops value of 1 plays once and then calls Stop. Any larger count only selects a
        // looping Spine track, which keeps running until Stop is called. Zero or a negative value
        // does nothing.
        if (loops == 1)
        {
            animationCoroutine = StartCoroutine(PlayAnimationLoops(totalTime, delayTime, false));
        }
        else if (loops > 1)
        {
            animationCoroutine = StartCoroutine(PlayAnimationLoops(totalTime, delayTime, true));
        }
    }

    /// <summary>
    /// Waits only for the first pass. With loops true, the coroutine ends after one animation
    /// length while the Spine track keeps looping.
    /// </summary>
    public IEnumerator PlayAndWait(float totalTime, float delayTime, bool loops)
    {
        animationCoroutine = StartCoroutine(PlayAnimationLoops(totalTime, delayTime, loops));
        yield return animationCoroutine;
    }

    private IEnumerator PlayAnimationLoops(float totalTime, float delayTime, bool loops)
    {

        yield return StartCoroutine(PlayAnimation(totalTime, delayTime, loops));

    }

    public void Stop()
    {
        // A destroyed Unity component compares equal to null, so a second Stop on an animation
        // that already removed itself returns here.
        if (this == null)
        {
            return;
        }
        if ((animationCoroutine != null))
        {
            StopCoroutine(animationCoroutine);
        }

        transform.GetComponent<Image>().color = originColor;
        if (transform.GetComponent<Mask>())
        {

            DestroyImmediate(transform.GetComponent<Mask>());

        }

        SetSprite(InitSprite);
        // Destroying this component also ends any of its coroutines that are still running.
        DestroyImmediate(spineAnimation);
        DestroyImmediate(this);
    }

    /// <summary>
    /// Covers removal that bypasses Stop, such as destroying the whole GameObject, while the
    /// instance may still sit under the UI root.
    /// </summary>
    private void OnDestroy()
    {
        if (spineAnimation != null)
        {
            Destroy(spineAnimation);
        }
    }

    private IEnumerator PlayAnimation(float totalTime, float delayTime, bool loops)
    {
        System.Double startTime = PritaTra.TimeUtils.GetCurrentSeconds();
        yield return new WaitForSeconds(delayTime);

        yield return StartCoroutine(CreateSpineItem(totalTime, Name, transform, loops));

        SetSprite(InitSprite);


        // A looping play ends this coroutine after one animation length but leaves the track
        // running and the component alive.
        if (!loops)//1个spine动画
        {
            Stop();
        }
    }

    private IEnumerator CreateSpineItem(float totalTime, string name, Transform transform, bool loop)
    {

        spineAnimation = Instantiate(spinObj, TalviVan.UILogicController.Instance.transform.parent);
        spineAnimation.transform.localPosition = Vector3.zero;
        spineAnimation.transform.localRotation = Quaternion.identity;
        spineAnimation.transform.SetAsFirstSibling();
        spineAnimation.name = name;
        SkeletonGraphic spine = spineAnimation.GetComponent<SkeletonGraphic>();
        // Name must match an animation in the skeleton data. It is used as the starting animation,
        // the track 0 animation and the instance's GameObject name.
        spine.startingAnimation = name;
        spine.Skeleton.SetToSetupPose();
        spine.AnimationState.ClearTracks();
        spine.AnimationState.SetAnimation(0, name, loop);

        // When the platform helper's check returns true, the material is switched to the
        // premultiplied-alpha SkeletonGraphic shader.
        if (PlatformHelper.GetPlatformHelper().Platform())
        {
            spine.material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        // The wait comes from the named animation's own duration, so the totalTime passed in does
        // not change a pass. For example, a 1.5 s animation waits 1.5 s even when Play() passes 2.
        totalTime = spine.skeletonDataAsset.GetAnimationStateData().SkeletonData.FindAnimation(name).Duration;
        // One frame passes before the mask is changed and the instance is reparented.
        yield return null;
        if (_RemoveMask)
        {
            if (transform.GetComponent<Mask>())
            {
                Destroy(transform.GetComponent<Mask>());
            }
            transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        }
        else if (!transform.GetComponent<Mask>())
        {
            gameObject.AddComponent<Mask>();
        }

        // SetParent keeps world values here, so scale and position are reset afterwards to sit
        // centered at unit scale.
        spineAnimation.transform.SetParent(transform);

        if (_AnimationOrder)
        {
            spineAnimation.transform.SetAsFirstSibling();
        }
        spineAnimation.transform.localScale = Vector3.one;
        spineAnimation.transform.localPosition = Vector3.zero;

        yield return new WaitForSeconds(totalTime);

    }

    /// <summary>
    /// Only overrideSprite is set, so the Image's own sprite field is left as it was.
    /// </summary>
    private void SetSprite(Sprite sprite)
    {
        if (ImageSource != null)
        {
            ImageSource.overrideSprite = sprite;
        }
    }
}
