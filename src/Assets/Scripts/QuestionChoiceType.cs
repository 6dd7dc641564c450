/*
 * The question types. A question's type attribute must spell one of these names exactly.
 */
namespace Calnevan.HoroSchool.GameQuestion
{
    public enum QuestionChoiceType
    {
        ENGLISH,
        CHINESE,
        NUMBER,
        SYMBOL
    }
}
