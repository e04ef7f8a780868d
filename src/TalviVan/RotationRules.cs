/*
 * Builds the speed, timing and distance constants for one reel spin from the current theme's
 * config, and also carries the mutable per-spin state. The constructor reads ThemeConfigPool's
 * current config once, using fixed defaults when the theme has no RotationParameter and per-key
 * JSON values otherwise. Speeds scale with viewport height and a factor of 1.3 in Grid mode. The
 * underscore fields and the state enums are public and updated by the spinning code, with
 * SetStateAndSpeed changing state and speed together.
 */
using UnityEngine;
using PritaTra;

namespace TalviVan
{
    public class RotationRules
    {
        public float MIN_SPEED;
        public float START_TIME_INTERVAL;
        public float START_STEP_DISTANCE;	//加速阶段的时间片距离；
        public float INIT_SPEED;

        public float CONSTANT_SPEED;

        public float X2_CONSTANT_TIME;
        public float X2_CONSTANT_SPEED;

        public float STOPING_TIME;
        public float STOPING_SPEED;

        public float BACK_DISTANCE;
        public float BACK_SPEED;

        public float FAST_STOP_INTERVAL;
        public float FAST_STOP_BASE_TIME;
        public float FAST_STOP_BACK_DISTANCE;

        //进行中临时存储变量

        public double _rotationStopTime;    //处理结果应该返回的时间点；
        public double _rotationStartTime = TimeUtils.GetCurrentSeconds() + 3.1536e7;
        public double _startedTime = 0;         //本次开始旋转的时间；
        public double _x2SpeedTime = 0;

        public float _stoppingSpeed = 0;		//开始结束的速度：普通情况同开始速度；加速时相同以便可以拖拽惯性；单线或slamstop相同以便做回弹效果
        public float _stoppingTime = 0;

        public double _leftTime = 0;			//剩余时间；小于0表示需要开始停止了；
        public float _currentSpeed = 0;

        public bool IsSpeedUp = false;
        public RotationState rotationState = RotationState.IDLE;
        public StopMode stopMode = StopMode.NormalStop;
        public SpinMode spinMode = SpinMode.NormalSpin;

        public RotationRules(RotationMode rotationMode)
        {
            // Read once here, so a later theme change does not alter an existing instance.
            ThemeConfig config = ThemeConfigPool.GetCurrentConfig();

            if (config.RotationParameter == null)
            {
                //滚得比原来快了一些！
                MIN_SPEED = 1000;			            //停止速度
                START_TIME_INTERVAL = 0;		            //启动惯性展示（简单系统暂时最好设为0）
                INIT_SPEED = 200;					        //停止速度
                // With the interval at 0 the start distance is 0 too, so this branch shows no
                // start-up inertia.
                START_STEP_DISTANCE = START_TIME_INTERVAL * INIT_SPEED;
                // Example: viewport height 600 gives 4 × 600 × 1.3 = 3120 in Grid mode and 2400 in
                // other modes.
                CONSTANT_SPEED = 4 * config.UI.view_ports.Height * GetMultiplierWithMode(rotationMode);				//恒速运动2秒后停止；
                X2_CONSTANT_TIME = 2;							//2X运动时2倍速运动的时间；
                // Derived from CONSTANT_SPEED, so it already includes the mode factor.
                X2_CONSTANT_SPEED = 2 * CONSTANT_SPEED;
                STOPING_TIME = 0.3f;
                STOPING_SPEED = INIT_SPEED * GetMultiplierWithMode(rotationMode);				//最终停止速度
                // Back distances scale with item height: an item 200 high gives 100 here.
                BACK_DISTANCE = config.rotation.Item_height * 0.5f;
                BACK_SPEED = -400;					        //回退速度，负值；
                FAST_STOP_INTERVAL = 0;
                FAST_STOP_BASE_TIME = 0.001f;
                FAST_STOP_BACK_DISTANCE = 0.5f * config.rotation.Item_height;
            }
            else
            {
                // Each key falls back to its own default, so a partial RotationParameter mixes
                // config values and defaults; several of these defaults, such as
                // start_time_interval and back_distance, differ from the branch above.
                MIN_SPEED = JsonUtil.GetFloat(config.RotationParameter, "min_speed", 1000);
                START_TIME_INTERVAL = JsonUtil.GetFloat(config.RotationParameter, "start_time_interval", 0.125f);
                INIT_SPEED = JsonUtil.GetFloat(config.RotationParameter, "init_speed", 200);
                START_STEP_DISTANCE = JsonUtil.GetFloat(config.RotationParameter, "start_step_distance", START_TIME_INTERVAL * INIT_SPEED);
                CONSTANT_SPEED = JsonUtil.GetFloat(config.RotationParameter, "constant_speed", 4) * config.UI.view_ports.Height * GetMultiplierWithMode(rotationMode);
                X2_CONSTANT_TIME = JsonUtil.GetFloat(config.RotationParameter, "x2_constant_time", 2);
                // Scaled from the height directly rather than from CONSTANT_SPEED: height 600 in
                // Grid mode gives 8 × 600 × 1.3 = 6240.
                X2_CONSTANT_SPEED = JsonUtil.GetFloat(config.RotationParameter, "x2_constant_speed", 8) * config.UI.view_ports.Height * GetMultiplierWithMode(rotationMode);
                STOPING_TIME = JsonUtil.GetFloat(config.RotationParameter, "stoping_time", 0.3f);
                STOPING_SPEED = JsonUtil.GetFloat(config.RotationParameter, "stoping_speed", 200) * GetMultiplierWithMode(rotationMode);
                // With the default of 0.125, an item 200 high gives 25.
                BACK_DISTANCE = JsonUtil.GetFloat(config.RotationParameter, "back_distance", 0.125f) * config.rotation.Item_height;
                // The config holds a positive magnitude, and negating it keeps the back speed
                // negative, as in the default branch.
                BACK_SPEED = -JsonUtil.GetFloat(config.RotationParameter, "back_speed", 300);
                FAST_STOP_INTERVAL = JsonUtil.GetFloat(config.RotationParameter, "fast_stop_interval", 0.02f);
                FAST_STOP_BASE_TIME = JsonUtil.GetFloat(config.RotationParameter, "fast_stop_base_time", 0.30f);
                FAST_STOP_BACK_DISTANCE = JsonUtil.GetFloat(config.RotationParameter, "fast_stop_back_distance", 0.125f) * config.rotation.Item_height;
            }
        }

        private float GetMultiplierWithMode(RotationMode rotationMode)
        {
            return rotationMode == RotationMode.Grid ? 1.3f : 1.0f;
            //返回速度倍数。Grid模式目前是8单线。
        }

        /// <summary>
        /// Use this rather than assigning one field, so state and speed change together.
        /// </summary>
        public void SetStateAndSpeed(RotationState state, float speed)
        {
            rotationState = state;
            _currentSpeed = speed;
        }

        public override string ToString()
        {
            var str = string.Format("rotationState：{0}，stopMode：{1},_stoppingTime:{2},_leftTime:{3},_currentSpeed:{4}", rotationState, stopMode, _stoppingTime, _leftTime, _currentSpeed);
            return str;
        }
    }
}
