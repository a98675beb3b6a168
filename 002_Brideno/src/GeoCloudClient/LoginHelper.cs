/*
 * Provides a login client separate from CloudClient's. It has its own lazily created HttpClient,
 * pointed at the configured server address. A token obtained here is attached only to this client.
 */
using System.Net.Http;
using System;
using System.Threading.Tasks;
using System.Net.Http.Json;

namespace Brideno.GeoCloudClient
{

    public class LoginHelper
    {
        static HttpClient _Client;

        public static HttpClient Client
        {
            get
            {
                if (_Client == null)
                    _Client = new HttpClient() { BaseAddress = new Uri(Reg3Config.Instance.GeoCloudServerAdress) };
                return _Client;
            }
        }

        public static async Task<bool> CheckLogin()
        {
            var response = await Client.GetAsync("api/login");
            if (response.IsSuccessStatusCode)
                return await response.Content.ReadFromJsonAsync<bool>();
            return false;
        }

        public static async Task<string> GetToken(string login, string pass)
        {
            var loginModel = new LoginInfoModel()
            {
                LoginName = login,
                Password = pass
            };
            var response = await Client.PostAsJsonAsync<LoginInfoModel>("api/login", loginModel);
            if (response.IsSuccessStatusCode)
            {
                var userToken = await response.Content.ReadAsStringAsync();
                if (userToken != null)
                {
                    // Unlike CloudClient.Login, only the existing "token" header is removed before
                    // the new one is added; other default headers stay.
                    Client.DefaultRequestHeaders.Remove("token");
                    Client.DefaultRequestHeaders.Add("token", userToken);
                }
                return userToken;
            }
            return null;
        }
    }
}
