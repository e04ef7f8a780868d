/*
 * Drives a daily-bonus prize wheel. A click sends the server request and starts the spin. Update
 * then steps SPIN_STATUS through wind-up, constant spin, two decelerations and a final settle onto
 * the angle for wheelData.GetPointIndex, at 20 degrees per index. Deceleration waits for two
 * things: at least one second since the click, and DailyBonusResponse having set isReciveMessage.
 * DailyBonusCtrl polls SPIN_STATUS for SPIN_STOPED, and until the first click a three-second light
 * cycle repeats.
 */
using System.Collections.Generic;
using PritaTra;
using EvleRio;
using EvviRex;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

public class BonusSpinCtrl : MonoBehaviour
{
    public Transform wheel;
    public Button spin;
	/// <summary>
	/// Seconds into the current three-second light cycle; it is reset to exactly 0, so the equality
	/// test in Update fires once per cycle.
	/// </summary>
	private float timer = 0;
    public GameObject shadow;
	public GameObject frameLight;
    public Image light_image;
    public Image spin_ani;

    //是否接收到服务返回值
	bool isReciveMessage;
    //开始旋转的时间
    double startTime;
    //匀速旋转的时间
    double rotateTime;
    //第一次减速时间
    double decelerateTime;

	#region 时间常量
	/// <summary>
	/// 旋转到减速最少时间
	/// </summary>
	public const float LEAST_ROTATE_TIME = 1.0f;

	/// <summary>
	/// 第一次减速时间
	/// </summary>
	public const float DELERATE_ROTATE_TIME_1 = 2.0f;

	/// <summary>
	/// 第二次减速时间
	/// </summary>
	public const float DELERATE_ROTATE_TIME_2 = 0.3f;
	#endregion

	#region 旋转速度
	/// <summary>
	/// 最大速度
	/// </summary>
	const float MAX_SPEED_1 = 720;

	/// <summary>
	/// 匀速减速最小速度
	/// </summary>
	const float MIN_SPEED_1 = 300;

	/// <summary>
	/// 收尾速度
	/// </summary>
	const float MIN_SPEED_2 = 50;
	#endregion

	//播放亮光的帧动画
	List<Sprite> anim = new List<Sprite>();
	bool isPlayAni = true;

    //当前的旋转状态
	public BONUS_STATUS SPIN_STATUS = BONUS_STATUS.SPIN_IDEL;

    private void Start()
    {
		shadow.SetActive(false);
		frameLight.SetActive(false);
        spin.onClick.AddListener(delegate { OnButtonClick(spin); });
        // D2 pads the index to two digits, so the 24 frames are guang_00 through guang_23.
        for (int i = 0; i < 24; i++)
        {
            anim.Add(LobbyResourcesLoader.DailyBonusLoader.GetSprite(string.Format("roulette/animation/guang_{0:D2}", i)));
        }
    }

    //播放灯光
    private void PlayLightAnimation()
    {
        Debug.Log("播放动画");
        FrameAnimation fa = GameObjectHelper.AddComponent<FrameAnimation>(light_image.gameObject);
        fa.InitAnimationList(anim);
        fa.Play(2f, 0f, 1);
    }

    private void SetSpinBtnImage(float alph)
    {
        spin_ani.color = new Color(spin_ani.color.r, spin_ani.color.g, spin_ani.color.b, alph);
    }
    //单击开始旋转
	private void OnButtonClick(Button spin)
    {
        isPlayAni = false ;
        SetSpinBtnImage(0);
        light_image.gameObject.SetActive(false);
        // The reply is routed through Unity SendMessage by the handler's method name, so
        // DailyBonusResponse runs on this GameObject's scripts.
        MessageSender.getInstance().DailyBonus( (message)=>{

            SendMessage(new MessageCallback(DailyBonusResponse).Method.Name ,message);

        });

		// Keeps a second click from sending another request and restarting the spin.
		spin.interactable = false;
        RefreshStatus(BONUS_STATUS.SPIN_START);
        startTime = TimeUtils.GetMilliSeconds();
		BaseSoundPlayer.Instance.PlayDaliyBonusSpin();
    }

    private void Update()
    {
#region 轮盘灯光闪烁
        if (isPlayAni)
        {
            if (timer == 0)
            {
                PlayLightAnimation();
            }
            // Pulses the button overlay in the last second of each cycle: alpha rises 0 to 1 from
            // 2 to 2.5 s and falls back by 3 s, so timer 2.25 and 2.75 both give 0.5.
            if (timer >= 2.0f && timer < 2.5f)
            {
                SetSpinBtnImage((timer - 2) * 2);
            }else if (timer  >= 2.5 && timer < 3.0f)
            {
                SetSpinBtnImage((3 -timer) * 2);
            }
            timer += Time.deltaTime;
            if (timer >= 3.0f)
            {
                SetSpinBtnImage(0);
                timer = 0;
            }
        }
#endregion
		//开始旋转状态
        if (GetBonusStatus() == BONUS_STATUS.SPIN_START)
        {
            // Eases 8% of the remaining angle toward 5 degrees each frame, then snaps once within
            // half a degree so the state change is sure to happen.
            int my_rotation = 5 ;
            //让轮盘开始转动
            wheel.localRotation = Quaternion.Lerp(wheel.localRotation, Quaternion.Euler(0, 0, my_rotation), 0.08f);
            if (Quaternion.Angle(wheel.localRotation, Quaternion.Euler(0, 0, my_rotation)) < 0.5f)
            {
                wheel.localRotation = Quaternion.Euler(0, 0, my_rotation);
                //进入下一个状态
                RefreshStatus(BONUS_STATUS.SPIN_ROTATE);
            }
        }
        //匀速旋转状态
        else if (GetBonusStatus() == BONUS_STATUS.SPIN_ROTATE)
        {
            //匀速增加
			float eulerAngle = -MAX_SPEED_1 * Time.deltaTime + wheel.localEulerAngles.z;
            // 720 degrees per second, applied by lowering z each frame.
            wheel.localRotation = Quaternion.Euler(new Vector3(0, 0, eulerAngle));
			//如果到指定时间，并且已接收到服务器消息，进入第一次减速
            if (IsSpinDecelerate(EvleRio.UserData.wheelData.GetPointIndex()))
			{
				RefreshStatus(BONUS_STATUS.SPIN_DECELERATE1);
                rotateTime = TimeUtils.GetMilliSeconds();
			}
        }
        else if (GetBonusStatus() == BONUS_STATUS.SPIN_DECELERATE1)
        {
            //第一次减速
            float speed_t = (float)(TimeUtils.GetMilliSeconds() - rotateTime) / 1000;
            // Speed falls linearly from 720 to 300 over two seconds, then holds at 300; one second
            // in it is 720 - 1 * 420 / 2 = 510.
            float speed = MAX_SPEED_1 - speed_t * (MAX_SPEED_1 - MIN_SPEED_1) / DELERATE_ROTATE_TIME_1;
            if (speed < MIN_SPEED_1)
            {
                speed = MIN_SPEED_1;
            }

            float eulerAngle = -speed * Time.deltaTime + wheel.localEulerAngles.z;
            wheel.localRotation = Quaternion.Euler(new Vector3(0, 0, eulerAngle));

            //计算最终减速目标位置
            float targetAngle = GetTargetPosZ(EvleRio.UserData.wheelData.GetPointIndex()) + 100;
            //计算当前位置到目标位置的角度差  自动实现角度预算规则，确保当前位置角度不大于360度
            float deltaAngle = (eulerAngle - targetAngle + 360) % 360;

            // Hands over after two seconds once the wheel is less than 15 degrees above the
            // target; index 3 gives target 160, and at 170 degrees delta is (170 - 160 + 360) %
            // 360 = 10.
            if (speed_t >= 2.0f && deltaAngle < 15)
            {
                //轮盘快到目标位置   减速
                RefreshStatus(BONUS_STATUS.SPIN_DECELERATE2);
                decelerateTime = TimeUtils.GetMilliSeconds();
            }

        }
        else if (GetBonusStatus() == BONUS_STATUS.SPIN_DECELERATE2)
        {
            //第二次减速
            float speed_t = (float)(TimeUtils.GetMilliSeconds() - decelerateTime) / 1000;
            // Speed drops from 300 to 50 over 0.3 s and stays at 50; at 0.15 s it is 300 - 0.15 *
            // 250 / 0.3 = 175.
            float speed = MIN_SPEED_1 - speed_t * (MIN_SPEED_1 - MIN_SPEED_2) / DELERATE_ROTATE_TIME_2;
            if (speed < MIN_SPEED_2)
            {
                speed = MIN_SPEED_2;
            }

            float eulerAngle = -speed * Time.deltaTime + wheel.localEulerAngles.z;
            wheel.localRotation = Quaternion.Euler(new Vector3(0, 0, eulerAngle));

            //计算最终减速目标位置
            float targetAngle = GetTargetPosZ(EvleRio.UserData.wheelData.GetPointIndex()) - 5;
            //计算当前位置到目标位置的角度差  自动实现角度预算规则，确保当前位置角度不大于360度
            float deltaAngle = (eulerAngle - targetAngle + 360) % 360;
            //是否到达返回值指向位置
            if (deltaAngle > 350)
            {
                // A delta above 350 means the wheel has just passed below index*20 - 5; index 3
                // gives 55, and at 54 degrees delta is 359. The stop state then eases it back up
                // to index*20.
                RefreshStatus(BONUS_STATUS.SPIN_STOP);
				BaseSoundPlayer.Instance.PlayDaliyBonusStamp();
            }

        }
        else if (GetBonusStatus() == BONUS_STATUS.SPIN_STOP)
        {
            //矫正状态
            Quaternion lastRotation = Quaternion.Euler(0, 0, GetTargetPosZ(EvleRio.UserData.wheelData.GetPointIndex()));
            // Closes 10% of the gap each frame and snaps under 0.2 degrees, then reports
            // SPIN_STOPED.
            wheel.localRotation = Quaternion.Lerp(wheel.localRotation, lastRotation, 0.1f);
            if (Quaternion.Angle(wheel.localRotation, lastRotation) < 0.2f)
            {
                wheel.localRotation = lastRotation;
                //进入旋转完成
                RefreshStatus(BONUS_STATUS.SPIN_STOPED);
            }
        }

    }

    bool IsSpinDecelerate(int index)
    {
        // True once 1000 ms have passed since the click and a reply, with any code, has been
        // handled.
        return TimeUtils.GetMilliSeconds() - startTime >= LEAST_ROTATE_TIME * 1000 &&  isReciveMessage;
    }

    float GetTargetPosZ(int index)
    {
        // Index 3 maps to 60 degrees.
        return (int)index * 20;
    }

	//展示reward板子之后，隐藏背景
	public void ShowBonusResult()
    {
		frameLight.SetActive(true);
		shadow.SetActive(true);
		iTween.ValueTo(frameLight, iTween.Hash("from", 1, "to", 0.5f, "time", 0.2f, "loopType", iTween.LoopType.pingPong, "onupdate", "OnUpdateFade", "onupdatetarget", gameObject));
    }

	void OnUpdateFade(float value)
	{
		Image image = frameLight.GetComponent<Image>();
		image.color = new Color(image.color.r, image.color.g, image.color.b, value);
	}

    /// <summary>
    /// 接收服务器消息回调
    /// </summary>
    /// <param name="message"></param>
    void DailyBonusResponse(ReceiveMessage message)
    {
        // Set for every reply code, so even an error reply lets the rotate state move on to
        // deceleration.
        isReciveMessage = true;

        if (message.Code == 200100)
        {
            Debug.LogError("今天已经没有旋转轮盘的次数了！");
        }
        else if (message.Code == 100020)
        {
            //服务器超过等级，没有转动轮盘
            RefreshStatus(BONUS_STATUS.SPIN_DECELERATE1);
        }
        else if (message.Code == 0)
        {
            //接收到服务器消息
            EvleRio.UserData.wheelData.UpdateDailyBonusData(message);
            // Updating wheelData here fixes the index the decelerating wheel aims at; the total
            // wheel wins are credited when the reply arrives, before the wheel stops.
            EvleRio.UserData.user.AddCoins(EvleRio.UserData.wheelData.GetWheelWins());
        }
        else
        {
            Debug.LogError("消息出错！");
        }
    }

    private void RefreshStatus(BONUS_STATUS status)
    {
        SPIN_STATUS = status;
    }

    private BONUS_STATUS GetBonusStatus()
    {
        return SPIN_STATUS;
    }
}
