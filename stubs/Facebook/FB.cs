// Stands in for the Facebook SDK for Unity: the sign-in service cannot be had, so init always
// succeeds and login answers at once with the local test user of the settings
// FACEBOOK_TEST_USER_ID and FACEBOOK_TEST_USER_NAME; app events are only logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET = 0, POST = 1, DELETE = 2 }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult { }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
    }

    public class AccessToken
    {
        public AccessToken(string userId) { UserId = userId; }
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; private set; }
    }

    public static class AppEventName
    {
        public const string AchievedLevel = "fb_mobile_level_achieved";
        public const string CompletedRegistration = "fb_mobile_complete_registration";
    }

    public static class AppEventParameterName
    {
        public const string Level = "fb_level";
        public const string RegistrationMethod = "fb_registration_method";
    }

    public static class FB
    {
        static string TestUserId { get { return Environment.GetEnvironmentVariable("FACEBOOK_TEST_USER_ID") ?? "100000000000001"; } }
        static string TestUserName { get { return Environment.GetEnvironmentVariable("FACEBOOK_TEST_USER_NAME") ?? "Test User"; } }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            Debug.Log("Facebook initialized");
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
            Debug.Log("Facebook app activated");
        }

        /// <summary>
        /// The permissions are ignored and the result never carries an error or a cancel, whereas
        /// the SDK shows a login dialog the user can refuse.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            AccessToken.CurrentAccessToken = new AccessToken(TestUserId);
            Debug.Log("Facebook logged in as " + TestUserId);
            callback(new Result { RawResult = "{\"user_id\":\"" + TestUserId + "\"}", AccessToken = AccessToken.CurrentAccessToken });
        }

        /// <summary>Answers "/me" for the logged-in test user; other queries fail.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            if (!IsLoggedIn || !query.StartsWith("/me"))
            {
                callback(new Result { Error = "Graph query not available: " + query });
                return;
            }
            string name = TestUserName.Replace("\\", "\\\\").Replace("\"", "\\\"");
            callback(new Result { RawResult = "{\"id\":\"" + TestUserId + "\",\"name\":\"" + name + "\"}" });
        }

        /// <summary>
        /// The value and parameters are dropped; the SDK sends the event with them to Facebook.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("Facebook app event " + logEvent);
        }
    }
}
