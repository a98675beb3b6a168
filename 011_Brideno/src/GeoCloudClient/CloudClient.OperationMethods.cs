/*
 * Checks whether the cloud station is reachable and pushes the current well and operator to it.
 * The HTTP result updates the shared Connected flag. Well info is posted over HTTP first and is
 * repeated on the SignalR hub only when the hub is connected.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace Brideno.GeoCloudClient;

public partial class CloudClient
{
    #region Operation methods

    #region Check cloud station connection

    /// <summary>
    /// Checks connection to cloud station
    /// </summary>
    /// <returns>True if connection is OK, false otherwise</returns>
    public async Task<bool> CheckConnection()
    {
        // Exceptions from the request, such as network failures, are logged and reported as false
        // instead of propagating.
        try
        {
            HttpResponseMessage response = await HttpClient.GetAsync(ConstStrings.CheckConnectionApiMethod);
            AddGeoClientLogInfo(string.Format(ConstStrings.CheckConnectionResultString, response.IsSuccessStatusCode));
            // Connected is only cleared here and never set to true, so a success leaves it
            // unchanged.
            if (!response.IsSuccessStatusCode)
                Connected = false;
            return response.IsSuccessStatusCode;
        }
        catch (Exception ex)
        {
            Connected = false;
            AddGeoClientLogInfo(ConstStrings.ErrorCheckingConnectionString + ex.Message);
        }
        return false;
    }

    #endregion

    #region Send well info

    public async Task SendWellInfo()
    {
        CloudStationWellInfo wInfo = new CloudStationWellInfo();
        wInfo.Well = ((WellInfo)WellInfo.CurrentWellInfo).Well;
        wInfo.Operator = ((WellInfo)WellInfo.CurrentWellInfo).Operator;
        HttpResponseMessage response = await HttpClient.PostAsJsonAsync(ConstStrings.PostWellInfoApiMethod, wInfo);
        // A failed POST skips the hub push and leaves WellInfoChanged as it was.
        if (response.IsSuccessStatusCode)
        {
            if (hub.State == HubConnectionState.Connected)
            {
                AddGeoClientLogInfo(ConstStrings.SendingWellInfoString);
                await hub.SendAsync(StationDataHubMethodNames.NewWellInfo, GetWellInfoPayload(), GetCancellationToken());
                // The flag is cleared only after SendAsync completes, so it stays set if the hub
                // is disconnected or the send throws.
                WellInfoChanged = false;
            }
        }
    }
    #endregion
    #endregion
}
