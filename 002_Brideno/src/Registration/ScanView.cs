/*
 * A Curve subclass that stores a colour palette, the name of a source curve and a sensor count. It
 * hides many inherited properties from property grids. Each hidden property is overridden only to
 * add Browsable(false), and its getter and setter pass straight through to the base class, so
 * stored values and behaviour stay the same. The overrides only remove these fields from the
 * editing UI. GetMethodName supplies the label that both ConvertToString and ToString use.
 */
using System.ComponentModel;


namespace Brideno.Registration
{
    public class ScanView : Curve
    {
        /// <summary>
        /// Created in the constructor, so the palette is not null after construction unless the
        /// setter later assigns null.
        /// </summary>
        ScanViewPalett scanViewPalett;
        /// <summary>
        /// The TypeConverter lets property grids edit the palette through ScanViewPalettConverter
        /// instead of showing it as a plain object.
        /// </summary>
        [TypeConverter( typeof(ScanViewPalettConverter))]
        [GDisplayName("Цветовая палитра")]
        public ScanViewPalett ScanViewPalett
        {
            get { return scanViewPalett; }
            set { scanViewPalett = value; }
        }
        string sourceCurveName;
        int pointsCount;

        public ScanView()
        {
            scanViewPalett = new ScanViewPalett();
        }

        public override string GetMethodName()
        {
            return "Scan".Loc("\0", "Scan");
        }
        public override string ConvertToString()
        {
            return GetMethodName();
        }

        /// <summary>
        /// Wraps the method label in brackets after the curve name, for example name "A" gives "A:
        /// [" followed by the label and "]".
        /// </summary>
        public override string ToString()
        {
            return Name + ": [" + GetMethodName() + "]";
        }
        public override bool NeddHDCToDraw
        {
            get
            {
                // Always true for this type, whatever its state.
                return true;
            }
        }
        /// <summary>
        /// Like the overrides below it, this one only hides the inherited property from the grid
        /// and keeps reading and writing through base.
        /// </summary>
        [Browsable(false)]
        public override decimal RecordPoint
        {
            get
            {
                return base.RecordPoint;
            }
            set
            {
                base.RecordPoint = value;
            }
        }
        [Browsable(false)]
        public override decimal RecordPointOffset
        {
            get
            {
                return base.RecordPointOffset;
            }
            set
            {
                base.RecordPointOffset = value;
            }
        }
        [Browsable(false)]
        public override string Mnemonic
        {
            get
            {
                return base.Mnemonic;
            }
            set
            {
                base.Mnemonic = value;
            }
        }
        [Browsable(false)]
        public override string Unit
        {
            get
            {
                return base.Unit;
            }
            set
            {
                base.Unit = value;
            }
        }
        [Browsable(false)]
        public override System.Drawing.Color LineColor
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
        [Browsable(false)]
        public override decimal ValueCost
        {
            get
            {
                return base.ValueCost;
            }
            set
            {
                base.ValueCost = value;
            }
        }
        [Browsable(false)]
        public override decimal CountStart
        {
            get
            {
                return base.CountStart;
            }
            set
            {
                base.CountStart = value;
            }
        }
        [Browsable(false)]
        public override string ConstantSourse
        {
            get
            {
                return base.ConstantSourse;
            }
            set
            {
                base.ConstantSourse = value;
            }
        }
        /// <summary>
        /// Holds only a name string; nothing here checks that a curve with this name exists.
        /// </summary>
        [GDisplayName("Название кривой с данными")]
        public string SourceCurveName
        {
            get { return sourceCurveName; }
            set { sourceCurveName = value; }
        }
        /// <summary>
        /// Stored as given, with no check, so zero or negative counts are accepted.
        /// </summary>
        [GDisplayName("Количество датчиков")]
        public int PointsCount
        {
            get { return pointsCount; }
            set { pointsCount = value; }
        }
    }
}
