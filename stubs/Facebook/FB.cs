// Stand-in for the Facebook SDK (Facebook.Unity): answers from data a test sets (FB.TestAccessToken for log-in,
// FB.TestGraph for Graph answers; while FB.TestHeld is set, Graph answers wait there until the test runs them, as the SDK
// answers later); default not signed in, and log-in without test data is cancelled. Records requests and posts.
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IAppRequestResult : IResult { IEnumerable<string> To { get; } }

    class FBResult : ILoginResult, IGraphResult, IAppRequestResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; } = "";
        public bool Cancelled { get; set; }
        public IEnumerable<string> To { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; set; }
        public IEnumerable<string> Permissions { get; set; } = new string[0];
    }

    public static class FB
    {
        // Test data: the account a log-in signs into (null: the user cancels) and Graph answers (query -> JSON).
        public static AccessToken TestAccessToken;
        public static readonly Dictionary<string, string> TestGraph = new Dictionary<string, string>();
        public static List<System.Action> TestHeld;
        // App requests the game sent (message, recipients).
        public static readonly List<KeyValuePair<string, string[]>> SentRequests = new List<KeyValuePair<string, string[]>>();
        // Graph posts the game made while signed in (query, form).
        public static readonly List<KeyValuePair<string, IDictionary<string, string>>> Posts = new List<KeyValuePair<string, IDictionary<string, string>>>();

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (TestAccessToken != null) AccessToken.CurrentAccessToken = TestAccessToken;
            if (callback != null) callback(new FBResult { Cancelled = TestAccessToken == null });
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            string json;
            var r = new FBResult();
            if (IsLoggedIn && method == HttpMethod.POST) Posts.Add(new KeyValuePair<string, IDictionary<string, string>>(query, formData));
            if (IsLoggedIn && TestGraph.TryGetValue(query, out json)) r.RawResult = json;
            else r.Error = "no answer for " + query;
            if (callback != null && TestHeld != null) TestHeld.Add(() => callback(r));
            else if (callback != null) callback(r);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            var r = new FBResult { To = to == null ? new string[0] : to.ToArray() };
            if (IsLoggedIn) SentRequests.Add(new KeyValuePair<string, string[]>(message, (string[])r.To));
            else r.Error = "not logged in";
            if (callback != null) callback(r);
        }
    }
}
