/*
 * Gathers the avg of each Stat in stats into a new list every time channels are calculated, so
 * list holds only the values present at that call; the other overrides take no action.
 */
using Brideno.Plugins;
using Brideno.Registration;
using System.Collections.Generic;

namespace Brideno.Plugins
{
  public class KrasnodarE : BasePlugin
  {
    public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
    {
    }

    List<Stat> stats = new List<Stat>();
    List<double> list;
    bool activated;

    public override void RegDataReceived(Brideno.Registration.RegData raw)
    {
    }

    public override void ChannelsCalculated(Brideno.Registration.RegistredData data, Brideno.Registration.RegData raw)
    {
      list = new List<double>();

      foreach (Stat stat in stats)
      {
        list.Add(stat.avg);
      }
    }
  }
}
