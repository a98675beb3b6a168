/*
 * Stores acoustic calculation results from the active acoustic window as named constants on curves
 * of the Planshet, and can reset them. Activate reads the target curve names and constant names
 * from ArgParams, and GetAcControl builds the control and wires its Save and Cancel buttons. Save
 * writes the first two results, the current alpha and a zero porog constant, then sets and locks
 * the window's threshold. Cancel sets porog back to 1 and unlocks the threshold control. After
 * each action, SetControlsData refreshes the control's status from the stored porog value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class SaveAcColonParam : BasePlugin
    {
        /// <summary>
        /// Set by Activate, so it refers to the most recently activated instance.
        /// </summary>
        public static SaveAcColonParam ActivePlugin;
        /// <summary>
        /// Static, so one control is shared by every instance; each GetAcControl call replaces it.
        /// </summary>
        static SaveAcColonParamControl _Control;

        /// <summary>
        /// Empty until Activate receives the Curves parameter, so Save, Cancel and SetA1Const
        /// change no listed curve before then.
        /// </summary>
        string[] Curves = new string[0];
        string IKValueName = "";
        string IK2ValueName = "";
        string TNValueName = Properties.Resources.TNValueName;
        string TNKValueName = Properties.Resources.TNKValueName;
        string curveIK = Properties.Resources.CurveIKDefault;

        public override object GetAcControl(object param)
        {
            // The handlers are attached before SetControlsData so the new control shows the
            // current saved state at once.
            _Control = new SaveAcColonParamControl();
            _Control.Save_button.Click += new EventHandler(Save_button_Click);
            _Control.Cancel_button.Click += new EventHandler(Cancel_button_Click);
            SetControlsData();
            return _Control;
        }

        void Cancel_button_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Properties.Resources.AreYouShure, Properties.Resources.Warning,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            if (GlobalUI.ActiveAcousticWindow != null) GlobalUI.ActiveAcousticWindow.EnablePorogControl(true);

            LineCurve curve;

            foreach (string s in Curves)
            {
                curve = Planshet.LineCurves.FirstOrDefault(z => z.Name.Trim().ToLower() == s.Trim().ToLower());
                // SetConstant adds the constant when it is missing, so after Cancel each listed
                // curve that was found has porog equal to 1.
                if (curve != null) SetConstant(curve.Constants, Properties.Resources.porog, 1);
            }

            curve = Planshet.LineCurves.FirstOrDefault(IsCurveIK);
            if (curve != null)
                SetConstant(curve.Constants, Properties.Resources.porog, 1);

            SetControlsData();
        }

        /// <summary>
        /// Only the first listed curve that exists and has a porog constant decides the result. The
        /// constant's lowercased name is compared with the resource unchanged, so it matches only
        /// if that resource is lowercase. Returns false when no curve qualifies.
        /// </summary>
        private bool Save_IK_exists()
        {
            foreach (string s in Curves)
            {
                LineCurve curve = Planshet.LineCurves.FirstOrDefault(z => z.Name.Trim().ToLower() == s.Trim().ToLower());
                if (curve == null) continue;

                foreach (Constant c in curve.Constants.Collection)
                {
                    if (c.Name.Trim().ToLower() == Properties.Resources.porog) return c.Value == 0;
                }
            }

            return false;
        }

        void SetControlsData()
        {
            // Handlers can run after the control has been closed, so a disposed or missing control
            // is skipped.
            if (_Control == null || _Control.IsDisposed) return;

            _Control.SetStatus(Save_IK_exists());
        }

        void Save_button_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Properties.Resources.AreYouShureSave, Properties.Resources.Warning,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            List<CalcAcParamsData> res = GlobalUI.ActiveAcousticWindow?.CurrentCalcAcParamsData;

            // Both result entries are indexed below, so with fewer than two, nothing is written
            // and only the status is refreshed.
            if (res == null || res.Count < 2)
            {
                SetControlsData();
                return;
            }

            LineCurve curve;

            foreach (string s in Curves)
            {
                curve = Planshet.LineCurves.FirstOrDefault(z => z.Name.Trim().ToLower() == s.Trim().ToLower());
                if (curve == null) continue;

                double dB = GlobalUI.ActiveAcousticWindow.CurrentAlpha;

                // AK values and alpha are rounded to three decimals before they are stored.
                SetConstant(curve.Constants, IKValueName, Math.Round(res[0].AK, 3));
                SetConstant(curve.Constants, IK2ValueName, Math.Round(res[1].AK, 3));
                SetConstant(curve.Constants, Properties.Resources.TVK_Name, Math.Round(dB, 3));
                SetConstant(curve.Constants, Properties.Resources.porog, 0);

                if (GlobalUI.ActiveAcousticWindow == null) continue;

                double TVK = res[0].AK;
                // Example: AK 1600 and alpha 23.5 give a factor of 10^((23.5-3.5)/20)=10, so TVK
                // is 16000 and the threshold is (int)(16000/16)=1000.
                TVK *= Math.Pow(10, (dB - 3.5) / 20);

                GlobalUI.ActiveAcousticWindow.SetPorog((int)(TVK / 16));

                GlobalUI.ActiveAcousticWindow.EnablePorogControl(false);
            }

            curve = Planshet.LineCurves.FirstOrDefault(IsCurveIK);
            if (curve != null)
            {
                // Math.Round with no digits rounds to a whole number, with halves going to the
                // even neighbour.
                SetConstant(curve.Constants, TNValueName, Math.Round(res[0].TMS));
                SetConstant(curve.Constants, TNKValueName, Math.Round(res[1].TMS));
                SetConstant(curve.Constants, Properties.Resources.porog, 0);
            }

            SetControlsData();
        }

        /// <summary>
        /// GetA1Value returns a1 unchanged, so the value is stored as passed under IKValueName.
        /// </summary>
        public void SetA1Const(double a1)
        {
            foreach (string s in Curves)
            {
                LineCurve curve1 = Planshet.LineCurves.FirstOrDefault(a => a.Name.Trim().ToLower() == s.Trim().ToLower());
                if (curve1 != null) SetConstant(curve1.Constants, IKValueName, GetA1Value(a1));
            }
        }

        private double GetA1Value(double a1)
        {
            var acWinsParams = Planshet.AcWinsParams;
            return a1;
        }

        private void SetConstant(CurveConstants constants, string name, double value)
        {
            // Names are matched after trimming and ignoring case, and a new constant is stored
            // under the uppercased name, so a later lookup still finds it.
            Constant constant = constants.Collection.FirstOrDefault(c => c.Name.Trim().ToLower() == name.Trim().ToLower());
            if (constant != null)
                constant.Value = value;
            else
                constants.Collection.Add(new Constant(name.ToUpper(), value));
        }

        private bool IsCurveIK(LineCurve curve)
        {
            return curve.Name.Trim().ToLower() == curveIK.Trim().ToLower();
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            // Any parameter missing from ArgParams leaves its field initializer default in place.
            base.Activate(argument, plt, cfg);

            if (ArgParams.ContainsKey(Properties.Resources.Curves))
                Curves = ArgParams[Properties.Resources.Curves].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            if (ArgParams.ContainsKey(Properties.Resources.CurveIK)) curveIK = ArgParams[Properties.Resources.CurveIK];
            if (ArgParams.ContainsKey(Properties.Resources.IKValueName)) IKValueName = ArgParams[Properties.Resources.IKValueName];
            if (ArgParams.ContainsKey(Properties.Resources.IK2ValueName)) IK2ValueName = ArgParams[Properties.Resources.IK2ValueName];

            ActivePlugin = this;
        }
    }
}
