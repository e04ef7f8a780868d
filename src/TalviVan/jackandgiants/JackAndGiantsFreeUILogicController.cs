/*
 * Shows a nine-point key meter during the free game and keeps its count across spins. OnEnable
 * builds the meter from the theme's collection prefab, gathers its point_1 to point_9 children and
 * restores any count saved from an unfinished free game. At spin start the fixed copies in the
 * play bar's wildList slide to their targets. At each stop the copies are destroyed, and the
 * spin's Key is added to key_All to light more points. The PlayerPrefs flag Jack_Free marks a free
 * game under way; SwitchNormalScene removes it along with the meter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace TalviVan.jackandgiants
{
    public class JackAndGiantsFreeUILogicController : FreeUILogicController
    {
        private GameObject Collection_Key;
        /// <summary>
        /// Set in InitCollectionKey, either restored or reset to 0, then raised by each spin's Key
        /// in SetKeyShow.
        /// </summary>
        private int key_All;  //一共有多少key
        /// <summary>
        /// Points in meter order; a missing point_n is skipped, so index j matches point_(j+1) only
        /// when all nine exist.
        /// </summary>
        private List<GameObject> pointList = new List<GameObject>();

        protected override void OnEnable()
        {
            base.OnEnable();
            GameObject keyController = SlotsResourcesLoader.GetGameObject(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName()+"/prefabs/collection");
            // Needs an object named Base_Plane in the scene; if Find returns null, reading
            // transform throws.
            Transform parent = GameObject.Find("Base_Plane").transform;
            Collection_Key = GameObject.Instantiate(keyController, parent);
            Collection_Key.transform.localPosition = new Vector3(0, 275, 0);
            Collection_Key.name = "Collection_Key";
            for (int i = 1; i <= 9; i++)
            {
                Transform pointActive = TranformHelper.FindTransformWithName(Collection_Key.transform, "point_" + i);
                if (pointActive != null)
                {
                     pointList.Add(pointActive.gameObject);
                }
            }
            
            // Must run after pointList is filled, since it lights points by index.
            InitCollectionKey();
        }

        protected override void StartSpin()
        {
            base.StartSpin();
        }

        //spin开始时执行移动方法
        public override void OnRotationStart()
        {
            base.OnRotationStart();
            JackAndGiantsPlayBarUIController barUI = (JackAndGiantsPlayBarUIController)JackAndGiantsPlayBarUIController.Instance;
            // The play bar's FixItems fills wildList with each fixed copy and the world position
            // it should move to.
            foreach (ItemImage itemImage in barUI.wildList.Keys)
            {
                string name = GetWildAnimation(itemImage);
                SlotsSoundPlayer.Instance.Play("wild_move");
                // Moves the copy over 1 second; islocal false makes the target a world position.
                iTween.MoveTo(itemImage.Image.gameObject, iTween.Hash("position", barUI.wildList[itemImage], "time", 1, "islocal", false));
                var symbolAnimation = SymbolAnimationBuilder.BuildSymbolAnimation(itemImage.Image, name);
                // A null from the builder passes the cast and is skipped by the check below.
                var wildAnimation = (FrameAnimation)symbolAnimation;
                if (wildAnimation != null)
                {
                    wildAnimation.SetRecover(false);
                    wildAnimation.Play(1f, 0, 1);
                }
            }
        }

        public override void OnRotationStoped(SpinResult spinResult)
        {
            GameObject.FindObjectOfType<TopViewPort>().DestroyFixedItemImages();
            base.OnRotationStoped(spinResult);
            // The cast holds because JackAndGiantsSlotsClasses registers JackAndGiantsSpinResult
            // as the spin result type.
            SetKeyShow((JackAndGiantsSpinResult)spinResult);
        }

        public override void SwitchNormalScene()
        {
            GameObject.Destroy(Collection_Key);
            // Removing the flag makes the next free game start at zero keys in InitCollectionKey.
            PlayerPrefs.DeleteKey("Jack_Free");
            base.SwitchNormalScene();
        }

        /// <summary>
        /// 初始化key收集（玩家FreeGame中退出游戏后再进入需要表现key收集状态）
        /// </summary>
        private void InitCollectionKey()
        {
            // The flag stands while a free game is under way and is cleared when it ends, so it is
            // found only when a free game left unfinished is entered again.
            if (PlayerPrefs.HasKey("Jack_Free"))
            {
                // Restores the count kept in the session's special data under key.
                key_All = JsonUtil.GetInt(ThemeSession.Instance.ThemeSpecialData, "key");
            }
            else
            {
                key_All = 0;
                // Marks the free game as under way, so entering again during it restores the count
                // instead of resetting it.
                PlayerPrefs.SetString("Jack_Free", "true");
            }
            // Replays the meter up to the restored count, without the light and sound that
            // SetKeyShow adds.
            for (int j = 0; j < key_All; j++)
            {
                pointList[j].SetActive(true);
                SetCollectImage(j + 1);
            }
        }

        /// <summary>
        /// 判断wild需要执行的动画名字
        /// </summary>
        /// <param name="itemImage"></param>
        /// <returns></returns>
        private string GetWildAnimation(ItemImage itemImage)
        {
            // ID 12 gives move_bag, 13 move_goose and 16 move_harp; 1, 14 and any other ID get
            // move_wild.
            string _name = "move_wild";
            switch (itemImage.Item.symbol.ItemID)
            {
                case 1:
                    _name = "move_wild";
                    break;
                case 12:
                    _name = "move_bag";
                    break;
                case 13:
                    _name = "move_goose";
                    break;
                case 16:
                    _name = "move_harp";
                    break;
                default:
                    _name = "move_wild";
                    break;

            }
            return _name;
        }

        private void SetKeyShow(JackAndGiantsSpinResult spinResult)
        {
            // Example: key_All 4 and Key 1 give 5; points 1 to 5 are lit, SetCollectImage(3) shows
            // the bag, and the light plays on point 5.
            key_All += spinResult.Key;
            Debug.Log("key_All + " +key_All);
            // A total of 0 or above 9 shows nothing, but key_All keeps the sum.
            if (key_All == 0||key_All>9)
            {
                return;
            }
            for (int j = 0; j < key_All; j++)
            {
                pointList[j].SetActive(true);
                SetCollectImage(j + 1);
                // Only the newest point, and only on a spin that added keys, gets the light and
                // sound.
                if (j == key_All-1 && spinResult.Key != 0)
                {
                    Image lightImage = GameObject.Instantiate(SlotsPrefabs.image, pointList[j].transform);
                    ISymbolAnimation lightAni = SymbolAnimationBuilder.BuildSymbolAnimation(lightImage, "light_reminder_2");
                    SlotsSoundPlayer.Instance.Play("bean_to_meter");
                    lightAni.Play(2f, 0, 1);
                }
            }
        }

        private void SetCollectImage(int key)
        {
            // Milestones: 3 shows bag, 6 egg, 9 harp; other counts change nothing. Callers pass
            // every count from 1 up, so reaching 6 turns on both bag and egg. Each named child
            // must exist in the collection prefab.
            if (key == 9)
            {
                Transform harp = TranformHelper.FindTransformWithName(Collection_Key.transform, "harp");
                harp.gameObject.SetActive(true);
            }
            else if(key == 6)
            {
                Transform egg = TranformHelper.FindTransformWithName(Collection_Key.transform, "egg");
                egg.gameObject.SetActive(true);
            }
            else if(key == 3)
            {
                Transform bag = TranformHelper.FindTransformWithName(Collection_Key.transform, "bag");
                bag.gameObject.SetActive(true);
            }

        }
    }
}
