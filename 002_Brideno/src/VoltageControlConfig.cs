/*
 * Holds voltage-control settings with their defaults, kept as XML through the XmlSerrializedObject
 * base and shown in a property editor with the display names and ordering given by the attributes.
 * LoadFromFile and GetClone wrap the base's FromFile and Clone. Setters store values as given,
 * except that UGetExpr is lowercased and AccumFrameCount has a floor of 4.
 */
using Brideno.Properties;
using System;
using System.Xml.Serialization;

namespace Brideno
{
    [System.ComponentModel.TypeConverter(typeof(PropertySorter))]
    [GlobalizedObject("Brideno.Properties.AVC")]
    public class VoltageControlConfig : XmlSerrializedObject
    {
        public static VoltageControlConfig LoadFromFile(string fileName)
        {
            return XmlSerrializedObject.FromFile<VoltageControlConfig>(fileName);
        }

        public VoltageControlConfig GetClone()
        {
            // The as cast yields null rather than throwing if Clone returns an object of another
            // type.
            return this.Clone() as VoltageControlConfig;
        }

        public override string EditorCaption
        {
            get { return ""; }
        }

        public override string DefaultDir
        {
            get { return ""; }
        }

        /// <summary>
        /// The new instance holds the field defaults below, for example DisaredU 50 V and MaxI 100
        /// mA.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            return new VoltageControlConfig();
        }

        public override string FileFilter
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        private string _UGetExpr = "u";
        [GDisplayNameAttribute("Формула для напряжения")]
        public string UGetExpr
        {
            get { return _UGetExpr; }
            set
            {
                // The value is lowercased on assignment, so "U*2" is kept as "u*2"; assigning null
                // throws here.
                _UGetExpr = value.ToLower();
            }
        }

        private int _Tolerance = 5;
        [GDisplayNameAttribute("Допустимое отклонение, В")]
        public int Tolerance
        {
            get { return _Tolerance; }
            set { _Tolerance = value; }
        }

        private int _AccumFrameCount = 10;
        [GDisplayNameAttribute("Количество кадров данных для сбора статистики")]
        public int AccumFrameCount
        {
            get { return _AccumFrameCount; }
            set
            {
                _AccumFrameCount = value;
                // Values under 4 are raised to 4, so 2 becomes 4 while 10 stays 10.
                if (_AccumFrameCount < 4)
                {
                    _AccumFrameCount = 4;
                }
            }
        }

        private int _VoltageChangeStep = 2;
        [GDisplayNameAttribute("Шаг изменения напряжения, В")]
        public int VoltageChangeStep
        {
            get { return _VoltageChangeStep; }
            set { _VoltageChangeStep = value; }
        }

        private int _StartU = 55;
        /// <summary>
        /// Hidden from the property editor by Browsable(false), so it keeps its default of 55
        /// unless code or a loaded file sets it.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [GDisplayNameAttribute("Начальное напряжение, В")]
        public int StartU
        {
            get { return _StartU; }
            set { _StartU = value; }
        }

        private int _DisaredU = 50;
        [GDisplayNameAttribute("Желаемое напряжение, В")]
        public int DisaredU
        {
            get { return _DisaredU; }
            set { _DisaredU = value; }
        }

        private int _MaxI = 100;
        [GDisplayNameAttribute("Максимальный ток, мА")]
        public int MaxI
        {
            get { return _MaxI; }
            set { _MaxI = value; }
        }

        private int _MaxRegistratorU = 70;
        [GDisplayNameAttribute("Максимальное напряжение на Вулкане, В")]
        public int MaxRegistratorU
        {
            get { return _MaxRegistratorU; }
            set { _MaxRegistratorU = value; }
        }

        private int _VoltageChanel = 5;
        [GDisplayNameAttribute("Канал напряжения (kb)")]
        public int VoltageChanel
        {
            get { return _VoltageChanel; }
            set { _VoltageChanel = value; }
        }

        /// <summary>
        /// This auto-property has no default and stays null until set. Unlike VoltageChanel, it
        /// holds a channel name rather than a number.
        /// </summary>
        [GDisplayNameAttribute("Канал напряжения (название канала)")]
        public string VoltageChanelCh
        {
            get ;
            set ;
        }
    }
}
