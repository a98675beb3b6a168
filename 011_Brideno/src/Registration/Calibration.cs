/*
 * Holds one calibration description: the source's type, number and act, device number, save mode,
 * a CalibrationParams block and the CurveClbCollection of curves, with the .kalib file filter and
 * the default folder used by its serializing base class. GetClone and SetStepCount both work
 * through ClbCollection, so that collection must be set before either is called.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Brideno.Registration
{
    /// <summary>
    /// Контейнер, содержащий информацию о параметра тарировки и поля для создания экзепляра тарировки
    /// </summary>
    [GlobalizedObject("JSkOuOj2Iq5Nh6IOXn.Pr985S6BUgRnoKx0v3")] //локализация обьекта
    public class Calibration : XmlSerrializedObject
    {
        public string IstType { get; set; }

        public string IStNum { get; set; }

        public string IstActStr { get; set; }

        public CalibrationParams Params { get; set; }

        public Calibration()
        {
        }

        public string DeviceNumber { get; set; }
        public string SaveResultMode { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public int StepCount { get; set; }

        public Calibration GetClone()
        {
            // MemberwiseClone copies references, so the copy shares Params with the original; only
            // the curve collection is replaced on the next line.
            Calibration c = (Calibration)this.MemberwiseClone();
            // Without its own collection, changing steps on the copy would resize the original's
            // curves too.
            c.ClbCollection = this.ClbCollection.Clone() as CurveClbCollection;
            return c;
        }

        public void SetStepCount(int count)
        {
            StepCount = count;
            // The collection's StepCount setter resizes every curve to the new count.
            ClbCollection.StepCount = count;
        }

        [ExpandProperties]
        [TypeConverter(typeof(ItemsListArrayConvertor))]
        public CurveClbCollection ClbCollection { get; set; }

        public override string FileFilter
        {
            get { return "МТ для тарировки *.kalib|*.kalib"; }
        }

        public override string DefaultDir
        {
            get { return @"Tarir\Description"; }
        }

        public override string EditorCaption
        {
            get { return ""; }
        }
    }
}
