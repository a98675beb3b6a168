/*
 * Adapts the shared registrator UI base to a registrator it uses as V7Registrator, providing a
 * voltage form, a test form and an embedded voltage control. The forms are kept in fields, so a
 * later call closes and replaces the voltage form or brings the live test form forward. Each form
 * is wired to the registrator: DataReceived or TestDataReceived feed the form, and its
 * RegCommandSent goes to OnSendCommand. CloseAllWindows runs the base version first, then closes
 * whichever of the two forms is still open.
 */
namespace Brideno
{
    using Dialogs;
    using Dialogs.Registrators;
    using Registrators;
    using Registrators.Forms;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// UI расширения базового регистратора для поддержки функциональности взрывного регистратора "ВУЛКАН-7"
    /// </summary>
    public class RegistratorUI_V7_WinForms : RegistratorUIBase_WinForms
    {
		/// <summary>
		/// Создает расширение базового регистратора для функциональности "ВУЛКАН-7"
		/// </summary>
		public RegistratorUI_V7_WinForms(Registrator registrator) : base(registrator)
        {
		}

		#region VoltageSet ///////////////////////////////////////////////////////////////
		/// <summary>
		/// Holds the last voltage form opened, for VoltageSet and CloseAllWindows. It is not reset
		/// on close, so checks rely on Close or IsDisposed.
		/// </summary>
		VoltageSetForm VoltageSetForm = null;
		public override void VoltageSet()
		{
			//1. Проверяем на существование и закрываем форму напряжения
			if (VoltageSetForm != null)
				VoltageSetForm.Close();
			//2. Проверяем на подключение устройства
			if (!Registrator.Connected) return;
			//3. Создание и отрисовка формы
			int currentV = 0;
			// Both values stay 0 when no user device settings are loaded.
			int currentI = 0;
			if (Registrator.UserDeviceSettings != null)
			{
				currentV = Registrator.UserDeviceSettings.VulkanU;
				currentI = Registrator.UserDeviceSettings.VulkanI;
			}

			// The third argument is fixed at false here, whereas the VulcanRegistrator UI asks
			// CanSwitchSupplyRele for it.
			VoltageSetForm = new VoltageSetForm(currentV, currentI, false, Registrator.CurrentConfig.PowerMode);
			// The delegate is kept in a local so that FormClosed can remove the same instance.
			// This stops the registrator from calling a closed form.
			EventHandler<DataReceiveEventArgs> voltageDataHandler = new EventHandler<DataReceiveEventArgs>(VoltageSetForm.OnDataReceived);
			Registrator.DataReceived += voltageDataHandler;
			VoltageSetForm.FormClosed += (s, e) => Registrator.DataReceived -= voltageDataHandler;
			VoltageSetForm.RegCommandSent += new EventHandler<RegCmdEventArgs>(Registrator.OnSendCommand);
			VoltageSetForm.Show();
			UIUtils.ActivateWindow(VoltageSetForm);
		}
		#endregion ////////////////////////////////////////////////////////////////////


		#region PriborTestForm ///////////////////////////////////////////////////////////
		Brideno.Dialogs.Registrators.V7TestForm PriborTestForm = null;
        public override void PriborTest(Object param)
        {
            // While the registrator is disconnected nothing opens, not even an existing form being
            // brought forward.
            if (!Registrator.Connected) return;

            // A live form is only brought forward. A null or disposed one falls through and is
            // replaced by a new form.
            if (PriborTestForm != null)
            {
                if (!PriborTestForm.IsDisposed)
                {
                    UIUtils.ActivateWindow(PriborTestForm);
                    return;
                }
            }

            // The as cast passes null to the form when the registrator is not a V7Registrator.
            PriborTestForm = new Dialogs.Registrators.V7TestForm((Registrator as V7Registrator));
            // TestDataReceived feeds OnDataReceived, and DataReceived feeds the separate
            // OnProcessedDataReceived.
            Registrator.TestDataReceived += new EventHandler<DataReceiveEventArgs>(PriborTestForm.OnDataReceived);
            Registrator.DataReceived += new EventHandler<DataReceiveEventArgs>(PriborTestForm.OnProcessedDataReceived);
            PriborTestForm.RegCommandSent += new EventHandler<RegCmdEventArgs>(Registrator.OnSendCommand);
            PriborTestForm.Show();
        }

		#endregion ///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Returns a new Voltage_ManageControl on each call, filled with the stored VulkanU and
		/// VulkanI (0 and 0 without settings) and wired both ways to the registrator.
		/// </summary>
		public override Object GetVoltageControl()
		{
			Brideno.Controls.Registrators.Voltage_ManageControl control = new Brideno.Controls.Registrators.Voltage_ManageControl();
			int currentV = 0;
			int currentI = 0;
			if (Registrator.UserDeviceSettings != null)
			{
				currentV = Registrator.UserDeviceSettings.VulkanU;
				currentI = Registrator.UserDeviceSettings.VulkanI;
			}

			// The tuning check box is hidden, since this class creates no automatic voltage
			// controller whose state it could show.
			control.VoltageTuning_checkBox.Visible = false;
			control.SetUI(currentV, currentI);
			Registrator.DataReceived += new EventHandler<DataReceiveEventArgs>(control.OnDataReceived);
			control.RegCommandSent += new EventHandler<RegCmdEventArgs>(Registrator.OnSendCommand);
			return control;
		}

		public override void CloseAllWindows()
		{
			// The base forms are closed first, then this class's test and voltage forms if they
			// are still open.
			base.CloseAllWindows();

			if (PriborTestForm != null && !PriborTestForm.IsDisposed)
				PriborTestForm.Close();

			if (VoltageSetForm != null && !VoltageSetForm.IsDisposed)
				VoltageSetForm.Close();
		}
	}
}
