using System;
using System.Collections.Concurrent;
using System.Linq;
using Microsoft.AspNetCore.SignalR.Client;
using MongoDB.Driver;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using System.Windows.Forms;
using static Brideno.GeoCloudClient.CloudClient;
using Brideno.Framework;
using Brideno.Standard.DistinctComponents.Interfaces;
using Brideno.Agents;

namespace Brideno.GeoCloudClient
{
    /// <summary>
    /// Client class to communicate with the GeoCloud services
    /// </summary>
    public partial class CloudClient
    {
        /// <summary>
        /// SignalR specific events
        /// </summary>
        public void AddSignalREvents()
        {
            hubConnection.On<ChatMessage>(StationDataHubMethodNames.ChatMessage, async (msg) =>
            {
                CloudClient.AddGeoClientLogInfo("Télé service - Message reçu de " + msg.ReceiverName);

                // The state is checked before invoking, so a message received while disconnected
                // is logged and then dropped.
                if (hubConnection is not null)
                {
                    if (hubConnection.State == HubConnectionState.Connected)
                    {
                        // The message is sent back through the hub with the receiver and sender
                        // logins passed in that order.
                        await hubConnection.InvokeAsync(StationDataHubMethodNames.ChatMessage, msg.ReceiverLogin, msg.SenderLogin, msg);
                    }
                }
            });
        }

        /// <summary>
        /// To handle information from the remote portal. It can be either a file to handle,
        /// information message to display or the fact that the team will accept the remote access request
        /// </summary>
        /// <param name="t"></param>
        /// <param name="connectionID"></param>
        public async void AddRemoteInfo(StationDataType t, string connectionID)
        {
            var stationDataType = t;

            // Types without a case here are ignored.
            switch (stationDataType)
            {
                case StationDataType.TogglFile:

                    await SendTogglFile(connectionID);
                    break;

                case StationDataType.Exit:
                    // This case only sets the flag; the exit itself is left to whatever reads it.
                    exitRequested = true;
                    break;

                case StationDataType.LogFiles:
                    await SendLogFiles(connectionID);
                    break;

                case StationDataType.AcceptRemoteAccess:

                    AskRemoteAccess();
                    break;
                case StationDataType.DataBaseExport:
                    await SendDataBaseExport();
                    break;

                case StationDataType.GtiFile:
                    await SendGtiData();
                    break;

                case StationDataType.PltInfo:
                    await SendPltInfo();
                    break;
            }
        }

        /// <summary>
        /// To check if we had new station exchanges to do
        /// </summary>
        public async void CheckForStationExchanges(object? obj, EventArgs e)
        {
            // The timer is stopped while the exchange job runs, so a slow job cannot overlap the
            // next tick; it is restarted afterwards even when GeoCloud is disabled.
            stationExchangeTimer.Stop();

            try
            {
                if (Reg3Config.Instance.UseGeoCloud)
                {
                    await CloudClient.Instance.DoStationExhangeJob();
                }
            }
            finally
            {
                // The timer is restarted also when the awaited job throws.
                stationExchangeTimer.Start();
            }
        }
    }
}
