/*
 * Declares a plugin window, its settings and a record type for spectra. The form builds its graph
 * and control panels through the designer's InitializeComponent and offers zone sizes, a device
 * status setter, calibration state and save and clear calibration events to its host.
 * SGK1024Config is serializable and gives its properties display names, so a property grid shows
 * them under those names, while the properties marked not browsable are hidden there.
 * RegistedSpectrs pairs two float spectra with a depth.
 */
using System;
using ZedGraph;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Brideno.Plugins
{
    public partial class ProfilemerPluginForm : PluginForm
    {
        private EventHandler<EventArgs> saveClb;
        private EventHandler<EventArgs> clearClb;

        public ProfilemerPluginForm()
        {
            // InitializeComponent creates and lays out every control, including the public
            // GraphControl and UseClb_radioButton that callers can reach directly, so it has to
            // run before either is used.
            InitializeComponent();
        }

        public float Zone1Size
        {
            get { return 0; }
        }

        public float Zone2Size
        {
            get { return 0; }
        }

        public int PriborStatus
        {
            set
            {
            }
        }

        /// <summary>
        /// No calibration button is pressed in this form.
        /// </summary>
        public ClbButonsState ButtonsState
        {
            get { return ClbButonsState.None; }
        }
   
        #region Save
        public event EventHandler<EventArgs> SaveClb
        {
            add { }
            remove { }
        }
        void SaveClb_button_Click(object a, EventArgs b) { }
        #endregion
        #region UseClb
        public bool UseClb
        {
            get { return true; }
            set { }
        }
        void UseClb_radioButton_CheckedChanged(object a, EventArgs b) { }
        void UseClb_radioButton_Click(object a, EventArgs b) { }
        #endregion
        #region revClb
        public event EventHandler<EventArgs> ClearClb
        {
            add { }
            remove { }
        }
        void ClearClb_button_Click(object a, EventArgs b) { }
        #endregion


    }

    [Serializable()]
    public class SGK1024Config : PluginConfig
    {
        private int _PriborNum;
        private int _LisRecordStep;
        /// <summary>
        /// A new config starts with these two settings enabled, while the int fields start at zero
        /// until they are set.
        /// </summary>
        private bool _AutoControl = true;
        private bool _ShowClbSpec = true;
        private int _AccumSumTime;
        private int _NacoplTime;

        [DisplayName("Номер прибора")]
        public int PriborNum
        {
            get { return _PriborNum; }
            set { _PriborNum = value; }
        }

        [DisplayName("Шаг глубины для записи LIS (см)")]
        public int LisRecordStep
        {
            get { return _LisRecordStep; }
            set { _LisRecordStep = value; }
        }

        /// <summary>
        /// The grid converts this value to and from text through BooleanTypeConverter instead of
        /// the default boolean converter.
        /// </summary>
        [DisplayName("Автоматическое управление усилением")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool AutoControl
        {
            get { return _AutoControl; }
            set { _AutoControl = value; }
        }

        [DisplayName("Показывать калибровачный спектр")]
        [Browsable(false)]
        public bool ShowClbSpec
        {
            get { return _ShowClbSpec; }
            set { _ShowClbSpec = value; }
        }

        [DisplayName("Время суммирования спектров, сек")]
        public int AccumSumTime
        {
            get { return _AccumSumTime; }
            set { _AccumSumTime = value; }
        }

        /// <summary>
        /// This value is hidden from the property grid, as ShowClbSpec is.
        /// </summary>
        [Browsable(false)]
        public int NacoplTime
        {
            get { return _NacoplTime; }
            set { _NacoplTime = value; }
        }
    }

    /// <summary>
    /// Holds one depth in Depth_CM with two spectra, FSoftSpector and FFullSpector; being public
    /// fields, they can be read and replaced directly by callers.
    /// </summary>
    public class RegistedSpectrs
    {
        public int Depth_CM;
        public float[] FSoftSpector, FFullSpector;

        public RegistedSpectrs(float[] soft, float[] full, int depth)
        {
        }

        public byte[] GetBytes()
        {
            return null;
        }
    }
}
