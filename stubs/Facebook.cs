// Stand-in for the Facebook SDK, not the SDK: the one local account that the host gives in
// FB.LocalAccount can sign in, and the Graph requests the game makes are answered from it. Posts
// and scores are kept in memory. Callbacks run at once.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate(FBResult result);

    public enum HttpMethod { GET, POST }

    public class FBResult
    {
        public string Error, Text;
        public Texture Texture;
    }

    public static class FB
    {
        static string _scope;

        /// <summary>
        /// The profile JSON of the account that Login signs in, as the Graph answers /me (id,
        /// first_name, last_name, friends {data}); null for no account.
        /// </summary>
        public static string LocalAccount;

        /// <summary>The last post made with Feed, by field name.</summary>
        public static Dictionary<string, string> LastPost { get; private set; }

        /// <summary>The last score posted to /me/scores.</summary>
        public static string Score { get; private set; }

        public static string UserId { get; private set; }

        public static bool IsLoggedIn
        {
            get { return UserId != null; }
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            onInitComplete();
        }

        public static void Login(string scope, FacebookDelegate callback)
        {
            FBResult result = new FBResult();
            if (LocalAccount == null)
            {
                result.Error = "No account to sign in.";
            }
            else
            {
                _scope = scope;
                using (JsonDocument profile = JsonDocument.Parse(LocalAccount))
                    UserId = profile.RootElement.GetProperty("id").GetString();
            }
            callback(result);
        }

        public static void Logout()
        {
            UserId = null;
        }

        /// <summary>Answers /me, /me/permissions, a POST to /me/scores and /me/picture.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
        {
            FBResult result = new FBResult();
            string path = query.Split('?')[0];
            if (!IsLoggedIn)
            {
                result.Error = "Not signed in.";
            }
            else if (path == "/me")
            {
                result.Text = LocalAccount;
            }
            else if (path == "/me/permissions")
            {
                List<string> granted = new List<string>();
                foreach (string permission in _scope.Split(','))
                    granted.Add("{\"permission\":\"" + permission + "\",\"status\":\"granted\"}");
                result.Text = "{\"data\":[" + string.Join(",", granted) + "]}";
            }
            else if (path == "/me/scores" && method == HttpMethod.POST)
            {
                Score = formData["score"];
                result.Text = "true";
            }
            else if (path == "/me/picture")
            {
                result.Texture = new Texture2D(50, 50);
            }
            else
            {
                result.Error = "Unknown path " + query;
            }
            callback(result);
        }

        public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
            string picture, string mediaSource, string actionName, string actionLink, string reference,
            Dictionary<string, string[]> properties, FacebookDelegate callback)
        {
            FBResult result = new FBResult();
            if (!IsLoggedIn)
            {
                result.Error = "Not signed in.";
            }
            else
            {
                LastPost = new Dictionary<string, string>
                {
                    { "link", link }, { "name", linkName }, { "caption", linkCaption },
                    { "description", linkDescription }, { "picture", picture }
                };
            }
            callback(result);
        }
    }
}
