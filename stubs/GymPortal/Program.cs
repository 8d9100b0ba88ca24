// Stand-in for the gym portal server: answers the app's sign-in (a LoginModel posted to
// .../api/prilavexdata/User/CustomSessionId) for the users in users.json; anything else is 404.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GMSMobile.Models;
using GMSMobile.Utilities;
using Newtonsoft.Json;

namespace GymPortal
{
    public class User
    {
        public string Password { get; set; }
        public AuthenticatedUserModel Account { get; set; }
    }

    public static class Portal
    {
        const string EncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";

        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5080/");
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(string prefix)
        {
            var users = JsonConvert.DeserializeObject<User[]>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "users.json")));
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("gym portal on " + prefix);
            Task.Run(async () =>
            {
                while (listener.IsListening)
                    Answer(await listener.GetContextAsync(), users);
            });
            return listener;
        }

        static void Answer(HttpListenerContext context, User[] users)
        {
            if (context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath.EndsWith("/api/prilavexdata/User/CustomSessionId"))
            {
                var login = JsonConvert.DeserializeObject<LoginModel>(new StreamReader(context.Request.InputStream).ReadToEnd());
                var user = users.FirstOrDefault(u => u.Account.Username == Plain(login, login.username) && u.Password == Plain(login, login.password));
                var answer = user?.Account ?? new AuthenticatedUserModel { AuthenticationStatus = "InvalidCredentials" };
                if (user != null)
                {
                    answer.IsAuthenticated = true;
                    answer.AuthenticationStatus = "Authenticated";
                    answer.CustomeSessionId = Guid.NewGuid().ToString("N");
                }
                var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            else
                context.Response.StatusCode = 404;
            context.Response.Close();
        }

        static string Plain(LoginModel login, string value) => login.encrypted ? Encryption.Decrypt(value, EncryptionKey, 256) : value;
    }
}
