/*
 * Component added to free-spin popup instances. Start scales the popup for the screen, plays the
 * open sound, adds a close sound to every button and listens for the "slots_feature_game" reply.
 * SendUserChoose sends the player's count to the server. The reply handler updates the session's
 * free-spin count, switches to the free scene and destroys the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using EvviRex;

namespace TalviVan
{
    /// <summary>
    /// 选择免费次数弹板
    /// </summary>
    public class TriggerFreeSpin : MonoBehaviour
    {
        private static UnityEngine.Events.UnityAction tg;

        protected void Awake()
        {
        }

        protected virtual void Start()
        {
            // At any height other than 1080 the popup is scaled for 1280 and moved to the bar's
            // base panel, which requires PlayBarUIController.Instance to exist.
            if (ThemeConfigPool.GetCurrentConfig().resolution.Height != 1080)
            {
                transform.GetChild(0).localScale = DynamicAdaptation.GetScaleVector3For1280(transform);
                this.gameObject.transform.position = PlayBarUIController.Instance.basePanel.position;
            }
            else
            {
                this.transform.GetChild(0).localScale = DynamicAdaptation.GetScaleUniform(transform); ;
            }


            SlotsSoundPlayer.Instance.PlayFreespinDialogOpen();
            InitButtonSound();
            // SendMessage calls OnChooseFreeSpin on this object's components by name, so a
            // subclass override is reached.
            MessageHandlers.AddListener("slots_feature_game", (message) => { this.SendMessage("OnChooseFreeSpin", message); });
        }

        protected virtual void Init()
        {

            // Throws every time, so a subclass that relies on Init has to override it without
            // calling the base.
            throw new Exception("ChooseFreeSpin is not inited!");
        }

        /// <summary>
        /// 选择免费旋转次数信息回应
        /// </summary>
        public virtual void OnChooseFreeSpin(ReceiveMessage message)
        {
            try
            {
                if (message.IsSucceed())
                {
                    // The count comes from the reply's "free_spin_count" and is applied to the
                    // current free-spin id before the scene switches.
                    ThemeSession.Instance.UpdateRetriggerFreeSpin(ThemeSession.Instance._FreeSpinInfo.GetCurFreeSpinId(), (int)message.Data["free_spin_count"]);
                    UILogicController.Instance.SwitchFreeScene();
                }
                else
                {
                    Debug.LogError(message.ToString());
                }

                Debug.Log("收到choosefreespin消息");
                // Runs on success and on failure, but an exception thrown earlier skips it and
                // leaves the popup open.
                OnDestroyTrigger();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                Debug.LogError(ex);
            }
        }

        protected virtual void InitButtonSound()
        {
            Button[] buttons = this.gameObject.GetComponentsInChildren<Button>();
            foreach (Button button in buttons)
            {
                // Runs alongside each button's own click handlers.
                button.onClick.AddListener(delegate { SlotsSoundPlayer.Instance.PlayFreespinDialogClose(); });
            }
        }

        //销毁窗口
        protected void OnDestroyTrigger()
        {
            Destroy(this.gameObject);
        }

        /// <summary>
        /// 选了几免费次数发请求给服务器，告诉他选了几免费次数
        /// </summary>
        /// <param name="FreeSpinCount"></param>
        protected virtual void SendUserChoose(int FreeSpinCount)
        {
            Debug.Log("choose FreeSpinCount = " + FreeSpinCount);
            try
            {
                // The popup is not closed here; that waits for the server's reply, and a send
                // error is only logged.
                MessageSender.getInstance().ChooseFreeSpin(ThemeSession.Instance.ThemeName, FreeSpinCount, ThemeSession.Instance._FreeSpinInfo.GetCurFreeSpinId(), ThemeSession.Instance.TotalBets, null);
            }
            catch (Exception ex1)
            {
                Debug.LogException(ex1);
            }
        }
    }
}
