/*
 * Talks over HTTP with XML bodies to a local plug-in proxy process. CreatePlugins must succeed
 * before StartRegistring, SetKaskadMenm and ChannelsCalculated do anything; until then they do
 * nothing or return empty results. Channel values travel out and back, and the proxy's answers
 * overwrite the host's channel values.
 */
using Brideno.Plugins;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Brideno
{
    public class ProxyPluginConnectionServiceWebApi : IProxyPluginConnectionService
    {
        HttpClient _HttpClient;

        public int Port { get; set; } = 5033;
        string BaseAdress => $"http://localhost:{Port}";
        /// <summary>
        /// Created on first use with the Port value current at that moment; changing Port
        /// afterwards does not affect the existing client.
        /// </summary>
        HttpClient HttpClient => _HttpClient ?? (_HttpClient = new HttpClient() { BaseAddress = new Uri(BaseAdress) });
        /// <summary>
        /// Reports only whether /api/create answered with a success status; any exception, such as
        /// no listener on the port, gives false.
        /// </summary>
        public async Task<bool> CheckAlive()
        {
            try
            {
                var resp = await HttpClient.GetAsync("/api/create");
                return resp.IsSuccessStatusCode;
            }
            catch 
            {
            }
            return false;
        }

        /// <summary>
        /// The flag is cleared first and set again only if the post completes without throwing; the
        /// response status is not examined.
        /// </summary>
        public async Task CreatePlugins(Planshet plt, PriborConfig cfg, List<CreatePluginProxyInfo> plugins)
        {
            PluginsCreated = false;
            var ctx = new CreatePluginProxyContext()
            {
                Planshet = plt,
                PriborConfig = cfg,
                Plugins = plugins
            };
            await HttpClient.PostAsXmlAsync("/api/create", ctx);
            PluginsCreated = true;
        }
        bool PluginsCreated { get; set; } = false;
        public async Task<List<Brideno.Grpc.InfoMessage>> StartRegistring(Planshet plt, PriborConfig cfg)
        {
            if (PluginsCreated)
            {
                var ctx = new CreatePluginProxyContext()
                {
                    Planshet = plt,
                    PriborConfig = cfg
                };
                return await HttpClient.PostAsXmlGetObjectAsync<CreatePluginProxyContext, List<Brideno.Grpc.InfoMessage>>("/api/action/start", ctx);
            }
            return new List<Brideno.Grpc.InfoMessage>();
        }

        public async Task SetKaskadMenm(int adr, string mnem)
        {
            if (PluginsCreated)
            {
                // The address and mnemonic become path segments of the URL; no body is sent.
                await HttpClient.PostAsync($"/api/action/set-kaskad-mnem/{adr}/{mnem}", null);
            }
        }

        public async Task ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (PluginsCreated)
            {
                Brideno.Logger.LogDebug("ProxyPluginConnectionService ChannelsCalculated");
                var stopwatch = Stopwatch.StartNew(); // создаем и запускаем новый экземпляр
                // Every channel is sent as a name/value pair together with the raw frame.
                var ctx = new PluginChannelsCalculatedRequestData()
                {
                    Values = data.Chanels.Keys.Select(k => new ChannelNameValue(k, data.Chanels[k])).ToList(),
                    RegData = raw,
                };
                var rec = await HttpClient.PostAsXmlGetObjectAsync<byte[], PluginChannelsCalculatedResultData>("/api/action/ChannelsCalculated", ctx.Serrialize());
                // Each returned value is stored under its name, overwriting existing channels and
                // adding any new name the proxy returns.
                foreach (var item in rec.Values)
                {
                    data.Chanels[item.Name] = item.Value;
                }
                stopwatch.Stop(); // останавливаем
                Logger.LogDebug($"ProxyPluginConnectionService ChannelsCalculated ElapsedMilliseconds: {stopwatch.ElapsedMilliseconds} ");
            }
        }

        public Brideno.Plugins.ISGK1024Processing CreateSGK1024Processing()
        {
            return null;
        }

        /// <summary>
        /// Nothing is sent to the proxy for raw frames.
        /// </summary>
        public async Task RegDataReceived(RegData raw)
        {
            await Task.FromResult(0);
        }


    }
}
