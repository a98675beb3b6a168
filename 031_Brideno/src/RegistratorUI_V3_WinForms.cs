/*
 * Adapts the shared registrator UI base to a registrator it casts to VulcanRegistrator, opening
 * the forms and controls the user works with and keeping track of them. Each form is kept in a
 * field. Its opener either closes and replaces an earlier instance or brings a live one forward,
 * then wires it to the registrator: the registrator's DataReceived or TestDataReceived events feed
 * the form, and the form's RegCommandSent goes to the registrator's OnSendCommand. The constructor
 * creates the automatic voltage controller and hands it to the registrator, and GetVoltageControl
 * later reads its Working flag. CloseAllWindows closes the voltage, OSC and test forms that are
 * still open.
 */
namespace Brideno
{
    using Dialogs.Registrators;
    using Registrators.Forms;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// UI расширения базового регистратора для поддержки функциональности взрывного регистратора "ВУЛКАН-3"
    /// </summary>
    public class RegistratorUI_V3_WinForms : RegistratorUIBase_WinForms
    {
		#region Properties ///////////////////////////////////////////////////////////////
		/// <summary>
		/// Uses an as cast, so it is null when the registrator given to the constructor is not a
		/// VulcanRegistrator; every member that dereferences V3 needs that type.
		/// </summary>
		public VulcanRegistrator V3
        {
            get { return Registrator as VulcanRegistrator; }
        }
		#endregion ///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Создает расширение базового регистратора для функциональности взрывного регистратора "ВУЛКАН-3"
		/// </summary>
		public RegistratorUI_V3_WinForms(Registrator registrator) : base(registrator)
        {
			// The base constructor has already run, so the registrator is available to
			// CreateVoltageAutoControl. Because the call is virtual, an override in a subclass
			// runs here, before that subclass's own constructor body.
			CreateVoltageAutoControl();
		}

		#region Gain /////////////////////////////////////////////////////////////////////
		public override Object GetGainControl()
		{
			// A configured gain number equal to V3AcGainNumber.NoKU means no gain control is
			// offered, and the caller receives null.
			if (Registrator.CurrentConfig.V3AcGainNumber == (int)V3AcGainNumber.NoKU)
			{
				return null;
			}
			// The object initializer sets AcGainNum from the configuration before SetCurrentGain
			// is called with the registrator's current AC gain.
			VulcanAcGainControl gainControl = new VulcanAcGainControl()
			{
				AcGainNum = Registrator.CurrentConfig.V3AcGainNumber
			};
			gainControl.SetCurrentGain(Registrator.CurrentAcGain);
			return gainControl;
		}
		#endregion ////////////////////////////////////////////////////////////////////

		#region VoltageSet ///////////////////////////////////////////////////////////////
		/// <summary>
		/// Holds the last voltage form opened, for VoltageSet and CloseAllWindows. It is not reset
		/// when the form closes, so later checks rely on Close or IsDisposed.
		/// </summary>
		VoltageSetForm VoltageSetForm = null;
        /// <summary>
        /// Any earlier voltage form is closed before the connection check, so after a call no older
        /// voltage form from this object stays open, even when the device is disconnected.
        /// </summary>
        public override void VoltageSet()
        {
            //1. Проверяем на существование и закрываем форму напряжения
            if (VoltageSetForm != null)
                VoltageSetForm.Close();
            //2. Проверяем на подключение устройства
            if (!Registrator.Connected) return;
			//3. Создание и отрисовка формы
			int currentV = 0;
			// Both values stay 0 when no user device settings are loaded, and the form then opens
			// with 0 and 0.
			int currentI = 0;
			if (Registrator.UserDeviceSettings != null)
			{
				currentV = Registrator.UserDeviceSettings.VulkanU;
				currentI = Registrator.UserDeviceSettings.VulkanI;
			}
			// The form receives the stored VulkanU and VulkanI values, whether the supply relay
			// can be switched (as V3 reports it) and the configured power mode.
			VoltageSetForm = new VoltageSetForm(currentV, currentI, V3.CanSwitchSupplyRele(), Registrator.CurrentConfig.PowerMode);
            // The delegate is kept in a local so that the same instance can be removed on
            // FormClosed. Without that removal the registrator would go on calling a closed form's
            // handler.
            EventHandler<DataReceiveEventArgs> voltageDataHandler = new EventHandler<DataReceiveEventArgs>(VoltageSetForm.OnDataReceived);
            Registrator.DataReceived += voltageDataHandler;
            VoltageSetForm.FormClosed += (s, e) => Registrator.DataReceived -= voltageDataHandler;
			// Commands raised by the form go straight to the registrator's OnSendCommand.
			VoltageSetForm.RegCommandSent += new EventHandler<RegCmdEventArgs>(Registrator.OnSendCommand);
			VoltageSetForm.Show();
			UIUtils.ActivateWindow(VoltageSetForm);
        }

		/// <summary>
		/// Builds a new Voltage_ManageControl on each call, fills it with the stored VulkanU and
		/// VulkanI (0 and 0 when there are no settings), and wires it both ways to the registrator.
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

			// The tuning check box starts checked only while the automatic controller exists and
			// reports Working. Otherwise it keeps its default state.
			if (VoltageAutoControl != null && VoltageAutoControl.Working)
				control.VoltageTuning_checkBox.Checked = true;

			control.SetUI(currentV, currentI);

			Registrator.DataReceived += new EventHandler<DataReceiveEventArgs>(control.OnDataReceived);
			control.RegCommandSent += new EventHandler<RegCmdEventArgs>(Registrator.OnSendCommand);
			return control;
		}

		VoltageAutoControl VoltageAutoControl = null;
		/// <summary>
		/// The automatic voltage controller is created on the V3 registrator and kept in this
		/// class's field.
		/// </summary>
		public override void CreateVoltageAutoControl()
		{
			// Each call replaces both this field and the registrator's reference with a fresh
			// controller, so after it returns both point at the same instance.
			VoltageAutoControl = new Brideno.VoltageAutoControl();
			V3.VoltageAutoControl = VoltageAutoControl;
		}
		#endregion ////////////////////////////////////////////////////////////////////

		#region PriborTestForm ///////////////////////////////////////////////////////////
		/// <summary>
		/// Kept so that repeated PriborTest calls reuse the open form. IsDisposed shows whether the
		/// user has closed it.
		/// </summary>
		VulcanTestForm PriborTestForm = null;
        /// <summary>
        /// Pushes the registrator's current gain and porog into the test form's track bars. Does
        /// nothing when no live test form exists.
        /// </summary>
        public override void UpdateGainPorogOnTest()
        {
            if(PriborTestForm != null && !PriborTestForm.IsDisposed)
                PriborTestForm.GainPorogControl.SetTrackBars(V3.CurrentGain, V3.CurrentPorog);
        }
        public override void PriborTest(Object param)
        {    
            // While the registrator is disconnected nothing happens, not even reactivation of an
            // existing form.
            if (!V3.Connected) return;
            //1. Если форма уже создана.
            if (PriborTestForm != null && !PriborTestForm.IsDisposed)
            {
                UIUtils.ActivateWindow(PriborTestForm);
                // A live form is brought forward and its track bars resynced instead of a second
                // form being opened.
                PriborTestForm.GainPorogControl.SetTrackBars(V3.CurrentGain, V3.CurrentPorog);
                return;
            }
            //2. Если формы не существует - создаем ее и подключаем необходимые обработки
            PriborTestForm = new VulcanTestForm(V3);
            // The Reverse check box is checked for any non-zero value returned by GetReverse.
            PriborTestForm.Reverse_checkBox.Checked = V3.GetReverse() != 0;
            // TestDataReceived feeds the form's OnDataReceived, and DataReceived feeds its
            // separate OnProcessedDataReceived.
            V3.TestDataReceived += new EventHandler<DataReceiveEventArgs>(PriborTestForm.OnDataReceived);
            V3.DataReceived += new EventHandler<DataReceiveEventArgs>(PriborTestForm.OnProcessedDataReceived);
            PriborTestForm.GainPorogControl.SetTrackBars(V3.CurrentGain, V3.CurrentPorog);
            PriborTestForm.RegCommandSent += new EventHandler<RegCmdEventArgs>(V3.OnSendCommand);
            PriborTestForm.Show();
        }
        #endregion ////////////////////////////////////////////////////////////////////

		#region OSC //////////////////////////////////////////////////////////////////////
		OSCForm OSCForm = null;

        /// <summary>
        /// Each call closes any previous OSC form and opens a new one. Unlike VoltageSet and
        /// PriborTest, it does not check the connection first.
        /// </summary>
        public override void OSC(Object param)
        {
            if (OSCForm != null)
            {
                OSCForm.Close();
            }
            OSCForm = new OSCForm();
            V3.DataReceived +=
                new EventHandler<DataReceiveEventArgs>(OSCForm.OnDataReceived);

            // The async lambda awaits V3.OnOSCClose, but FormClosed handlers return void, so the
            // form closing does not wait for that task to finish.
            OSCForm.FormClosed += new FormClosedEventHandler(async (s, e)=> await V3.OnOSCClose(s, e));

            OSCForm.GainPorogControl.SetTrackBars(V3.CurrentGain, V3.CurrentPorog);
            OSCForm.RegCommandSent += new EventHandler<RegCmdEventArgs>(V3.OnSendCommand);
            OSCForm.Show();
            UIUtils.ActivateWindow(OSCForm);
        }
		#endregion ///////////////////////////////////////////////////////////////////////

		#region STI //////////////////////////////////////////////////////////////////////
		Brideno.Dialogs.Registrators.STIForm STIForm;
		/// <summary>
		/// Replaces any previous STI form with a new one built on V3, then runs the base STI
		/// behaviour once the new form is shown.
		/// </summary>
		public override void STI()
		{
			if (STIForm != null)
			{
				STIForm.Close();
			}
			STIForm = new Brideno.Dialogs.Registrators.STIForm(V3);
			STIForm.Show();
			base.STI();
		}
		#endregion ///////////////////////////////////////////////////////////////////////

		#region CloseAllWindows //////////////////////////////////////////////////////////
		/// <summary>
		/// Closes each tracked form that is still open, skipping fields that are null or hold
		/// disposed forms.
		/// </summary>
		public override void CloseAllWindows()
        {
            if (VoltageSetForm != null && !VoltageSetForm.IsDisposed)
                VoltageSetForm.Close();

            if (OSCForm != null && !OSCForm.IsDisposed)
                OSCForm.Close();

            if (PriborTestForm != null && !PriborTestForm.IsDisposed)
                PriborTestForm.Close();
        }
        #endregion ////////////////////////////////////////////////////////////////////
    }
}
