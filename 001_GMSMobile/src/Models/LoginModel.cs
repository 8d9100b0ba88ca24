/*
 * Request body for the sign-in call; Newtonsoft keeps these lower-case names as the JSON field
 * names.
 */
namespace GMSMobile.Models
{
    public class LoginModel
    {
        public string username { get; set; }
        public string password { get; set; }
        public string userAgent { get; set; }
        public string ipAddress { get; set; }
        public string cultureCode { get; set; }
        /// <summary>
        /// AuthenticationService does not set this, so it is sent as null.
        /// </summary>
        public string iisSessionId { get; set; }
        public bool encrypted { get; set; }
    }
}
