/*
 * Drives this theme's character spine animation and its coin-fly effect. Awake creates two empty
 * anchors, "middle" and "target", and instantiates the "caisheng" character behind the other
 * children. It also moves the base plane and picks a starting idle animation from the session's
 * "multiplier_count". StartFlyCoin spawns one "jinbi" coin per multiplier entry and flies each
 * through middle to target. It then plays a "get" animation that raises the idle level. The idle
 * level climbs normal_1, normal_2, normal_3 and then stays at normal_3.
 */
using System.Collections.Generic;
using LitJson;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.zhaocaijinbao
{
    public class Zhaocaijinbao : MonoBehaviour
    {
        SkeletonGraphic spine;

        /// <summary>
        /// These anchors are children of this object, so the coin path moves with it. Their world
        /// positions are read each time coins are launched.
        /// </summary>
        GameObject middle;
        GameObject target;

        /// <summary>
        /// The current idle animation name. It also selects the next get animation and is
        /// overwritten by each coin pickup.
        /// </summary>
        public string anNormal;
        string anGet;

        const float FLY_COIN_TIME = 0.65f;

        void Awake()
        {
            middle = new GameObject("middle");
            middle.transform.SetParent(transform);
            middle.transform.localPosition = new Vector2(-96.5f, 335f);
            target = new GameObject("target");
            target.transform.SetParent(transform);
            target.transform.localPosition = new Vector2(673f, -238f);
            SetJackPotBarUI();
        }

        void SetJackPotBarUI()
        {
            GameObject caishen = Instantiate(SlotsResourcesLoader
                .GetGameObject(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/prefabs/caisheng"),
                transform, false);
            caishen.name = "caishen";

            // First sibling means Unity UI draws the character before, and so behind, the other
            // children.
            caishen.transform.SetAsFirstSibling();
            spine = caishen.GetComponent<SkeletonGraphic>();

            if (PlatformHelper.GetPlatformHelper().Platform())
            {
                spine.material.shader = Shader.Find("Spine/Special/SkeletonGhost");
            }

            Transform leftPlane = TranformHelper.FindTransformWithName(transform, "Base_Plane_Left");
            // The base plane is moved to the world x and y of "Base_Plane_Left".
            PlayingScene.Instance.ReSetPosition_BasePlane(new Vector2(leftPlane.position.x, leftPlane.position.y));
            SetCaishengAn();
        }

        void SetCaishengAn()
        {
            JsonData multiplierData = ThemeSession.Instance.ThemeSpecialData;
            // Without theme special data, the level starts at 0, which is normal_1.
            if (multiplierData == null)
            {
                SetAnStart(0);
            }
            else
            {
                // A missing "multiplier_count" counts as 0. A value of 1 gives normal_2, and any
                // other value gives normal_3.
                SetAnStart(JsonUtil.GetInt(multiplierData, "multiplier_count", 0));
            }
            PlayCaiShengAn(anNormal,true, null,false,0);
        }

        public void StartFlyCoin(SpinResult spinResult)
        {
            ZhaocaijinbaoSpinResult result = (ZhaocaijinbaoSpinResult) spinResult;
            // An empty multiplier list spawns no coins and plays no get animation.
            if (result.multiplierlist.Count != 0)
            {       
                foreach (KeyValuePair<int, int> kv in result.multiplierlist)
                {
                    GameObject spineGO = Instantiate(SlotsResourcesLoader
                        .GetGameObject(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/prefabs/jinbi"), transform, false);

                    if (PlatformHelper.GetPlatformHelper().Platform())
                    {
                        spineGO.transform.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
                    }
                   

                    spineGO.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    // The key picks a start row at x = -685: key 0 gives y 239, key 1 gives y 10
                    // and key 2 gives y -218. Any other key leaves the prefab's own position. The
                    // entry's value is not used.
                    if (kv.Key == 0)
                    {
                        spineGO.transform.localPosition = new Vector2(-685f, 239);
                    }
                    else if (kv.Key == 1)
                    {
                        spineGO.transform.localPosition = new Vector2(-685f, 10);
                    }
                    else if (kv.Key == 2)
                    {
                        spineGO.transform.localPosition = new Vector2(-685f, -218f);
                    }
                    MoveCoins(spineGO.transform.gameObject);
                }
                // The get animation plays once per call, however many coins were spawned.
                PlayGetCoinAn();
            }
        }

        public void MoveCoins(GameObject gameObject)
        {
            Vector3[] path = new Vector3[2] { middle.transform.position, target.transform.position };
            // iTween moves the coin linearly through middle and then target over FLY_COIN_TIME.
            iTween.MoveTo(gameObject, iTween.Hash("time", FLY_COIN_TIME, "path", path, "easetype", "linear"));
            // The destroy delay equals the flight time, so each coin disappears as it reaches the
            // target.
            Destroy(gameObject, FLY_COIN_TIME);
        }

        public void PlayGetCoinAn()
        {
            // The order matters: SetAnGet reads the current idle name, then SetAnNormal advances
            // it. For example, normal_1 gives get_1 and then normal_2; normal_2 gives get_2 and
            // then normal_3; normal_3 gives get_3 and stays at normal_3.
            SetAnGet(anNormal);
            SetAnNormal(anGet);
            // The get animation plays once, then the new idle animation is queued on track 0 to
            // loop.
            PlayCaiShengAn(anGet, false, anNormal, true, 0);
        }

        public void PlayCaiShengAn(string anName, bool loop, string nextAnName, bool nextLoop, float interval)
        {
            // Resetting the pose and clearing tracks stops the previous animation from leaving
            // bones or queued entries behind.
            spine.Skeleton.SetToSetupPose();
            spine.AnimationState.ClearTracks();
            spine.AnimationState.SetAnimation(0, anName, loop);
            
            if (nextAnName != null)
            {
                spine.AnimationState.AddAnimation(0, nextAnName, nextLoop, interval);
            }
        }

        /// <summary>
        /// Any gain other than 0 or 1, including negatives, selects normal_3.
        /// </summary>
        void SetAnStart(int gain)
        {
            switch (gain)
            {
                case 0:
                    anNormal = "normal_1";
                    break;
                case 1:
                    anNormal = "normal_2";
                    break;
                default:
                    anNormal = "normal_3";
                    break;
            }
        }

        void SetAnGet(string normal)
        {
            switch (normal)
            {
                case "normal_1":
                    anGet = "get_1";
                    break;
                case "normal_2":
                    anGet = "get_2";
                    break;
                default:
                    anGet = "get_3";
                    break;
            }
        }

        /// <summary>
        /// Only get_1 steps up to normal_2. Every other name, including get_2 and get_3, gives
        /// normal_3.
        /// </summary>
        void SetAnNormal(string get)
        {
            switch (get)
            {
                case "get_1":
                    anNormal = "normal_2";
                    break;
                default:
                    anNormal = "normal_3";
                    break;
            }
        }
    }
}
