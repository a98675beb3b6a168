/*
 * Talks to the server's session endpoint through one shared HttpClient. GetToken posts credentials
 * and, on success, stores the returned token as a default Session-Token header, so later requests
 * such as CheckLogin send it.
 */
using Brideno;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Brideno.GeoCloudClient
{
    public class LoginHelper
    {
        private static HttpClient client;
        public static HttpClient Client
        {
            get
            {
                if (client == null)
                {
                    var newClient = new HttpClient();
                    // The base address is read from config only when the client is first built, so
                    // later config changes do not reach it.
                    newClient.BaseAddress = new Uri(Reg3Config.Instance.GeoCloudServerAdress);
                    client = newClient;
                }
                return client;
            }
        }
        public static async Task<bool> CheckLogin()
        {
            var response = await Client.GetAsync("api/session/authn");
            if (response.IsSuccessStatusCode)
            {
                // On success the body must parse as a JSON boolean. A non-success status reports
                // not logged in.
                return await response.Content.ReadFromJsonAsync<bool>();
            }
            return false;
        }
        public static async Task<string> GetToken(string login, string pass)
        {
            // Создаем объект данных
            var data = new LoginInfoModel { LoginName = login, Password = pass };
            // Отправляем данные на сервер
            var response = await Client.PostAsJsonAsync("api/session/authn", data);
            if (response.IsSuccessStatusCode)
            {
                var token = await response.Content.ReadAsStringAsync();
                // Добавляем полученный токен в заголовки последующих запросов
                if (token != null)
                {
                    // Removing before adding makes a repeated login replace the token instead of
                    // adding a second header value.
                    Client.DefaultRequestHeaders.Remove("Session-Token");
                    Client.DefaultRequestHeaders.Add("Session-Token", token);
                }
                return token;
            }
            // A null return means the server rejected the login.
            return null;
        }
    }
}
