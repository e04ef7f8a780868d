/*
 * Process-wide static configuration for server endpoints, resource locations, logging and test
 * hooks. It is filled by one of two entry points. GameInit takes explicit arguments. Init reads a
 * JSON document and also sets log_server, the derived log paths, the test values and the TCP
 * endpoint list, none of which GameInit touches. The remaining setters adjust test data and the
 * current scene later, and other classes read the properties directly or call GetResourcePath.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using LitJson;
using EvviRex;
namespace EvleRio
{
   
    public class GameConfig
    {
        /// <summary>
        /// Raw base path; it is read only through GetResourcePath, which appends the platform
        /// folder.
        /// </summary>
        private static string resource_path;
        #region 属性
        public static string remote_host { get; private set; }

        public static int remote_port { get; private set; }

        public static string payment_callback{get;private set;}

        public static string vungle_app_id{get;private set;}

        public static string default_theme { get; set; }

        public static string apk_path { get; private set; }

        public static string apk_name { get; private set; }

        /// <summary>
        /// Starts as an empty list and is replaced only when Init finds remote_ips, so without that
        /// key it stays empty.
        /// </summary>
        public static List<TcpPoint> tcpPoints = new List<TcpPoint>();

        public static string log_server { get; private set; }

        public static string log_path { get; private set; }

        public static string event_path { get; private set; }
        /// <summary>
        /// socket加密开关
        /// </summary>
        /// <value><c>true</c> if is encrypt; otherwise, <c>false</c>.</value>
        public static bool is_encrypt { get; private set; }

        public static JsonData test_data { get; private set; }
        
        public static JsonData test_spin_result { get; private set; }

        public static int is_test { get; private set; }

        public static int unit_test { get; private set; }

        public static string scene_name { get; private set; }
        #endregion

        #region 方法
        /// <summary>
        /// 源代码时的配置初始化
        /// </summary>
        /// <param name="remote_host"></param>
        /// <param name="remote_port"></param>
        /// <param name="payment_callback"></param>
        /// <param name="vungle_app_id"></param>
        /// <param name="default_theme"></param>
        /// <param name="resource_path"></param>
        /// <param name="apk_path"></param>
        /// <param name="apk_name"></param>
        /// <param name="is_encrypt"></param>
        public static void GameInit(string remote_host, int remote_port, string payment_callback, string vungle_app_id, string default_theme, string resource_path, string apk_path, string apk_name, bool is_encrypt)
        {
            // Sets vungle_app_id, which Init never assigns. It leaves log_server, log_path,
            // event_path and the test fields at their previous values.
            GameConfig.remote_host = remote_host;
            GameConfig.remote_port = remote_port;
            GameConfig.payment_callback = payment_callback;
            GameConfig.vungle_app_id = vungle_app_id;
            GameConfig.default_theme = default_theme;
            GameConfig.resource_path = resource_path;
            GameConfig.is_encrypt = is_encrypt;
            GameConfig.apk_path = apk_path;
            GameConfig.apk_name = apk_name;
        }

        public static void Init(JsonData data)
        {
            // remote_host, remote_port, resource_path, log_server and is_encrypt are read by
            // direct indexing rather than through JsonUtil, so Init relies on these keys being
            // present.
            GameConfig.remote_host = data["remote_host"].ToString();
            GameConfig.remote_port = (int)data["remote_port"];
            GameConfig.payment_callback = JsonUtil.GetString(data, "payment_callback");
            GameConfig.default_theme = JsonUtil.GetString(data, "default_theme");
            GameConfig.resource_path = (string)data["resource_path"];
            GameConfig.log_server = (string)data["log_server"];
            // Both log endpoints are derived from log_server; for example, a log_server of "logs"
            // gives "logs/api/error/log" and "logs/api/event/log".
            GameConfig.log_path = log_server + "/api/error/log";
            GameConfig.event_path = log_server + "/api/event/log";
            // Going through ToString lets bool.Parse accept either a JSON boolean or the text
            // "true" or "false" in any letter case.
            GameConfig.is_encrypt = bool.Parse(data["is_encrypt"].ToString());
            if (JsonUtil.Contains(data, "test_spin_result"))
            {
                test_spin_result = JsonUtil.GetJsonData(data, "test_spin_result");
                // A test spin result without total_wins is discarded, so readers see either a
                // result that has total_wins or null.
                if (!JsonUtil.Contains(test_spin_result,"total_wins"))
                {
                    test_spin_result = null;
                }
            }
            apk_path = JsonUtil.GetString(data, "apk_path");
            apk_name = JsonUtil.GetString(data, "apk_name");
            // -100 marks an absent is_test key.
            is_test = JsonUtil.GetInt(data, "is_test", -100);
            if(JsonUtil.Contains(data,"remote_ips"))
            {
                tcpPoints = GetTcpPoints(JsonUtil.GetJsonData(data,"remote_ips"));
            }
        }

        public static void SetUnitTest(int data)
        {
            unit_test = data;
        }

        public static void SetTestData(JsonData jsonData)
        {
            test_data = jsonData;
        }

        public static void SetCurScene(string name)
        {
            scene_name = name;
        }

        public static string GetResourcePath()
        {
            // Example: base "res/" gives "res/android/" on Android and in the Windows editor,
            // "res/ios/" on iOS, in the macOS editor and in the macOS player, and plain "res/" on
            // any other platform.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
            {
                return resource_path + "android/";
            }
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
            {
                return resource_path + "ios/";
            }
            return resource_path;
        }

        private static List<TcpPoint> GetTcpPoints(JsonData data)
        {
            // Returns an empty list for null input; each array element becomes one TcpPoint, in
            // source order.
            List<TcpPoint> tcpPoints = new List<TcpPoint>();
            if(data==null)
            {
                return tcpPoints;
            }
            for(int i =0;i<data.Count;i++)
            {
                TcpPoint tcpPoint = new TcpPoint(data[i]);
                tcpPoints.Add(tcpPoint);
                Debug.Log("GetTcpPoints:____________ip:"+tcpPoint.ip+"___________________point:"+tcpPoint.point);
            }
            return tcpPoints;
        }
        #endregion
    }
}
