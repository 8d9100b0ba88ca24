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
            string endPoint = "";
            endPoint = "https://my.gymportal.example/";
            endPoint = System.Environment.GetEnvironmentVariable("GMSMOBILE_ENDPOINT") ?? endPoint;

            return endPoint;
        }

        public static string GetLoginLogo()
        {
            string logoFile = "";
            logoFile = "FGLoginLogo.png";

            return logoFile;
        }

        public static string GetLoginBackground()
        {
            string backGroundFile = "";
            backGroundFile = "FGLoginBackground.jpg";

            return backGroundFile;
        }
    }
}
