using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Globalization;
using GarteDex;

namespace Brideno.Plugins
{
#if ORIGINAL_API // IEC 60870-5-104 telemetry (Iec60870.T104), a SQL database API (ExecSQL, Database) and an older KrotForm: no file or served package holds them
    /// <summary>
    /// Stores open/close times from telemetry in the Krot table, shows a panel while registering,
    /// and around the stored open/close event rewrites channel values for the curves.
    /// </summary>
    public class Krot : BasePlugin
    {
        KrotForm krotForm;

        bool OpenFlag = false;
        public override void StartRecord()
        {
            // The form exists only between StartRegistring and StopRegistring, so outside
            // registration neither the rows nor the labels are touched.
            if (this.krotForm != null)
            {
                this.ExecSQL("UPDATE Krot SET NUD=COY WHERE OpenTime IS NULL AND CloseTime IS NULL");
                this.krotForm.UpdateLabels();
            }
        }

        public override void StopRecord()
        {
            if (this.krotForm != null)
            {
                this.ExecSQL("UPDATE Krot SET NUD=COY WHERE OpenTime IS NULL AND CloseTime IS NULL");
                this.krotForm.UpdateLabels();
            }
        }

        public override void RegDataReceived(RegData raw)
        {

            // Both times come from the first value of the first two ASDU messages; fewer than two
            // messages throws here. Colons become dashes so the text matches the "yyyy-MM-dd
            // HH-mm-ss" format parsed in CurvesCalcByTime.
            string sql = "UPDATE Const SET" +
                " OpenTime='" + ((Iec60870.T104.APDUData)raw.AsduMessages[0]).CP56Time2aData[0].ToString().Replace(":", "-") + "'" +
                ", CloseTime='" + ((Iec60870.T104.APDUData)raw.AsduMessages[1]).CP56Time2aData[0].ToString().Replace(":", "-") + "'" +
                " WHERE NUD='" + this.NUD + "'";
            ExecSQL(sql);
            // A new row is added per received packet, after Const is updated with the same two
            // times.
            sql = "INSERT INTO Krot (OpenTime,CloseTime,NUD) VALUES('" + ((Iec60870.T104.APDUData)raw.AsduMessages[0]).CP56Time2aData[0].ToString().Replace(":", "-") + "','" +
                ((Iec60870.T104.APDUData)raw.AsduMessages[1]).CP56Time2aData[0].ToString().Replace(":", "-") + "','" + this.NUD + "')";
            ExecSQL(sql);

            
            if (krotForm != null)
                krotForm.UpdateLabels(); 
            // With SPRT at zero, rows with no times are reassigned right away rather than waiting
            // for a record start or stop.
            if (this.SPRT == 0)
            {
                this.ExecSQL("UPDATE Krot SET NUD=COY WHERE OpenTime IS NULL AND CloseTime IS NULL");
                if (krotForm != null)
                    krotForm.UpdateLabels(); 
            }
            // Only the INSERT statement is reported; the UPDATE text has already been overwritten.
            AddMessage(sql);
        }

        public override void StartRegistring()
        {
            this.krotForm = new KrotForm();
            
            this.krotForm.Fixed3D = true;
            // TopLevel must be false for the form to be hosted inside a tab page as a child
            // control.
            this.krotForm.TopLevel = false;
            this.krotForm.Controls.Add(this.krotForm.panel);
            
            this.krotForm.ShowIcon = false;
            this.krotForm.TopMost = false;
            GC.Collect();
            this.krotForm.TopLevel=false;
            this.krotForm.Show();
        }

        public override void StopRegistring()
        {
            if (this.krotForm != null)
            {
                this.krotForm.Controls.Remove(krotForm.panel);
                // Controls are removed from last to first so that removing by index does not shift
                // the ones still to be visited.
                for (int i = this.krotForm.Controls.Count - 1; i >= 0; i--)
                {
                    this.krotForm.Controls.RemoveAt(i);
                }
                this.tabPage.Controls.Remove(this.krotForm);
                krotForm.Dispose();
                // Cleared so that every other handler sees registration as stopped by the null
                // check.
                krotForm=null;
            }
        }

        /// <summary>
        /// Uses the first Krot row: within 3 s after the open time it marks the event, then, in
        /// windows relative to the open/close moment, replaces the record's channels with
        /// Open/Close/HZ values taken from the panel.
        /// </summary>
        public override void CurvesCalcByTime(OneStepRecord data)
        {
            RegistredData output = new RegistredData();
            {
                DataRow dt = this.Database.NewReadOnlyDataRow("SELECT * FROM Krot", "NUDKrot");
                if (dt == null)
                {
                    // An empty table gets a seed row so the read below returns a row; its OpenTime
                    // is then empty, and a row with no times holds no event to mark.
                    ExecSQL("INSERT INTO Krot (NUD) VALUES(0)");
                    dt = this.Database.NewReadOnlyDataRow("SELECT * FROM Krot", "NUDKrot");
                }
                
                this.NUD = Convert.ToDouble(dt["NUD"]);
                if (dt["OpenTime"].ToString() == "")
                    return;
                DateTime grt = DateTime.ParseExact(dt["OpenTime"].ToString(), "yyyy-MM-dd HH-mm-ss", CultureInfo.InvariantCulture);
                // This also holds for any record before the open time, since the difference is
                // negative.
                if ((data.DT - grt).TotalSeconds<3)
                {
                    if (!this.IsActive)
                        Brideno.MessageControl.MessageSystem.AddMessage("Удар по КРОТу(путем альтернации) произошел до начала регистрации. Установка УСО произведена неверно. Результаты рассматриваемого этапа мониторинга некорректны.",
                            "Крот", KBCData.Narushenie, data.DT, data.SensenRecordID);
                    this.IsActive = true;
                    DateTime release = DateTime.ParseExact(dt["CloseTime"].ToString(), "yyyy-MM-dd HH-mm-ss", CultureInfo.InvariantCulture);
                    // A long event (over 4 s) is anchored 0.5 s before close, otherwise 0.5 s
                    // after open. Example: open 10:00:00, close 10:00:06 gives an anchor of
                    // 10:00:05.5.
                    if ((release - grt).TotalSeconds > 4)
                        grt = DateTime.ParseExact(dt["CloseTime"].ToString(), "yyyy-MM-dd HH-mm-ss", CultureInfo.InvariantCulture).AddSeconds(-0.5);
                    else
                        grt = DateTime.ParseExact(dt["OpenTime"].ToString(), "yyyy-MM-dd HH-mm-ss", CultureInfo.InvariantCulture).AddSeconds(0.5);
                    
                    // Runs only once per event, in the 1 to 2.5 s window after the anchor; Vago
                    // becomes 1 only if some VAGO channel has TimeConst 0.
                    if ((data.DT - grt).TotalSeconds>1 && (data.DT - grt).TotalSeconds < 2.5)
                    {
                        this.Vago = 0;
                        ExecSQL("UPDATE Krot SET NUD=Co"+ this.NUD+"Y");
                        foreach (DataRow ds in this.Database.GetChannelList())
                        {
                            if (Convert.ToString(ds["TypeDB"]).ToUpper() == "VAGO" && Convert.ToDouble(ds["TimeConst"]) == 0)
                            {
                                Vago = 1;
                            }
                        }
                    }
                }
                // In the 1.5 s before the anchor, the record is cut down to the matching VAGO
                // channel plus HZ, and its time is moved back by 1 s for each such channel.
                if ((data.DT - grt).TotalSeconds > -1.5 && (data.DT - grt).TotalSeconds < 0)
                {
                    foreach (DataRow ds in this.Database.GetChannelList())
                    {
                        if (Convert.ToString(ds["TypeDB"]).ToUpper() == "VAGO" && Convert.ToDouble(ds["TimeConst"]) == 0)
                        {
                            Dictionary<string,double> chan = new Dictionary<string,double>();
                            chan.Add(Convert.ToString(ds["Name"]), data.Data[Convert.ToString(ds["Name"])]);
                            data.DT=data.DT.AddSeconds(-1);
                            chan.Add("HZ", 1);
                            data.Data = chan;
                        }
                    }
                    this.Vago = 1;
                }
                // The window (Vago - 1, 0.5] is measured 1 s before the record time: with Vago 1
                // this is (0, 0.5], with Vago 0 it is (-1, 0.5].
                TimeSpan time = data.DT.AddSeconds(-1) - grt;
                if ((time.TotalSeconds >(this.Vago-1) && time.TotalSeconds <= 0.5))
                {
                    double CloseData;
                    double OpenData;
                    // Assumes the panel grid exists and has at least one bound row; otherwise this
                    // throws.
                    DataGridViewButtonColumn c = (DataGridViewButtonColumn)this.krotForm.dataGridView.Columns[1];
                    // In debug, the button caption picks which value is zeroed, which simulates a
                    // one-sided event.
                    if (!this.Debug || c.HeaderText != "Открыть")
                        CloseData = Convert.ToDouble(((KrotForm.DataRow)this.krotForm.dataGridView.Rows[0].DataBoundItem).CloseData.ToString());
                    else
                        CloseData = 0;
                    if (!this.Debug || c.HeaderText != "Закрыть")
                        OpenData = Convert.ToDouble(((KrotForm.DataRow)this.krotForm.dataGridView.Rows[0].DataBoundItem).OpenData.ToString());
                    else
                        OpenData = 0;
                    // The same exact form as above: a time that parsed there holds no dot.
                    DateTime opentime = DateTime.ParseExact(dt["OpenTime"].ToString(), "yyyy-MM-dd HH-mm-ss", CultureInfo.InvariantCulture);
                    DateTime closetime = DateTime.ParseExact(dt["CloseTime"].ToString(), "yyyy-MM-dd HH-mm-ss", CultureInfo.InvariantCulture);
                    if (opentime <= closetime)
                    {
                        output.AddData("Open",  0);
                        // Exact floating-point match: true only when time is exactly (Vago - 1) /
                        // 2, for example -0.5 s with Vago 0.
                        if ((time.TotalSeconds)*2 == (this.Vago - 1))
                        {
                            output.AddData("Close", OpenData);
                        }
                        else
                            output.AddData("Close", CloseData);
                        output.AddData("HZ", 1);
                    }
                    else
                    {
                        
                        if ((time.TotalSeconds) * 2 == (this.Vago - 1))
                        {
                            output.AddData("Open", CloseData);
                        }
                        else
                            output.AddData("Open", OpenData);
                        if ((time.TotalSeconds) * 2 >= (this.Vago - 1))
                        {

                            output.AddData("Close", 0);
                        }
                        else
                            output.AddData("Close", CloseData);
                        output.AddData("HZ", 1);
                    }
                    // Outside debug, or in debug when not at that exact moment, the whole record
                    // is replaced; otherwise only VAGO channels get the panel test value.
                    if (!this.Debug 
                        || c.HeaderText == "Открыть"
                         && (time.TotalSeconds) * 2 != (this.Vago -1)
                         || c.HeaderText == "Закрыть"
                         && (time.TotalSeconds) * 2!=(this.Vago-1)
                        )
                    {
                        data.Data = output.Data;
                    }
                    else 
                    {
                        foreach (DataRow ds in this.Database.GetChannelList())
                        {
                            if (Convert.ToString(ds["TypeDB"]).ToUpper() == "VAGO" && Convert.ToDouble(ds["TimeConst"]) == 0)
                            {
                                data.Data[Convert.ToString(ds["Name"])] = Convert.ToDouble(
                                    ((KrotForm.DataRow)this.krotForm.dataGridView.Rows[0].DataBoundItem).VagoTest);
                                data.Data["HZ"] = 1;
                            }
                        }
                    }
                }
            }
        }

        public override void CurvesCalculated(OneStepRecord data)
        {
            DateTime da;
            // The panel label is either "-" or a time in "HH-mm-ss" form, which DateTime.TryParse
            // does not accept; such records go through the first branch.
            if (data != null && (this.krotForm == null || !DateTime.TryParse(this.krotForm.labelCurrentTime.Text.ToString(), out da)
                && (this.krotForm.labelCurrentTime.Text.ToString() == "-" || data.DT > DateTime.ParseExact(this.krotForm.labelCurrentTime.Text.ToString(), "HH-mm-ss", null))))
            {
                if (data != null)
                {
                    DataRow[] dr = this.Database.NewReadOnlyDataTable("SELECT Rel.*,Chan.Name FROM Rel INNER JOIN Chan ON (Chan.NUD=Rel.NUD AND Chan.CHGN=Rel.CHGN) WHERE TypeDB IN ('RNKTP-1','RNKSP')").Select();
                    foreach (DataRow ds in dr)
                    {
                        switch (Convert.ToString(ds["TypeDB"]))
                        {
                            case "RNKTP-1":
                                // Rows with any other TypeDB are left unchanged, because the
                                // switch has no default.
                                data.Data[ds["Name"].ToString()] = Math.Sqrt(1.73205080756888 * Convert.ToDouble(ds["urel"])) - 1000 * Convert.ToDouble(ds["krel"]);
                                break;
                            case "RNKSP":
                                data.Data[ds["Name"].ToString()] = Convert.ToDouble(ds["urel"]) / Convert.ToDouble(ds["krel"]);
                                break;
                        }
                    }
                }
                if (this.krotForm != null)
                {
                    // The flag is set only for the duration of UpdateData and is always reset
                    // after it, unless UpdateData throws.
                    this.krotForm.TheEpicTest = true;
                    this.krotForm.UpdateData(data);
                    this.krotForm.TheEpicTest = false;
                }
            }
            else
                if (this.krotForm != null && (DateTime.TryParse(this.krotForm.labelCurrentTime.Text.ToString(), out da)
                && (this.krotForm.labelCurrentTime.Text.ToString() != "-" && data.DT >= Convert.ToDateTime(this.krotForm.labelCurrentTime.Text.ToString()))))
                {
                    if (data != null)
                    {
                        DataRow[] dr = this.Database.NewReadOnlyDataTable("SELECT Rel.*,Chan.Name FROM Rel INNER JOIN Chan ON (Chan.NUD=Rel.NUD AND Chan.CHGN=Rel.CHGN) WHERE TypeDB IN ('RNKTP-1','RNKSP')").Select();
                        foreach (DataRow ds in dr)
                        {
                            switch (Convert.ToString(ds["TypeDB"]))
                            {
                                case "RNKTP-1":
                                    data.Data[ds["Name"].ToString()] = Math.Sqrt(1.73205080756888 * Convert.ToDouble(ds["urel"])) - 1000 * Convert.ToDouble(ds["krel"]);
                                    break;
                                case "RNKSP":
                                    data.Data[ds["Name"].ToString()] = Convert.ToDouble(ds["urel"]) / Convert.ToDouble(ds["krel"]);
                                    break;
                            }
                        }
                    }
                    this.krotForm.TheEpicTest = true;
                    this.krotForm.UpdateData(data);
                    this.krotForm.TheEpicTest = false;
                }
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
        }
    }
#else
    /// <summary>
    /// Shows KrotForm while registering and hands it every frame, the calculated channels and
    /// curves; while recording the form adds report frames.
    /// </summary>
    public class Krot : BasePlugin
    {
        KrotForm krotForm;

        bool recording;

        public override void StartRecord()
        {
            recording = true;
        }

        public override void StopRecord()
        {
            recording = false;
        }

        public override void RegDataReceived(RegData raw)
        {
            if (krotForm != null)
                krotForm.SetData(raw, recording);
        }

        public override void StartRegistring()
        {
            if (krotForm != null)
                krotForm.RealClose();
            krotForm = new KrotForm(Planshet, PriborConfig);
            krotForm.KrotPlugin = this;
            krotForm.Show();
        }

        public override void StopRegistring()
        {
            if (krotForm != null)
                krotForm.RealClose();
            krotForm = null;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
            if (krotForm != null)
                krotForm.SetChannels(data);
        }

        public override void CurvesCalculated(OneStepRecord data)
        {
            if (krotForm != null)
                krotForm.SetData(data);
        }
    }
#endif
}
