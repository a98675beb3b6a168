/*
 * Copies four computed event values into two event ranges when curves are calculated by time.
 * CurvesCalcByTime writes events 3000, 3023, 3030 and 3031, in that order, to 30171-30174 through
 * SetEventValue2 and to 30181-30184 through SetEventValueInHour2. The other overrides take no
 * action, and GetSidePanelControl returns null.
 */
using System;
using Brideno.Plugins;
using Brideno.Registration;
using Brideno.Devices;
using System.Windows.Forms;

namespace Brideno.Plugins
{
  public class K1Tok : BasePlugin
  {
    private K1TokControl _control;
    private string[] _fields;
    private int _tokValue;
    private int _tokCount;

    public override object GetSidePanelControl()
    {
      return null;
    }

    public override void Activate(String argument, Registration.Planshet plt, PriborConfig cfg)
    {
    }

    private void SaveCalcdData(OneStepRecord record)
    {
    }

    public override void ChannelsCalculated(RegistredData data, RegData raw)
    {

    }

    public override void CurvesCalculated(Registration.OneStepRecord data)
    {
    }

    public override void CurvesCalcByTime(Registration.OneStepRecord data)
    {
      data.SetEventValue2(30171, data.GetEventValue(3000));
      data.SetEventValue2(30172, data.GetEventValue(3023));
      data.SetEventValue2(30173, data.GetEventValue(3030));
      data.SetEventValue2(30174, data.GetEventValue(3031));
      data.SetEventValueInHour2(30181, data.GetEventValue(3000));
      data.SetEventValueInHour2(30182, data.GetEventValue(3023));
      data.SetEventValueInHour2(30183, data.GetEventValue(3030));
      data.SetEventValueInHour2(30184, data.GetEventValue(3031));
    }

  }
}
