/*
 * Sends a ping over the station data hub only while that connection reports Connected; otherwise
 * nothing is sent and a log entry is recorded.
 */
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Threading.Tasks;


namespace Brideno.GeoCloudClient
{
    public partial class CloudClient
    {
        public async Task PingAsync()
        {
            if(StationDataHubConnection.State == HubConnectionState.Connected)
                await StationDataHubConnection.SendAsync(StationDataHubMethodNames.Ping, GetPingPayload(), GetCancellationToken());
            else AddGeoClientLogInfo("Ping on no active connection!!!",0);
        }
    }
}
