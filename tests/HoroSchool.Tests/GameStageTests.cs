/*
 * Plays the GameStage scene end to end through Game. Each test starts a fresh game, clicks objects
 * by path under the scene director and runs game time so that delays and animations finish. It
 * then checks texts, active objects, coins, the loaded level and what the game printed to
 * Game.Output.
 */
using System.Collections.Generic;
using System.Linq;
using Calnevan.HoroSchool;
using Calnevan.HoroSchool.View;
using UnityEngine;
using Xunit;

public class GameStageTests
{
    /// <summary>
    /// The prefix of every path in these tests; the stage's objects hang under this director.
    /// </summary>
    private const string D = "GameStageSceneDirector/";
    /// <summary>
    /// The green that a right answer's choice flashes in, matched with == in Flashes.
    /// </summary>
    private static readonly Color Green = new Color(0, 0.75686276F, 0.06666667F, 1);

    // A player at that level and stage (the stages before it completed) with those coins, in GameStage.
    private static PlayerManager Play(int level = 1, int stage = 1, int coins = 0, string facebookUser = "100001")
    {
        Game.Start(facebookUser: facebookUser);
        PlayerManager player = PlayerManager.GetInstance();
        // Set after Game.Start and before the scene change, so GameStage is built from these
        // values.
        player.CurrentLevelID = level;
        player.CurrentStageID = stage;
        player.Coin = coins;
        for (int id = 1; id < stage; id++)
        {
            player.AddCompletedStage(id);
        }
        // The second of frames that follows lets the requested scene load and its Start methods
        // run.
        ApplicationDirector.GetInstance().SetScene(ApplicationDirector.SceneID.GameStage);
        Game.Run(1);
        return player;
    }

    // Answers the current question by clicking its choices: the answer, or with a wrong first character.
    private static void Answer(string answer, bool right = true)
    {
        List<string> choices = Choices();
        // For a wrong answer the first character becomes the first choice not in the answer: 白羊
        // with choices 白羊金牛… gives 金羊.
        string picks = right ? answer : choices.First(c => !answer.Contains(c)) + answer.Substring(1);
        foreach (char c in picks)
        {
            int i = choices.IndexOf(c.ToString());
            // Nulling the used entry makes a repeated character, as in 九十九, find its next copy
            // rather than the one already clicked.
            choices[i] = null;
            Game.Do("click " + D + "choices/" + i);
        }
    }

    // The texts of the choices shown.
    private static List<string> Choices()
    {
        // Inactive choices are left out, so once the trash item hides one, indexes in this list no
        // longer match object numbers.
        return Enumerable.Range(0, 26).Where(i => Game.IsActive(D + "choices/" + i)).Select(i => Game.Text(D + "choices/" + i + "/text")).ToList();
    }

    // Whether the choice's text shows that colour within a second (a flash changes every 0.5 s).
    private static bool Flashes(int choice, Color color)
    {
        // The first check is made before any time runs; Game.Run(0.1f) follows each check, giving
        // ten samples across a second.
        for (int i = 0; i < 10; i++, Game.Run(0.1f))
        {
            if (Game.Find(D + "choices/" + choice + "/text").GetComponent<TextMesh>().color == color)
            {
                return true;
            }
        }
        return false;
    }

    [Fact]
    public void Job06_StartButtonNewPlayerToGameStageElseMap()
    {
        Game.Start();
        Game.Do("click startButton/button");
        Assert.Equal("GameStage", Engine.LoadedLevel);
        // Answering the first question makes the player no longer new, so on the restart with the
        // same PlayerPrefs the start button leads to the map.
        Answer("白羊");
        Game.Run(2);
        Game.Start(keepPrefs: true);
        Game.Do("click startButton/button");
        Assert.Equal("Map", Engine.LoadedLevel);
    }

    [Fact]
    public void Job14_PlayAStage()
    {
        Game.Start();
        Game.Do("click startButton/button");
        Assert.Equal("1年班 第1題", Game.Text(D + "TitleText"));
        // The expected question text breaks after 13 characters and ends in a space.
        Assert.Equal("三月二十一日出生的人屬甚麼\n星座？ ", Game.Text(D + "QuestionText"));
        Assert.Equal("白羊金牛雙子巨蟹天秤處女", string.Concat(Choices()));
        // Two of the ten answer slots are active, one for each character of 白羊.
        Assert.Equal(2, Enumerable.Range(0, 10).Count(i => Game.IsActive(D + "answerSlots/" + i)));

        Vector3 home = Game.Find(D + "choices/2").transform.position;
        Game.Do("click " + D + "choices/2");
        // A clicked choice moves onto the first free slot; clicking it there again sends it back
        // to where it started.
        Assert.Equal(Game.Find(D + "answerSlots/0").transform.position.x, Game.Find(D + "choices/2").transform.position.x);
        Game.Do("click " + D + "choices/2");
        Assert.Equal(home, Game.Find(D + "choices/2").transform.position);

        Answer("白羊", right: false);
        Assert.True(Game.IsActive(D + "CatImage/CryingFace"));
        Assert.True(Flashes(2, Color.red));
        // Clicking 金 (choice 2) and 羊 (choice 1) sends them back to the choices, so the right
        // answer can be placed.
        Game.Do("click " + D + "choices/2");
        Game.Do("click " + D + "choices/1");

        Answer("白羊");
        Assert.True(Game.IsActive(D + "CatImage/HappyFace"));
        Assert.True(Game.IsActive(D + "GoodImage"));
        Assert.True(Flashes(0, Green));
        // After two seconds the next question of the same level appears, and its choices are
        // digits.
        Game.Run(2);
        Assert.Equal("1年班 第2題", Game.Text(D + "TitleText"));
        Assert.Equal("1234567890", string.Concat(Choices()));
    }

    [Fact]
    public void Job15_StagesInTurnLevelUpWithCoinsAndFeedKeptOverRestart()
    {
        // In level 4 the second right answer ends the level: the title moves to level 5, the
        // level-up dialog shows, the player's coins go from 0 to 30 and a feed post is printed.
        PlayerManager player = Play(4, 1);
        Answer("月亮");
        Game.Run(2);
        Assert.Equal("4年班 第2題", Game.Text(D + "TitleText"));
        Assert.False(Game.IsActive(D + "LevelUpDialog"));
        Answer("？");
        Game.Run(2);
        Assert.Equal("5年班 第1題", Game.Text(D + "TitleText"));
        Assert.True(Game.IsActive(D + "LevelUpDialog"));
        Assert.Equal(30, player.Coin);
        Assert.Contains("FB.Feed: 我在星座學園升上了5年班！", Game.Output);

        // A restart on the same PlayerPrefs must bring back level 5, stage 1 and the 30 coins.
        Game.Start(keepPrefs: true);
        player = PlayerManager.GetInstance();
        Assert.Equal(new[] { 5, 1, 30 }, new[] { player.CurrentLevelID, player.CurrentStageID, player.Coin });
    }

    [Fact]
    public void Job15_AfterTheLastLevelAllCompleteThenMap()
    {
        // Level 5, stage 2 is the last stage of the last level. No feed post follows, and
        // confirming the two dialogs leads to the map.
        Play(5, 2);
        Answer("雙魚座");
        Game.Run(2);
        Assert.DoesNotContain("FB.Feed", Game.Output);
        Game.Do("click " + D + "LevelUpDialog/ConfirmButton");
        Assert.True(Game.IsActive(D + "StandardDialog"));
        Game.Do("click " + D + "StandardDialog/ConfirmButton");
        Assert.Equal("Map", Engine.LoadedLevel);
    }

    [Fact]
    public void Job16_ItemsAtTheirPriceAndLackOfCoin()
    {
        // Auto-fill takes 15 coins to 5 and moves 白 (choice 0) onto slot 0. Trash then takes 5 to
        // 0 and hides one choice, and skip still moves on to question 2.
        PlayerManager player = Play(coins: 15);
        Game.Do("click " + D + "ItemButtonGroup/AutoFillInButtonGroup/AutoFillInButton");
        Vector3 slot = Game.Find(D + "answerSlots/0").transform.position;
        Vector3 choice = Game.Find(D + "choices/0").transform.position;
        Assert.Equal(new[] { slot.x, slot.y }, new[] { choice.x, choice.y });
        Assert.Equal(5, player.Coin);
        Assert.Equal("5", Game.Text(D + "PlayerMoneyLabel/RemainingCoinText"));

        Game.Do("click " + D + "ItemButtonGroup/TrashButtonGroup/TrashButton");
        int[] hidden = Enumerable.Range(0, 12).Where(i => !Game.IsActive(D + "choices/" + i)).ToArray();
        Assert.Single(hidden);
        // With xUnit's argument order this checks that 白羊 does not contain the hidden character,
        // so the hidden choice is not part of the answer.
        Assert.DoesNotContain(Game.Text(D + "choices/" + hidden[0] + "/text"), "白羊");
        Assert.Equal(0, player.Coin);

        Game.Do("click " + D + "ItemButtonGroup/SkipButtonGroup/SkipButton");
        Assert.Equal("1年班 第2題", Game.Text(D + "TitleText"));

        string[] offers = { "ShareButton", "PurchaseButton", "BackButton" };
        string[] opens = { "ShareDialog", "PurchaseDialog", null };
        // With no coins left, each offer closes the lack-of-coin dialog: share and purchase open
        // their own dialog, and back opens none. Escape then closes whatever is open before the
        // next round.
        for (int i = 0; i < offers.Length; i++)
        {
            Game.Do("click " + D + "ItemButtonGroup/AutoFillInButtonGroup/AutoFillInButton");
            Assert.True(Game.IsActive(D + "LackOfCoinDialog"));
            Game.Do("click " + D + "LackOfCoinDialog/" + offers[i]);
            Assert.False(Game.IsActive(D + "LackOfCoinDialog"));
            Assert.True(opens[i] == null || Game.IsActive(D + opens[i]), offers[i]);
            Game.Do("key Escape");
        }
    }

    // Too few coins: the item is not used, so every choice can still be picked.
    [Fact]
    public void Job16_RemoveWrongChoiceWithTooFewCoinsRemovesNothing()
    {
        PlayerManager player = Play(coins: 4);
        // Escape closes the dialog this click opened. Clicking choices 2 to 11 fills the slots
        // with wrong characters, so the crying face shows and the coins stay at 4.
        Game.Do("click " + D + "ItemButtonGroup/TrashButtonGroup/TrashButton");
        Game.Do("key Escape");
        for (int i = 2; i < 12; i++)
        {
            Game.Do("click " + D + "choices/" + i);
        }
        Assert.True(Game.IsActive(D + "CatImage/CryingFace"));
        Assert.Equal(4, player.Coin);
    }

    [Fact]
    public void Job17_ShareGivesADailyBonusGoesThroughThePhoneOrFacebookAndIsRecorded()
    {
        // A Facebook user of its own; the five shares leave this player with 30 coins.
        PlayerManager player = Play(facebookUser: "170017");
        int posts = Game.Server.StatisticPosts.Count;
        string[] buttons = { "ShareWhatsappButton", "ShareLINEButton", "ShareWeChatButton", "ShareMomentsButton", "ShareFBButton" };
        foreach (string button in buttons)
        {
            Game.Do("click " + D + "ItemButtonGroup/ShareButtonGroup/ShareButton");
            Game.Do("click " + D + "ShareDialog/" + button);
            Assert.False(Game.IsActive(D + "ShareDialog"));
        }
        Assert.Equal(30, player.Coin);
        // The screenshot is written (at the end of the frame) before the phone gets its path.
        Assert.InRange(Game.Output.IndexOf("Application.CaptureScreenshot: "), 0, Game.Output.IndexOf("Phone: shareImage(com.whatsapp, "));
        Assert.Contains("Phone: shareImage(jp.naver.line.android, ", Game.Output);
        Assert.Contains("Phone: shareImage(com.tencent.mm, ", Game.Output);
        Assert.Contains("Phone: shareImageToMoments(", Game.Output);
        Assert.True(FB.IsLoggedIn);
        Assert.Contains("FB.Feed: 三月二十一日出生的人屬甚麼星座？", Game.Output);
        // Posts made before the shares are skipped, so exactly one statistic post per share is
        // counted.
        string[] sent = Game.Server.StatisticPosts.Skip(posts).ToArray();
        Assert.Equal(5, sent.Length);
        for (int i = 0; i < sent.Length; i++)
        {
            // The share_id at the head of the history runs from 1 to 5 in the order the shares
            // were made.
            Assert.Contains("\"shared_item_history\":[{\"share_id\":" + (i + 1), sent[i]);
        }
    }

    [Fact]
    public void Job18_RatingAfterTheTenthStageOfLevel1()
    {
        Play(1, 10);
        Answer("「」");
        // The rating dialog is open right after the answer, with no game time run.
        Assert.True(Game.IsActive(D + "GiveRatingDialog"));
        Game.Do("click " + D + "GiveRatingDialog/ConfirmButton");
        Assert.Contains("Application.OpenURL: " + Configuration.RATING_URL, Game.Output);
    }

    [Fact]
    public void Job20_BackClosesTheOpenDialogElseGoesToMap()
    {
        Play();
        Game.Do("click " + D + "ItemButtonGroup/ShareButtonGroup/ShareButton");
        // The first Escape closes the share dialog and keeps the stage. The second, with no dialog
        // open, goes to the map.
        Game.Do("key Escape");
        Assert.False(Game.IsActive(D + "ShareDialog"));
        Assert.Equal("GameStage", Engine.LoadedLevel);
        Game.Do("key Escape");
        Assert.Equal("Map", Engine.LoadedLevel);
    }
}
