/*
 * A static front over the current IProxyPluginConnectionService that forwards each call to it.
 * When Service is null each call does nothing or returns false or an empty list, so callers never
 * need a null check.
 */
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brideno
{
    public static class ProxyPluginConnectionService
    {
        /// <summary>
        /// Defaults to the HTTP client implementation; replacing it redirects every call.
        /// </summary>
        public static IProxyPluginConnectionService Service { get; set; } = new ProxyPluginConnectionServiceWebApi();
        public static async Task ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (Service != null)
                await Service.ChannelsCalculated(data, raw);
        }

        public static async Task RegDataReceived(RegData rd)
        {
            if (Service != null)
            {
                await Service.RegDataReceived(rd);
            }
        }

        public static async Task<bool> CheckAlive()
        {
            if (Service != null)
                return await Service.CheckAlive();
            return false;
        }

        public static async Task CreatePlugins(Planshet plt, PriborConfig cfg, List<CreatePluginProxyInfo> plugins)
        {
            if (Service != null)
                 await Service.CreatePlugins(plt, cfg, plugins);
        }

        public static async Task SetKaskadMenm(int adr, string mnem)
        {
            if (Service != null)
                await Service.SetKaskadMenm(adr, mnem);
        }

        public static async Task<List<Brideno.Grpc.InfoMessage>> StartRegistring(Planshet plt, PriborConfig cfg)
        {
            if (Service != null)
                return await Service.StartRegistring(plt, cfg);
            return new List<Brideno.Grpc.InfoMessage>();
        }
    }
}
