/*
 * Tests the social layer: initialization that loads global settings and signs up a guest Parse
 * user, loading the current user from a Facebook profile with caching, feed and score posts, login
 * permissions, and Game Center scores. Each test first sets the Facebook sign-in state through
 * FB.Logout or SignIn, then calls TabTaleSocial and checks either the value its task resolves to
 * or the text in the log. Parse saves are finished with Finish before Initialize reads them.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Facebook;
using GallaRel;
using Parse;
using UnityEngine;
using Xunit;

/// <summary>
/// TabTaleSocial against the Facebook, Parse and Game Center stand-ins. Their state and the cached
/// user last for the whole run, so each test signs in or out as it needs.
/// </summary>
public class SocialTests : GameTest
{
    /// <summary>
    /// Ann's profile has id 10 and two friends. Only Bo carries "installed", so Cy, who lacks the
    /// key, is expected to read back as Installed False.
    /// </summary>
    const string Ann = "{\"id\":\"10\",\"first_name\":\"Ann\",\"last_name\":\"Lee\",\"friends\":{\"data\":["
        + "{\"id\":\"11\",\"first_name\":\"Bo\",\"last_name\":\"Li\",\"installed\":true},"
        + "{\"id\":\"12\",\"first_name\":\"Cy\",\"last_name\":\"Ng\"}]}}";

    /// <summary>
    /// SignIn sets the account first because FB.Login uses whatever LocalAccount holds; the login
    /// callback is ignored.
    /// </summary>
    static void SignIn()
    {
        FB.LocalAccount = Ann;
        FB.Login("public_profile", r => { });
    }

    /// <summary>Parse tasks run on the pool and need no frames.</summary>
    static void Finish(Task task)
    {
        // Blocking here is what makes a save visible to the next Initialize.
        task.Wait();
    }

    static ParseUser InitializeWithSettings()
    {
        TaskCompletionSource<bool> done = new TaskCompletionSource<bool>();
        // Initialize reports completion only through the last callback, so a completion source
        // turns it into a task that Wait can block on. The user is read only after that.
        TabTaleSocial.Initialize(true, false, shown => { }, () => done.SetResult(true));
        Wait(done.Task);
        return ParseUser.CurrentUser;
    }

    [Fact]
    public void InitializeFetchesSettingsAsGuestSignedUpOnceThenLoggedIn()
    {
        bool ran = false;
        TabTaleSocial.Initialize(false, false, shown => { }, () => ran = true);
        Assert.True(ran); // it also registered the Parse subclasses that the saves below need

        // Signed out, Initialize is expected to sign up a "guest" Parse user. Of the two settings
        // rows, Version 2 beats Version 0, so Theme reads "winter".
        FB.Logout();
        GlobalSettings draft = new GlobalSettings(), live = new GlobalSettings();
        draft["Version"] = 0;
        draft["Theme"] = "draft";
        Finish(draft.SaveAsync());
        live["Version"] = 2;
        live["Theme"] = "winter";
        Finish(live.SaveAsync());

        ParseUser first = InitializeWithSettings();
        Assert.Equal("guest", first.Username);
        Assert.Equal("winter", TabTaleSocial.GlobalSettings["Theme"]);
        ParseUser second = InitializeWithSettings();
        // A second Initialize gives a new user object, which still casts to GameServicesUser.
        Assert.NotSame(first, second);
        Assert.Equal("guest", ((GameServicesUser)second).Username);
    }

    [Fact]
    public void GetCurrentUserLoadsTheProfileOnceAndIsNullWhenSignedOutOrOnError()
    {
        FB.Logout();
        Assert.Null(Wait(TabTaleSocial.GetCurrentUser()));
        SignIn();
        ParseUser.LogOut();
        // With Facebook signed in but no Parse user, there is nothing to fill, so the result is
        // null.
        Assert.Null(Wait(TabTaleSocial.GetCurrentUser())); // no Parse user to fill

        ParseObject.RegisterSubclass<GameServicesUser>(); // as Initialize does
        GameServicesUser ann = new GameServicesUser();
        ann.Username = "ann";
        ann.Password = "pw";
        Finish(ann.SignUpAsync());
        SignIn();
        Task<GameServicesUser> failing = TabTaleSocial.GetCurrentUser();
        FB.Logout(); // the session ends before the queued profile request runs
        Assert.Null(Wait(failing));
        // The error text reaches the log only after a frame has run.
        Frames(1);
        Assert.Contains("Error: Not signed in.", log.ToString());

        SignIn();
        GameServicesUser user = Wait(TabTaleSocial.GetCurrentUser());
        // The profile is filled into the Parse user signed up above rather than into a new object.
        Assert.Same(ann, user);
        Assert.Equal(new[] { "10", "Ann", "Lee" }, new[] { user.FacebookID, user.FirstName, user.LastName });
        Assert.Equal(new[] { "11 Bo Li True", "12 Cy Ng False" },
            user.Friends.ConvertAll(f => f.FacebookID + " " + f.FirstName + " " + f.LastName + " " + f.Installed).ToArray());
        Assert.IsType<Texture2D>(user.ProfilePicture);

        Task<GameServicesUser> cached = TabTaleSocial.GetCurrentUser();
        // A second call returns an already completed task holding the same user, so the profile is
        // loaded only once.
        Assert.True(cached.IsCompleted);
        Assert.Same(user, Wait(cached));
    }

    [Fact]
    public void PostToFeedPostsTheDescriptorOnlyWhenSignedIn()
    {
        PostDescriptor post = new PostDescriptor
        {
            Link = "http://example.com/play", LinkName = "Play", LinkCaption = "Now",
            LinkDescription = "A game", Picture = "http://example.com/icon.png"
        };
        SignIn();
        Assert.True(Wait(TabTaleSocial.PostToFeed(post)));
        Assert.Equal(new[] { post.Link, post.LinkName, post.LinkCaption, post.LinkDescription, post.Picture },
            new[] { FB.LastPost["link"], FB.LastPost["name"], FB.LastPost["caption"], FB.LastPost["description"], FB.LastPost["picture"] });

        FB.Logout();
        // Signed out, the post resolves to false.
        Assert.False(Wait(TabTaleSocial.PostToFeed(post)));
    }

    [Fact]
    public void PostUserScorePostsANonNegativeScore()
    {
        FB.Logout();
        Assert.False(Wait(TabTaleSocial.PostUserScore(42)));
        SignIn();
        Assert.True(Wait(TabTaleSocial.PostUserScore(42)));
        Assert.Equal("42", FB.Score);
        // It throws at the call, before any task exists.
        Action postNegative = () => TabTaleSocial.PostUserScore(-1);
        Assert.Throws<ArgumentOutOfRangeException>(postNegative);
    }

    [Fact]
    public void FacebookLoginGrantsTheScopeThatGetPermissionsLogs()
    {
        FB.Logout();
        // With no account set, login fails, a "Facebook error" line is logged, and UserLoggedIn
        // stays false.
        FB.LocalAccount = null;
        Assert.False(Wait(TabTaleSocial.FacebookLoginWithoutPersistency(new FacebookPermissions("public_profile"))));
        Assert.Contains("Error: Facebook error: ", log.ToString());
        Assert.False(TabTaleSocial.UserLoggedIn);

        FB.LocalAccount = Ann;
        Assert.True(Wait(TabTaleSocial.FacebookLoginWithoutPersistency(new FacebookPermissions("public_profile", "user_friends"))));
        TabTaleSocial.GetPermissions();
        Frames(1);
        Assert.Contains("{\"permission\":\"user_friends\",\"status\":\"granted\"}", log.ToString());
        // The test expects the "Perm: 2" text to appear exactly twice in the log.
        Assert.Equal(2, Regex.Matches(log.ToString(), "Perm: 2").Count);
    }

    [Fact]
    public void GameCenterKeepsTheBestScoreOnlyAfterAuthenticate()
    {
        // reported starts as true, so the false at the next check must have come from the
        // callback, before Authenticate.
        bool reported = true, authenticated = false;
        TabTaleSocial.GameCenter.SetPlayerScore(TabTaleSocial.GameCenter.Leaderboards.MAIN, 90, ok => reported = ok);
        Assert.False(reported);

        TabTaleSocial.GameCenter.Authenticate(ok => authenticated = ok);
        Assert.True(authenticated && TabTaleSocial.GameCenter.IsAuthenticated);
        TabTaleSocial.GameCenter.SetPlayerScore(TabTaleSocial.GameCenter.Leaderboards.MAIN, 50, ok => reported = ok);
        // A lower score, 30 after 50, leaves the board at 50. The 90 sent before authentication
        // was never kept.
        TabTaleSocial.GameCenter.SetPlayerScore(TabTaleSocial.GameCenter.Leaderboards.MAIN, 30, ok => { });
        Assert.True(reported);
        TabTaleSocial.GameCenter.ShowLeaderboard();
        Assert.Contains("Leaderboard MainLeaderboard: 50", log.ToString());
    }
}
