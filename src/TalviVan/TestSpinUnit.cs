/*
 * Feeds a scripted sequence of spin-result filters, where each TestSpinUnit pairs a JSON condition
 * with how many spins it is used for. The helper loads base and current-theme unit lists from
 * testconfig resources, separately for normal and free spins, and walks the base units before the
 * theme units. IsEnd performs the first load and reports whether a sequence is exhausted, and
 * NextCondition returns the filter for the next spin and advances. The normal and free sequences
 * keep separate counters and advance independently.
 */
using System.Collections.Generic;
using LitJson;
using CalneTia;
using UnityEngine;

namespace TalviVan
{
    public class TestSpinUnit
    {
        /// <summary>
        /// count is how many consecutive NextCondition calls return this condition; a count of zero
        /// or less still yields it once.
        /// </summary>
        public TestSpinUnit(JsonData condition, int count)
        {
            this.condition = condition;
            this.count = count;
        }
        public JsonData condition {
            get;
            private set;
        } 
        public int count{
            get;
            private set;
        }
    }

    public class TestSpinUnitHelper
    {
        /// <summary>
        /// The public constructor still allows separate instances with their own counters.
        /// </summary>
        private static TestSpinUnitHelper Instance = new TestSpinUnitHelper();

        public TestSpinUnitHelper() { }

        public static TestSpinUnitHelper GetInstance()
        {
            return Instance;
        }

        /// <summary>
        /// Each mode has one combined index over its base list then its theme list; timeCount
        /// counts uses of the current unit.
        /// </summary>
        private List<TestSpinUnit> normalUnitList;
        private List<TestSpinUnit> freeUnitList;
        private List<TestSpinUnit> themeNormalUnitList;
        private List<TestSpinUnit> themeFreeUnitList;
        private int n_conditionCount;
        private int n_timeCount;
        private int f_conditionCount;
        private int f_timeCount;
        /// <summary>
        /// Set only by InitHelper, so the lists keep the theme that was current at the first load
        /// until InitHelper runs again.
        /// </summary>
        private bool inited;

        /// <summary>
        /// Counters reset on every init. If a base or theme config is missing, its lists are set to
        /// empty lists.
        /// </summary>
        public void InitHelper()
        {
            this.n_conditionCount = 0;
            this.n_timeCount = 0;
            this.f_conditionCount = 0;
            this.f_timeCount = 0;
            // If either base file is missing, both base lists become empty.
            if (!FileUtils.IsResourceFile("testconfig/base_normal.json") || !FileUtils.IsResourceFile("testconfig/base_free.json"))
            {
                Debug.LogWarning("[[[[[[[[[[[[[[[      Not find base test config      ]]]]]]]]]]]]]]]");
                Debug.LogError("[[[[[[[[[[[[[[[      Not find base test config      ]]]]]]]]]]]]]]]");
                this.normalUnitList = new List<TestSpinUnit>();
                this.freeUnitList = new List<TestSpinUnit>();
            }
            else
            {
                // Resources.Load takes the path without the ".json" used in the existence check;
                // each file is expected to be a JSON array of objects with condition and count.
                JsonData base_normalUnitJson = JsonMapper.ToObject(new JsonReader(Resources.Load("testconfig/base_normal").ToString()));
                JsonData base_freeUnitJson = JsonMapper.ToObject(new JsonReader(Resources.Load("testconfig/base_free").ToString()));
                this.normalUnitList = GetUnitList(base_normalUnitJson);
                this.freeUnitList = GetUnitList(base_freeUnitJson);
                Debug.LogWarning("base_normal condition count:" + this.normalUnitList.Count + "   base_free condition count:" + this.freeUnitList.Count);
            }
            Debug.Log("TestThemeName: " + EvleRio.Theme.CurrentThemeName);
            // File names use the lowercased non-VIP theme name, so a theme "Gold" maps to
            // testconfig/gold_normal.json and gold_free.json, while the logs show
            // CurrentThemeName.
            if (!FileUtils.IsResourceFile("testconfig/" + EvleRio.ThemeManager.GetInstance().GetThemeNameNotVIP().ToLower() + "_normal.json") || !FileUtils.IsResourceFile("testconfig/" + EvleRio.ThemeManager.GetInstance().GetThemeNameNotVIP().ToLower() + "_free.json"))
            {
                Debug.LogWarning("[[[[[[[[[[[[[[[      Not find theme " + EvleRio.Theme.CurrentThemeName + " test config      ]]]]]]]]]]]]]]]");
                Debug.LogError("[[[[[[[[[[[[[[[      Not find theme " + EvleRio.Theme.CurrentThemeName + " test config      ]]]]]]]]]]]]]]]");
                this.themeNormalUnitList = new List<TestSpinUnit>();
                this.themeFreeUnitList = new List<TestSpinUnit>();
            }
            else
            {
                JsonData theme_normalUnitJson = JsonMapper.ToObject(new JsonReader(Resources.Load("testconfig/" + EvleRio.ThemeManager.GetInstance().GetThemeNameNotVIP().ToLower() + "_normal").ToString()));
                JsonData theme_freeUnitJson = JsonMapper.ToObject(new JsonReader(Resources.Load("testconfig/" + EvleRio.ThemeManager.GetInstance().GetThemeNameNotVIP().ToLower() + "_free").ToString()));
                this.themeNormalUnitList = GetUnitList(theme_normalUnitJson);
                this.themeFreeUnitList = GetUnitList(theme_freeUnitJson);
                Debug.LogWarning("theme_normal condition count:" + this.themeNormalUnitList.Count + "   theme_free condition count:" + this.themeFreeUnitList.Count);
            }
            Debug.LogWarning("TestSpinHelper has initialized");
            this.inited = true;

        }

        /// <summary>
        /// Each array element gives its "condition" object and its "count"; an empty array gives an
        /// empty list.
        /// </summary>
        List<TestSpinUnit> GetUnitList(JsonData jsonData)
        {
            List<TestSpinUnit> retList = new List<TestSpinUnit>();
            for (int i = 0; i < jsonData.Count; i++)
            {
                TestSpinUnit testSpinUnit = new TestSpinUnit(jsonData[i]["condition"],
                                                             JsonUtil.GetInt(jsonData[i], "count"));
                retList.Add(testSpinUnit);
            }
            return retList;
        }

        /// <summary>
        /// The sequence ends once the combined index reaches base plus theme count. For example, 2
        /// base and 3 theme units end at index 5, and two empty lists end at once.
        /// </summary>
        public bool IsEnd(bool isFree)
        {
            if (!this.inited)
            {
                InitHelper();
            }
            if (isFree)
            {
                bool ret = f_conditionCount >= this.freeUnitList.Count + this.themeFreeUnitList.Count;
                if(ret)
                {
                    Debug.LogWarning("[[[[[[[[[[[[[[[[[[[[[[      FreeTestEnd      ]]]]]]]]]]]]]]]]]]]]");
                }
                return ret;
            }
            else
            {
                bool ret = n_conditionCount >= this.normalUnitList.Count + this.themeNormalUnitList.Count;
                if (ret)
                {
                    Debug.LogWarning("[[[[[[[[[[[[[[[[[[[[[[      NormalTestEnd      ]]]]]]]]]]]]]]]]]]]]");
                }
                return ret;
            }

        }

        /// <summary>
        /// Neither initializes nor checks the end, so call IsEnd first; otherwise the lists may be
        /// null or the index may run past the theme list. Example: one base free unit with count 2
        /// and one theme unit with count 1 return the base condition twice, then the theme
        /// condition, after which IsEnd(true) is true.
        /// </summary>
        public JsonData NextCondition(bool isFree)
        {
            JsonData condition = new JsonData();
            if (isFree)
            {
                if (this.f_conditionCount >= this.freeUnitList.Count)
                {
                    // The theme index is the combined index minus the base count.
                    Debug.LogWarning(EvleRio.Theme.CurrentThemeName + "ThemeFreeGameTest:  Condition: " + JsonMapper.ToJson(this.themeFreeUnitList[this.f_conditionCount - this.freeUnitList.Count].condition) + "   Time:" + (this.f_timeCount + 1).ToString());
                    condition = this.themeFreeUnitList[this.f_conditionCount - this.freeUnitList.Count].condition;
                    this.f_timeCount = this.f_timeCount + 1;
                    if (this.f_timeCount >= this.themeFreeUnitList[this.f_conditionCount - this.freeUnitList.Count].count)
                    {
                        this.f_timeCount = 0;
                        this.f_conditionCount = this.f_conditionCount + 1;
                    }
                }
                else
                {
                    Debug.LogWarning("FreeGameTest:  Condition: " + JsonMapper.ToJson(this.freeUnitList[this.f_conditionCount].condition) + "   Time:" + (this.f_timeCount + 1).ToString());
                    condition = this.freeUnitList[this.f_conditionCount].condition;
                    this.f_timeCount = this.f_timeCount + 1;
                    // Reaching count resets the time counter and moves to the next unit.
                    if (this.f_timeCount >= this.freeUnitList[this.f_conditionCount].count)
                    {
                        this.f_timeCount = 0;
                        this.f_conditionCount = this.f_conditionCount + 1;
                    }
                }
            }
            else
            {
                // Mirrors the free branch using the n_ counters.
                if (this.n_conditionCount >= this.normalUnitList.Count)
                {
                    Debug.LogWarning(EvleRio.Theme.CurrentThemeName + "ThemeNormalGameTest:  Condition: " + JsonMapper.ToJson(this.themeNormalUnitList[this.n_conditionCount - this.normalUnitList.Count].condition) + "   Time:" + (this.n_timeCount + 1).ToString());
                    condition = this.themeNormalUnitList[this.n_conditionCount - this.normalUnitList.Count].condition;
                    this.n_timeCount = this.n_timeCount + 1;
                    if (this.n_timeCount >= this.themeNormalUnitList[this.n_conditionCount - this.normalUnitList.Count].count)
                    {
                        this.n_timeCount = 0;
                        this.n_conditionCount = this.n_conditionCount + 1;
                    }
                }
                else
                {
                    Debug.LogWarning("NormalGameTest:  Condition: " + JsonMapper.ToJson(this.normalUnitList[this.n_conditionCount].condition) + "   Time:" + (this.n_timeCount + 1).ToString());
                    condition = this.normalUnitList[this.n_conditionCount].condition;
                    this.n_timeCount = this.n_timeCount + 1;
                    if (this.n_timeCount >= this.normalUnitList[this.n_conditionCount].count)
                    {
                        this.n_timeCount = 0;
                        this.n_conditionCount = this.n_conditionCount + 1;
                    }
                }
            }
            // The stored JsonData itself is returned, so a caller that changes it also changes
            // later returns of the same unit.
            return condition;
        }


    }
}
