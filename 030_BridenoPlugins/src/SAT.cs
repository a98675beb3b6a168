/*
 * Shows two acquisition channels, "011" and "012", in a SAT_Form window, both during live
 * registration and when a recorded step is redrawn. StartRegistring reads a window size from the
 * plugin argument and opens a fresh form. ChannelsCalculated and RedrawFromInterval both pass the
 * channel data to Analyze, which forwards it only while the form is open. StopRegistring shuts the
 * form down through RealClose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class SAT: BasePlugin
    {
        SAT_Form _form;
        /// <summary>
        /// Read only when the form is built, so a new window_size takes effect at the next
        /// StartRegistring.
        /// </summary>
        int dist = 512;


        public override void RedrawFromInterval(Registration.RecSession s, long depth)
        {
            OneStepRecord rec = (OneStepRecord)s.GetData(depth);
            if (rec == null || _form == null || _form.IsDisposed) return;
            Analyze(rec.AcData);

            
        }

        public override bool WorkInInterval => true;


        void Analyze(Dictionary<string, ushort[]> ac)
        {
            // If either channel is missing, nothing is sent and the form keeps its previous data.
            if (ac.ContainsKey("011")  && ac.ContainsKey("012"))
            {
                // Each ushort is reinterpreted as a signed short, so 65535 becomes -1 and 32768
                // becomes -32768.
                _form.SetData(ac["011"].Select(u => (short)u).ToArray(),  ac["012"].Select(u => (short)u).ToArray());
            }
        }


        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
            if (_form != null)
            {
                if (!_form.IsDisposed)
                {
                    Analyze(data.AcData);
                }

                
            }

        }


        public override void StartRegistring()
        {
            // For example, "Window_Size = 1024;x=1" sets dist to 1024, because keys are
            // lower-cased and trimmed. A non-numeric value keeps the previous dist.
            var args = Argument.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var arg in args)
            {
                string[] argsplit = arg.Split('=');
                if (argsplit.Length != 2) continue;
                var key = argsplit[0].ToLower().Trim();
                var val = argsplit[1].Trim();
                if (key == "window_size")
                {
                    int v = 0;
                    if (int.TryParse(val, out v))
                    {
                        dist = v;
                    }
                }
               
            }




            // Closing an existing form first means one registration owns only one window.
            if (_form != null && !_form.IsDisposed)
            {
                _form.Close();
            }

            _form = new SAT_Form(dist);
            _form.Text = Planshet.Name;

            _form.Show();

        }

        public override void RegDataReceived(RegData raw)
        {
            
        }

        public override void StopRegistring()
        {
            if (_form != null)
            {
                _form.RealClose();
            }
        }
    }
}
