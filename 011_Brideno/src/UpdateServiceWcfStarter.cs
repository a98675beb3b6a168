/*
 * Hosts one WCF service over plain HTTP. StartWcf creates a ServiceHost at an address built from
 * resource strings, attaches one endpoint for the contract type using the binding from
 * GetWcfBinding, and opens it. StopWcf closes the host that was started last.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

namespace Brideno;

public class UpdateServiceWcfStarter
{
    private static ServiceHost? _serviceHostInstance;


    public static void StartWcf<TService, TContract>()
    {
        // Each call replaces the stored host, so StopWcf can only reach the most recent one.
        _serviceHostInstance = new ServiceHost(typeof(TService), GetWcfUri(Resources.WebDataContractServices));
        _serviceHostInstance.AddServiceEndpoint(typeof(TContract), GetWcfBinding(), "");
        _serviceHostInstance.Open();
    }

    public static Uri GetWcfUri(string adr)
    {
        return new Uri(Resources.Server + adr + Resources.WebServices);
    }

    public static Binding GetWcfBinding()
        {
            // Allows messages up to 100 MiB (100 × 1024 × 1024) and arrays up to 1 MiB, with
            // transport security turned off.
            var securityParam = new BasicHttpBinding()
            {
                MaxReceivedMessageSize = 104_857_600,
                ReaderQuotas = new XmlDictionaryReaderQuotas { MaxArrayLength = 1_048_576 },
                UseDefaultWebProxy = true,
            };
            securityParam.Security.Mode = BasicHttpSecurityMode.None;
            return securityParam;
        }

    
    public static void StopWcf()
    {
        if (_serviceHostInstance != null)
        {
            _serviceHostInstance.Close();
        }
    }
}
