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
                case 400:
                    return "Bad Request";
                case 401:
                    return "Unauthorized";
                case 403:
                    return "Forbidden";
                case 404:
                    return "Not Found";
                case 500:
                    return "Internal Server Error";
                case 503:
                    return "Service Unavailable";
                default:
                    return "Unknown";
            }
        }
    }
}
