/*
 * Provides static helpers for the Lannolix2AutoForm partial class that mostly take their operands
 * as object, cast them to one concrete type and read, write or call a single member on the result.
 * The cast inside each helper is where the real type is checked, so a wrong runtime type raises
 * InvalidCastException and a null owner fails at the member access. Several helpers are paired:
 * RunWorker with IsWorkerBusy and GetWorkArgument, SuspendControlLayout with the two Resume
 * helpers, and CloseForm with AddFormClosingHandler and SetCancel. The nested Lannolix2AutoConfig
 * supplies default voltages, an open time and a power type for the plugin's settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno.Controls.Registrators;
using Brideno.Dialogs.Registration;
using Brideno.Registration;
using Brideno.Registrators;
using Brideno.Registrators.Forms;

namespace Brideno.Plugins
{
    public partial class Lannolix2AutoForm : Form
    {
        #region Methods

        /// <summary>
        /// Both arguments must already be of the cast types; a null channels value passes the cast
        /// and reaches the Channels setter as null.
        /// </summary>
        internal static void SetPltAsmEntryChannels(object entry, object channels)
        {
            ((PltAsmEntry)entry).Channels = (ChanelInfoCollection)channels;
        }

        /// <summary>
        /// Returns the RegPaths configuration path boxed as object; GetUserDeviceSettingsPath at
        /// the end reads another RegPaths path the same way.
        /// </summary>
        internal static object GetCfgPath()
        {
            return RegPaths.CfgPath;
        }

        internal static object GetAsmPriborName(object asm)
        {
            return ((Asm)asm).PriborName;
        }

        /// <summary>
        /// The file name is cast to string first, so a non-string argument fails before any file
        /// access; behaviour on a missing file is left to PriborConfig.FromFile.
        /// </summary>
        internal static object LoadPriborConfig(object fileName)
        {
            return PriborConfig.FromFile((string)fileName);
        }

        internal static object GetPriborChanels(object config)
        {
            return ((PriborConfig)config).Chanels;
        }

        /// <summary>
        /// Passes the boolean from Save through unchanged, so the caller decides what a false
        /// result means.
        /// </summary>
        internal static bool SaveSerializedObject(object serializedObject)
        {
            return ((XmlSerrializedObject)serializedObject).Save();
        }

        /// <summary>
        /// ShowDialog blocks until the form closes and then returns its DialogResult, so code after
        /// this call runs only once the dialog is dismissed.
        /// </summary>
        internal static DialogResult ShowFormDialog(object form)
        {
            return ((Form)form).ShowDialog();
        }

        /// <summary>
        /// Unlike ShowFormDialog, which accepts any Form, this requires an AssemblySelectorForm and
        /// returns its Asm property.
        /// </summary>
        internal static object GetSelectedAsm(object selectorForm)
        {
            return ((AssemblySelectorForm)selectorForm).Asm;
        }

        internal static object CreateAsmPlanshet(object asm, object planshet)
        {
            return ((Asm)asm).CreatePlanshet((Planshet)planshet);
        }

        internal static object GetEntryLibString(object entry)
        {
            return ((AsmAutoDetectEntry)entry).GetLibString();
        }

        /// <summary>
        /// ToArray copies into a new string array, so an empty list yields an empty array and later
        /// list changes do not reach it; the result has the string[] type that SetPriborLibs casts
        /// to.
        /// </summary>
        internal static object ListToArray(object list)
        {
            return ((List<string>)list).ToArray();
        }

        internal static void SetPriborLibs(object config, object libs)
        {
            ((PriborConfig)config).Libs = (string[])libs;
        }

        internal static void SetPriborNumberDecoders(object config, object decoders)
        {
            ((PriborConfig)config).NumberDecoderCollection = (NumberDecoderCollection)decoders;
        }

        internal static void SetPlanshetChannels(object planshet, object channels)
        {
            ((Planshet)planshet).Channels = (ChanelInfoCollection)channels;
        }

        /// <summary>
        /// The entry does the work here: PrepareAsmPlt runs on the entry with the planshet as its
        /// argument.
        /// </summary>
        internal static void PrepareEntryPlanshet(object entry, object planshet)
        {
            ((AsmAutoDetectEntry)entry).PrepareAsmPlt((Planshet)planshet);
        }

        internal static void SetSerializedFileName(object serializedObject, object fileName)
        {
            ((XmlSerrializedObject)serializedObject).FileName = (string)fileName;
        }

        /// <summary>
        /// Any BasePlugin subclass passes the cast; the planshet is handed to its SendNewPlanshet.
        /// </summary>
        internal static void SendPluginPlanshet(object plugin, object planshet)
        {
            ((BasePlugin)plugin).SendNewPlanshet((Planshet)planshet);
        }

        /// <summary>
        /// Status here and config in SetConfigTable each take a Lannolix2AutoTablesData Table, so
        /// the same table instance can be given to both.
        /// </summary>
        internal static void SetStatusTable(object status, object table)
        {
            ((Lannolix2AutoStatus)status).Table = (Lannolix2AutoTablesData)table;
        }

        internal static void SetConfigTable(object config, object table)
        {
            ((Lannolix2AutoConfig)config).Table = (Lannolix2AutoTablesData)table;
        }

        /// <summary>
        /// Close raises FormClosing, so a handler added through AddFormClosingHandler can still
        /// stop the close by calling SetCancel with true.
        /// </summary>
        internal static void CloseForm(object form)
        {
            ((Form)form).Close();
        }

        /// <summary>
        /// FormClosingEventArgs derives from CancelEventArgs, so this accepts closing arguments
        /// too; true stops the pending action, false lets it go ahead.
        /// </summary>
        internal static void SetCancel(object args, bool cancel)
        {
            ((CancelEventArgs)args).Cancel = cancel;
        }

        internal static void CloseController(object controller)
        {
            ((AktorGekatControlerBase)controller).Close();
        }

        internal static void ProcessAutoDetectEntry(object owner, object entry)
        {
            ((ValveModule)owner).SetDetectEntry((AsmAutoDetectEntry)entry);
        }

        internal static void ProcessPlanshet(object owner, object planshet)
        {
            ((ValveModule)owner).SetPlanshet((Planshet)planshet);
        }

        internal static object GetPluginPriborConfig(object plugin)
        {
            return ((BasePlugin)plugin).PriborConfig;
        }

        internal static void ProcessPriborConfig(object owner, object config)
        {
            ((ValveModule)owner).SetPriborConfig((PriborConfig)config);
        }

        internal static int GetConfigOpenVoltage(object config)
        {
            return ((Lannolix2AutoConfig)config).OpenVoltage;
        }

        /// <summary>
        /// The remaining time goes to ValveModule.SetAuxValue unchanged; no unit conversion happens
        /// here.
        /// </summary>
        internal static void ShowTimeLeft(object owner, int timeLeft)
        {
            ((ValveModule)owner).SetAuxValue(timeLeft);
        }

        /// <summary>
        /// The elapsed time goes to ValveModule.SetCode unchanged.
        /// </summary>
        internal static void ShowTimeElapsed(object owner, int timeElapsed)
        {
            ((ValveModule)owner).SetCode(timeElapsed);
        }

        /// <summary>
        /// Private, so only code inside Lannolix2AutoForm can change the module's Action; GetAction
        /// is its private reading counterpart.
        /// </summary>
        private static void SetAction(object owner, ValveAction action)
        {
            ((ValveModule)owner).Action = action;
        }

        /// <summary>
        /// RunWorkerAsync starts DoWork on a thread-pool thread and throws
        /// InvalidOperationException if the worker is already running, so IsWorkerBusy should be
        /// checked first; the argument comes back through GetWorkArgument.
        /// </summary>
        internal static void RunWorker(object worker, object argument)
        {
            ((BackgroundWorker)worker).RunWorkerAsync(argument);
        }

        /// <summary>
        /// Gives left minus right, negative when left is earlier; for example 12:00:10 minus
        /// 12:00:00 yields 00:00:10. DateTime subtraction ignores Kind, so both values should use
        /// the same time base.
        /// </summary>
        internal static TimeSpan Subtract(DateTime left, DateTime right)
        {
            return left - right;
        }

        /// <summary>
        /// Every int converts to decimal exactly, e.g. 50 becomes 50m, the type SetVoltageControlI
        /// and SetVoltageControlU expect.
        /// </summary>
        internal static decimal IntToDecimal(int value)
        {
            return (decimal)value;
        }

        /// <summary>
        /// With no buttons argument MessageBox shows only an OK button, and the call blocks until
        /// the box is dismissed.
        /// </summary>
        internal static DialogResult ShowMessage(object text, object caption)
        {
            return MessageBox.Show((string)text, (string)caption);
        }

        /// <summary>
        /// Returns the object passed to RunWorker, read inside the DoWork handler.
        /// </summary>
        internal static object GetWorkArgument(object args)
        {
            return ((DoWorkEventArgs)args).Argument;
        }

        private static ValveAction GetAction(object owner)
        {
            return ((ValveModule)owner).Action;
        }

        internal static object GetModuleName(object owner)
        {
            return ((ValveModule)owner).ModuleName;
        }

        /// <summary>
        /// Returns the result of ValveModule.GetCodePrefix, boxed as object.
        /// </summary>
        internal static object GetControllerName(object owner)
        {
            return ((ValveModule)owner).GetCodePrefix();
        }

        internal static bool GetControllerFlag(object owner)
        {
            return ((ValveModule)owner).NeedsCheck();
        }

        internal static int GetControllerInterval(object owner)
        {
            return ((ValveModule)owner).GetCoreValue();
        }

        /// <summary>
        /// Returns ValveModule.GetParamValue as long; LongToDecimal converts it when a decimal is
        /// needed.
        /// </summary>
        internal static long GetControllerElapsed(object owner)
        {
            return ((ValveModule)owner).GetParamValue();
        }

        internal static OpenClosePowerType GetControllerPowerType(object owner)
        {
            return ((ValveModule)owner).GetOpenClose();
        }

        /// <summary>
        /// Decimal holds every long value exactly, so 1500 becomes 1500m with no rounding.
        /// </summary>
        internal static decimal LongToDecimal(long value)
        {
            return (decimal)value;
        }

        /// <summary>
        /// Reads ValveModule.GetAuxValue; ShowTimeLeft writes through the module's SetAuxValue.
        /// </summary>
        internal static int GetControllerCloseVoltage(object owner)
        {
            return ((ValveModule)owner).GetAuxValue();
        }

        internal static double GetConfigMaxOpenTime(object config)
        {
            return ((Lannolix2AutoConfig)config).MaxOpenTimeS;
        }

        /// <summary>
        /// Returns ValveModule.IsReplyError, so true means the module judged the reply to be an
        /// error, not that the check passed.
        /// </summary>
        internal static bool CheckRegData(object owner, object regData)
        {
            return ((ValveModule)owner).IsReplyError((RegData)regData);
        }

        internal static short GetRegDataI(object regData)
        {
            return ((RegData)regData).I;
        }

        internal static void WriteExceptionLog(object exception, object message)
        {
            Brideno.Utils.WriteExceptionLog((Exception)exception, (string)message);
        }

        internal static object GetControllerElapsedValue(object owner)
        {
            return ((ValveModule)owner).GetDoneText();
        }

        internal static short GetRegDataU(object regData)
        {
            return ((RegData)regData).U;
        }

        /// <summary>
        /// string.Concat treats null elements as empty, so {"A", null, "B"} gives "AB"; a null
        /// array throws ArgumentNullException.
        /// </summary>
        internal static object ConcatStrings(object parts)
        {
            return string.Concat((string[])parts);
        }

        /// <summary>
        /// Returns ValveModule.GetDataOffset as the open voltage value.
        /// </summary>
        internal static int GetControllerOpenVoltage(object owner)
        {
            return ((ValveModule)owner).GetDataOffset();
        }

        internal static decimal GetVoltageControlU(object voltageControl)
        {
            return ((VoltageControl)voltageControl).U;
        }

        /// <summary>
        /// SelectedItem is null when nothing is selected, so callers must allow for a null result.
        /// </summary>
        internal static object GetSelectedItem(object comboBox)
        {
            return ((ComboBox)comboBox).SelectedItem;
        }

        internal static object GetConfigFormObject(object configForm)
        {
            return ((ConfigForm)configForm).SelectedObject;
        }

        /// <summary>
        /// DoEvents processes queued window messages, so event handlers such as Click can run
        /// reentrantly before this returns.
        /// </summary>
        internal static void DoEvents()
        {
            Application.DoEvents();
        }

        /// <summary>
        /// IsBusy is true from RunWorkerAsync until the worker finishes and RunWorkerCompleted is
        /// raised.
        /// </summary>
        internal static bool IsWorkerBusy(object worker)
        {
            return ((BackgroundWorker)worker).IsBusy;
        }

        /// <summary>
        /// Must be matched by ResumeControlLayout or ResumeFormLayout; until then the property
        /// changes made by the setters below do not trigger layout.
        /// </summary>
        internal static void SuspendControlLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }

        internal static void SetAutoSize(object control, bool autoSize)
        {
            ((Control)control).AutoSize = autoSize;
        }

        internal static void SetLocation(object control, Point location)
        {
            ((Control)control).Location = location;
        }

        internal static void SetName(object control, object name)
        {
            ((Control)control).Name = (string)name;
        }

        internal static void SetSize(object control, Size size)
        {
            ((Control)control).Size = size;
        }

        internal static void SetTabIndex(object control, int tabIndex)
        {
            ((Control)control).TabIndex = tabIndex;
        }

        internal static void SetDropDownStyle(object comboBox, ComboBoxStyle style)
        {
            ((ComboBox)comboBox).DropDownStyle = style;
        }

        /// <summary>
        /// Casts to ListControl, so it works for both ComboBox and ListBox.
        /// </summary>
        internal static void SetFormattingEnabled(object listControl, bool enabled)
        {
            ((ListControl)listControl).FormattingEnabled = enabled;
        }

        internal static void SetFont(object control, object font)
        {
            ((Control)control).Font = (Font)font;
        }

        /// <summary>
        /// Each call adds the handler again, so adding it twice makes it run twice per click; a
        /// null handler adds nothing.
        /// </summary>
        internal static void AddClickHandler(object control, object handler)
        {
            ((Control)control).Click += (EventHandler)handler;
        }

        /// <summary>
        /// Casting to ButtonBase lets this serve Button, CheckBox and RadioButton alike.
        /// </summary>
        internal static void SetButtonVisualStyle(object button, bool useVisualStyle)
        {
            ((ButtonBase)button).UseVisualStyleBackColor = useVisualStyle;
        }

        /// <summary>
        /// Returns the live ControlCollection rather than a copy; AddControl expects exactly this
        /// object.
        /// </summary>
        internal static object GetControls(object control)
        {
            return ((Control)control).Controls;
        }

        internal static void AddControl(object controls, object control)
        {
            ((Control.ControlCollection)controls).Add((Control)control);
        }

        internal static void SetGroupBoxTabStop(object groupBox, bool tabStop)
        {
            ((GroupBox)groupBox).TabStop = tabStop;
        }

        internal static void SetAnchor(object control, AnchorStyles anchor)
        {
            ((Control)control).Anchor = anchor;
        }

        /// <summary>
        /// The value is decimal, so int voltages go through IntToDecimal first.
        /// </summary>
        internal static void SetVoltageControlI(object voltageControl, decimal value)
        {
            ((VoltageControl)voltageControl).I = value;
        }

        internal static void SetVoltageControlU(object voltageControl, decimal value)
        {
            ((VoltageControl)voltageControl).U = value;
        }

        internal static void SetSelectedTab(object tabControl, int index)
        {
            ((TabControl)tabControl).SelectedIndex = index;
        }

        internal static void SetTabPageLocation(object tabPage, Point location)
        {
            ((TabPage)tabPage).Location = location;
        }

        internal static void SetPadding(object control, Padding padding)
        {
            ((Control)control).Padding = padding;
        }

        internal static void SetTabPageTabIndex(object tabPage, int tabIndex)
        {
            ((TabPage)tabPage).TabIndex = tabIndex;
        }

        internal static void SetTabPageVisualStyle(object tabPage, bool useVisualStyle)
        {
            ((TabPage)tabPage).UseVisualStyleBackColor = useVisualStyle;
        }

        internal static void SetDock(object control, DockStyle dock)
        {
            ((Control)control).Dock = dock;
        }

        /// <summary>
        /// TextBoxBase covers both TextBox and RichTextBox.
        /// </summary>
        internal static void SetReadOnly(object textBox, bool readOnly)
        {
            ((TextBoxBase)textBox).ReadOnly = readOnly;
        }

        /// <summary>
        /// Forwards to the KeyValueControl property spelled SuportsColors.
        /// </summary>
        internal static void SetSupportsColors(object keyValueControl, bool supportsColors)
        {
            ((KeyValueControl)keyValueControl).SuportsColors = supportsColors;
        }

        /// <summary>
        /// Forwards to the KeyValueControl property spelled UnitVisivble.
        /// </summary>
        internal static void SetUnitVisible(object keyValueControl, bool unitVisible)
        {
            ((KeyValueControl)keyValueControl).UnitVisivble = unitVisible;
        }

        internal static void SetExchangeActive(object gekatControl, bool active)
        {
            ((AktorGekatControl)gekatControl).ExchangeActive = active;
        }

        internal static void SetControlMode(object gekatControl, AktorGekatMode mode)
        {
            ((AktorGekatControl)gekatControl).Mode = mode;
        }

        internal static void SetForeColor(object control, Color color)
        {
            ((Control)control).ForeColor = color;
        }

        internal static void SetAutoScaleMode(object container, AutoScaleMode mode)
        {
            ((ContainerControl)container).AutoScaleMode = mode;
        }

        /// <summary>
        /// Does the same as GetControls and returns the same live collection.
        /// </summary>
        internal static object GetFormControls(object control)
        {
            return ((Control)control).Controls;
        }

        internal static void SetFormBorderStyle(object form, FormBorderStyle style)
        {
            ((Form)form).FormBorderStyle = style;
        }

        internal static void SetMaximizeBox(object form, bool maximizeBox)
        {
            ((Form)form).MaximizeBox = maximizeBox;
        }

        /// <summary>
        /// Does the same as SetName.
        /// </summary>
        internal static void SetFormName(object control, object name)
        {
            ((Control)control).Name = (string)name;
        }

        /// <summary>
        /// The handler runs whenever the form begins closing, including through CloseForm, and can
        /// cancel via SetCancel.
        /// </summary>
        internal static void AddFormClosingHandler(object form, object handler)
        {
            ((Form)form).FormClosing += (FormClosingEventHandler)handler;
        }

        internal static void AddLoadHandler(object form, object handler)
        {
            ((Form)form).Load += (EventHandler)handler;
        }

        /// <summary>
        /// Shown is raised only the first time the form is displayed, after Load, so one-off
        /// startup work belongs here.
        /// </summary>
        internal static void AddShownHandler(object form, object handler)
        {
            ((Form)form).Shown += (EventHandler)handler;
        }

        /// <summary>
        /// With performLayout true, pending layout requests are applied immediately; with false
        /// they wait for the next layout.
        /// </summary>
        internal static void ResumeControlLayout(object control, bool performLayout)
        {
            ((Control)control).ResumeLayout(performLayout);
        }

        /// <summary>
        /// Forces layout now, even if no layout was pending.
        /// </summary>
        internal static void PerformControlLayout(object control)
        {
            ((Control)control).PerformLayout();
        }

        /// <summary>
        /// Does the same as ResumeControlLayout.
        /// </summary>
        internal static void ResumeFormLayout(object control, bool performLayout)
        {
            ((Control)control).ResumeLayout(performLayout);
        }

        internal static object GetUserDeviceSettingsPath()
        {
            return RegPaths.UserDeviceSettingsPath;
        }

        #endregion Methods

        public partial class Lannolix2AutoConfig : PluginConfig
        {
            #region Fields

            private OpenClosePowerType powerType;
            /// <summary>
            /// Default of 50 until a setter or loaded settings change it; closeVoltage below starts
            /// at the same value.
            /// </summary>
            private int openVoltage = 50;
            private int closeVoltage = 50;
            /// <summary>
            /// Default of 600, held as double so fractional values are allowed.
            /// </summary>
            private double maxOpenTime = 600;
            private Lannolix2AutoTablesData table;
            /// <summary>
            /// Static, so a single reference is shared across all Lannolix2AutoConfig instances
            /// rather than one per config.
            /// </summary>
            static private Lannolix2AutoConfig SettingsLannolix2AutoConfig;

            #endregion Fields

            /// <summary>
            /// Конструктор.
            /// </summary>
            public Lannolix2AutoConfig()
                : base()
            {
                // Runs after the base constructor, so a new config starts with Vulcan instead of
                // the enum's default value.
                this.PowerType = OpenClosePowerType.Vulcan;
            }
            /// <summary>
            /// Тип источника питания открытия закрытия
            /// </summary>
            [GDisplayName("Источник питания раскрытия/закрытия")]
            [TypeConverter(typeof(EnumTypeConverter))]
            public OpenClosePowerType PowerType
            {
                // Plain backing-field access with no validation; the setter stores any enum value,
                // including undefined ones.
                get { return this.powerType; }
                set { this.powerType = value; }
            }
        }
    }
}
