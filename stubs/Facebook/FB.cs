/*
 * Stand-in for the Facebook SDK (Facebook.Unity), a sign-in and sharing service that can't run
 * here: Init marks it initialized, logins log in with the asked permissions, shares and app
 * requests print what they post. Every answer reaches its callback in the next frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IAppRequestResult : IResult { }

    class Result : ILoginResult, IShareResult, IAppRequestResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public override string ToString() { return RawResult; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public List<string> Permissions { get; internal set; }
        public override string ToString() { return "AccessToken permissions: " + string.Join(",", Permissions); }
    }

    public static class FB
    {
        static int s_lastId;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        internal static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
        }

        static void Answer<T>(FacebookDelegate<T> callback, string rawResult) where T : IResult
        {
            var result = new Result { RawResult = rawResult };
            Task.Factory.StartNew(() => callback((T)(IResult)result));
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Task.Factory.StartNew(() => onInitComplete());
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            AccessToken.CurrentAccessToken = new AccessToken { Permissions = permissions.ToList() };
            Answer(callback, "{\"granted_permissions\":\"" + string.Join(",", permissions) + "\"}");
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogInWithReadPermissions(permissions, callback);
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
            Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Console.WriteLine("Facebook share: {0} | {1} | {2} | {3} | {4}", linkName, linkCaption, linkDescription, link, picture);
            Answer(callback, "{\"id\":\"post_" + (++s_lastId) + "\"}");
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Console.WriteLine("Facebook app request: {0} | filters: {1}", message, filters == null ? "all friends" : string.Join(",", filters));
            Answer(callback, "{\"request\":\"request_" + (++s_lastId) + "\"}");
        }
    }
}
