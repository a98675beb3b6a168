/*
 * Builds update-checker clients. The configured UpdateBindingType selects either a WCF channel
 * over plain HTTP or an UpdateCheckerWebAli instance, and CheckConnection is called on the result
 * before it is returned.
 */
using Brideno.Registration.Data;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;

namespace Brideno.UpdateService
{
    public class WCFClientCreator_FW : IWCFClientCreator
    {
        /// <summary>
        /// Создает подключение агента обновлений по протоколу, указанному в настройках Reg3Config
        /// </summary>
        public IUpdateChecker CreateUpdateChecker(string adr)
        {
            IUpdateChecker updater = null;
            switch (Brideno.Reg3Config.Instance.UpdateBindingType)
            {
                case UpdateBindingType.WcfOverHttp:
                    updater = CreateCheckerWcf(adr);
                    break;
                case UpdateBindingType.ALI:
                    updater = new UpdateCheckerWebAli(adr);
                    break;
                default:
                    // Any other binding type throws, naming the type in the message.
                    throw new Exception(Brideno.Reg3Config.Instance.UpdateBindingType.ToString() + " не реализован");
            }
            updater.CheckConnection();
            return updater;
        }

        public async Task<IUpdateChecker> CreateUpdateCheckerAsync(string adr)
        {
            // Runs the synchronous creation, including the connection check, on a thread-pool
            // thread.
            return await Task.Run(() => CreateUpdateChecker(adr));
        }

        public IUpdateChecker CreateCheckerWcf(string adress)
        {
            ChannelFactory<IUpdateChecker> pipeFactory;
            var binding = GetWcfBinding();
            var remoteAddress = new EndpointAddress(GetWcfUri(adress));

            // The factory is opened and used for one channel; it is not kept, so only the channel
            // is returned.
            pipeFactory = new ChannelFactory<IUpdateChecker>(binding, remoteAddress);
            pipeFactory.Open();
            return pipeFactory.CreateChannel();
        }

        /// <summary>
        /// Uri службы обновлений
        /// </summary>
        public Uri GetWcfUri(string adr)
        {
            return new Uri($"http://{adr}/IUpdateChecker");
        }

        /// <summary>
        /// Binding для службы обновлений
        /// </summary>
        public System.ServiceModel.BasicHttpBinding GetWcfBinding()
        {
            // Messages up to 100·1024·1024 = 104,857,600 bytes and arrays up to 1,048,576 elements
            // are accepted. Messages travel without transport or message security, through the
            // system default proxy.
            return new System.ServiceModel.BasicHttpBinding()
            {
                MaxReceivedMessageSize = 100 * 1024 * 1024,
                ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas()
                {
                    MaxArrayLength = 1 * 1024 * 1024
                },
                Security = new System.ServiceModel.BasicHttpSecurity()
                {
                    Mode = System.ServiceModel.BasicHttpSecurityMode.None
                },
                UseDefaultWebProxy = true
            };
        }
    }
}
