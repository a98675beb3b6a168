/*
 * Flattens a device's registration constants into nested request models, one entry per curve
 * holding its named values, then posts them as JSON to the sendmetrologynumber endpoint and turns
 * any non-success reply into an exception.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;


namespace Brideno.GeoCloudClient
{
    public partial class CloudClient
    {
        public async Task SendMetrologyNumberAsync(Brideno.Registration.DeviceConstants dc, string moduleName)
        {
            var request = new MetrologyNumModel()
            {
                Number = dc.Number,
                Date = dc.Date,
                ToolLenghtM = dc.DeviceLength,
                ModuleName = moduleName,
            };
            // Each curve in dc.Collection becomes one curve entry with its name and record point,
            // and that curve's own items become its name/value pairs.
            foreach (var c in dc.Collection)
            {
                var constants = new MetrologyCurveConstantsModel()
                {
                    CurveName = c.Name,
                    RecordPoint = c.AdditCurveInfo.RecordPoint
                };
                foreach (var item in c.Collection)
                {
                    constants.Constants.Add(new MetrologyConstantModel()
                    {
                        Name = item.Name,
                        Value = item.Value
                    });
                }
                request.Constants.Add(constants);
            }

            var response = await HttpClient.PostAsJsonAsync($"{Base_URL}/sendmetrologynumber", request);
            if (!response.IsSuccessStatusCode)
            {
                // The response body becomes the exception message, so callers see the server's
                // error text rather than only a status code.
                var content = await response.Content.ReadAsStringAsync();
                throw new Exception(content);
            }
        }
    }
}
