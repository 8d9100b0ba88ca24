/*
 * Contract for exchanging a username and password for a session id.
 */
namespace GMSMobile.Services.Abstract
{
    public interface IAuthenticationService
    {
        string GetSession(string username, string password);
    }
}
