/*
 * Wraps Facebook login, feed and score posting and Parse user handling behind Task-returning
 * static methods, plus pass-throughs to Unity's Social API. Initialize must run first: it
 * registers the Parse subclasses and runs FB.Init. It can also sign in as the shared guest Parse
 * account and load GlobalSettings before calling afterInit. Facebook and Parse callbacks are
 * turned into Tasks with TaskCompletionSource, which is completed inside each callback.
 * GetCurrentUser caches the Facebook-filled Parse user in _currentUser, and logging is handed to
 * QueueOnMainThread.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Threading.Tasks;
using Facebook;
using Parse;

namespace GallaRel
{
    public class TabTaleSocial
    {
        
        /// <summary>
        /// Set only in FetchGlobalSettings. It stays null until then, and also when no row matches
        /// or the query faults.
        /// </summary>
        public static GlobalSettings GlobalSettings { get; private set; }

        public static bool UserLoggedIn
        {
            get
            {
                // Both a non-null Facebook user id and an active login are required.
                return FB.UserId != null && FB.IsLoggedIn;
            }
        }

        /// <summary>
        /// Filled from RefreshUserDetails' result. A failed refresh stores null, so the next
        /// GetCurrentUser call tries again.
        /// </summary>
        private static GameServicesUser _currentUser;

        /// <summary>
        /// Returns null when signed out, or with no Parse user to fill. The first signed-in call loads
        /// the profile, friends and picture and caches the user; later calls return the cached user
        /// without asking Facebook again.
        /// </summary>
        public static Task<GameServicesUser> GetCurrentUser()
        {
            if (!UserLoggedIn) { return Task.FromResult<GameServicesUser>(null); }
            if (_currentUser != null) { return Task.FromResult<GameServicesUser>(_currentUser); }
            if (!(ParseUser.CurrentUser is GameServicesUser)) { return Task.FromResult<GameServicesUser>(null); }

            // Completes only when RefreshUserDetails calls back, with null if the profile request
            // failed.
            TaskCompletionSource<GameServicesUser> tcs = new TaskCompletionSource<GameServicesUser>();

            RefreshUserDetails(ParseUser.CurrentUser as GameServicesUser, gsu =>
            {
                _currentUser = gsu;
                tcs.SetResult(gsu);
            });

            return tcs.Task;
        }

        /// <summary>
        /// A signed-in Facebook user gets GetCurrentUser's result; otherwise the shared guest Parse
        /// account is used.
        /// </summary>
        public static Task<GameServicesUser> GetLocalUserOrGuest()
        {
            TaskCompletionSource<GameServicesUser> tcs = new TaskCompletionSource<GameServicesUser>();

            if (UserLoggedIn)
            {
                GetCurrentUser().ContinueWith(t =>
                {
                    Log("User is already logged in.");
                    tcs.SetResult(t.Result);
                });
            }
            else
            {
                Log("Logging in as guest user...");
                // All guests log in to one shared account. A login failing with ObjectNotFound is
                // taken to mean that account does not exist yet, and it is signed up below.
                ParseUser.LogInAsync("guest", "guest").ContinueWith(t =>
                {
                    if (t.IsFaulted)
                    {
                        // Any other error is logged and set on the task.
                        foreach (Exception e in t.Exception.InnerExceptions)
                        {
                            ParseException pe = e as ParseException;
                            if (pe != null && pe.Code == ParseException.ErrorCode.ObjectNotFound)
                            {
                                GameServicesUser guest = new GameServicesUser();
                                guest.Username = "guest";
                                guest.Password = "guest";
                                guest.SignUpAsync().ContinueWith(tsign =>
                                {
                                    tcs.SetResult(guest);
                                });
                            }
                            else
                            {
                                Error(e.Message);
                                tcs.SetException(e);
                            }
                        }
                    }
                    else
                    {
                        // The as-cast gives null if the returned Parse user is not a
                        // GameServicesUser.
                        tcs.SetResult(t.Result as GameServicesUser);
                    }

                });

            }

            return tcs.Task;
        }

        /// <summary>
        /// Only the link, caption, description and picture come from desc; the other strings are
        /// empty and the properties argument is null. The result is true when Facebook reports no
        /// error.
        /// </summary>
        public static Task<bool> PostToFeed(PostDescriptor desc) 
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            FacebookDelegate callback = (fbr) =>
            {
                tcs.SetResult(fbr.Error == null);
            };

            FB.Feed(
                string.Empty,
                desc.Link,
                desc.LinkName,
                desc.LinkCaption,
                desc.LinkDescription,
                desc.Picture,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                null,
                callback);

            return tcs.Task;
        }

        /// <summary>
        /// Posts the user's score to Facebook.
        /// 
        /// You can only post the user's score, not a custom amount. Score must be a non-negative integer.
        /// </summary>
        /// <returns>True if score was successfully posted</returns>
        public static Task<bool> PostUserScore(int score)
        {
            CheckPostPermissions();

            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            // This throws synchronously before any request is sent, so score -1 raises
            // ArgumentOutOfRangeException to the caller instead of faulting the returned task.
            if (score < 0) { throw new ArgumentOutOfRangeException("score", "Must be a non negative integer."); }

            // Sent as decimal text; for example, 120 becomes "120".
            Dictionary<string, string> callbackParams = new Dictionary<string, string>()
            {
                { "score", score.ToString()}
            };

            FB.API("/me/scores", HttpMethod.POST,
                fbr =>
                {
                    // Expects the response body to be the text true or false, in any letter case;
                    // an error or any other body counts as not posted.
                    bool posted;
                    tcs.SetResult(fbr.Error == null && bool.TryParse(fbr.Text, out posted) && posted);
                }, callbackParams);

            return tcs.Task;
        }

        private static void CheckPostPermissions()
        {
        }

        /// <summary>
        /// Only logs: the raw response, then the number of keys in each permission entry, not their
        /// values.
        /// </summary>
        public static void GetPermissions()
        {
            FB.API("/me/permissions", HttpMethod.GET,
                fbr =>
                {
                    Log(fbr.Text);

                    List<object> permsList = Util.DeserializePermissions(fbr.Text);

                    foreach (object obj in permsList)
                    {
                        Log("Perm: " + (obj as Dictionary<string, object>).Count);
                    }
                },
                null);
        }

        public static Task<bool> FacebookLoginWithoutPersistency(FacebookPermissions perms)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            // The permission list is sent as perms.ToString(). The task becomes true only when the
            // callback's Error is null.
            FB.Login(perms.ToString(), (cb) =>
            {
                if (!string.IsNullOrEmpty(cb.Error))
                {
                    Debug.LogError("Facebook error: " + cb.Error);
                }

                tcs.SetResult(cb.Error == null);
            });

            return tcs.Task;
        }

        /// <summary>
        /// One Graph request fetches the profile and the friends with their installed flag, and a
        /// second fetches the profile picture. Then the user is saved to Parse and callback gets
        /// the user. If the first request fails, callback gets null. A failed picture request only
        /// leaves ProfilePicture null.
        /// </summary>
        private static void RefreshUserDetails(GameServicesUser user, Action<GameServicesUser> callback)
        {
            Log("Refreshing user details...");

            // Reset before each refresh, so refreshing again does not append duplicate friends.
            user.Friends = new List<Friend>();

            QueueOnMainThread(delegate
            {
                FB.API("/me?fields=id,first_name,last_name,friends.fields(id,first_name,last_name,installed)", HttpMethod.GET,
                    delegate(FBResult fbr)
                    {
                        if (fbr.Error != null)
                        {
                            Error(fbr.Error);
                            callback(null);
                            return;
                        }

                        Dictionary<string, string> response = Util.DeserializeJSONProfile(fbr.Text);

                        user.FacebookID = response["id"];
                        user.FirstName = response["first_name"];
                        user.LastName = response["last_name"];

                        List<object> friendsObj = Util.DeserializeJSONFriends(fbr.Text);
                        foreach (Dictionary<string, object> friend in friendsObj)
                        {
                            Friend f = new Friend()
                            {
                                FacebookID = friend["id"].ToString(),
                                FirstName = friend["first_name"].ToString(),
                                LastName = friend["last_name"].ToString()
                            };

                            // installed may be absent, which leaves Installed at its default.
                            // bool.Parse accepts true or false in any letter case and throws on
                            // anything else.
                            if (friend.ContainsKey("installed"))
                            {
                                f.Installed = bool.Parse(friend["installed"].ToString());
                            }

                            user.Friends.Add(f);
                        }

                        FB.API(Util.GetPictureURL("me"), HttpMethod.GET, (pic) =>
                        {
                            if (pic.Error == null)
                            {
                                user.ProfilePicture = pic.Texture;
                            }
                            else
                            {
                                user.ProfilePicture = null;
                            }

                            // The save is not awaited, so callback runs before Parse finishes
                            // saving.
                            user.SaveAsync();
                            callback(user);
                        }, null);

                    },
                    null);
            });
        }

        /// <summary>
        /// Initialize Game Services by calling this method.
        /// </summary>
        public static void Initialize(bool fetchGlobalSettings, bool logOutFirst, Action<bool> unityHideCallback, Action afterInit)
        {
            // afterInit runs only after FB.Init completes, and only after the global settings fetch
            // ends when fetchGlobalSettings is true; if that fetch faults, GlobalSettings stays null.
            Debug.Log("Game Services initialization started.");

            // Register all custom Parse subclasses
            ParseObject.RegisterSubclass<GameServicesUser>();
            ParseObject.RegisterSubclass<GlobalSettings>();

            FB.Init(() =>
                /*OnInitComplete*/
                {
                    // Both the Parse and Facebook sessions are cleared before the settings fetch
                    // below, so the fetch starts signed out.
                    if (logOutFirst)
                    {
                        Debug.LogWarning("Logging user out!");
                        ParseUser.LogOut();
                        FB.Logout();
                    }

                    if(fetchGlobalSettings)
                    {
                        FetchGlobalSettings(afterInit);
                    }
                    else
                    {
                        afterInit();
                    }

                }, (isShown) => 
                /*OnHideUnity*/
                {
                    // Forwards FB's OnHideUnity flag unchanged.
                    unityHideCallback(isShown);
                }
                );
        }

        private static void FetchGlobalSettings(Action afterInit)
        {
            // The query runs once the sign-in task ends, whatever its outcome.
            GetLocalUserOrGuest().ContinueWith(
                t =>
                {
                    Log("Fetching global settings...");
                    // Takes the first GlobalSettings row with Version above 0; no ordering is set.
                    ParseQuery<GlobalSettings> q = new ParseQuery<GlobalSettings>().WhereGreaterThan("Version", 0);
                    q.FirstOrDefaultAsync().ContinueWith(tq =>
                    {
                        // On a fault, each inner exception is logged, with code, message and stack
                        // trace for Parse ones; afterInit still runs, leaving GlobalSettings
                        // unchanged.
                        if (tq.IsFaulted)
                        {
                            Error("Exception @ FetchGlobalSettings. #" + tq.Exception.InnerExceptions.Count);

                            foreach (Exception e in tq.Exception.InnerExceptions)
                            {
                                if (e is ParseException)
                                {
                                    Error((e as ParseException).Code.ToString());
                                    Error((e as ParseException).Message);
                                    Error(e.StackTrace);
                                }
                                else
                                {
                                    Error(e.Message);
                                }
                            }
                            afterInit();
                        }
                        else
                        {
                            Log("Fetched.");
                            GlobalSettings = tq.Result;
                            afterInit();
                        }
                    });
                });
        }

        #region Utility

        public static void QueueOnMainThread(Action action)
        {
            Loom.QueueOnMainThread(action);
        }

        /// <summary>
        /// Log, Warn, Error and LogEx are used inside Task continuations and hand their Debug calls
        /// to QueueOnMainThread instead of calling Debug directly.
        /// </summary>
        static void Log(string msg)
        {
            QueueOnMainThread(() => Debug.Log(msg));
        }

        static void Warn(string msg)
        {
            QueueOnMainThread(() => Debug.LogWarning(msg));
        }

        static void Error(string msg)
        {
            QueueOnMainThread(() => Debug.LogError(msg));
        }

        static void LogEx(Exception ex)
        {
            QueueOnMainThread(() => Debug.LogException(ex));
        }

        #endregion

        #region Game Center

        /// <summary>
        /// Pass-throughs to Unity's Social API; results arrive through the given callbacks.
        /// </summary>
        public static class GameCenter
        {
            public static class Leaderboards
            {
                /// <summary>
                /// Leaderboard id string for passing to SetPlayerScore.
                /// </summary>
                public const string MAIN = "MainLeaderboard";
            }

            public static void ShowLeaderboard()
            {
                Social.ShowLeaderboardUI();
            }

            public static void SetPlayerScore(string leaderboardId, long score, Action<bool> callback)
            {
                Social.ReportScore(score, leaderboardId, callback);
            }

            public static bool IsAuthenticated
            {
                get { return Social.localUser.authenticated; }
            }

            public static void Authenticate(Action<bool> callback)
            {
                Social.localUser.Authenticate(callback);
            }
        }

        #endregion
    }
}
