/*
 * Turns a numeric return code into text: 200 and 500 get the standard HTTP reason phrases, and
 * every other code gets "Unknown".
 */
namespace Calnevan.Com
{

    public static class ReturnCode
    {
        public static string GetMessage(int code)
        {
            switch (code)
            {
                case 200:
                    return "OK";
                case 500:
                    return "Internal Server Error";
                default:
                    return "Unknown";
            }
        }
    }
}
