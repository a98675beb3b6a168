/*
 * Removes channels from the calculated channel set when their configured number is a bit that is
 * clear in the "georegim" value. This happens only when new raw data arrived and "georegim"
 * exists. Channel names are collected first and then removed.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using System.Text.Json;
/* 
 * В этом хранится "фильтр" каналов, которые вообще отображаются в интерфейсе дефектоскопа.
 * Мы убираем из списка отображаемых каналов все каналы, привязанные к недоступным ПАР.
  * */
namespace Brideno.Plugins
{
    public class SKL_76 : BasePlugin
    {
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            List<string> blacklist = new List<string>();
            if (raw.HasNewData && data.Chanels.ContainsKey("georegim"))
            {
                // The value is read as a bitmask: 5 (binary 101) keeps channels numbered 0 and 2
                // and drops channel 1.
                int par_list = (int)data.Chanels["georegim"];
                foreach (var channel in PriborConfig.Chanels)
                {
                    int par_num = 0;
                    // Channels whose ExtraParams is not an integer are never removed.
                    if (int.TryParse(channel.ExtraParams, out par_num) == false)
                        continue;
                    // C# masks an int shift count to five bits, so number 33 tests bit 1.
                    if (((par_list >> par_num) & 1) != 0)
                        continue;
                    blacklist.Add(channel.ChanelName);
                }
                foreach (string chan_name in blacklist)
                {
                    if (data.Chanels.ContainsKey(chan_name))
                        data.Chanels.Remove(chan_name);
                }
            }




            
        }

    }
}
