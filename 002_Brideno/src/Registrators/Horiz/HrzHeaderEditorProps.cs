/*
 * Presents an HrzHeader in a property editor as a flat set of labelled, grouped properties and
 * writes accepted edits back. The constructor uses TypeDescriptor to copy, from the header, every
 * property whose name matches one of this class's properties, and it keeps the header reference.
 * ShowEditor edits an XML copy. Only when the editor returns a result does it copy the matching
 * properties back onto the header and call CalcCRC_CS. A property with no same-named counterpart
 * on the other type is skipped in both directions.
 */
using System;
using static Brideno.GlobalUI;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Linq;

namespace Brideno.Registrators.Horiz
{
    public class HrzHeaderEditorProps
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to recreate this type.
        /// </summary>
        public HrzHeaderEditorProps() { }

        /// <summary>
        /// Left out of XML, so the copy made in ShowEditor carries no header, and hidden from the
        /// editor grid.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public HrzHeader HrzHeader { get; set; }

        public HrzHeaderEditorProps(HrzHeader h)
        {
            // TypeDescriptor.GetProperties(Type) also lists members marked Browsable(false), so
            // PribSN is copied even though the editor hides it.
            var props = TypeDescriptor.GetProperties(typeof(HrzHeader)).Cast<PropertyDescriptor>();
            var myprops = TypeDescriptor.GetProperties(typeof(HrzHeaderEditorProps)).Cast<PropertyDescriptor>();
            foreach (var prm in props)
            {
                var myprm = myprops.FirstOrDefault(p => p.Name == prm.Name);
                if (myprm != null)
                {
                    myprm.SetValue(this, prm.GetValue(h));
                }
            }
            HrzHeader = h;
        }

        public async Task<bool> ShowEditor()
        {
            // The editor works on a copy, so a cancelled dialog, which returns null, leaves both
            // this object and the header unchanged.
            var copy = this.CloneXml();
            var res = await UI.EditObjectProps(copy, "Редактирование шапки hrz");
            if (res != null)
            {
                var props = TypeDescriptor.GetProperties(typeof(HrzHeaderEditorProps)).Cast<PropertyDescriptor>();
                var myprops = TypeDescriptor.GetProperties(typeof(HrzHeader)).Cast<PropertyDescriptor>();
                foreach (var prm in props)
                {
                    var myprm = myprops.FirstOrDefault(p => p.Name == prm.Name);
                    if (myprm != null)
                    {
                        // Values are read from the edited copy res and written to this.HrzHeader;
                        // this object's own properties keep the values they got at construction.
                        myprm.SetValue(this.HrzHeader, prm.GetValue(res));
                    }
                }
                HrzHeader.CalcCRC_CS();
                return true;
            }
            return false;
        }


        [Category("Параметры прибора")]
        [DisplayName("Название прибора")]
        public string PribName { get; set; }

        [Category("Время")]
        [DisplayName("Время синхронизации таймера")]
        [TypeConverter(typeof(DateTimeConverterSecs))]
        public DateTime SyncDateTime { get; set; }

        [Category("Параметры записи")]
        [DisplayName("Частота регистрации, мс")]
        public int RegFreq { get; set; }

        [Category("Параметры записи")]
        [DisplayName("Длина блока данных, байт")]
        public int BlockSize { get; set; }

        [Category("Время")]
        [DisplayName("Секундный счетчик начала регистрации, с")]
        public int TimeStartSec { get; set; }

        [Category("Время")]
        [DisplayName("Секундный счетчик конца регистрации, с")]
        public int TimeStopSec { get; set; }

        [Category("Время")]
        [DisplayName("Текущее значение секундного счетчика, с")]
        public int TimeCurSec { get; set; }

        [Category("Время")]
        [DisplayName("Секундный счетчик при ПостСинхронизации, с")]
        public int TimeCurSecAfter { get; set; }

        [Category("Время")]
        [DisplayName("ПостСинхронизация возможна")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool SyncError { get; set; }



        [DisplayName("Тип прибора")]
        [Category("Параметры прибора")]
        public int PribType { get; set; }

        /// <summary>
        /// Hidden from the grid but still copied in both directions; the grid shows PribSN1 and
        /// PribSN2 instead.
        /// </summary>
        [Category("Параметры прибора")]
        [DisplayName("Серийный номер прибора")]
        [Browsable(false)]
        public int PribSN { get; set; }


        [Category("Параметры прибора")]
        [DisplayName("Серийный номер 1 прибора")]
        public int PribSN1 { get; set; }

        [Category("Параметры прибора")]
        [DisplayName("Серийный номер 2 прибора")]
        public int PribSN2 { get; set; }

        [Category("Регистратор")]
        [DisplayName("Серийный номер регистратора")]
        public int RegSN { get; set; }

        [Category("Скважина")]
        [DisplayName("Информация о площади")]
        public string Field { get; set; }

        [Category("Скважина")]
        [DisplayName("Информация о скважине")]
        public string Hole { get; set; }

        [Category("Скважина")]
        [DisplayName("Номер каротажа")]
        public int NLogging { get; set; }

        [Category("Параметры прибора")]
        [DisplayName("Параметр настройки прибора")]
        public int PribParam { get; set; }



        [Category("Время")]
        [DisplayName("Плановая продолжительность регистрации, с")]
        public int RegDuration { get; set; }

        [Category("Время")]
        [DisplayName("Плановое время начала регистрации")]
        [TypeConverter(typeof(DateTimeConverterSecs))]
        public DateTime RTC_time_to_start { get; set; }

        [Category("Время")]
        [DisplayName("Плановое время окончания регистрации")]
        [TypeConverter(typeof(DateTimeConverterSecs))]
        public DateTime RTC_time_to_stop { get; set; }

        [Category("Время")]
        [DisplayName("Фактическое время начала регистрации")]
        [TypeConverter(typeof(DateTimeConverterSecs))]
        public DateTime RTC_time_started { get; set; }

        [Category("Время")]
        [DisplayName("Фактическое время окончания регистрации")]
        [TypeConverter(typeof(DateTimeConverterSecs))]
        public DateTime RTC_time_stopped { get; set; }

        [Category("Время")]
        [DisplayName("Время регистратора при постсинхронизации")]
        [TypeConverter(typeof(DateTimeConverterSecs))]
        public DateTime RTC_time_postsync { get; set; }

        [Category("Время")]
        [DisplayName("Время постсинхронизации")]
        [TypeConverter(typeof(DateTimeConverterSecs))]
        public DateTime SyncDateTimeAfter { get; set; }
    }
}
