/*
 * Runs particle and UI effects as a queue of data objects, each reporting how long it plays.
 * `PlayCustomAnimation` walks the queue in order. For each item it fires `BeforPlayEvent`, calls
 * the item's `PlayCustomAnim`, waits the returned seconds, then fires `AfterPlayEvent`. Three
 * subclasses cover settlement lightning or burst effects, the respin-count reset effect and the
 * respin switch sequence. The switch sequence shares one static panel instance between its grow
 * and shrink steps. Effect paths and tuning values come from `LightningLinkThemeUtility`, through
 * the current `LightningLinkPlayingScene`.
 */
using UnityEngine;
using System;
using TalviVan;
using System.Collections;
using UnityEngine.UI;
using EvleRio;
namespace TalviVan
{
    /// <summary>
    /// Base for effect steps, so callers can chain different effects and wait on each one's
    /// reported duration.
    /// </summary>
    public abstract class CustomAnimationData
    {
        protected CustomAnimationData()
        {

        }
        /// <summary>
        /// 即将开始播放事件
        /// </summary>
        public Action<CustomAnimationData> BeforPlayEvent;
        /// <summary>
        /// 即将播放完成事件
        /// </summary>
        public Action<CustomAnimationData> AfterPlayEvent;
        /// <summary>
        /// 播放特效
        /// </summary>
        /// <param name="lightningAnimationData"></param>
        /// <returns>返回动画的执行时间</returns>
        public virtual float PlayCustomAnim(CustomAnimationData lightningAnimationData)
        {
            // A zero return makes the sequence move on to the next item without waiting.
            return 0;
        }
        /// <summary>
        /// 协程 在一些时间段不断执行一套方法, 当到达总体时间的时候调用结束方法.
        /// </summary>
        /// <param name="interval_time">一次执行的间隔时间</param>
        /// <param name="totalTime">总共执行的时间</param>
        /// <param name="totalValue">在当前总时间内,总共需要叠加的值</param>
        /// <param name="data">需要用的数据, 需要外部引用</param>
        /// <returns>关于totalvalue的使用方法: 
        ///          float a,b;
        ///          在update方法中如下使用
        ///          void Update(t){     a=math.lerp(0 , totalvalue , t/ totaltime)    b=math.lerp(a , totalvalue , interval_time/ totaltime)     })
        ///  </returns>
        protected IEnumerator OnUpdateDoSomething
            (float interval_time, float totalTime, float totalValue
            , CustomAnimationData data
            , Action breforEvent = null
            , Action<float> intervalEvent = null
            , Action afterEvent = null)
        {
            //时间或者间隔非法直接返回;
            if (totalTime <= 0 || interval_time <= 0)
            {
                Debug.LogError("参数错误请检查");
                yield break;
            }
            // Gives the amount applied per tick so the ticks add up to totalValue. With interval
            // 0.02, total time 0.1 and value 1.0, there are five ticks of 0.2 each.
            float addValue = totalValue / (totalTime / interval_time);//一次递增的数量
            float time = 0;
            if (breforEvent != null)
            {
                breforEvent();
            }
            // The counter accumulates added value, not elapsed time, so the loop runs about
            // totalTime / interval_time times. If totalValue is zero or negative the loop never
            // runs, and only the before and after callbacks fire.
            for (; time < totalValue;)
            {
                if (intervalEvent != null)
                {
                    // The callback runs before the wait, so the first increment is applied at once
                    // and the last one a full interval before afterEvent.
                    intervalEvent(addValue);
                }
                yield return new WaitForSeconds(interval_time);
                time += addValue;
            }
            if (afterEvent != null)
            {
                afterEvent();
            }
        }

        /// <summary>
        /// 播放一组特效
        /// </summary>
        /// <param name="lightningAnimationDatas"></param>
        /// <returns></returns>
        public static IEnumerator PlayCustomAnimation(params CustomAnimationData[] lightningAnimationDatas)
        {
            if (lightningAnimationDatas == null
            || lightningAnimationDatas.Length == 0)
            {
                Debug.LogError("lightningAnimationDatas == null || lightningAnimationDatas.Length == 0 ,");
                yield break;
            }
            foreach (var item in lightningAnimationDatas)
            {
                if (item.BeforPlayEvent != null)
                {
                    item.BeforPlayEvent(item);
                }
                float time = 0;
                try
                {
                    // An exception from one effect is logged and leaves time at 0. Its
                    // `AfterPlayEvent` still fires and the queue carries on.
                    time = item.PlayCustomAnim(item);
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex);
                }

                // Effects run strictly one after another, because the next item starts only after
                // this one's reported duration.
                yield return new WaitForSeconds(time);
                if (item.AfterPlayEvent != null)
                {
                    item.AfterPlayEvent(item);
                }
            }
        }
        /// <summary>
        /// Resolved on every access through the scene singleton. It is therefore null whenever the
        /// current playing scene is not a `LightningLinkPlayingScene`.
        /// </summary>
        public virtual LightningLinkThemeUtility CurThemeUtility => LightningLinkPlayingScene.Instance.CurThemeUtility;
    }
    /// <summary>
    /// Lightning结算元素类型
    /// </summary>
    public class LightningAnimationSettlementData : CustomAnimationData
    {
        /// <summary>
        /// Selects both the prefab path and the play routine in `PlayCustomAnim`. `None` makes it
        /// return 0.
        /// </summary>
        public enum ParticleSettlementType
        {
            None = 0,
            LightningEffect,
            BurstEffect
        }

        public ParticleSettlementType CurParticleSettlementType { get; private set; }
        public Vector3 StartPos;
        public Vector3 EndPos;
        /// <summary>
        /// Cached after the first successful lookup. The type is fixed at construction, so the
        /// cached prefab always matches it.
        /// </summary>
        private GameObject _lightning_fab;
        private GameObject _curFabInstance;
        /// <summary>
        /// 默认方向为 Vector3(0,-1,0) 也就是朝下
        /// </summary>
        public Vector3 DefalueDir => -Vector3.up;
        public LightningAnimationSettlementData(ParticleSettlementType type)
        {
            CurParticleSettlementType = type;
        }
        /// <summary>
        /// 开始点和结束点的距离,如果是开始点到结束点为0
        /// </summary>
        public void CalculateDistanceAndQuaternion(out float distance, out Quaternion quaternion)
        {
            // Z is dropped so the angle is measured purely in the XY plane.
            Vector3 startPos = this.StartPos;
            startPos.z = 0;
            Vector3 endPos = this.EndPos;
            endPos.z = 0;
            distance = Vector3.Distance(startPos, endPos);
            Vector3 initValue = new Vector3(0, -1, 0);
            Vector3 val = Vector3.Normalize(endPos - startPos);
            var dot = Vector3.Dot(initValue, val);
            // Gives the unsigned angle from straight down to the target direction. The cross
            // product below chooses its sign.
            var angle = Mathf.Acos(dot);
            angle *= Mathf.Rad2Deg;

            //已知向量求垂直交叉向量。
            //假设 z 值为0；
            Vector3 result = Vector3.Cross(initValue, val);
            // Example: start (0,0) and end (1,0) give direction (1,0,0), dot 0 and 90°. The cross
            // product is (0,0,1), so the angle stays +90 about forward. An end at (-1,0) gives
            // cross z -1, and the angle becomes -90.
            if (result.z > 0)
            {

            }
            else if (result.z == 0)
            {
                // A zero cross product also occurs when the direction points straight up, which
                // this branch turns into 180.
                angle = dot < 0 ? 180 : 0;//证明两向量重合
            }
            else
            {
                angle = -angle;
            }

            // If start equals end, the normalised direction is zero and dot is 0, so this branch
            // yields angle 0 and distance 0.
            quaternion = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        /// <summary>
        /// 暂时不支持在那个上面播
        /// </summary>
        /// <param name="lightningAnimationData"></param>
        /// <returns></returns>
        public override float PlayCustomAnim(CustomAnimationData lightningAnimationData)
        {
            LightningAnimationSettlementData lightningDrop = lightningAnimationData as LightningAnimationSettlementData;
            if (lightningDrop == null)
            {
                Debug.LogError($"Lightniing 结算特效数据转换失败,请检查!  baseData == [{lightningAnimationData}]");
                return 0;
            }
            string path = string.Empty;
            // Reads this object's own type, not the passed-in object's. The passed object is used
            // only for positions.
            switch (CurParticleSettlementType)
            {
                case ParticleSettlementType.LightningEffect:
                    path = CurThemeUtility.LightningSettlementEffectPath1;
                    break;
                case ParticleSettlementType.BurstEffect:
                    path = CurThemeUtility.LightningSettlementEffectPath2;
                    break;
                default:
                    break;
            }
            if (string.IsNullOrEmpty(path))
            {
                Debug.LogError($"path = null, curType = {CurParticleSettlementType}");
                return 0;
            }
            if (_lightning_fab == null)
            {
                _lightning_fab = SlotsResourcesLoader.Find<GameObject>(path);
            }
            if (_lightning_fab == null)
            {
                Debug.LogError($"1.LightningLink结算特效预制体=[{_lightning_fab}],请检查");
                return 0;
            }
            if (CurParticleSettlementType == ParticleSettlementType.LightningEffect)
            {
                // Each play routine returns the particle lifetime. The queue waits that long, and
                // the instance is destroyed after the same delay.
                return PlayLightningEffect(lightningDrop);
            }
            else if (CurParticleSettlementType == ParticleSettlementType.BurstEffect)
            {
                return PlayLightningBurstEffect(lightningDrop);
            }
            return 0;
        }
        private float PlayLightningEffect(LightningAnimationSettlementData data)
        {
            float distance;
            Quaternion quaternion;
            data.CalculateDistanceAndQuaternion(out distance, out quaternion);
            // Spawned at StartPos and rotated so the effect's downward axis points at EndPos.
            _curFabInstance = GameObject.Instantiate(_lightning_fab, data.StartPos, quaternion);
            ParticleManager.SetParticle(_curFabInstance, 0);
            ParticleSystem parentSystem = _curFabInstance.GetComponent<ParticleSystem>();
            var system = _curFabInstance.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < system.Length; i++)
            {
                var main = system[i].main;
                // Particle size grows with the span to cover. A distance of 4 with the default
                // rate 0.375 gives start size 1.5. Every child system gets the same size.
                main.startSize = new ParticleSystem.MinMaxCurve(distance * CurThemeUtility.Lightning_particle_startsize_rate);
            }
            parentSystem.Play();
            // The duration is the parent system's maximum constant start lifetime, so child
            // systems with longer lifetimes can be cut off by the destroy.
            float actionTime = (parentSystem.main).startLifetime.constantMax;
            if (_curFabInstance != null)
            {
                GameObject.Destroy(_curFabInstance, actionTime);
            }
            return actionTime;
        }
        private float PlayLightningBurstEffect(LightningAnimationSettlementData data)
        {
            // The burst is placed at the end point with no rotation, so it needs no distance or
            // angle.
            _curFabInstance = GameObject.Instantiate(_lightning_fab, data.EndPos, Quaternion.identity);
            ParticleManager.SetParticle(_curFabInstance, 0);
            ParticleSystem ps = _curFabInstance.GetComponent<ParticleSystem>();
            // Without a root `ParticleSystem` this returns 0 and nothing is played.
            float actionTime = ps != null ? (ps.main).startLifetime.constantMax : 0;
            if (ps != null)
            {
                ps.Play();
                GameObject.Destroy(_curFabInstance, actionTime);
            }
            return actionTime;
        }
        ~LightningAnimationSettlementData()
        {
            _lightning_fab = null;
            _curFabInstance = null;
        }
    }
    public class LightningAnimationResetReSpinCountData : CustomAnimationData
    {
        /// <summary>
        /// World position the reset effect is spawned at, set by the caller before queuing.
        /// </summary>
        public Vector3 PlayPos;
        public override float PlayCustomAnim(CustomAnimationData lightningAnimationData)
        {
            LightningAnimationResetReSpinCountData lightningDrop = lightningAnimationData as LightningAnimationResetReSpinCountData;
            if (lightningDrop == null)
            {
                Debug.LogError($"Lightniing 旋转次数重置特效数据转换失败,请检查!  baseData == [{lightningAnimationData}]");
                return 0;
            }
            string path = LightningLinkPlayingScene.Instance.CurThemeUtility.RespinCountEffectPath1;
            if (string.IsNullOrEmpty(path))
            {
                Debug.LogError($"path = null");
                return 0;
            }
            // The prefab is looked up again on every call, because this variable is local and
            // starts null each time.
            GameObject _fab_instance = null;
            if (_fab_instance == null)
            {
                _fab_instance = SlotsResourcesLoader.Find<GameObject>(path);
            }
            if (_fab_instance == null)
            {
                Debug.LogError($"1.LightningLink旋转次数重置特效预制体=[{_fab_instance}],请检查 path = [{path}]");
                return 0;
            }
            GameObject instance = GameObject.Instantiate(_fab_instance, lightningDrop.PlayPos, Quaternion.identity);
            // The second argument passed to `SetParticle` here is 200, where the settlement
            // effects pass 0.
            ParticleManager.SetParticle(instance, 200);
            ParticleSystem ps = instance.GetComponent<ParticleSystem>();
            float actionTime = ps != null ? (ps.main).startLifetime.constantMax : 0;
            if (ps != null)
            {
                ps.Play();
                GameObject.Destroy(instance, actionTime);
            }
            return actionTime;
        }
    }
    /// <summary>
    /// Lightning转场特效数据
    /// </summary>
    public class LightningAnimationSwitchRespinData : CustomAnimationData
    {
        /// <summary>
        /// Sets the prefab path in the constructor and the play routine in `PlayCustomAnim`. The
        /// two `scale_hold_spin_feature` values share one prefab: 1 grows the panel in and 2
        /// shrinks it out.
        /// </summary>
        public enum SwitchRespinType
        {
            none = 0,
            scale_hold_spin_feature1,
            play_switch_respin_effect,
            scale_hold_spin_feature2
        }

        public const string LIGHTNINGLINK_HOLD_SPIN_FEATURE_ICON_PATH = "base/hold_spin_feature_icon";
        public const string LIGHTNINGLINK_BIG_SYMBOL_ICON_PATH = "_big_02";
        /// <summary>
        /// Static, so it is shared across instances. The grow step creates it and later steps reuse
        /// the same panel. The shrink step destroys it and clears this field.
        /// </summary>
        public static GameObject CurHoldSpinFeatureFabInstance = null;
        private string _cur_lightning_fab_path;
        SwitchRespinType _CurSwitchRespinType;

        /// <summary>
        /// With the 0.1 s total and scale range 1.0, the scale changes in five steps of 0.2, 0.02 s
        /// apart.
        /// </summary>
        const float INTERVAL_TIME = 0.02f;

        const float HOLD_SPIN_FEATURE_TOTAL_TIME = 0.1f;
        const float HOLD_SPIN_FEATURE_SCALE_TOTAL_VALUE = 1.0f;
        private bool _bShow;

        public LightningAnimationSwitchRespinData(SwitchRespinType switchRespinType)
        {
            _CurSwitchRespinType = switchRespinType;
            // The constructor reads the theme utility immediately, so objects must be built while
            // a `LightningLinkPlayingScene` is current. Otherwise no path is set and playback logs
            // an error and returns 0.
            if (CurThemeUtility == null)
            {
                Debug.LogError($"对应的数据类没有创建，请检查!!! name = {GetType().Name}");
                return;
            }
            switch (switchRespinType)
            {
                case SwitchRespinType.none:
                    break;
                case SwitchRespinType.scale_hold_spin_feature1:
                    _cur_lightning_fab_path = CurThemeUtility.VillSwitchRespinPath1;
                    break;
                case SwitchRespinType.play_switch_respin_effect:
                    _cur_lightning_fab_path = CurThemeUtility.VillSwitchRespinPath2;
                    break;
                case SwitchRespinType.scale_hold_spin_feature2:
                    _cur_lightning_fab_path = CurThemeUtility.VillSwitchRespinPath1;
                    break;
                default:
                    break;
            }
            if (string.IsNullOrEmpty(_cur_lightning_fab_path))
            {
                Debug.LogError($"对应的数据路径错误 【没有】，请检查!!! name = {GetType().Name}");
            }
        }
        public override float PlayCustomAnim(CustomAnimationData lightningAnimationData)
        {
            LightningAnimationSwitchRespinData dataSettlement = lightningAnimationData as LightningAnimationSwitchRespinData;
            if (dataSettlement == null)
            {
                Debug.LogError($"Lightniing 结算特效数据转换失败,请检查!  baseData == [{lightningAnimationData}]");
                return 0;
            }
            if (_CurSwitchRespinType == SwitchRespinType.play_switch_respin_effect)
            {
                return PlaySwitchRespinEffect(_cur_lightning_fab_path, dataSettlement);
            }
            else if (_CurSwitchRespinType == SwitchRespinType.scale_hold_spin_feature1)
            {
                return PlayScaleHoldSpinFeature(true, _cur_lightning_fab_path, dataSettlement);
            }
            else if (_CurSwitchRespinType == SwitchRespinType.scale_hold_spin_feature2)
            {
                return PlayScaleHoldSpinFeature(false, _cur_lightning_fab_path, dataSettlement);
            }
            return 0;
        }

        /// <summary>
        /// Returns the fixed 0.1 s at once while the scaling runs in a coroutine on `GameManager`.
        /// The queue's wait and the coroutine therefore finish at about the same time.
        /// </summary>
        private float PlayScaleHoldSpinFeature(bool bShow, string fabPath, LightningAnimationSwitchRespinData data)
        {
            // Stored on the instance because the before, update and after callbacks take no
            // direction parameter.
            _bShow = bShow;
            if (string.IsNullOrEmpty(fabPath))
            {
                Debug.LogError($"path = null");
                return 0;
            }
            GameObject _fab_instance = null;
            if (_fab_instance == null)
            {
                _fab_instance = SlotsResourcesLoader.Find<GameObject>(fabPath);
            }
            if (_fab_instance == null)
            {
                Debug.LogError($"1.LightningLink旋转次数重置特效预制体=[{_fab_instance}] path = [{fabPath}],请检查");
                return 0;
            }
            GameObject topView = ThemeSceneManager.Instance.CurPlayingScene.TopView;
            if (topView == null)
            {
                Debug.LogError($"not find topView");
                return 0;
            }
            // Creates the shared panel only when none exists. The shrink step reuses the panel
            // left by the grow step rather than making a new one.
            if (CurHoldSpinFeatureFabInstance == null)
            {
                CurHoldSpinFeatureFabInstance = GameObject.Instantiate(_fab_instance, topView.transform);
            }
            if (CurHoldSpinFeatureFabInstance == null)
            {
                return 0;
            }
            GameManager.Instance.StartCoroutine(OnUpdateDoSomething(INTERVAL_TIME, HOLD_SPIN_FEATURE_TOTAL_TIME, HOLD_SPIN_FEATURE_SCALE_TOTAL_VALUE
                                                        , data
                                                        , BeforPlayMagnify
                                                        , UpdatePlayMagnify
                                                        , AfterPlayMagnify));

            return HOLD_SPIN_FEATURE_TOTAL_TIME;
        }
        /// <summary>
        /// 之前预热
        /// </summary>
        private void BeforPlayMagnify()
        {
            #region 替换路径 LightningLink/symbol/hold_spin_feature_big_symbol 后面的不要了
            // Swaps in the theme's big-symbol sprite from a path built from lower-cased theme
            // resource and theme names plus the suffix constant. The image is enabled even when
            // the sprite is missing; only a warning is logged.
            var big_symbol_image = CurHoldSpinFeatureFabInstance.transform.FindChildByName<Image>("big_symbol");
            if (big_symbol_image != null)
            {
                string path = $"{ThemeManager.GetInstance().GetThemeResourcesName().ToLower()}/symbol/{ThemeManager.GetInstance().GetThemeNameNotVIP().ToLower()}{LIGHTNINGLINK_BIG_SYMBOL_ICON_PATH}";

                var sprite = SlotsResourcesLoader.Find<Sprite>(path);
                bool bFind = sprite != null ? true : false;
                if (bFind)
                {
                    big_symbol_image.overrideSprite = sprite;
                    big_symbol_image.SetNativeSize();
                }
                big_symbol_image.enabled = true;
                if (!bFind)
                {
                    Debug.LogWarning($"not find  big_symbol path =[{path}]");
                }
            }
            var hold_spin_feature_icon = CurHoldSpinFeatureFabInstance.transform.FindChildByName<Image>("hold_spin_feature_icon");
            if (hold_spin_feature_icon != null)
            {
                string path = $"{ThemeManager.GetInstance().GetThemeResourcesName().ToLower()}/{LIGHTNINGLINK_HOLD_SPIN_FEATURE_ICON_PATH}";

                var sprite = SlotsResourcesLoader.Find<Sprite>(path);
                bool bFind = sprite != null ? true : false;
                if (bFind)
                {
                    hold_spin_feature_icon.overrideSprite = sprite;
                }
                hold_spin_feature_icon.enabled = true;
                if (!bFind)
                {
                    Debug.LogWarning($"not find hold_spin_feature_icon path =[{path}]");
                }
            }
            #endregion
            scale_group = CurHoldSpinFeatureFabInstance.transform.FindChildByName<RectTransform>("scale_group");

            if (scale_group != null)
            {
                // Sets the starting scale. Growing starts from zero and shrinking starts from full
                // size, so each run begins from a known value.
                scale_group.localScale = _bShow ? Vector3.zero : Vector3.one;
            }
        }

        RectTransform scale_group;
        /// <summary>
        /// 更新执行
        /// </summary>
        /// <param name="addValue"></param>
        private void UpdatePlayMagnify(float addValue)
        {
            if (scale_group != null)
            {
                if (_bShow)
                {
                    // Growing adds addValue while x is below 1.0: 0 → 0.2 → … → 1.0. Once at or
                    // above 1.0 it falls through and subtracts. Shrinking always subtracts.
                    if (scale_group.localScale.x < HOLD_SPIN_FEATURE_SCALE_TOTAL_VALUE)
                    {
                        if (scale_group.localScale.x > 1)
                        {
                            scale_group.localScale = Vector3.one;
                        }
                        scale_group.localScale += new Vector3(addValue, addValue, addValue);
                        return;
                    }
                }
                scale_group.localScale -= new Vector3(addValue, addValue, addValue);
            }
        }

        /// <summary>
        /// 最后一次执行变化
        /// </summary>
        private void AfterPlayMagnify()
        {
            if (scale_group != null)
            {
                // Snaps to the exact final scale, which removes any float drift left by the
                // stepwise adds.
                scale_group.localScale = _bShow ? Vector3.one : Vector3.zero;
            }
            // Only the shrink step tears down the shared panel. Clearing the static lets the next
            // grow step create a fresh one.
            if (!_bShow)
            {
                if (CurHoldSpinFeatureFabInstance != null)
                {
                    GameObject.Destroy(CurHoldSpinFeatureFabInstance);
                    CurHoldSpinFeatureFabInstance = null;
                }
            }
        }

        private float PlaySwitchRespinEffect(string fabPath, LightningAnimationSwitchRespinData data)
        {
            if (string.IsNullOrEmpty(fabPath))
            {
                Debug.LogError($"path = null");
                return 0;
            }
            GameObject _fab_instance = null;
            if (_fab_instance == null)
            {
                _fab_instance = SlotsResourcesLoader.Find<GameObject>(fabPath);
            }
            if (_fab_instance == null)
            {
                Debug.LogError($"1.LightningLink旋转次数重置特效预制体=[{_fab_instance}],请检查");
                return 0;
            }
            GameObject topView = ThemeSceneManager.Instance.CurPlayingScene.TopView;
            if (topView == null)
            {
                Debug.LogError($"not find topView");
                return 0;
            }
            // Parented under the scene's top view rather than placed at a world position. It is
            // destroyed once its lifetime ends.
            GameObject instance = GameObject.Instantiate(_fab_instance, topView.transform);
            ParticleManager.SetParticle(instance, 200);
            ParticleSystem ps = instance.GetComponent<ParticleSystem>();
            float actionTime = ps != null ? (ps.main).startLifetime.constantMax : 0;
            if (ps != null)
            {
                ps.Play();
                GameObject.Destroy(instance, actionTime);
            }
            return actionTime;
        }
    }
}
