/*
 * Hosts one WCF service over net.tcp on a fixed port. StartHost builds the address from the Server
 * resource, the given path and PortNumber. It then attaches one endpoint with the NetTcpBinding
 * from GetBinding and opens the host, and Startred reports whether that host is open.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;
using Brideno.Properties;

namespace Brideno
{
    public class WcfDataProviderStarter
    {
        public const int PortNumber = 15186;
        private static ServiceHost? _serviceHostInstance;

        /// <summary>
        /// False before any start and after a start that failed, since StartHost swallows its
        /// exceptions.
        /// </summary>
        public static bool Startred => _serviceHostInstance is { State: CommunicationState.Opened };

        /// <summary>
        /// Resources.Server serves as a format string, with adr as argument 0 and PortNumber as
        /// argument 1.
        /// </summary>
        public static Uri GetUri(string adr) =>
            new(string.Format(Resources.Server, adr, PortNumber));


        public static System.ServiceModel.Channels.Binding GetBinding()
        {
           
            var binding = new NetTcpBinding
            {
                MaxReceivedMessageSize = 104_857_600
            };

            binding.ReaderQuotas = new XmlDictionaryReaderQuotas
            {
                MaxArrayLength = 1_048_576
            };

            binding.Security.Mode = SecurityMode.None;
            return binding;
        }

        public static void StartHost<TService, TContract>()
        {
            try
            {
                _serviceHostInstance = new ServiceHost(typeof(TService), GetUri(Resources.WebDataContractServices));
                _serviceHostInstance.AddServiceEndpoint(typeof(TContract), GetBinding(), "");
                _serviceHostInstance.Open();
                
            }
            catch
            {
                // ignored
            }
        }

        public static void StopHost()
        {
            // The field is not cleared, so after Close, Startred turns false only through the
            // host's state.
            if (_serviceHostInstance != null)
            {
                _serviceHostInstance.Close();
            }
        }
    }
}
