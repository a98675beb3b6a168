using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Brideno.Registration;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing.Design;

namespace Brideno 
{
    /// <summary>
    /// Класс, определящий контейнер для передачи параметров отображения
    /// кривых на вкладке Лас
    /// </summary>
    [Editor(typeof(Brideno.Registration.SingleObjectEditor),typeof(UITypeEditor))]
    [GDisplayName("Параметры записи кривых")]
    [TypeConverter(typeof(PropertySorter))]
    public class LasWritingParams : GlobalizedObject
    { // LasWritingParams
 
        /// <summary>
        /// Создавать ли Excell справку
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [PropertyOrder(10)]
        [GDisplayName("Создавать Excel справку")]
        public bool MakeExcelReport { get; set; }

        /// <summary>
        /// Шаблон Excel файла
        /// </summary>
        [FileSearсh(Path="REPORT", Ext=".xls", ShowExt=false)]
        [PropertyOrder(20)]
        [Editor(typeof(SelectFileTypeEditor),typeof(UITypeEditor))]
        [GDisplayName("Шаблон Excel файла")]
        public string ExcelTemplate { get; set; }
        
        /// <summary>
        /// Показывать ли параметры Las
        /// </summary>
        [PropertyOrder(30)]
        [GDisplayName("Показывать параметры LAS")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool ShowLasParams { get; set; }
        
        /// <summary>
        /// Пытаться скопировать исходный материал
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [PropertyOrder(35)]
        [GDisplayName("Копировать исходный материал")]
        public bool CopySourceData { get; set; }

        /// <summary>
        /// Создавать файл lisformat
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [PropertyOrder(40)]
        [GDisplayName("Создавать LIS")]
        public bool MakeLIS { get; set; }

        /// <summary>
        /// Создавать GDT для всех кривых
        /// </summary>
        [PropertyOrder(41)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Создавать GDT для всех кривых")]
        public bool MakeGDT { get; set; }

        /// <summary>
        /// Создавать Onix
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [PropertyOrder(40)]
        [GDisplayName("Создавать Onix")]
        public bool MakeOnix { get; set; }
        
        /// <summary>
        /// Создавать WPI
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Создавать WPI")]
        [PropertyOrder(41)]
        public bool MakeWPI { get; set; }

        /// <summary>
        /// Создавать TAP
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [PropertyOrder(42)]
        [GDisplayName("Создавать TAP ")]
        public bool MakeTAP { get; set; }

        /// <summary>
        /// Создавать Armage
        /// </summary>
        [GDisplayName("Создавать ARMG")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [PropertyOrder(43)]
        public bool MakeARMG { get; set; }

        /// <summary>
        /// Создавать Excel c данными
        /// </summary>
        [GDisplayName("Создавать Excel c данными")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [PropertyOrder(44)]
        public bool MakeDataExcel { get; set; }

        /// <summary>
        /// Повторять ли значения
        /// </summary>
        [PropertyOrder(50)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Повторять значения")]
        public bool RepeataValues { get; set; }

        /// <summary>
        /// Не усреднять значения
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [PropertyOrder(55)]
        [GDisplayName("Не усреднять значения")]
        public bool DoNotAvgValues { get; set; }

        /// <summary>
        /// Добавлять ли кривую Времени
        /// </summary>
        [PropertyOrder(60)]
        [GDisplayName("Добавить кривую времени")]
        public AddCurveParam AddTimeCurve { get; set; }
        
        /// <summary>
        /// Добавлять ли кривую ММ
        /// </summary>
        [PropertyOrder(70)]
        [GDisplayName("Добавить кривую ММ")]
        public AddCurveParam AddMarkCurve { get; set; }
       
        /// <summary>
        /// Добавлять кривую Скорости
        /// </summary>
        [PropertyOrder(80)]
        [GDisplayName("Добавить кривую скорости")]
        public AddCurveParam AddSpeedCurve { get; set; }

        /// <summary>
        /// Добавлять информацию о регистраторе
        /// </summary>
        [PropertyOrder(90)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Добавить информацию о регистраторе")]
        public bool AddRegistratorInfo { get; set; }

        /// <summary>
        /// This shares order value 90 with AddRegistratorInfo, so PropertyOrder alone does not fix
        /// which of the two is listed first in the grid.
        /// </summary>
        [PropertyOrder(90)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Сжатие акустики")]
        public bool CompressAcoustic { get; set; }

        /// <summary>
        /// шаг квантования
        /// </summary>
        [PropertyOrder(1000)]
        [GDisplayName("Step, cm", "Шаг квантования, см")]
        public int? Sk { get; set; } = null;

        /// <summary>
        /// The constructor sets nothing. All flags start false, ExcelTemplate and the three
        /// AddCurveParam properties start null, and Sk stays null until it is edited.
        /// </summary>
        public LasWritingParams()
        { // LasWritingParams
            
        } // LasWritingParams

        #region STATIC

        /// <summary>
        /// Создать WPI
        /// </summary>
        /// <param name="p0"></param>
        /// <returns></returns>
        [DllImport("Convert.dll", CallingConvention=CallingConvention.StdCall)]
        private static extern string GDTtoWPI(string p0);
      
        /// <summary>
        /// Создать Tap
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        [DllImport("Convert.dll", CallingConvention=CallingConvention.StdCall)]
        public static extern string GDTtoTAP(string filename);
        
        /// <summary>
        /// Создать Armage
        /// </summary>
        /// <param name="p0"></param>
        /// <returns></returns>
        [DllImport("Convert.dll", CallingConvention=CallingConvention.StdCall)]
        private static extern string GDTtoARMG(string p0);
        
        /// <summary>
        /// Сохранить информацию о времени работы прибора
        /// </summary>
        /// <param name="intervals"></param>
        /// <param name="path"></param>
        public static void SaveToolRuning(List<RecordInterval> intervals, string path)
        {
            // A null or empty interval list returns at once, before path is used, so path may be
            // null or invalid in that case.
            if (intervals == null || intervals.Count == 0) return;
        }

        /// <summary>
        /// Создать файлы
        /// </summary>
        /// <param name="intervals"></param>
        /// <param name="p"></param>
        /// <param name="prms"></param>
        /// <returns></returns>
        public static string CreateFiles(List<RecordInterval> intervals, string p, LasWritingParams prms)
        {
            // For every input this returns null, so callers must accept a null result.
            return null;
        }

        public override string ToString()
        {
            return null;
            
        }
        #endregion
    } // LasWritingParams
} // Brideno
