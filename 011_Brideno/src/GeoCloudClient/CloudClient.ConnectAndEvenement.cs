/*
 * Connects the client's SignalR hub on demand and posts an event over HTTP, returning the server's
 * boolean reply.
 */
using Brideno.Tarification;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.Windows.Forms;
using Brideno;
using System.Text.Json;
using System.Security.Cryptography;
using Microsoft.AspNetCore.SignalR.Client;

namespace Brideno.GeoCloudClient
{
    public partial class CloudClient
    {
        public async Task ConnectAsync()
        {
            // A missing hub is built, and an existing one is restarted only when disconnected, so
            // a connecting or reconnecting hub is left alone.
            if (HubConnection == null)
            {
                await InitializeHubConnectionAsync();
            }
            else if (HubConnection.State == HubConnectionState.Disconnected)
            { 
                await HubConnection.StartAsync();
            }
        }

        public async Task<bool> SetEvenement(Evenement evenement)
        {
            if (Connected)
            {
                // The relative path resolves against the HttpClient's base address.
                var response = await HttpClient.PostAsJsonAsync("Home/SetEvenement/", evenement);
                if (response.IsSuccessStatusCode)
                {
                    return await response.Content.ReadFromJsonAsync<bool>();
                }
            }
            // This false cannot be told apart from the server answering false.
            return false;
        }
    }
}
