/*
 * Holds drilling results and depth-display settings in an object that the XmlSerrializedObject
 * base saves and loads. The overrides at the end give that base the file filter, the default
 * folder, the editor caption and a new instance. Properties marked Browsable(false) hold run state
 * such as report frames, results and the current drilling position, and are hidden from property
 * editors. DrilSize, Scale, RegInterval and MaxNoise are the editable settings, shown under their
 * display names. Scale ties the two sides together, because both CurrentDepth and MToPix multiply
 * by it.
 */
using System;
using System.Collections.Generic;
using Brideno.Registration;
using Brideno.Common;
using System.ComponentModel;

namespace Brideno.Plugins
{
    public class DrilResults : XmlSerrializedObject
    {
        /// <summary>
        /// Starts as an empty list, so ReportFrames is never null on a new object; the setter
        /// stores whatever list it is given, including null.
        /// </summary>
        List<ReportFrame> _rframes = new List<ReportFrame>();

        [Browsable(false)]
        public List<ReportFrame> ReportFrames
        {
            get { return _rframes; }
            set { _rframes = value;}
        }

        bool _nowDriling = false;

        [Browsable(false)]
        public bool NowDriling
        {
            get { return _nowDriling; }
            set { _nowDriling = value; }
        }

        decimal _nowDrilingDepth;

        [Browsable(false)]
        public decimal NowDrilingDepth
        {
            get { return _nowDrilingDepth; }
            set { _nowDrilingDepth = value; }
        }


        decimal _nowDrilingSize;

        [Browsable(false)]
        public decimal NowDrilingSize
        {
            get { return _nowDrilingSize; }
            set { _nowDrilingSize = value; }
        }

        decimal _nowDrilingPos;

        [Browsable(false)]
        public decimal NowDrilingPos
        {
            get { return _nowDrilingPos; }
            set { _nowDrilingPos = value; }
        }
        

        /// <summary>
        /// Same pattern as _rframes: it starts empty and the setter replaces it wholesale.
        /// </summary>
        List<DrilResult> _results = new List<DrilResult>();

        [Browsable(false)]
        public List<DrilResult> Results
        {
            get { return _results; }
            set { _results = value; }
        }



        decimal _position;

        [Browsable(false)]
        public decimal Position
        {
            get { return _position; }
            set { _position = value; }
        }

        [Browsable(false)]
        public decimal CurrentDepth
        {
            // Negates Position and then scales it. For example, Position -3 with Scale 2 gives
            // CurrentDepth 6, and a zero Scale makes every depth 0.
            get { return (-_position) * Scale; }
        }

        decimal _startDepth;
        [Browsable(false)]
        public decimal StartDepth
        {
            get
            {
                return _startDepth;
            }
            set
            {
                _startDepth = value;
            }
        }

        decimal _drilSize;
        [GDisplayName("Длина штанги, м")]
        [TypeConverter(typeof(NormDecimalConverter))]
        public decimal DrilSize
        {
            get
            {
                return _drilSize;
            }
            set
            {
                _drilSize = value;
            }
        }

        decimal scale;
        [GDisplayName("Масштаб глубины (точек на мм)")]
        [TypeConverter(typeof(NormDecimalConverter))]
        public decimal Scale
        {
            get
            {
                return scale;
            }
            set
            {
                scale = value;
            }
        }

        int regInterval;
        [GDisplayName("Интервал регистрации, с")]
        public int RegInterval
        {
            get
            {
                return regInterval;
            }
            set
            {
                regInterval = value;
            }
        }

        double _maxNoise;
        [GDisplayName("Порог шумомера")]
        [TypeConverter(typeof(NormDoubleConverter))]
        public double MaxNoise
        {
            get
            {
                return _maxNoise;
            }
            set
            {
                _maxNoise = value;
            }
        }

        decimal _noiseDelay;
        /// <summary>
        /// Browsable(false) keeps this out of the property editor even though it has a display name
        /// and a converter.
        /// </summary>
        [Browsable(false)]
        [GDisplayName("Задержка показания шумомера, с")]
        [TypeConverter(typeof(NormDecimalConverter))]
        public decimal NoiseDelay
        {
            get
            {
                return _noiseDelay;
            }
            set
            {
                _noiseDelay = value;
            }
        }

        public int MToPix(decimal m)
        {
            // Converts metres to pixels as m times 50 times scale, plus a fixed offset of 20, and
            // the int cast truncates toward zero. For example, m 2 with scale 1.5 gives
            // 2·50·1.5+20 = 170. A result outside int range makes the decimal-to-int cast throw
            // OverflowException.
            return (int)((m*50M)*scale+20M);
        }


        public void MakeExcelReport(string templateFile, string fileName, bool open)
		{
		}

        public DrilResults()
        {
        }

        public override string FileFilter
        {
            get { return "Файлы данных бурения (*.glg)|*.glg"; }
        }

        public override string DefaultDir
        {
            get 
            {
                // Joins the path to the Documents folder by string concatenation with a backslash,
                // so it assumes Windows path separators.
                return System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
                 + "\\CDMT11\\Configs";
            }
        }

        public override XmlSerrializedObject CreateNew()
        {
            // Gives the base class a new instance of this concrete type, with empty lists and zero
            // settings.
            return new DrilResults();
        }

        public override string EditorCaption
        {
            get { return "Редактор параметров коррекции глубины"; }
        }

    }
}
