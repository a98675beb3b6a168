/*
 * Implements IWcfDataProviderService by forwarding state properties to the static WcfDataProvider.
 * Each data update goes to WcfDataProvider and, for everything except channel values, to
 * RemotingRegData as well.
 */
using System.Collections.Generic;
using Brideno;
using Brideno.Registration;

namespace Brideno
{
    public class WcfDataProviderService : IWcfDataProviderService
    {
        public bool Recording { get => WcfDataProvider.Recording; set => WcfDataProvider.Recording = value; }
        public bool Registring { get => WcfDataProvider.Registring; set => WcfDataProvider.Registring = value; }
        public bool Connected { get => WcfDataProvider.Connected; set => WcfDataProvider.Connected = value; }
        public bool Startred => WcfDataProvider.Startred;

        public Planshet Plt { get => WcfDataProvider.Plt; set => WcfDataProvider.Plt = value; }

        public void SetRawData(RegData rd)
        {
            WcfDataProvider.SetRawData(rd);
            // Unprocessed data becomes RemotingRegData.CurrentSourceRegData, while SetProcRawData
            // stores processed data as CurrentRegData.
            RemotingRegData.CurrentSourceRegData = rd;
        }
        public void SetChannelsData(Dictionary<string, double> ch)
        {
            WcfDataProvider.SetChannelsData(ch);
        }

        public void SetCurvesData(Dictionary<string, double> curs)
        {
            // Curves reach the remoting side before the WCF side, the reverse of the order in the
            // raw data methods.
            RemotingRegData.SetCurvesData(curs);
            WcfDataProvider.SetCurvesData(curs);
        }

        public void SetProcRawData(RegData rd)
        {
            WcfDataProvider.SetProcRawData(rd);
            RemotingRegData.CurrentRegData = rd;
        }
    }
}
