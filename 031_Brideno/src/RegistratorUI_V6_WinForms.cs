/*
 * Extends the VulcanRegistrator UI for a registrator cast to V6Registrator and replaces only its
 * OSC handling. The OSC form is reused while it is open. Before a new one is created, the device
 * is sent the osc_turn_on command. Data reaches the form through SetOSCData instead of a
 * DataReceived subscription.
 */
using System;
using System.Windows.Forms;

namespace Brideno
{

    /// <summary>
    /// UI расширения базового регистратора для поддержки функциональности взрывного регистратора "ВУЛКАН-6"
    /// </summary>
    public class RegistratorUI_V6_WinForms : RegistratorUI_V3_WinForms
    {
		#region Properties ///////////////////////////////////////////////////////////////
		public V6Registrator V6
        {
            get { return Registrator as V6Registrator; }
        }
		#endregion // Properties /////////////////////////////////////////////////////////


		/// <summary>
		/// Создает расширение базового регистратора для функциональности взрывного регистратора "ВУЛКАН-6"
		/// </summary>
		public RegistratorUI_V6_WinForms(Registrator registrator) : base(registrator)
        {
        }     

        #region OSC
        /// <summary>
        /// This field is separate from the OSCForm field of RegistratorUI_V3_WinForms, which this
        /// class's OSC never sets, so base.CloseAllWindows sees only the base one.
        /// </summary>
        OSCForm OSCForm = null;
        public override void OSC(Object param)
        {
            if (OSCForm == null || OSCForm.IsDisposed)
            {
                // The command is sent only when a new form is needed, and before that form is
                // created.
                V6.SendCommandToV6("osc_turn_on");
                OSCForm = new OSCForm();
                OSCForm.GainPorogControl.SetTrackBars(V6.CurrentGain, V6.CurrentPorog);
                OSCForm.RegCommandSent += new EventHandler<RegCmdEventArgs>(V6.OnSendCommand);

                // Closing awaits V6.OnOSCClose inside a void event handler, so FormClosed does not
                // wait for it.
                OSCForm.FormClosed += new FormClosedEventHandler(async (s, e) => await V6.OnOSCClose(s, e));

                OSCForm.Show();

            }
            else 
                UIUtils.ActivateWindow(OSCForm);
        }
        public override void CloseAllWindows()
        {
            base.CloseAllWindows();

            // Closes this class's own OSC form after the base has closed the forms it tracks.
            if (OSCForm != null)
                OSCForm.Close();
        }

        public override void SetOSCData(UInt16[] data)
        {
            // Data that arrives while no live OSC form exists is dropped.
            if (OSCForm != null && !OSCForm.IsDisposed)
                OSCForm.SetData(data);
        }

        #endregion
    }

}
