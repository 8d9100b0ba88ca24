/*
 * Signs a user in by encrypting the credentials and device details into a LoginModel, posting it
 * as JSON to the server's CustomSessionId endpoint and reading back an AuthenticatedUserModel. The
 * HTTP calls run on the thread pool and are waited on, so GetSession blocks its caller until the
 * reply arrives. On success the user id and organisation id are saved through Preferences before
 * the session id is returned. Any exception or refused sign-in yields an empty string, which
 * LoginViewModel treats as an invalid login.
 */
using GMSMobile.ViewModels;
using Newtonsoft.Json;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Text;
using GMSMobile.Services.Abstract;
using GMSMobile.Utilities;
using GMSMobile.Models;

namespace GMSMobile.Services.Concrete
{
    public class AuthenticationService : IAuthenticationService
    {
        public AuthenticationService() { }

        public string GetSession(string username, string password)
        {
            // Each string field goes through the same Encrypt call with the same arguments,
            // including the empty IP address.
            LoginModel login = new LoginModel()
            {
                username = Encryption.Encrypt(username, "ENCRYPTION_KEY_PLACEHOLDER", 256, true),
                password = Encryption.Encrypt(password, "ENCRYPTION_KEY_PLACEHOLDER", 256, true),
                userAgent = Encryption.Encrypt("CALBETORMobileApp", "ENCRYPTION_KEY_PLACEHOLDER", 256, true),
                ipAddress = Encryption.Encrypt("", "ENCRYPTION_KEY_PLACEHOLDER", 256, true),
                cultureCode = Encryption.Encrypt(CultureInfo.CurrentCulture.Name, "ENCRYPTION_KEY_PLACEHOLDER", 256, true),
                encrypted = true
            };

            AuthenticatedUserModel authenticateduser = new AuthenticatedUserModel();

            try
            {
                using (var httpClient = new HttpClient())
                {
               
                    var postJson = JsonConvert.SerializeObject(login);
                    var bytesJson = Encoding.UTF8.GetBytes(postJson);
                    var byteContent = new ByteArrayContent(bytesJson);

                    byteContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    var baseViewModel = new BaseViewModel();
                    // Task.Run starts PostAsync on the thread pool, so the blocking Wait below
                    // does not depend on the calling thread to finish the request.
                    var response = Task.Run(() => httpClient.PostAsync($"{baseViewModel.ApplicationUrl}/api/prilavexdata/User/CustomSessionId", byteContent));
                
                    response.Wait();

                    // The status code is not checked; the body is read either way.
                    var result = Task.Run(() => response.Result.Content.ReadAsStringAsync());
                    result.Wait();
               
                    // An empty body deserializes to null, which the check below treats as a
                    // refusal.
                    authenticateduser = JsonConvert.DeserializeObject<AuthenticatedUserModel>(result.Result);
                }
            }
            catch (System.Exception)
            {
                // No answer, an error page or a body that is not JSON: the sign-in is refused.
                return string.Empty;
            }

            if (authenticateduser != null && authenticateduser.IsAuthenticated)
            {
                // Both ids are saved before returning, so they are already stored when
                // LoginViewModel saves the session id and navigates.
                Preferences.IndividualIdSet(authenticateduser.Id.ToString());
                Preferences.DashboardOrganisationSet(authenticateduser.OrganisationId.ToString());
                return authenticateduser.CustomeSessionId;
            }
            return string.Empty;
        }
    }
}
