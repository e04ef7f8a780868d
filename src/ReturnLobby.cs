/*
 * Handles the home button that leaves the VIP view. A click disables the button, plays a sound,
 * increments GameManager.login_lobby and starts a coroutine. The coroutine plays an exit Spine
 * animation under TopView, waits one second and switches the lobby to its normal scene. It then
 * hides this object's children, plays an enter animation that is removed after a second, and
 * destroys this object.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EvleRio;
using TalviVan;


/// <summary>
/// 返回大厅的按钮
/// </summary>
public class ReturnLobby : MonoBehaviour
{
    private Button btn;
    private GameObject exist_nomal_obj;
    private GameObject enter_vip_obj;
    private GameObject spine_ani;
    private LobbySceneManager lobby_scene;
    private void Start()
    {
        btn = TranformHelper.FindTransformWithName(transform, "home_btn").GetComponent<Button>();
        btn.onClick.AddListener(() => { OnClickButton(btn); });
        // Both animation prefabs are fetched once in Start and instantiated per click by
        // CreatSpineAni.
        exist_nomal_obj = LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home/prefabs/fab_exist_nomal");
        enter_vip_obj = LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home/prefabs/fab_enter_vip");
        lobby_scene = transform.root.GetComponentInChildren<LobbySceneManager>();
    }

    #region 按钮点击方法
    /// <summary>
    /// 按钮点击方法
    /// </summary>
    /// <param name="btn"></param>
    private void OnClickButton(Button btn)
    {
        // Disabling the button keeps a second click from starting another coroutine while the
        // first is running.
        btn.enabled = false;
        Debug.Log("点击按钮：" + btn.name);
        BaseSoundPlayer.Instance.PlayVipEnter();

            GameManager.login_lobby++;
        StartCoroutine(OnButtonClick(btn));
    }

    private IEnumerator OnButtonClick(Button btn)
    {
        Debug.Log("进入携程");
        if (btn.name.Equals("home_btn"))
        {
            Transform targetTransform = TranformHelper.FindTransformWithName(transform.root, "TopView");
            Debug.Log("点击按钮：" + btn.name);
            CreatSpineAni(exist_nomal_obj, targetTransform);
            yield return new WaitForSeconds(1);
            lobby_scene.InitNormalScene();
            // spine_ani still holds the exit animation here, so it has to be destroyed before the
            // next CreatSpineAni call overwrites the field.
            Destroy(spine_ani);
            Transform[] childrens = transform.GetComponentsInChildren<Transform>(true);
            foreach (Transform t in childrens)
            {
                if (t == transform)
                    continue;
                // Only the children are hidden; this object stays active so the coroutine keeps
                // running until the Destroy below.
                t.gameObject.SetActive(false);
            }
            CreatSpineAni(enter_vip_obj, targetTransform);
            // The enter animation is parented under TopView, not here, so it lives on for its one
            // second after this object is destroyed.
            Destroy(spine_ani,1);
            Destroy(transform.gameObject);
        }
    }
    #endregion

    #region  创建动画
    /// <summary>
    /// 创建动画
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="parent"></param>
    private void CreatSpineAni(GameObject obj, Transform parent)
    {
        spine_ani = GameObject.Instantiate(obj, parent, false);
        if (spine_ani == null)
        {
            Debug.LogError("Spine动画生成失败" + obj.name);
        }
        spine_ani.transform.localPosition = Vector3.zero;
        // Multiplies the prefab's x and y scale by this transform's adaptation factors; z scale is
        // set to 0.
        spine_ani.transform.localScale = new Vector3(spine_ani.transform.localScale.x * DynamicAdaptation.GetScalePercentageX(transform),
                                                        spine_ani.transform.localScale.y * DynamicAdaptation.GetScalePercentageY(transform), 0);
        // When Platform() returns true, the SkeletonGraphic material is switched to the
        // premultiplied-alpha Spine shader.
        if (PlatformHelper.GetPlatformHelper().Platform())
        {
            spine_ani.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }
    }
    #endregion
}
