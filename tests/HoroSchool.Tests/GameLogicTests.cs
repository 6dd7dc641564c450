/*
 * Each test gets a new GameLogicManager, initialised and reset to one two-character question, and
 * works it through choice indexes. PickChoice returns the slot it filled or -1, RemovePickedChoice
 * takes a slot and returns its character, and RemoveWrongChoice returns the choice it removed or
 * -1.
 */
using System.Collections.Generic;
using Calnevan.HoroSchool.GameQuestion;
using Xunit;

// The answer rules of GameLogicManager that jobs 14 and 16 rest on, on a real question: answer 白羊, choices 白羊金牛 (0..3).
public class GameLogicTests
{
    private readonly Question m_Question = new Question(1, 1, QuestionChoiceType.CHINESE, "三月二十一日出生的人屬甚麼星座？", "白羊", "白羊金牛");
    private readonly GameLogicManager m_Logic = new GameLogicManager();

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with empty slots.
    /// </summary>
    public GameLogicTests()
    {
        m_Logic.Initialize();
        m_Logic.Reset(m_Question);
    }

    [Fact]
    public void Job14_AnswerIsRightOnlyFullAndInOrder()
    {
        m_Logic.PickChoice(0);
        Assert.False(m_Logic.IsFullAnswered());
        Assert.False(m_Logic.CheckIfAnswerIsCorrect(m_Question));
        m_Logic.PickChoice(1);
        Assert.True(m_Logic.IsFullAnswered());
        Assert.True(m_Logic.CheckIfAnswerIsCorrect(m_Question));
        // The list overload judges the characters given rather than the ones picked: 羊 then 白 is
        // the answer reversed, so it is wrong.
        Assert.False(m_Logic.CheckIfAnswerIsCorrect(m_Question, new List<string> { "羊", "白" }));

        m_Logic.ClearAnswerSlot();
        m_Logic.PickChoice(1);
        m_Logic.PickChoice(0);
        Assert.False(m_Logic.CheckIfAnswerIsCorrect(m_Question));
    }

    [Fact]
    public void Job14_PickFillsTheFirstEmptySlotOnceAndPutBackFreesIt()
    {
        // 金 takes slot 0 and cannot be picked a second time, 牛 takes slot 1, and with both slots
        // full 白 gets -1.
        Assert.Equal(0, m_Logic.PickChoice(2));
        Assert.Equal(-1, m_Logic.PickChoice(2));
        Assert.Equal(1, m_Logic.PickChoice(3));
        Assert.Equal(-1, m_Logic.PickChoice(0));

        // Removing slot 0 returns 金 and frees choice 2. A second removal finds the slot empty and
        // returns "", and 白 can then fill that slot.
        Assert.Equal("金", m_Logic.RemovePickedChoice(0));
        Assert.False(m_Logic.IsChoicePicked(2));
        Assert.Equal(string.Empty, m_Logic.RemovePickedChoice(0));
        Assert.Equal(0, m_Logic.PickChoice(0));
    }

    [Fact]
    public void Job16_AutoFillInGivesTheFirstAnswerCharacterNotYetRight()
    {
        Assert.Equal(0, m_Logic.AutoFillin());
        m_Logic.PickChoice(2);
        // 金 in slot 0 is wrong, so the hint still targets the first character. Once 白 is there the
        // hint moves on to 羊, and with both characters right it returns -1.
        Assert.Equal(0, m_Logic.AutoFillin());
        m_Logic.RemovePickedChoice(0);
        m_Logic.PickChoice(0);
        Assert.Equal(1, m_Logic.AutoFillin());
        m_Logic.PickChoice(1);
        Assert.Equal(-1, m_Logic.AutoFillin());

        // An answer with a repeated character: the copy already right stays, the next copy is given.
        m_Logic.Reset(new Question(1, 1, QuestionChoiceType.CHINESE, "木星的衛星有幾多個？", "九十九", "九十九八"));
        m_Logic.PickChoice(0);
        m_Logic.PickChoice(1);
        // 九 and 十 already stand right in the first two slots, so the hint gives 2, the second 九,
        // instead of touching the first.
        Assert.Equal(2, m_Logic.AutoFillin());
    }

    [Fact]
    public void Job16_RemoveWrongChoiceTakesEachWrongOneOnceThenNone()
    {
        List<int> removed = new List<int> { m_Logic.RemoveWrongChoice(), m_Logic.RemoveWrongChoice() };
        removed.Sort();
        Assert.Equal(new[] { 2, 3 }, removed);
        Assert.Equal(-1, m_Logic.RemoveWrongChoice());
        // A removed wrong choice counts as picked, so it cannot be picked again, while 白 still
        // goes to slot 0.
        Assert.True(m_Logic.IsChoicePicked(2));
        Assert.Equal(-1, m_Logic.PickChoice(3));
        Assert.Equal(0, m_Logic.PickChoice(0));
    }
}
