/*
 * Drives the start-up scenes through the Game and Engine harness and checks what the player sees:
 * the Init, Splash and Loading sequence, the saved question database, the advertisement and
 * announcement dialogs, Facebook login, the exit dialog, notification and GCM setup, and the main
 * menu's opening animations. Each test begins with Game.Start, acts through Game.Do command
 * strings such as "click <path>" or "key Escape", and advances time with Game.Run. Two tests start
 * a second time with keepPrefs: true and expect what the first run stored in PlayerPrefs to decide
 * what the second run shows.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;
using Calnevan.Social.Facebook;

// The Init, Splash and Loading (main menu) scenes: jobs 1-5, 7, 8 and 21.
public class LoadingTests
{
    /// <summary>
    /// Dialog paths are built from the director's name, so each dialog is looked up as a child of
    /// LoadingSceneDirector.
    /// </summary>
    private const string Director = "LoadingSceneDirector";
    private const string Ad = Director + "/AdvertisementDialog";
    private const string Announcement = Director + "/AnnouncementDialog";

    [Fact]
    public void Job01_InitThenSplashFadingInAndOutThenLoading()
    {
        Game.Start();
        Engine.Reset();                 // a new start from Init (what Game.Start does), watched step by step
        Engine.LoadLevel("Init");
        // The timings are cumulative: at 0.5 s the splash is loaded and fading in, at 1.5 s it is
        // shown without a fade, at 2.5 s it is fading out, and by 3.5 s Loading has replaced it.
        Game.Run(0.5f);
        Assert.Equal("Splash", Engine.LoadedLevel);
        Assert.True(Fading());          // fade in
        Game.Run(1);
        Assert.False(Fading());         // the splash itself
        Game.Run(1);
        Assert.Equal("Splash", Engine.LoadedLevel);
        Assert.True(Fading());          // fade out
        Game.Run(1);
        Assert.Equal("Loading", Engine.LoadedLevel);
    }

    [Fact]
    public void Job02_QuestionUpdateSavesTheDatabaseAndShowsVersionAndLogo()
    {
        Game.Start();
        Assert.Equal("V1.0 Q3", Game.Text(Director + "/VersionText"));
        Assert.True(Game.IsActive(Director + "/logo"));
        // The database is kept in PlayerPrefs under "qdb" as Base64 of its UTF-16 bytes, so it is
        // decoded the same way before it is compared with the document the test server serves.
        string saved = Encoding.Unicode.GetString(Convert.FromBase64String(PlayerPrefs.GetString("qdb")));
        Assert.Equal(File.ReadAllText("stubs/GameServer/qdb.xml"), saved);
    }

    [Fact]
    public void Job03_AdvertisementImageClickAndCloseToAnnouncement()
    {
        Game.Start();
        Assert.True(Game.IsActive(Ad));
        Assert.False(Game.IsActive(Announcement));
        // A texture on the image's material shows that an advertisement picture was set before the
        // clicks are tried.
        Assert.NotNull(Game.Find(Ad + "/Image").renderer.material.mainTexture);
        Game.Do("click " + Ad + "/Image");
        // The link opening is observed through the text the harness writes to Game.Output.
        Assert.Contains("Application.OpenURL: http://localhost:8090/", Game.Output);
        // The announcement appears only after the advertisement is closed, not alongside it.
        Game.Do("click " + Ad + "/CloseButton");
        Assert.False(Game.IsActive(Ad));
        Assert.True(Game.IsActive(Announcement));
    }

    [Fact]
    public void Job04_AnnouncementShowsOnceUntilClosed()
    {
        Game.Start();
        Game.Do("click " + Ad + "/CloseButton");
        // Title and message are compared as exact text, including the line break in the message.
        Assert.Equal("星座學園開學了", Game.Text(Announcement + "/DialogTitle(Clone)/title"));
        Assert.Equal("歡迎來到星座學園！\n每天分享一次可得30金幣。", Game.Text(Announcement + "/Message"));
        Game.Do("click " + Announcement + "/CloseButton");
        Assert.False(Game.IsActive(Announcement));

        // The second start must not show the announcement again, so closing it in the first run
        // has to be remembered across starts.
        Game.Start(keepPrefs: true);
        Game.Do("click " + Ad + "/CloseButton");
        Assert.False(Game.IsActive(Announcement));
    }

    [Fact]
    public void Job05_FacebookLoginSyncsProgressThenShowsStart()
    {
        Game.Start(facebookUser: "500005");
        const string login = Director + "/FacebookLoginButton/Button";
        Assert.True(Game.IsActive(login));
        Game.Do("click " + login);
        // The login click must push the player's progress to the server, seen as that user's Saved
        // flag, and then swap the login button for the start button.
        Assert.True(Game.Server.Users["500005"].Saved);
        Assert.False(Game.IsActive(login));
        Assert.True(Game.IsActive("startButton/button"));
    }

    // FB's login result: without an error it completes (a cancelled login leaves the login button); with one it fails.
    [Theory]
    [InlineData(null, true)]
    [InlineData("login error", false)]
    public void FacebookLoginCancelledOrFailed(string error, bool loginButtonShown)
    {
        Game.Start();
        // The private callback is invoked by reflection on the FacebookConnector singleton with a
        // hand-built FBResult, so the result handling is checked without a real login; in both
        // cases the start button must still be shown.
        typeof(FacebookConnector).GetMethod("LoginCallbackHandler", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(FacebookConnector.GetInstance(), new object[] { new FBResult { Error = error } });
        Assert.Equal(loginButtonShown, Game.IsActive(Director + "/FacebookLoginButton/Button"));
        Assert.True(Game.IsActive("startButton/button"));
    }

    [Fact]
    public void Job07_BackKeyShowsExitDialogCancelHidesExitQuits()
    {
        Game.Start();
        const string exit = Director + "/ExitDialog";
        Assert.False(Game.IsActive(exit));
        // Escape is the key Unity reports for Android's back button; the first press opens the
        // exit dialog.
        Game.Do("key Escape");
        Assert.True(Game.IsActive(exit));
        Game.Do("click " + exit + "/CancelButton");
        Assert.False(Game.IsActive(exit));
        // Cancel must only hide the dialog; Engine.QuitRequested stays false until Confirm is
        // clicked.
        Assert.False(Engine.QuitRequested);
        Game.Do("key Escape");
        Game.Do("click " + exit + "/ConfirmButton");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Job08_NotificationServiceStartsAndGcmRegistrationIsRemembered()
    {
        Game.Start();
        // Native phone calls appear in Game.Output as "Phone: method(args" lines; leaving out the
        // closing parenthesis lets startNotificationService have any arguments.
        Assert.Contains("Phone: startNotificationService(", Game.Output);
        Assert.Contains("Phone: registerGCMForPushingNotification(LoadingSceneDirector, OnRegisteredGCMHandler)", Game.Output);
        // hasRegisteredGCM set to 1 is what lets the second start skip registration, while the
        // notification service still starts on both starts.
        Assert.Equal(1, PlayerPrefs.GetInt("hasRegisteredGCM"));

        Game.Start(keepPrefs: true);
        Assert.Contains("Phone: startNotificationService(", Game.Output);
        Assert.DoesNotContain("registerGCMForPushingNotification", Game.Output);
    }

    [Fact]
    public void Job21_CloudBobsLogoBgTurnsLogoDropsInStartButtonScalesIn()
    {
        Game.Start();
        Engine.LoadLevel("Loading");    // the main menu again (as from the map), its decorations from their start
        Transform logo = Game.Find(Director + "/logo").transform, button = Game.Find("startButton/button").transform;
        Transform cloud = Game.Find(Director + "/cloud").transform, bg = Game.Find(Director + "/logo/bg").transform;
        float place = logo.position.y;
        Vector3 scale = button.localScale;
        // Two frames let the tweens apply their start values, so the position and scale read
        // before them are the resting targets the animations must reach.
        Engine.Frame();
        Engine.Frame();
        float cloudY = cloud.position.y;
        Vector3 turn = bg.eulerAngles;
        // The logo must start more than 9 units above its resting height, and the button must
        // start below 0.1 scale.
        Assert.True(logo.position.y > place + 9, "logo starts above");
        Assert.True(button.localScale.x < 0.1f, "button starts small");

        // After 1.5 s the cloud and the bg turn have moved away from their sampled values, while
        // the logo and button have settled exactly on their resting values.
        Game.Run(1.5f);
        Assert.NotEqual(cloudY, cloud.position.y);
        Assert.NotEqual(turn, bg.eulerAngles);
        Assert.Equal(place, logo.position.y);
        Assert.Equal(scale, button.localScale);
    }

    private static bool Fading()
    {
        GameObject fade = Game.Find("iTween Camera Fade");
        // A fade is detected by the camera-fade object's name: while one runs, it holds at least
        // one iTween in itself or its children.
        return fade != null && fade.GetComponentsInChildren<iTween>().Length > 0;
    }
}
