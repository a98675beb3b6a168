/*
 * Connects the client to a remote server in two independent ways. One is a SignalR hub connection
 * built from the configured server address, with handlers for two incoming hub messages. The other
 * is an HTTP login that posts credentials as JSON and, on success, installs the returned token as
 * a default request header on the shared HttpClient. Both paths log progress and errors through
 * AddGeoClientLogInfo instead of throwing. The small static classes at the end each supply one
 * text, used for log messages, the hub path, the login route and the header name.
 */
using Brideno.Data;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Brideno.GeoCloudClient
{
    public partial class CloudClient
    {
        /// <summary>
        /// Each call builds a new connection and replaces hubConnection. Build or start failures
        /// are only logged, so a caller learns of them only through the log.
        /// </summary>
        public async Task InitHubConnection()
        {
            AddGeoClientLogInfo(Started.Get(), 0);
            try
            {
                // Trailing slashes are trimmed so the address joins the appended path the same way
                // whether or not the configured address ends in '/'.
                hubConnection = new HubConnectionBuilder()
                    .WithUrl(Reg3Config.Instance.GeoCloudServerAdress.TrimEnd('/') + InitFron.Get())
                    .WithAutomaticReconnect()
                    .Build();

                // Handlers are registered before StartAsync so that messages arriving right after
                // the connection opens are already dispatched.
                hubConnection.On<string, StationDataType>(StationDataHubMethodNames.AskData, OnAskData);
                hubConnection.On<ChatMessage>(StationDataHubMethodNames.ChatMessage, OnChatMessage);
                await hubConnection.StartAsync();
                AddGeoClientLogInfo(HubStarted.Get(), 0);
            }
            catch (Exception ex)
            {
                AddGeoClientLogInfo(Radio_Error.Get() +
                    ex.Message, 0);
            }
        }

        public async Task<string?> WebSiteLogin()
        {
            // Connected is cleared first, so it stays false whenever Login returns null, including
            // on a failed request or a caught exception.
            Connected = false;
            var res = await Login(Reg3Config.Instance.GeoCloudLogin,
            Reg3Config.Instance.GeoCloudPass, HttpClient);
            if (res != null)
            {
                Connected = true;
            }

            return res;
        }
        /// <summary>
        /// Returns the response body as the token only for a success status, and null for any other
        /// status or any exception.
        /// </summary>
        private static async Task<string?> Login(string login, string pass, HttpClient httpClient)
        {
            AddGeoClientLogInfo(Auth_Error.Get() + login + Login_Started.Get(), 0);
            string? token = null;
            try
            {
                var loginInfo = new LoginInfoModel();
                loginInfo.LoginName = login;
                loginInfo.Password = pass;
                var res = await httpClient.PostAsJsonAsync(ConectionSettings.Get(),
                    loginInfo);
                if (res.IsSuccessStatusCode)
                {
                    token = await res.Content.ReadAsStringAsync();
                    if (token != null)
                    {
                        // Clearing all default headers removes any other defaults on this shared
                        // HttpClient. It also keeps a repeated login from adding a second token
                        // header.
                        httpClient.DefaultRequestHeaders.Clear();
                        httpClient.DefaultRequestHeaders.Add(Auth_Header.Get(), token);
                        AddGeoClientLogInfo(Auth_Error.Get() + login + Login_Success.Get(), 0);
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                AddGeoClientLogInfo(Auth_Error.Get() + login + Cloud_Reg_Error.Get()
                    + ex.Message, 0);
                return null;
            }
            return token;
        }
    }
    /// <summary>
    /// Each of these classes returns one text from a shared lookup keyed by a fixed number, so
    /// callers use Get() instead of literals.
    /// </summary>
    public static class Started
    {
        public static string Get()
        {
            return nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(165718);
        }
    }
    public static class HubStarted
    {
        public static string Get()
        {
            return nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(165778);
        }
    }
    public static class Auth_Error
    {
        public static string Get()
        {
            return nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(166120);
        }
    }
    public static class Login_Started
    {
        public static string Get()
        {
            return nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(86734);
        }
    }
    public static class Login_Success
    {
        public static string Get()
        {
            return nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(166156);
        }
    }
    public static class Auth_Header
    {
        public static string Get()
        {
            return nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(166142);
        }
    }
    public static class Cloud_Reg_Error
    {
        public static string Get()
        {
            return nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(166180);
        }
    }
    public static class InitFron
    {
        public static string Get()
        {
            return nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(166090);
        }
    }
    public static class Radio_Error
    {
        public static string Get()
        {
            return nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(165816);
        }
    }
    public static class ConectionSettings
    {
        public static string Get()
        {
            return nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(166032);
        }
    }
}
