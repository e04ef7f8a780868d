/*
 * Plays a two-step transition into the VIP lobby when its button is clicked. An exit animation
 * plays, then after one second InitVipScene runs on the lobby manager. An enter animation follows
 * for another second, after which the button's parent object is destroyed. Both animation prefabs
 * are loaded in Start and spawned under the root's TopView.
 */
using System.Collections;
using System.Collections.Generic;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

public class EnterHighRoller : MonoBehaviour
{
    Button btn;
    private GameObject exit_nomal_obj;
    private GameObject enter_vip_obj;
    GameObject spine_ani;
    LobbySceneManager lobby_scene;
	// Use this for initialization
	void Start ()
    {
        btn = transform.GetComponent<Button>();
        btn.onClick.AddListener(delegate { 
            // Disabled first so repeated clicks cannot start overlapping transitions.
            btn.interactable = false;
            BaseSoundPlayer.Instance.PlayVipEnter();

            StartCoroutine(Enter()); 
            });

        exit_nomal_obj = LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home/prefabs/fab_exist_nomal");
        enter_vip_obj = LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home/prefabs/fab_enter_vip");
        Debug.Log("EnterHighRoller转场动画1："+exit_nomal_obj+"EnterHighRoller转场动画2："+ enter_vip_obj);
        lobby_scene = transform.root.GetComponentInChildren<LobbySceneManager>();
	}
    IEnumerator Enter()
    {
        Transform targetTransform = TranformHelper.FindTransformWithName(this.transform.root, "TopView");

        CreatSpineAni(exit_nomal_obj, targetTransform);
        yield return new WaitForSeconds(1);
        lobby_scene.InitVipScene();
        // spine_ani holds only the latest instance, so each animation is destroyed before the next
        // CreatSpineAni overwrites the field.
        Destroy(spine_ani);

        CreatSpineAni(enter_vip_obj, targetTransform);
        yield return new WaitForSeconds(1);
        Destroy(spine_ani);
        

        Destroy(transform.parent.gameObject);
    }

    void CreatSpineAni(GameObject obj,Transform parent)
    {
		spine_ani = Instantiate(obj,parent, false);
		if (spine_ani == null)
		{
			Debug.LogError("Spine动画生成失败"+obj.name);
		}
		spine_ani.transform.localPosition = Vector3.zero;
		// x and y are scaled by the adaptation factors for this transform; z scale is set to 0.
		spine_ani.transform.localScale = new Vector3(spine_ani.transform.localScale.x * DynamicAdaptation.GetScalePercentageX(transform),
													spine_ani.transform.localScale.y * DynamicAdaptation.GetScalePercentageY(transform), 0);

		if (PlatformHelper.GetPlatformHelper().Platform())
		{
            // When Platform() is true, the spawned SkeletonGraphic gets the premultiplied-alpha
            // Spine shader.
            spine_ani.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
		}

	}
}
