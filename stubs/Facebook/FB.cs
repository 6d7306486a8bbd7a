// Stands in for the Facebook SDK for Unity (namespace Facebook.Unity): sign-in, the Graph API call
// and link sharing that FacebookManager makes. Nothing goes to Facebook: the user who signs in is
// named by the environment variable BIBLEQUIZ_FB_USER (e.g. "Marko"); without it sign-in is cancelled.
// Every call prints one line to stdout.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public static class FB
    {
        const string UserVariable = "BIBLEQUIZ_FB_USER";

        static string user;
        static int posts;

        public static bool IsLoggedIn { get { return user != null; } }

        /// <summary>
        /// onInitComplete runs at once inside this call, and onHideUnity is never called; the real
        /// SDK initializes asynchronously and calls onHideUnity when its dialogs cover the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            Console.WriteLine("FB.Init: initialized");
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<IResult> callback)
        {
            // The permissions argument is ignored here, while the real SDK asks the user to grant
            // those permissions in its login dialog.
            string name = Environment.GetEnvironmentVariable(UserVariable);
            Result result;
            if (string.IsNullOrEmpty(name))
            {
                user = null;
                Console.WriteLine("FB.LogInWithReadPermissions: cancelled (" + UserVariable + " not set)");
                result = new Result(null, true, null);
            }
            else
            {
                user = name;
                Console.WriteLine("FB.LogInWithReadPermissions: signed in " + name);
                result = new Result(null, false, new Dictionary<string, object> { { "user_id", UserId(name) } });
            }
            if (callback != null) callback(result);
        }

        public static void LogOut()
        {
            Console.WriteLine("FB.LogOut: " + (user != null ? "signed out " + user : "not signed in"));
            user = null;
        }

        // Answers "/me" (fields id, first_name, name; the fields asked for, else id and name).
        public static void API(string query, HttpMethod method, FacebookDelegate<IResult> callback)
        {
            Result result;
            string path = query.Split('?')[0];
            if (user == null)
            {
                result = new Result("not logged in", false, null);
            }
            else if (method != HttpMethod.GET || path != "/me")
            {
                // In this stub any request other than GET /me fails with this error, whereas the
                // real SDK sends it to the Graph API.
                result = new Result("unsupported request " + method + " " + query, false, null);
            }
            else
            {
                var me = new Dictionary<string, object> { { "id", UserId(user) }, { "first_name", user.Split(' ')[0] }, { "name", user } };
                var data = new Dictionary<string, object>();
                string fields = "id,name";
                foreach (string part in (query + "?").Split('?')[1].Split('&'))
                    if (part.StartsWith("fields=")) fields = Uri.UnescapeDataString(part.Substring(7));
                foreach (string field in fields.Split(','))
                    if (me.ContainsKey(field.Trim())) data[field.Trim()] = me[field.Trim()];
                result = new Result(null, false, data);
            }
            Console.WriteLine("FB.API " + method + " " + query + ": " + (result.Error ?? result.RawResult));
            if (callback != null) callback(result);
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Result result;
            if (user == null)
            {
                result = new Result("not logged in", true, null);
                Console.WriteLine("FB.ShareLink " + contentURL + ": cancelled (not logged in)");
            }
            else
            {
                posts++;
                string postId = UserId(user) + "_" + posts;
                result = new Result(null, false, new Dictionary<string, object> { { "id", postId } });
                result.PostId = postId;
                Console.WriteLine("FB.ShareLink " + contentURL + ": posted " + postId + " by " + user);
            }
            if (callback != null) callback(result);
        }

        // A stable numeric id made from the user's name.
        static string UserId(string name)
        {
            ulong h = 1469598103934665603UL;
            foreach (char c in name) { h ^= c; h *= 1099511628211UL; }
            return (100000000000000UL + h % 900000000000000UL).ToString();
        }

        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        class Result : IShareResult
        {
            public Result(string error, bool cancelled, IDictionary<string, object> data)
            {
                Error = error;
                Cancelled = cancelled;
                ResultDictionary = data ?? new Dictionary<string, object>();
                RawResult = error == null ? JsonSerializer.Serialize(ResultDictionary, Json) : null;
            }

            public string Error { get; private set; }
            public bool Cancelled { get; private set; }
            public string RawResult { get; private set; }
            public IDictionary<string, object> ResultDictionary { get; private set; }
            public string PostId { get; set; }
        }
    }
}
