/*
 * Checks the Map scene: nodes built from the question database, camera scroll limits, the
 * start-stage and all-complete dialogs, settings toggles kept across starts, coin purchase,
 * friends' portraits placed on their levels, and statistics posted with an OAuth header. Most
 * tests reach the map through ToMap, which starts the game, sets the player's level and a
 * completed stage through PlayerManager, can log in to Facebook so the server stores that level,
 * and then clicks the start button. Scene objects are found by path under MapSceneDirector, and
 * effects on the server side are read from Game.Server.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Calnevan.HoroSchool;
using Calnevan.HoroSchool.Ui;

public class MapTests
{
    /// <summary>
    /// The prefix ends in a slash, so child names can be appended to it directly.
    /// </summary>
    private const string Map = "MapSceneDirector/";

    // A player who isn't new (progress set through the game's PlayerManager) goes from Loading to the Map.
    private static void ToMap(int levelID, string facebookUser = "100001", bool login = false)
    {
        Game.Start(facebookUser: facebookUser);
        // Progress is changed after Game.Start and before the start click, so the map is built
        // from this level and completed stage.
        PlayerManager.GetInstance().CurrentLevelID = levelID;
        PlayerManager.GetInstance().AddCompletedStage(1);
        if (login)
        {
            // Logging in uploads the progress; two seconds of game time are run so the server
            // record for the user holds levelID before the map opens, which Job13 needs to place
            // friends on their level.
            Game.Do("click LoadingSceneDirector/FacebookLoginButton/Button");
            Game.Run(2);
            Assert.Equal(levelID, Game.Server.Users[facebookUser].Level);
        }
        Game.Do("click startButton/button");
        Assert.Equal("Map", Engine.LoadedLevel);
    }

    private static List<StageButton> Nodes()
    {
        // Nodes are gathered from both containers in child order, Map1 first, so list positions
        // line up with the expected arrays in Job09.
        return new[] { "Map1Container", "Map2Container" }.SelectMany(map => Game.Find(Map + map).GetComponentsInChildren<StageButton>()).ToList();
    }

    private static float CameraY()
    {
        return Game.Find(Map + "Map Camera").transform.position.y;
    }

    [Fact]
    public void Job09_MapNodesFromTheDatabaseAndTheCameraScrollsWithinItsLimits()
    {
        ToMap(2);
        List<StageButton> nodes = Nodes();
        // A node without a level has LevelID 0; with level 2 current and stage 1 completed, level
        // 1 has state 3, level 2 has state 2, and every other node has state 1.
        Assert.Equal(new[] { 1, 0, 2, 0, 3, 4, 0, 5, 0 }, nodes.Select(node => node.LevelID));
        Assert.Equal(new[] { 3, 1, 2, 1, 1, 1, 1, 1, 1 }, nodes.Select(node => node.ButtonState));
        // The camera starts at y 10, checked to two decimal places.
        Assert.Equal(10f, CameraY(), 2);

        // One drag must lift the camera above 20; repeated large drags and a 5 s wait bring it to
        // rest at 68, and large drags the other way bring it to rest at 0.
        Game.Do("drag 1200 100");
        Assert.True(CameraY() > 20, "drag up: " + CameraY());
        for (int i = 0; i < 3; i++)
        {
            Game.Do("drag 1280 0");
        }
        Game.Do("wait 5");
        Assert.Equal(68f, CameraY(), 2);
        for (int i = 0; i < 4; i++)
        {
            Game.Do("drag 0 1280");
        }
        Game.Do("wait 5");
        Assert.Equal(0f, CameraY(), 2);
    }

    [Fact]
    public void Job10_CurrentNodeOpensTheStartStageDialog()
    {
        ToMap(2);
        // "#3" picks the third button of that name, which is the current node for level 2 here.
        Game.Do("click " + Map + "Map1Container/StageButton(Clone)#3");
        Assert.True(Game.IsActive(Map + "StartStageDialog"));
        Assert.Equal("2年班", Game.Text(Map + "StartStageDialog/DialogTitle(Clone)/title"));
        // The message count and the bar agree: one completed stage out of two gives Progress 50.
        Assert.Equal("完成度: 1/2", Game.Text(Map + "StartStageDialog/Message"));
        Assert.Equal(50f, Game.Find(Map + "StartStageDialog/ProgressBar").GetComponent<ProgressBar>().Progress, 2);
        Game.Do("click " + Map + "StartStageDialog/CancelButton");
        Assert.False(Game.IsActive(Map + "StartStageDialog"));
        // Escape on the map returns to Loading; the second pass then shows that StartButton loads
        // GameStage.
        Game.Do("key Escape");
        Assert.Equal("Loading", Engine.LoadedLevel);

        Game.Do("click startButton/button");
        Game.Do("click " + Map + "Map1Container/StageButton(Clone)#3");
        Game.Do("click " + Map + "StartStageDialog/StartButton");
        Assert.Equal("GameStage", Engine.LoadedLevel);
    }

    [Fact]
    public void Job10_AllLevelsDoneShowsTheAllCompleteDialog()
    {
        // Level 6 lies past the last level, the value GetNextStage gives once all levels are done,
        // so the node opens the standard dialog with the all-complete title instead of the
        // start-stage dialog.
        ToMap(6);
        Game.Do("click " + Map + "Map2Container/StageButton(Clone)#3");
        Assert.True(Game.IsActive(Map + "StandardDialog"));
        Assert.False(Game.IsActive(Map + "StartStageDialog"));
        Assert.Equal(Configuration.ALL_COMPLETE_TITLE, Game.Text(Map + "StandardDialog/DialogTitle(Clone)/title"));
        Game.Do("click " + Map + "StandardDialog/ConfirmButton");
        Assert.False(Game.IsActive(Map + "StandardDialog"));
    }

    [Fact]
    public void Job11_SettingsTogglesAreShownKeptAndControlTheMusic()
    {
        ToMap(2);
        // The music button's scale shows whether the settings container is open: near 1 when
        // shown, below 0.1 when hidden.
        Transform music = Game.Find(Map + "SettingsButtonContainer/MusicButton").transform;
        Game.Do("click " + Map + "SettingsButton");
        Assert.True(music.localScale.x > 0.9f && Game.Find(Map + "SettingsButtonContainer/SFXButton").transform.localScale.x > 0.9f);
        Game.Do("click " + Map + "SettingsButton");
        Assert.True(music.localScale.x < 0.1f);

        // Turning both toggles off must stop the music; after the restart with kept prefs both
        // toggles are still off and the music is still silent, and turning music on again starts
        // it.
        Game.Do("click " + Map + "SettingsButtonContainer/MusicButton");
        Game.Do("click " + Map + "SettingsButtonContainer/SFXButton");
        Assert.False(Game.Find(Map + "BackgroundMusic").GetComponent<AudioSource>().isPlaying);

        Game.Start(keepPrefs: true);
        Game.Do("click startButton/button");
        Assert.False(Game.Find(Map + "SettingsButtonContainer/MusicButton").GetComponent<ToggleButton>().ButtonState);
        Assert.False(Game.Find(Map + "SettingsButtonContainer/SFXButton").GetComponent<ToggleButton>().ButtonState);
        Assert.False(Game.Find(Map + "BackgroundMusic").GetComponent<AudioSource>().isPlaying);
        Game.Do("click " + Map + "SettingsButtonContainer/MusicButton");
        Assert.True(Game.Find(Map + "BackgroundMusic").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void Job12_PurchaseAddsCoinsOnlyWhenPaid()
    {
        ToMap(2);
        Game.Do("click " + Map + "AddCoinButton");
        Assert.True(Game.IsActive(Map + "PurchaseDialog"));
        Game.Do("click " + Map + "PurchaseDialog/coin1/Button");
        // Without a paid result the phone buy call is made but no coins are added.
        Assert.Contains("Phone: buyItem(coin_100, ", Game.Output);
        Assert.Equal(0, PlayerManager.GetInstance().Coin);

        int posts = Game.Server.StatisticPosts.Count;
        // NextPurchasePaid makes the next buy succeed, so the 100 coins must reach PlayerManager
        // and the label, and exactly one statistics post must carry the purchase.
        AndroidJavaObject.NextPurchasePaid = true;
        Game.Do("click " + Map + "AddCoinButton");
        Game.Do("click " + Map + "PurchaseDialog/coin1/Button");
        Assert.Equal(100, PlayerManager.GetInstance().Coin);
        Assert.Equal("100", Game.Text(Map + "PlayerMoneyLabel/RemainingCoinText"));
        Assert.Equal(posts + 1, Game.Server.StatisticPosts.Count);
        Assert.Contains("\"purchased_item_history\":[{\"item_id\":4", Game.Server.StatisticPosts.Last());
    }

    [Fact]
    public void Job13_FriendsPortraitsSitAtTheirLevelAndSpreadOnClick()
    {
        // Two friends are logged in at level 4 first, then the player at level 2, so the server
        // knows the friends' levels when the player's map is built.
        ToMap(4, "map13-friend-a", login: true);
        ToMap(4, "map13-friend-b", login: true);
        ToMap(2, "map13-player", login: true);

        StageButton node = Nodes().Single(n => n.LevelID == 4);
        // The level 4 node must hold at least two friend objects; the expanded portrait sits as a
        // ProfileExpand(Clone) under the node's Profile(Clone).
        Assert.True(node.GetComponent<LevelInfo>().FriendsGameObjectCount >= 2);
        GameObject portrait = Child(node.gameObject, "Profile(Clone)");
        Transform second = Child(portrait, "ProfileExpand(Clone)").transform;
        Vector3 before = second.localPosition;

        // Clicking the portrait's border spreads the stacked portraits, moving the expanded one by
        // more than 0.5, and after 4 s it must be back within 0.01 of its start.
        Game.Do("click " + Map + "Map2Container/StageButton(Clone)/Profile(Clone)/border");
        Assert.True((before - second.localPosition).magnitude > 0.5f, "spread: " + second.localPosition);
        Game.Do("wait 4");
        Assert.True((before - second.localPosition).magnitude < 0.01f, "back: " + (before - second.localPosition).magnitude);
    }

    private static GameObject Child(GameObject parent, string name)
    {
        // Only direct children are searched, and the first exact name match is returned;
        // Assert.Fail throws, so the null return is never reached.
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            if (parent.transform.GetChild(i).name == name)
            {
                return parent.transform.GetChild(i).gameObject;
            }
        }
        Assert.Fail("no " + name + " under " + parent.name);
        return null;
    }

    [Fact]
    public void Job19_StatisticsAreKeptThenSentWithOAuthAndCleared()
    {
        Game.Start();
        PlayerManager.GetInstance().Coin = 20;
        Game.Do("click startButton/button");
        int posts = Game.Server.StatisticPosts.Count;
        const string Fill = "click GameStageSceneDirector/ItemButtonGroup/AutoFillInButtonGroup/AutoFillInButton";
        // The first item use is only stored in PlayerPrefs under used_item_history, and no
        // statistics post is sent yet.
        Game.Do(Fill);
        Assert.Contains("\"item_id\":1", PlayerPrefs.GetString("used_item_history"));
        Assert.Equal(posts, Game.Server.StatisticPosts.Count);

        // The second use sends one post with the item and completed-level histories, signed with
        // an OAuth header whose consumer key, HMAC-SHA1 method and non-empty signature are
        // checked; after sending, both history keys are gone from PlayerPrefs.
        Game.Do(Fill);
        Assert.Equal(posts + 1, Game.Server.StatisticPosts.Count);
        string post = Game.Server.StatisticPosts.Last();
        Assert.Contains("\"used_item_history\":[{\"item_id\":1,\"level_id\":1,\"stage_id\":1}", post);
        Assert.Contains("\"completed_level_history\":[{\"level_id\":1,\"stage_id\":1}]", post);
        string authorization = Game.Server.GetAuthorization("/statistic");
        Assert.StartsWith("OAuth ", authorization);
        Assert.Contains("oauth_consumer_key=\"" + Configuration.CALNEVAN_CONSUMER_KEY + "\"", authorization);
        Assert.Contains("oauth_signature_method=\"HMAC-SHA1\"", authorization);
        Assert.Matches("oauth_signature=\"[^\"]+\"", authorization);
        Assert.False(PlayerPrefs.HasKey("used_item_history") || PlayerPrefs.HasKey("completed_level_history"));
    }
}
