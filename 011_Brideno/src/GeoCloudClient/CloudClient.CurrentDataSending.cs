/*
 * Sends the latest measurement record to the cloud either through a SignalR hub call to a given
 * connection ID or as a JSON POST over HTTP. Both methods read CurrentRecord and CurrentPlanshet
 * and send nothing when the values they need are null. Depth is derived by dividing DestIndex by
 * 100.
 */
using Brideno.Registration;
using Microsoft.AspNetCore.SignalR.Client;
using MongoDB.Driver;
using System;
using System.Linq;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.ServiceModel;
using System.IO.Compression;
using Brideno.OneStep.Logic;
using ICSharpCode.SharpZipLib.Zip;
using System.IO.Ports;
using System.Linq.Expressions;
using System.Security.Policy;
using Brideno.Standard;
using System.Management;
using Brideno.Standard.Cloud;
using System.Net.Http.Headers;
using Microsoft.AspNetCore.SignalR;
using Brideno.Standard.OneStepData;

namespace Brideno.GeoCloudClient
{
    public partial class CloudClient
    {
        public async Task SendToSignaRHub(string connectionID)
        {
            if (CurrentRecord != null)
            {
                // Copies both properties into locals, so the rest of the method works on one
                // record and one planshet even if the properties are reassigned while it runs.
                var record = CurrentRecord;
                var planshet = CurrentPlanshet;
                CloudStationCurrentData data = new CloudStationCurrentData();
                // Decimal division keeps the fraction, e.g. a DestIndex of 12345 gives 123.45.
                data.Depth = (decimal)record.DestIndex / 100;
                if (record.Chanels.ContainsKey(TProp.PARAM_TEN))
                    data.Tense = (decimal)record.Chanels[TProp.PARAM_TEN];
                // Speed is always sent unsigned, e.g. -3.2 becomes 3.2.
                data.Speed = (decimal)Math.Abs(record.Speed);

                if (planshet != null)
                {
                    // Only curves flagged Use2GmSender are sent, and a curve that is missing from
                    // the record or is NaN is skipped.
                    var curves = planshet.LineCurves.Where(r => r.Use2GmSender);
                    foreach (var curve in curves)
                    {
                        if (record.CurvesData.ContainsKey(curve.Name) && !double.IsNaN(record.CurvesData[curve.Name]))
                            data.Data[curve.Name] = record.CurvesData[curve.Name];
                    }

                    AddGeoClientLogInfo("Отправили данные в облако");
                    // Nothing is sent without a planshet, even when the record exists.
                    await HubConnection.SendAsync(StationDataHubMethodNames.NewCurrentData, connectionID, data, GetFactoryNumber());
                }
            }
        }

        async public Task SendToHttp()
        {
            if (CurrentPlanshet != null && CurrentRecord != null)
            {
                var dataModel = new GtiDataModel
                {
                    ToolName = CurrentPlanshet.Name
                };
                // The double literal keeps the fractional part, e.g. 12345 gives 123.45.
                dataModel.Depth = CurrentRecord.DestIndex / 100d;
                dataModel.Time = CurrentRecord.Time;

                if (CurrentRecord.Chanels.ContainsKey(TProp.PARAM_TEN))
                {
                    dataModel.Tense = (double)CurrentRecord.Chanels[TProp.PARAM_TEN];
                }

                await HttpClient.PostAsJsonAsync($"{ConstVals.cloudServerUrl}/GetGtiDataModel", dataModel);
                // The log line is written only after the POST completes, so an exception from the
                // POST skips it.
                AddGeoClientLogInfo("Отправили данные в облако");
            }
        }
    }
}
