/*
 * Feeds the status panel and copies depth, range and speed from each raw packet into the
 * registered data, adding range and depth to histogram arrays. A record starts only when
 * CheckStartParameters allows it. While Start is set, ChannelsCalculated counts samples and drives
 * the Mrk9Event: it is active while depth exceeds JetDepth and closes when depth falls back.
 * Before a record starts, packets are counted in configCountRecord for the delayed-start check.
 * StopRecord clears Start and builds the report.
 */
using System;

using Brideno.Registration;
using System.Windows.Forms;
using Brideno.MemberWise;
using Brideno.DeviceWorkflow;
using Brideno.Configuration;
using ICSharpCode.SharpZipLib.Zip;

#pragma warning disable 109


namespace Brideno.Plugins
{
    public class Mrk_9t : BasePlugin
    {
        private Mrk9T_Control MrkPanel;

        private string StartName;
        private bool Start;
        private ushort[] TempMrkRange = new ushort[256];
        private double[] TempMrkDepth = new double[3000];
        private int MrkCountRecord;
        private double MrkMin;
        private int configCountRecord;
        private int StartCountRecord;
        private DateTime StartTime;
        private int GpsWorkMode;
        private ToolUniversalFormat ToolFormat;
        private bool TimeLaterStart;

      public override object GetSidePanelControl()
        {
            return null;
        }

      /// <summary>
      /// Sets the tool config to PC firmware with back overlooking. UpdateConfig is called only
      /// when either value differs, so an unchanged config is not pushed again.
      /// </summary>
      private void TuneToolConfig()
      {
         if (m_config.Firmware != Source.Tools.Firmware.PC
            || m_config.Overlooking != Source.Tools.Overlooking.Back)
         {
            m_config.Firmware = Source.Tools.Firmware.PC;
            m_config.Overlooking = Source.Tools.Overlooking.Back;
            UpdateConfig(m_config);
         }
      }
      #region Запись

      public override void StartRegistring()
      {
         TuneToolConfig();
         SendMainMode(false);
      }

      public override void StopRegistring()
      {
         // Closes any open record, so stopping registration also produces its report.
         if (Start) StopRecord();
      }



      public override void RegDataReceived(RegData raw)
      {
         MrkPanel.SetStatus(raw.Mrk9Status);
      }

      public override void ChannelsCalculated(RegistredData data, RegData raw)
      {
         data.MainDevice.Depth = raw.Depth;
         data.NavigationDevices.Mrk9ChannelData.Depth = raw.Depth;
         data.NavigationDevices.Mrk9ChannelData.Range = raw.Range;
         data.MainDevice.Speed = raw.Speed;
         // Quality is 100 only for status 0, 1 or 4; for example, status 2 gives 0.
         data.Monitoring.PanelQuality.Mrk = raw.Mrk9Status == 0 || raw.Mrk9Status == 1 || raw.Mrk9Status == 4 ? 100 : 0;
         data.Monitoring.PanelQuality.GPSSatellitesUsed = GpsWorkMode;

         data.PanelMasterState.MRK_Range = raw.Range;
         // Range indexes a 256-entry array and depth is truncated to an index below 3000; both
         // arrays are replaced by StartRecord for each run.
         TempMrkRange[raw.Range]++;
         TempMrkDepth[(int)raw.Depth]++;
         if (Start)
         {
            MrkCountRecord++;
            // While depth exceeds JetDepth, MrkMin keeps the smallest such depth, with 0 meaning
            // none yet, and MaxMag is MrkMin − JetDepth. For example, with JetDepth 10, depths 14
            // then 12 give MaxMag 4 then 2.
            if (raw.Depth > JetDepth)
            {
               if (MrkMin == 0 || MrkMin > raw.Depth) MrkMin = raw.Depth;
               data.Record.Mrk9Event.IsActiv = true;
               data.Record.Mrk9Event.Header.IReg = JetDepth;
               data.Record.Mrk9Event.Header.MaxMag = MrkMin - JetDepth;
            }
            else
            {
               // The first sample at or below JetDepth after an active stretch closes the event
               // with the last margin and resets MrkMin. Later shallow samples then change
               // nothing.
               if (raw.Depth <= JetDepth && MrkMin != 0)
               {
                  data.Record.Mrk9Event.IsActiv = false;
                  data.Record.Mrk9Event.Header.IReg = JetDepth;
                  data.Record.Mrk9Event.Header.MaxMag = MrkMin - JetDepth;
                  MrkMin = 0;
               }
            }

         }
         else
         {
            // Packets that arrive before a record starts are counted for the delayed-start check.
            configCountRecord++;
         }
      }
      /// <summary>
      /// Returns true at once when delayed start is off. Otherwise it needs at least
      /// CountRecordForStart packets, a nonzero range no greater than StartMinRange, and a depth no
      /// greater than MinDepth. A bad range also resets the packet count, so the wait starts over.
      /// </summary>
      private bool CheckStartParameters(Brideno.Registration.Acoustic dat)
      {
          TimeLaterStart = false;
          if (m_config.TimeLaterStart)
          {
              if (configCountRecord < m_config.CountRecordForStart)
              {
                  return false;
              }
              if (dat.Range > m_config.StartMinRange || dat.Range == 0)
              {
                  configCountRecord = 0;
                  return false;
              }
              if (dat.Depth > m_config.MinDepth) { return false; }

              TimeLaterStart = true;
              return true;
          }
          return true;
      }
      public override void StartRecord()
      {
          // Nothing starts until the start conditions hold; CurrentDevicesState supplies the
          // latest range and depth.
          if (!CheckStartParameters(CurrentDevicesState)) return;
         StartTime = DateTime.UtcNow;
         // The run's first record is the one after the shared core's current record count.
         StartCountRecord = Brideno.RawBaseData.Core.Instance.CurrentCountRecord + 1;

         MrkCountRecord = 0;
         TempMrkRange = new ushort[256];
         TempMrkDepth = new double[3000];
         Start = true;
      }

      public override void StopRecord()
      {
         // A second call returns at once, so the report is made only once per run.
         if (!Start) return;
         Start = false;
         CreateDevReport();  
         Start = false;
      }
      #endregion
      public Mrk_9t()
      {

         MrkPanel = new Mrk9T_Control();
      }
   }
}
