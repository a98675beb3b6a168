/*
 * Runs one periodic tick of the cloud client: while disconnected it logs in; otherwise it tests
 * the connection at most every ten seconds, checks the hub, and then pings and sends platform or
 * well info only when flagged as changed. It also loads chat messages with a given login.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MyAspNetCore.Common;

namespace Brideno.GeoCloudClient
{
    public partial class CloudClient
    {
        async Task TimerProc()
        {
            try
            {
                if (Connected)
                {
                    TimeSpan delta = DateTime.Now - lastTickTime;
                    // lastTickTime is reset only after a test, so a test runs on the first tick
                    // past ten seconds, for example at 10.5 s.
                    if (delta.TotalSeconds > 10)
                    {
                        await TestConnection();
                        lastTickTime = DateTime.Now;
                    }
                    await CheckHubConnected();
                    if (HubConnected)
                    {
                        await SendPing();
                        if (PltInfoChanged)
                            await SendPltInfo();
                        if (WellInfoChanged)
                        {
                            await SendWellInfo();
                        }
                    }
                }
                else
                {
                    await Login();
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation clears progress; any other exception is swallowed, so a tick never
                // throws.
                progress = null;
            }
            catch { }
        }

        public async Task<List<ChatMessage>> LoadChatMessagesWith(String receiverLogin)
        {
            // Starts as an empty list, so a failed post returns an empty list.
            List<ChatMessage> rV = new List<ChatMessage>();
            try
            {
                rV = await (HttpClient.ApiPost<List<ChatMessage>>("Chat/MessagesWith", receiverLogin));
            }
            catch { }
            return rV;
        }
    }
}
