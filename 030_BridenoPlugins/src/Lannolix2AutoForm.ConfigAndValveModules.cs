/*
 * Holds the settings of the automatic open/close plugin and defines a base class for per-tool
 * valve modules. The settings are the open and close voltages, a maximum open/close time and a
 * hidden table. A module is filled through setters with whether its tool was found, its detection
 * entry, its tablet and its tool configuration. It then checks replies, reads valve state and
 * battery from the reply's data words at its data offset, and supplies the values for the chosen
 * open or close action. Modules pick their tools by matching the start of the tablet name.
 */
using Brideno.Registration;
using IGN43Lib;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class Lannolix2AutoForm : Form
    {
        public partial class Lannolix2AutoConfig : Brideno.PluginConfig
        {
            //напряжение открытия
            [GDisplayName("Напряжение раскрытия, В")]
            public int OpenVoltage {[MethodImpl(MethodImplOptions.NoInlining)] get => openVoltage; [MethodImpl(MethodImplOptions.NoInlining)] set => openVoltage = value;}

            //напряжение закрытия
            [GDisplayName("Напряжение закрытия, В")]
            public int CloseVoltage {[MethodImpl(MethodImplOptions.NoInlining)] get => closeVoltage; [MethodImpl(MethodImplOptions.NoInlining)] set => closeVoltage = value;}

            //время открытия данного плана
            [GDisplayName("Максимальное время открытия/закрытия, с")]
            public double MaxOpenTimeS {[MethodImpl(MethodImplOptions.NoInlining)] get => maxOpenTime; [MethodImpl(MethodImplOptions.NoInlining)] set => maxOpenTime = value;}

            //таблица для Магис-2
            [Browsable(false)]
            public Lannolix2AutoTablesData Table {[MethodImpl(MethodImplOptions.NoInlining)] get => table; [MethodImpl(MethodImplOptions.NoInlining)] set => table = value;}
        }

        /// <summary>
        /// All per-tool state lives in private fields reached through get/set pairs. Subclasses
        /// supply ModuleName and override only the virtual data and value methods they need.
        /// </summary>
        abstract class ValveModule
        {
            //прибор найден
            private bool flag;
            public bool IsFound() => flag;
            [MethodImpl(MethodImplOptions.NoInlining)] public void SetFound(bool a) {flag = a;}

            //информация из файла асм
            private AsmAutoDetectEntry asmEntry;
            public AsmAutoDetectEntry GetDetectEntry() {return asmEntry;}
            [MethodImpl(MethodImplOptions.NoInlining)] public void SetDetectEntry(AsmAutoDetectEntry a) {asmEntry = a;}

            //информация о планшете (ид и кдм)
            private Brideno.Registration.Planshet planshet;
            public Brideno.Registration.Planshet GetPlanshet() {return planshet;}
            [MethodImpl(MethodImplOptions.NoInlining)] public void SetPlanshet(Brideno.Registration.Planshet a) {planshet = a;}

            //конфигурация прибора
            private Brideno.PriborConfig priborConfig;
            public Brideno.PriborConfig GetPriborConfig() {return priborConfig;}
            [MethodImpl(MethodImplOptions.NoInlining)] public void SetPriborConfig(Brideno.PriborConfig a) {priborConfig = a;}

            //проверка ответа прибора
            [MethodImpl(MethodImplOptions.NoInlining)] public bool IsReplyError(RegData a)
            {
                // If any of the three context objects is unset, the check returns false (no error)
                // instead of throwing, so an unconfigured module never rejects a reply.
                if(GetDetectEntry() == null || GetPlanshet() == null || GetPriborConfig() == null) {return false;}
                // The reply is wrapped with the tool configuration and tablet, and the detection
                // entry alone decides whether it counts as an error.
                return GetDetectEntry().ReceiveErr(new Brideno.RegistredData(a, GetPriborConfig(), GetPlanshet()));
            }

            //открытие или закрытие
            private OpenClosePowerType openClose;
            public OpenClosePowerType GetOpenClose() {return openClose;}
            [MethodImpl(MethodImplOptions.NoInlining)] public void SetOpenClose(OpenClosePowerType a) {openClose = a;}

            //какое действие с прибором
            private ValveAction action;
            /// <summary>
            /// The action selects the values that GetParamValue and GetCoreValue return.
            /// </summary>
            public ValveAction Action {[MethodImpl(MethodImplOptions.NoInlining)] get => action; [MethodImpl(MethodImplOptions.NoInlining)] set => action = value;}

            //поля данных
            [MethodImpl(MethodImplOptions.NoInlining)] public virtual ValveState GetValveState(RegData a) {return ValveState.Intermediate;} //температура
            /// <summary>
            /// The base defaults report an intermediate state and no low battery, so a module
            /// without its own decoding stays neutral.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] public virtual bool IsBatteryLow(RegData a) {return false;} //батарея разряжена?
            private int dataOffset;
            /// <summary>
            /// The offset shifts which reply data word subclasses read; MtM2Module reads index 10
            /// plus this offset.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] public int GetDataOffset() {return dataOffset;} //смещение в данных
            [MethodImpl(MethodImplOptions.NoInlining)] public void SetDataOffset(int a) {dataOffset = a;} //смещение в данных

            private int auxValue;
            [MethodImpl(MethodImplOptions.NoInlining)] public int GetAuxValue() {return auxValue;}
            [MethodImpl(MethodImplOptions.NoInlining)] public void SetAuxValue(int a) {auxValue = a;}

            //код, выводимый в сообщениях
            private int code;
            [MethodImpl(MethodImplOptions.NoInlining)] public int GetCode() {return code;}
            [MethodImpl(MethodImplOptions.NoInlining)] public void SetCode(int a) {code = a;}

            //ПЕРЕГРУЖАЕМЫЕ И АБСТРАКТНЫЕ

            //имя модуля
            public abstract string ModuleName {get;}

            //проверка, по ТИПУ ПРИБОРА данный модуль вообще надо проверять
            [MethodImpl(MethodImplOptions.NoInlining)] public virtual bool IsForTool(AsmAutoDetectEntry a)
            {
                // An entry without a tablet entry matches no module.
                if(a.PltEntry == null) {return false;}
                // This is a case-insensitive prefix match using current-culture upper-casing, so a
                // tablet named "мт-м2 x" matches the module name "МТ-М2".
                return a.PltEntry.Planshet.Name.ToUpper().StartsWith(ModuleName.ToUpper());
            }
            /// <summary>
            /// By default every matched module is checked; a subclass can return false to skip the
            /// check.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] public virtual bool NeedsCheck() {return true;}

            //значение для закрытия или раскрытия прибора
            [MethodImpl(MethodImplOptions.NoInlining)] public virtual long GetParamValue()
            {
                // Any action other than Закрытие, including an unset default, gets the opening
                // value.
                if(Action == ValveAction.Закрытие) {return 1214167515409L;} //закрытие
                return 1213899079953L; //открытие
            }

            //значение для закрытия или раскрытия прибора
            [MethodImpl(MethodImplOptions.NoInlining)] public virtual int GetCoreValue()
            {
                // The same rule as GetParamValue applies: only Закрытие selects the first value.
                if(Action == ValveAction.Закрытие) {return 141829;} //закрытие
                return 141825; //открытие
            }

            //операция при выполнении команды обработчиком или модулем
            [MethodImpl(MethodImplOptions.NoInlining)] public virtual void OnCommand(string a) {}
            /// <summary>
            /// The code is written in lowercase hex between dashes, so code 255 gives "-ff- ".
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] public virtual string GetCodePrefix() {return ("-" + Convert.ToString(GetCode(), 16) + "- ");}
            /// <summary>
            /// The code uses the same hex form as the prefix, so code 26 gives "-1a ВЫПОЛНЕН,".
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] public virtual string GetDoneText() {return ("-" + Convert.ToString(GetCode(), 16) + " ВЫПОЛНЕН,");}

            //конструкторы
            [MethodImpl(MethodImplOptions.NoInlining)] protected ValveModule() {}
        }

        #region МОДУЛИ ПЛАТФОРМЫ

        /// <summary>
        /// The valve state sits in the data word at index 10 plus the offset: bits 8–9 equal to 1
        /// mean open, 2 mean closed, and anything else means intermediate. For example, word 0x0100
        /// with offset 0 gives Open. An index past the end of the data gives Intermediate.
        /// </summary>
        private class MtM2Module : ValveModule
        {
            //имя модуля
            public override string ModuleName => "МТ-М2";

            //поля данных
            [MethodImpl(MethodImplOptions.NoInlining)] public override ValveState GetValveState(RegData a) {int i=10+GetDataOffset(); if(i>=a.DataB.Length) {return ValveState.Intermediate;} int f=a.DataB[i]; switch((f>>8)&0x03) {case 1: return ValveState.Open; case 2: return ValveState.Closed; default: return ValveState.Intermediate;}} //температура
            /// <summary>
            /// This reads the same word as the state. Bit 10 (0x0400) clear means the battery is
            /// low, so 0x0100 reports low and 0x0500 does not. An index past the end of the data
            /// reports not low.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] public override bool IsBatteryLow(RegData a) {int i=10+GetDataOffset(); if(i>=a.DataB.Length) {return false;} return (a.DataB[i]&0x0400)==0;} //батарея разряжена?
        }

        private partial class Mag2TkModule : ValveModule
        {
            private bool isIda;
            //проверка, по ТИПУ ПРИБОРА данный модуль вообще надо проверять
            [MethodImpl(MethodImplOptions.NoInlining)] public override bool IsForTool(AsmAutoDetectEntry a)
            {
                if(a.PltEntry == null) {return false;}
                // МТ-М2 tablets are accepted whatever this module's own name is. Other tablets
                // fall back to the base prefix match against ModuleName.
                if(a.PltEntry.Planshet.Name.ToUpper().StartsWith("МТ-М2")) {return true;}
                return base.IsForTool(a);
            }
        }

        #endregion
    }
}
