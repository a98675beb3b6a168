/*
 * Shows the plugin's spectra on a ZedGraph chart, converting each from channel index to energy
 * with plugin.dE, and lets the user recalibrate dE by placing a cursor on a peak and matching it
 * to a configured finder's PeakE. SetData is the entry point for new data and caches the last
 * frame, so the calibration, reset and cursor handlers can redraw with the new dE. In auto mode
 * the cursor follows plugin.FindedMax and manual calibration is disabled. Closing the window only
 * hides it unless RealClose was called.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;
using ZedGraph;

namespace Brideno.Plugins {
    public partial class GKS_NPF_Form : Form {
        /// <summary>
        /// Shared plugin state: the handlers below read and write its dE, Auto and Config.
        /// </summary>
        GKS_NPF plugin;

        public GKS_NPF_Form(GKS_NPF plugin) {
            InitializeComponent();
            this.plugin = plugin;

            zedGraphControl.PanModifierKeys = System.Windows.Forms.Keys.None;
            zedGraphControl.ZoomModifierKeys = Keys.Control;
            zedGraphControl.IsEnableHWhellZoom = false;
            zedGraphControl.CursorEnabled = true;

            var graphPane = zedGraphControl.GraphPane;
            graphPane.Title.IsVisible = false;
            graphPane.XAxis.Title.IsVisible = false;
            graphPane.YAxis.Title.Text = "";
            graphPane.IsFontsScaled = false;

            // One 4000-point curve is created per spectrum name, matching the length that
            // ToEnergyScale produces; SetData later draws into curves by these same names.
            foreach (var item in GetSpectrs()) {
                zedGraphControl.AddCurve(item.Name, 4000, item.LineColor);
            }
            Gain_numericUpDown.Value = plugin.Config.CurrentGain;
        }

        /// <summary>
        /// In MT mode only spectra whose names start with "MT" are returned, so the curve set here
        /// and in SetData stays the same. The cast throws if plugin.Planshet is not a Planshet.
        /// </summary>
        Registration.Spectr[] GetSpectrs() {
            if (plugin.IsMT) {
                return ((Planshet)plugin.Planshet).Spectrs.Where(s => s.Name.StartsWith("MT")).ToArray();
            }            
            return ((Planshet)plugin.Planshet).Spectrs.ToArray();
        }

        /// <summary>
        /// Each output index e is an energy point, and its value comes from channel round(e / dE).
        /// For example, with dE = 2.5, e = 10 and e = 11 both read channel 4. Channels outside the
        /// source array leave the point at zero.
        /// </summary>
        float[] ToEnergyScale(float[] spectr) {
            var result = new float[4000];
            for (int e = 0; e < result.Length; e++) {
                var channel = (int)Math.Round(e / plugin.dE);
                if (channel >= 0 && channel < spectr.Length) result[e] = spectr[channel];
            }
            return result;
        }

        private void button2_Click(object sender, EventArgs e) {
            zedGraphControl.RestoreScale(zedGraphControl.GraphPane);
        }

        private void button3_Click(object sender, EventArgs e) {
            ScaleCurrentYAxis(1.2);
        }

        private void button4_Click(object sender, EventArgs e) {
            ScaleCurrentYAxis(0.8);
        }


        /// <summary>
        /// Only the upper limit changes, so the lower limit stays fixed: button3 widens the range
        /// by 1.2 and button4 narrows it by 0.8.
        /// </summary>
        private void ScaleCurrentYAxis(double scale) {
            var axis = zedGraphControl.GraphPane.YAxis.Scale;
            axis.Max *= scale;
        }

        public void SetData(RegistredData data) {
            if (IsDisposed) return;
            if (plugin == null) return;

            if (data.Chanels.ContainsKey("Dose")) {
                lbl_Dose.Text = "Мощность дозы накоп.[мкЗв/час]: " + data.Chanels["Dose"];
            }
            var spectrs = GetSpectrs();
            foreach (var curve2 in spectrs) {
                if (data.FloatArray.ContainsKey(curve2.Name)) {
                    var spectr = ToEnergyScale(data.FloatArray[curve2.Name]);
                    if (Log_checkBox.Checked) spectr = spectr.Select(ss => (float)Math.Log(ss)).ToArray();
                    zedGraphControl.DrawCurve(curve2.Name, spectr);
                }
            }
            label30.Text = "dE: " + plugin.dE.ToString("F3") + " кэВ";
            // The cursor is placed at CurrentMax * dE, creating it if none exists. For example, a
            // maximum at channel 200 with dE 3 puts the cursor at 600.
            if (plugin.Auto) {
                if (plugin.FindedMax != null) {
                    label_FindedMax.Text = "F max: " + plugin.FindedMax.Name + " dE: " + plugin.FindedMax.CurrentMax * plugin.dE;
                    double cursorPos = plugin.FindedMax.CurrentMax * plugin.dE;
                    if (zedGraphControl.CurrentCursor == null) {
                        zedGraphControl.SetNewCursor(cursorPos);
                    }
                    zedGraphControl.CurrentCursor.Location.X = cursorPos;
                } else label_FindedMax.Text = "";
            }
            if (zedGraphControl.CurrentCursor != null) {
                lbl_Cursor.Text = "E: " + zedGraphControl.CurrentCursor.Location.X.ToString("F3") + " кэВ";
            }
            zedGraphControl.UpdateCurves();
            // The frame is stored after drawing so that later handlers can replay the most recent
            // data.
            this.data = data;
        }

        private void Auto_checkBox_CheckedChanged(object sender, EventArgs e) {
            if (IsDisposed) return;
            if (plugin == null) return;
            plugin.Auto = Auto_checkBox.Checked;
            // Manual peak calibration is disabled while auto mode is on.
            groupBox_NOM.Enabled = !Auto_checkBox.Checked;
            label_FindedMax.Text = "";
        }

        private void button6_Click(object sender, EventArgs e) {
            if (IsDisposed) return;
            if (plugin == null) return;
            // Resets the calibration to the configured default, then redraws with it.
            plugin.dE = plugin.Config.DefaultDE;
            if (data != null) SetData(data);
        }

        private void Find_button_Click(object sender, EventArgs e) {
            if (IsDisposed) return;
            if (plugin == null) return;
            if (zedGraphControl.CurrentCursor == null) return;
            if (!(sender is Button)) return;
            // The channel is taken with the old dE. Setting dE = PeakE / channel moves the energy
            // under that channel to PeakE. For example, X = 300 and dE = 2 give channel 150; with
            // PeakE 600, dE becomes 4 and the cursor moves to 600.
            var channel = zedGraphControl.CurrentCursor.Location.X / plugin.dE;
            // The button's Tag selects the finder by Name; the first match wins, and with no match
            // dE is left unchanged.
            var name = (sender as Button).Tag as string;
            if (name == null) return;
            foreach (var finder in plugin.Config.Finders) {
                if (finder.Name == name) {
                    plugin.dE = finder.PeakE / channel;
                    label_FindedMax.Text = "Пик: " + finder.Name;
                    zedGraphControl.CurrentCursor.Location.X = channel * plugin.dE;
                    if (data != null) SetData(data);
                    return;
                }
            }
        }

        private void button7_Click(object sender, EventArgs e) {
            if (IsDisposed) return;
            if (plugin == null) return;
            plugin.SetGain((decimal)Gain_numericUpDown.Value);
        }

        private void zedGraphControl_CursorWasSet(object sender, EventArgs e) {
            if (IsDisposed) return;
            if (plugin == null) return;
            if(data!=null) SetData(data);
        }

        RegistredData data;

        private void button1_Click(object sender, EventArgs e) {
            if (IsDisposed) return;
            if (plugin == null) return;
            // The dialog edits a clone, so cancelling leaves the current config untouched; on OK
            // the config is replaced and saved.
            var config = new ConfigForm(plugin.Config.CloneXml(), false, PropertySort.Categorized);
            if (config.ShowDialog() != DialogResult.OK) return;
            plugin.Config = config.SelectedObject as GKS_NPF_Config;
            plugin.SaveConfig();
        }

        bool real_close = false;

        public void RealClose() {
            real_close = true;
            this.Close();
        }

        /// <summary>
        /// A user close is cancelled and the form is only hidden; RealClose sets the flag first, so
        /// that call really closes it.
        /// </summary>
        private void GKS_NPF_Form_FormClosing(object sender, FormClosingEventArgs e) {
            e.Cancel = !real_close;
            if (e.Cancel) Hide();
        }
    }
}
