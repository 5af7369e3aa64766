using System.Collections.Generic;

namespace GallaRel
{
    /// <summary>Reads the Graph answers, through the game's JSON conversion.</summary>
    public static class Util
    {
        public static Dictionary<string, string> DeserializeJSONProfile(string text)
        {
            Dictionary<string, object> json = Read(text);
            Dictionary<string, string> profile = new Dictionary<string, string>();
            foreach (string key in new[] { "id", "first_name", "last_name" })
                profile[key] = (string)json[key];
            return profile;
        }

        /// <summary>The friends.data entries; empty when the profile has no friends field.</summary>
        public static List<object> DeserializeJSONFriends(string text)
        {
            object friends;
            if (!Read(text).TryGetValue("friends", out friends))
                return new List<object>();
            return (List<object>)((Dictionary<string, object>)friends)["data"];
        }

        public static List<object> DeserializePermissions(string text)
        {
            return (List<object>)Read(text)["data"];
        }

        /// <summary>The Graph path of the user's picture.</summary>
        public static string GetPictureURL(string id)
        {
            return "/" + id + "/picture";
        }

        static Dictionary<string, object> Read(string text)
        {
            return (Dictionary<string, object>)DORMEZORemoteConfigAsFile.FromJson(text);
        }
    }
}
