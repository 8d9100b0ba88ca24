/*
 * Supplies fixed client settings: a client name, login image file names, and a server endpoint
 * taken from the GMSMOBILE_ENDPOINT environment variable or a built-in fallback address.
 */
namespace GMSMobile.Common
{
    public static class ClientConfiguration
    {
        private const string _client = "Aldafen Group";

        public static string GetClient()
        {
            return _client;
        }

        public static string GetEndPoint()
        {
            // The fallback is used only when the variable is unset; an empty value is returned as
            // is, because ?? tests only for null.
            return System.Environment.GetEnvironmentVariable("GMSMOBILE_ENDPOINT") ?? "https://my.gymportal.example/";
        }

        public static string GetLoginLogo()
        {
            return "FGLoginLogo.png";
        }

        public static string GetLoginBackground()
        {
            return "FGLoginBackground.jpg";
        }
    }
}
