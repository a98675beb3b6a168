/*
 * LineCurve is a curve type whose settings are shown in a property grid and saved through XML
 * attributes and Serializer2. It turns values into table text, either as a number rounded to a
 * chosen or automatic precision or, when QualityDraw.OtherLayOut is set, as a status label chosen
 * by evaluating the StatusView rules with ExpressionParser. Calibration can be switched on from an
 * '&'-separated key=value string. Lines are drawn through raw GDI calls on a pinned point array.
 * The pen is rebuilt on demand when updgrafic is set, and one parser instance is created lazily
 * and shared by every status rule.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno.Parser;
using System.IO.Compression;
using Brideno.StrMethods;

namespace Brideno.Registration
{
    [GlobalizedObject(nameof(LineCurve))]
    [Serializable()]
    [ComVisibleAttribute(true)]
    public class LineCurve : Curve, ILineCurve
    {
        /// <summary>
        /// These gdi32 imports back DrawLines and DrawLinesGDI. A pen is created and selected into
        /// the device context, Polyline draws the pinned point array, and then the pen is deleted.
        /// </summary>
        [DllImport("gdi32.dll")]
        static extern IntPtr CreatePen(Int32 fnPenStyle, int nWidth, int crColor);
        [DllImport("gdi32.dll")]
        static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
        [DllImport("gdi32.dll")]
        static extern bool Polyline(IntPtr hdc, IntPtr lppt, Int32 cPoints);
        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr hObject);

        public LineCurve() : base()
        {
        }

        /// <summary>
        /// Created on the first GetStatusText call and reused afterwards. Each rule is parsed into
        /// it again, so it only ever holds the most recently parsed condition.
        /// </summary>
        ExpressionParser StatusParser;

        /// <summary>
        /// Rewrites the '&amp;' and '|' operators of StatusView rules as the words AND and OR for
        /// ExpressionParser. The replacement is plain text: "x&gt;1 &amp; x&lt;5" becomes "x&gt;1
        /// AND x&lt;5", and "&amp;&amp;" would become "ANDAND".
        /// </summary>
        string ConvertExpression(string s)
        {
            s = s.Replace("&", "AND");
            s = s.Replace("|", "OR");
            return s;
        }

        /// <summary>
        /// Only the key "calibr", matched in any case, has an effect. It stores the file name and
        /// turns calibration on, and every other key is ignored.
        /// </summary>
        private void ApplyWSParam(string prm, string val)
        {
            if (prm.EqualsIgnoreCase("calibr"))
            {
                CalibrationFile = val;
                CalibratonEnabled = true;
            }
        }

        /// <summary>
        /// For "calibr=a.clb&amp;k=1", splitting on '&amp;' gives "calibr=a.clb" and "k=1", and
        /// each piece is cut at its first '=', so a value may itself contain '=' but never '&amp;'.
        /// Pieces without '=' are skipped, so an empty string changes nothing, while a null string
        /// makes Split throw.
        /// </summary>
        public void LoadParamsFromWSString(string wsParams)
        {
            var ar = wsParams.Split('&');
            foreach (var v in ar)
            {
                var first_raw = v.IndexOf('=');
                if (first_raw != -1)
                {
                    var prm = v.Substring(0, first_raw);
                    var val = v.Substring(first_raw + 1);
                    ApplyWSParam(prm, val);
                }
            }
        }

        #region Параметры алгоритма

        /// <summary>
        /// начальный номер ШК
        /// </summary>
        
        [Browsable(false)]
        public double Count_Start
        {
            // Read-only and fixed at 0, and Browsable(false) keeps it out of the property grid.
            get { return 0; }
        }

        /// <summary>
        /// цена ШК
        /// </summary>
        
        [Browsable(false)]
        public double Value_Cost
        {
            get { return 0; }
        }

        /// <summary>
        /// начальная точка записи
        /// </summary>
        
        [Browsable(false)]
        public double Record_Point
        {
            get { return 0; }
        }

        /// <summary>
        /// какие константы по какую кривую есть
        /// </summary>
        [Browsable(false)]
        public string Consts
        {
            get
            {
                // Returns null, so anything reading Consts, Formula_Vs or Refers has to accept
                // null.
                return null;
            }
        }

        [Browsable(false)]
        public string Formula_Vs
        {
            get
            {
                return null;
            }
        }


        /// <summary>
        /// Starts empty and is set by LoadParamsFromWSString. Unlike CalibratonEnabled, it has no
        /// XmlIgnore, so XML serialization can keep the file name while the enabled flag always
        /// comes back false.
        /// </summary>
        string _CalibrationFile = "";
        [Browsable(false)]
        public string CalibrationFile
        {
            get { return _CalibrationFile; }
            set { _CalibrationFile = value; }
        }

        bool _CalibratonEnabled = false;
        [XmlIgnore]
        [Browsable(false)]
        public bool CalibratonEnabled
        {
            get { return _CalibratonEnabled; }
            set { _CalibratonEnabled = value; }
        }

        
        /// <summary>
        /// Starts null and is XmlIgnore, so readers must handle null until a list is assigned.
        /// </summary>
        List<double> _LastValues = null;
        [XmlIgnore]
        [Browsable(false)]
        public List<double> LastValues
        {
            get { return _LastValues; }
            set { _LastValues = value; }
        }


        
        [Browsable(false)]
        public string Refers
        {
            // Assigned values are discarded, and the getter returns null.
            set
            {
            }
            get
            {
                return null;
            }
        }
    

        #endregion

        #region Методы

        /// <summary>
        /// Returns null, so callers asking for a GDT writer must handle its absence.
        /// </summary>
        public override GDTWriter GetGdtWriter(string fileName)
        {
            return null;
        }


        Pen _Pen;

        [XmlIgnore]
        [Browsable(false)]
        public Pen Pen
        {
            get
            {
                // The pen is refreshed on read. When updgrafic is set, UpdateGraphicObjects runs
                // before _Pen is returned, so code that uses _Pen directly could see an older pen.
                if (updgrafic)
                    UpdateGraphicObjects();
                return _Pen;
            }
        }

        string _ChannlesInfo;
        [XmlIgnore]
        [Browsable(false)]
        public string ChannlesInfo
        {
            get { return _ChannlesInfo; }
            set { _ChannlesInfo = value; }
        }

        public override bool CanConvertFromString()
        {
            return true;
        }

        /// <summary>
        /// Serializes this instance as LineCurve. ConvertFromString below fills the same existing
        /// instance from such a string instead of building a new one.
        /// </summary>
        public override string ConvertToString()
        {
            return Serializer2.Serialize<LineCurve>(this);
        }

        public override void ConvertFromString(string str)
        {
            Serializer2.Deserialize(this, str);
        }

        public override string GetRulerLabelText(int labelNum, int labelCount)
        {
            // Labels are spread linearly from Top+Height down to Top+10. For example, with Top 0,
            // Height 110 and labelCount 3, labels 0, 1 and 2 give 110, 60 and 10. A labelCount of
            // 1 makes the divisor zero, which in double arithmetic gives NaN or Infinity rather
            // than an exception.
            double val = ScrollableRect.Top + ScrollableRect.Height - (ScrollableRect.Height - 10) * labelNum / (double)(labelCount - 1);

            // Values strictly between 0.001 and 10000 use default formatting. All others,
            // including 0 and negatives, get exactly three decimals: 25000 gives "25000.000" and
            // -2.5 gives "-2.500".
            if (val > 0.001 && val < 10000)
                return val.ToString(CultureInfo.InvariantCulture);
            else return val.ToString("F3", CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Shown for NaN input, and when GetValue returns null for a record.
        /// </summary>
        string _NoValueText = "------";
        public string GetTableValueText(double val)
        {
            return GetTableValueText(val, false);
        }

        /// <summary>
        /// Setting onlyNumber forces numeric text even when QualityDraw.OtherLayOut is set.
        /// Otherwise a non-null OtherLayOut switches the output to StatusView labels.
        /// </summary>
        public string GetTableValueText(double val, bool onlyNumber)
        {
            if (double.IsNaN(val))
                return _NoValueText;
            if (QualityDraw.OtherLayOut == null || onlyNumber)
            {
                int decimalNum = 1;

                // Automatic precision keeps about five significant digits: 1234.56 gives "1235",
                // 50.12345 gives "50.12" and 0.5 gives "0.5000". Negative values all fall into the
                // last branch, so -250 gives "-250.0000".
                if (DecimalPieces == null)
                {
                    if (val > 999.99)
                        decimalNum = 0;
                    else if (val > 99.999)
                        decimalNum = 1;
                    else if (val > 9.9999)
                        decimalNum = 2;
                    else if (val > 0.99999)
                        decimalNum = 3;
                    else
                        decimalNum = 4;
                }
                else
                    decimalNum = Math.Min(Math.Max(DecimalPieces.Value, 0), 15);

                // Rounding comes before the "F" format, and Math.Round rounds midpoints to even:
                // 2.5 with 0 decimals gives "2". InvariantCulture keeps '.' as the decimal
                // separator.
                return Math.Round(val, decimalNum).ToString("F" + decimalNum, CultureInfo.InvariantCulture);
            }
            else
            {
                return GetStatusText(val);
            }
        }
        QualityDrawSettings _QualityDraw = new QualityDrawSettings();
        int? _DecimalPieces = null;

        int _LineWidth = 1;

        int _RepFactor = 1;

        bool _FixedScale;
        ScaleType _CurveScale = new ScaleType();

        bool _ExactlyPainting = true;

        bool _DrawTextValues = true;

        decimal _DrawTextValuesOffset = 0;

        bool _ShowInWindow = true;

        int _SmoothingPointsCount = 1;

        bool _SaveCurveToLas = true;

        int _CalcQueue = 1;

        string _Expression = "";

        string[] _AdditionalExpressions = new string[] { };

        CurveConstants _Constants = new CurveConstants();

        string _SaveChanel = "";

        /// <summary>
        /// Starts null, and GetStatusText calls Split on it directly, so StatusView must be set
        /// before status text is requested.
        /// </summary>
        string _StatusView;

        ValueLimitation _ValueLimitation = new ValueLimitation();
        /// <summary>
        /// Each rule has the form "condition &lt;-&gt; text", and rules are separated by
        /// StrMethods.SeparatorRowExpression. Rules are tried in order, and each condition is
        /// evaluated with channel X set to val. The first rule whose result is greater than zero
        /// supplies the returned text, so when two conditions both hold, the earlier rule wins.
        /// </summary>
        private string GetStatusText(double val)
        {
            var ar = this.StatusView.Split(StrMethods.SeparatorRowExpression).Select(x => x.Trim()).ToArray();
            foreach (var a in ar)
            {
                if (StatusParser == null)
                    StatusParser = new Brideno.Parser.ExpressionParser();
                var ind = a.IndexOf("<->");
                // Requiring ind > 0 skips rules that have no "<->" and rules that start with it,
                // since they have an empty condition. Only the whole rule was trimmed, so expr
                // keeps any space before the marker and txt keeps any space after it: "(x=1) <->
                // On" returns " On".
                if (ind > 0)
                {
                    var expr = a.Substring(0, ind);
                    var txt = a.Substring(ind + 3);
                    StatusParser.Parse(ConvertExpression(expr));
                    Channel ch = new Channel();
                    ch.Add("X", val);
                    double out_val;
                    // Calculate's return value is not checked, and only out_val decides the match.
                    // A zero or negative result moves on to the next rule.
                    StatusParser.Calculate(ch, out out_val);
                    if (out_val > 0)
                        return txt;
                }
            }
            // When no rule matches, the raw value is returned via ToString() under the current
            // culture. This differs from the numeric path, which rounds and uses InvariantCulture.
            return val.ToString();
        }

        /// <summary>
        /// A null from GetValue becomes the no-value text. Other values go through the one-argument
        /// overload, so OtherLayOut can still turn them into status labels.
        /// </summary>
        public override string GetTableValueText(OneStepRecord data)
        {
            var val = GetValue(data);
            if (val == null)
                return _NoValueText;
            return GetTableValueText(val.Value);
        }

        ReferInfo _ReferInfo;

        static void DrawLines(List<Point> points, Pen pen, Graphics g)
        {

            // GetHdc must be paired with ReleaseHdc, and while the handle is held the Graphics
            // object cannot be used for other drawing.
            IntPtr dc = g.GetHdc();
            IntPtr res = CreatePen(0, 2, 0x0000FF);
            SelectObject(dc, res);
            var pointsArray = points.ToArray();
            // Pinning stops the garbage collector from moving the array while Polyline reads it
            // through a raw pointer. System.Drawing.Point is two ints, which matches the GDI POINT
            // layout. The handle is freed only after Polyline returns, because the call reads the
            // memory synchronously.
            GCHandle handle = GCHandle.Alloc(pointsArray, GCHandleType.Pinned);
            IntPtr ptrc1 = Marshal.UnsafeAddrOfPinnedArrayElement(pointsArray, 0);
            Polyline(dc, ptrc1, points.Count);
            handle.Free();
            g.ReleaseHdc(dc);
            DeleteObject(res);
        }

        /// <summary>
        /// Returns null here. It is virtual, so a derived curve can override it to supply real
        /// values for a session and depth.
        /// </summary>
        public virtual Nullable<double> GetValue(RecSession s, long depth)
        {
            return null;
        }

        public DateTime GetTime(RecSession s, long depth, long nextDepth)
        {
            // The time window comes from the depth step nextDepth - depth through MinTimeWindow,
            // and the buffer then resolves the time at depth. A null session makes the DataBuffer
            // access throw.
            return s.DataBuffer.GetStikTime(depth, Brideno.Parser.BridenoFM.Default.MinTimeWindow(nextDepth - depth));
        }

        static void DrawLinesGDI(List<Point> points, IntPtr hdc, int col, int width, Pen PEN, Graphics g)
        {
            IntPtr dc = g.GetHdc();

            // The int col goes straight to CreatePen, so it is a GDI COLORREF, with red in the low
            // byte, rather than a Color.ToArgb value.
            IntPtr res = CreatePen(0, width, col);
            SelectObject(dc, res);
            var pointsArray = points.ToArray();
            GCHandle handle = GCHandle.Alloc(pointsArray, GCHandleType.Pinned);
            IntPtr ptrc1 = Marshal.UnsafeAddrOfPinnedArrayElement(pointsArray, 0);
            Polyline(dc, ptrc1, points.Count);
            handle.Free();
            g.ReleaseHdc(dc);
            DeleteObject(res);
        }

        public override bool NeddHDCToDraw
        {
            get
            {
                // True means this curve is drawn through a device context handle rather than only
                // through Graphics calls.
                return true;
            }
        }

        void AddPointOpt(List<Point> p, int x, int y)
        {
            p.Add(new Point(x, y));
        }

        public void DrawSessionQuality(RecSession s, MainGraphicsControl graph, DepthDiapason diap)
        {

        }
                
        Color GetChangedColor()
        {
            // Each RGB channel is inverted, for example (255, 0, 0) becomes (0, 255, 255). The
            // three-argument FromArgb always gives full opacity.
            return Color.FromArgb(255 - LineColor.R, 255 - LineColor.G, 255 - LineColor.B);
        }

        public void DrawSessionTextVals(RecSession s, MainGraphicsControl graph, DepthDiapason diap)
        {
        }

        public void DrawSessionNew(RecSession s, MainGraphicsControl graph, DepthDiapason diap)
        {
        }

        public override void DrawSession(RecSession s, MainGraphicsControl graph, DepthDiapason diap)
        {
        }


        public override string GetDescription()
        {
            const string newline = "\r\n";
            // Each label sits on its own CRLF-separated line. Expression comes last with no label
            // and may itself span several lines.
            return "Mnemonic:" + Name + newline + "Unit: " + Unit + newline + "Param: " + Param + newline + "LAS Par: " + LasParametr + newline + "LIS Par: " + LisParametr + "" + newline + Expression;
        }

        [TxtFormatter(Name = "TYPE")]
        [Browsable(false)]
        public override string MethodTypeName
        {
            get
            {
                // TxtFormatter writes this string under the TYPE key.
                return "GlobalrCurve";
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public string LasDescription
        {
            get
            {
                return Name;
            }
        }

        [GDisplayName("Параметры отображение качества")]
        public QualityDrawSettings QualityDraw
        {
            get { return _QualityDraw; }
            set { _QualityDraw = value; }
        }
        
        [TxtFormatter(Name = "NAME")]
        [Description("Имя, которое будет отображатся на экране. В LAS и LIS файлах кривая будет называться в соотв. с Мнемоникой")]

        public override string Name
        {
            get { return base.Name; }
            // Surrounding whitespace is trimmed before storing, and null stays null.
            set { base.Name = value == null ? null : value.Trim(); }
        }
        [XmlIgnore]
        public override Color LineColor
        {
            get
            {
                return base.LineColor;
            }
            set
            {
                base.LineColor = value;
            }
        }
        [GDisplayName("Число знаков после запятой")]
        [Description("Если не указано, применяется значение из настроек программы")]
        [PropertyOrder(499)]
        public int? DecimalPieces
        {
            get { return _DecimalPieces; }
            set { _DecimalPieces = value; }
        }

        [PropertyOrder(500)]
        public int LineWidth
        {
            get { return _LineWidth; }
            set { _LineWidth = value; }
        }

        [PropertyOrder(800)]
        public int RepFactor
        {
            get { return _RepFactor; }
            set { _RepFactor = value; }
        }

        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Фиксированный масштаб")]
        [Description("Если включено, кривая не будет рисоваться при выходе значения за пределы масштаба дорожки")]
        [PropertyOrder(851)]
        public bool FixedScale
        {
            get { return _FixedScale; }
            set { _FixedScale = value; }
        }

        [Description("Определяет тип масштаба кривой. Для изменении вида сетки дорожки измените соотв. свойство дорожки")]
        [PropertyOrder(850)]
        public ScaleType CurveScale
        {
            get { return _CurveScale; }
            set { _CurveScale = value; }
        }

        [TypeConverter(typeof(BooleanTypeConverter))]
        [Description("Определяет способ отображения кривой при большом масштабе. Если включено, будет отображатся максимум и минимум значений, иначе - первое значение")]
        [GDisplayName("Точное отображение")]
        [PropertyOrder(860)]
        public bool ExactlyPainting
        {
            get { return _ExactlyPainting; }
            set { _ExactlyPainting = value; }
        }

        [GDisplayName("Рисовать текстовые значения")]
        [PropertyOrder(861)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool DrawTextValues
        {
            get { return _DrawTextValues; }
            set { _DrawTextValues = value; }
        }

        [GDisplayName("Позиция текстовых значений, см")]
        [PropertyOrder(862)]
        [TypeConverter(typeof(NormDecimalConverter))]
        public decimal DrawTextValuesOffset
        {
            get { return _DrawTextValuesOffset; }
            set { _DrawTextValuesOffset = value; }
        }

        [GDisplayName("Отображать в окне 'Крупные значения'")]
        [PropertyOrder(865)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool ShowInWindow
        {
            get { return _ShowInWindow; }
            set { _ShowInWindow = value; }
        }

        [GDisplayName("Количество точек усреднения")]
        [Description("Если значение больше 1, кривая будет принимать среднее значение за указанное количество ШК")]
        [PropertyOrder(870)]
        public virtual int SmoothingPointsCount
        {
            get { return _SmoothingPointsCount; }
            set { _SmoothingPointsCount = value; }
        }
        [TypeConverter(typeof(BooleanTypeConverter))]
        [Description("Определяет будет ли кривая сохранена в LAS файл")]
        [PropertyOrder(880)]
        public virtual bool SaveCurveToLas
        {
            get { return _SaveCurveToLas; }
            set { _SaveCurveToLas = value; }
        }
        [GDisplayName("Очередь вычисления")]
        [PropertyOrder(890)]
        public int CalcQueue
        {
            get { return _CalcQueue; }
            set { _CalcQueue = value; }
        }
        [Description("Основная формула, определяющая значение кривой. Используйте каналы данных, константы, всомогательные формулы и ранее вычисленные кривые")]
        [TxtFormatter(Name = "EXPR")]
        [Editor(typeof(CurveExpressionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [PropertyOrder(900)]
        public virtual string Expression
        {
            get
            {
                return _Expression;
            }
            set
            {
                // Null becomes "", and only '\r' characters at either end are removed: "\r\nA+B\r"
                // becomes "\nA+B". Spaces and '\n' are kept.
                value = value == null ? "" : value.Trim('\r');
                _Expression = value;
            }
        }
        [Description("Набор вспомогательных формул, результаты расчёта которых будут использованы в основной формуле кривой")]
        [TxtFormatter(Name = "ADD_EXPR")]
        [TypeConverter(typeof(AdditionalExpressionsConverter))]
        [Editor(typeof(CurveExpressionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [PropertyOrder(1000)]
        public virtual string[] AdditionalExpressions
        {
            get
            {
                return _AdditionalExpressions;
            }
            set
            {
                // Stored as given, so unlike Expression a null array is not replaced with an empty
                // one.
                _AdditionalExpressions = value;
            }
        }


        [PropertyOrder(1200)]
        [TxtFormatter(Name = "CNT", DoNotExpandCollection = true)]
        [Description("Текущие константы, которые будут использоватся при расчёте кривой")]
        [Editor(typeof(ConstStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual CurveConstants Constants
        {
            get { return _Constants; }
            set { _Constants = value; }
        }


        [XmlIgnore]
        [TypeConverter(typeof(CurveClbConverter))]
        [GDisplayName("Calibration Table", "Калибровочная таблица")]
        [Description("Если включена, после вычисления, к значению кривой будет применена калибровочная таблица")]
        [PropertyOrder(1260)]
        [Editor(typeof(ClbEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual CurveClb Calibration
        {
            // Forwards to the base CurveClb storage. XmlIgnore keeps the table itself out of XML
            // serialization.
            get { return base.CurveClb; }
            set { base.CurveClb = value; }
        }
        [Description("После вычисления, значение кривой будет записано в этот канал, и доступно при расчётах других кривых")]
        [TxtFormatter]
        [PropertyOrder(1300)]

        public virtual string SaveChanel
        {
            get { return _SaveChanel; }
            set { _SaveChanel = value; }
        }

        [GDisplayName("Отображение статуса  в шапке вместо числа")]
        [Description("Пример: (x=1) <-> Включено; (x=2) <-> Отключено")]
        [Editor(typeof(StringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [PropertyOrder(1500)]
        public virtual string StatusView
        {
            get
            {
                return _StatusView;
            }
            set
            {
                _StatusView = value;
            }
        }

        [GDisplayName("Контроль значений")]
        public ValueLimitation ValueLimitation
        {
            get { return _ValueLimitation; }
            set { _ValueLimitation = value; }
        }

        [GDisplayName("Additional", "Дополнительно")]
        [PropertyOrder(5000)]
        [ReferSource(RefersPath = @"Refer\Curves\")]
        public ReferInfo ReferInfo
        {
            get { return _ReferInfo; }
            set { _ReferInfo = value; }
        }

        public string ToText()
        {
            string res;

            // Builds the type name, Name and the constants' text, each separated by CRLF.
            // Constants must be non-null, since ToStringValue is called on it directly.
            res = GetType().Name;
            res += "\r\n";
            res += Name;
            res += "\r\n";

            res += Constants.ToStringValue();
            return res;
        }

        #endregion

        public int? CalcDeviation(RecSession s)
        {
            // Returns null for every session.
            return null;
        }
    }
}
