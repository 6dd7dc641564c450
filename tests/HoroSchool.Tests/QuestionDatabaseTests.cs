/*
 * Tests the question database layer: a broken download must not replace the saved copy,
 * GetNextStage picks the next level and stage, every served answer can be spelled from its
 * choices, ValidateQuestionData rejects damaged documents, and Initialize loads the saved
 * PlayerPrefs copy or leaves an empty database. Valid is a small well-formed document that the
 * tests save or damage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using Calnevan.HoroSchool.GameQuestion;

public class QuestionDatabaseTests
{
    /// <summary>
    /// Valid holds two questions, one level with two stages, and one map whose second node has no
    /// level_id.
    /// </summary>
    private const string Valid =
        "<game version=\"7\"><questions>" +
        "<question id=\"1\" category_id=\"1\" type=\"CHINESE\" answer=\"白羊\" choices=\"白羊金牛\">Q1</question>" +
        "<question id=\"2\" type=\"NUMBER\" answer=\"12\">Q2</question></questions>" +
        "<levels><level id=\"1\"><stage id=\"1\" question_id=\"1\"/><stage id=\"2\" question_id=\"2\"/></level></levels>" +
        "<maps><map id=\"1\" name=\"Map1\"><node id=\"1\" x=\"0\" y=\"-3\" level_id=\"1\"/><node id=\"2\" x=\"1\" y=\"-1\"/></map></maps></game>";

    // GameUpdateUtility checks a download before it saves it: a broken one leaves the saved database in use.
    [Fact]
    public void BrokenDownloadIsNotSaved()
    {
        Game.Start();
        string saved = PlayerPrefs.GetString("qdb");
        // While the normal server is withheld, a local listener answers every request with a
        // truncated document, so the second start downloads something that cannot be parsed.
        Game.WithoutServer(() =>
        {
            using (HttpListener broken = new HttpListener())
            {
                broken.Prefixes.Add("http://localhost:8090/");
                broken.Start();
                // The answer loop runs on another task, so Game.Start can download from it on this
                // thread.
                Task.Run(() =>
                {
                    while (broken.IsListening)
                    {
                        HttpListenerContext context = broken.GetContext();
                        byte[] body = Encoding.UTF8.GetBytes("<game version=\"4\"><questions>");
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });
                Game.Start(keepPrefs: true);
            }
        });
        // After the failed update, both the saved string and the version text must be unchanged.
        Assert.Equal(saved, PlayerPrefs.GetString("qdb"));
        Assert.Equal("V1.0 Q3", Game.Text("LoadingSceneDirector/VersionText"));
    }

    // The served database (level 1: 10 stages, ..., level 5: 2 stages, the last).
    [Theory]
    [InlineData(1, 1, "1", 1, 2)]                    // the next open stage
    [InlineData(1, 10, "1,3,4,5,6,7,8,9,10", 1, 2)]  // wraps round to the skipped stage 2
    [InlineData(1, 4, "1,2,3,4,5,6,7,8,9,10", 2, 1)] // every stage completed: level up
    [InlineData(5, 2, "1,2", 6, 1)]                  // past the last level: level count + 1
    public void GetNextStage(int level, int stage, string completed, int nextLevel, int nextStage)
    {
        Game.Start();
        // The comma list is parsed into the completed stage ids; the result comes back through the
        // two out parameters and is compared as one pair.
        QuestionManager.GetInstance().GetNextStage(level, stage, out int levelID, out int stageID, completed.Split(',').Select(int.Parse).ToList());
        Assert.Equal((nextLevel, nextStage), (levelID, stageID));
    }

    // Each choice can be picked once, so every served answer must be spelled from its question's choices, one choice a character.
    [Fact]
    public void EveryServedAnswerCanBePickedFromItsChoices()
    {
        Game.Start();
        QuestionManager manager = QuestionManager.GetInstance();
        for (int level = 1; level <= manager.GetNumberOfLevels(); level++)
        {
            for (int stage = 1; stage <= manager.GetNumberOfStagesByLevelID(level); stage++)
            {
                Question question = manager.GetQuestionByID(level, stage);
                // The choices are copied so that each Remove uses up one character, and the check
                // fails if the answer needs a character more times than the choices hold.
                List<char> choices = question.Choices.ToList();
                Assert.All(question.Answer, c => Assert.True(choices.Remove(c), question.QuestionBody + " " + question.Answer));
            }
        }
    }

    [Theory]
    [InlineData(null, "not a document")]
    [InlineData("<game version=\"7\">", "<quiz version=\"7\">")]
    [InlineData("answer=\"12\"", "answer=\"12345678901\"")]
    [InlineData("question_id=\"2\"", "question_id=\"9\"")]
    public void ValidationRejectsABrokenDocument(string part, string replacement)
    {
        Game.Start();
        // A null part replaces the whole document; otherwise one piece of Valid is swapped out,
        // such as renaming the root tag, making the answer 11 digits long, or pointing a stage at
        // question 9, which Valid lacks.
        string xml = part == null ? replacement : Valid.Replace(part, replacement);
        // Checking that the text changed and that Valid itself passes means an exception can only
        // come from the damage.
        Assert.NotEqual(Valid, xml);
        QuestionManager.GetInstance().ValidateQuestionData(Valid);
        Assert.ThrowsAny<Exception>(() => QuestionManager.GetInstance().ValidateQuestionData(xml));
    }

    // The saved copy (PlayerPrefs "qdb") is what the managers load; a broken one leaves an empty database, not a crash.
    [Fact]
    public void InitializeLoadsTheSavedDocumentOrNothing()
    {
        Game.Start();
        QuestionManager manager = QuestionManager.GetInstance();
        Save(Valid);
        manager.Initialize();
        // From Valid this reads version 7, one level, two stages in level 1 and one map.
        Assert.Equal((7, 1, 2, 1), (manager.Version, manager.GetNumberOfLevels(), manager.GetNumberOfStagesByLevelID(1), manager.NumberOfMaps));
        Assert.Equal("白羊", manager.GetQuestionByID(1, 1).Answer);
        // Node 2 has no level_id attribute, so it loads with LevelID 0.
        Assert.Equal(0, manager.GetMapByID(1).GetMapNode(2).LevelID);

        // An empty answer makes the saved document invalid, and Initialize then leaves version,
        // level count and map count at 0 instead of throwing.
        Save(Valid.Replace("answer=\"12\"", "answer=\"\""));
        manager.Initialize();
        Assert.Equal((0, 0, 0), (manager.Version, manager.GetNumberOfLevels(), manager.NumberOfMaps));
    }

    private static void Save(string xml)
    {
        // The document is written in the same form the game reads: Base64 of its UTF-16 bytes
        // under "qdb".
        PlayerPrefs.SetString("qdb", Convert.ToBase64String(Encoding.Unicode.GetBytes(xml)));
    }
}
