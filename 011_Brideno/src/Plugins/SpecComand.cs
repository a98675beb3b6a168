/*
 * A Windows Forms user control built from a group box, a unit label, a numeric up-down box and a
 * set button. It also holds two command codes of different widths (a byte and an int), a parameter
 * type, and a ParamSet event whose subscribers are stored in a private handler field. Its public
 * properties carry the category "Спектрометр", so the designer's property grid lists them together
 * under that heading.
 */
using Brideno.Device;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class SpecComand : UserControl
    {
        /// <summary>
        /// Stored as a single byte, unlike the int-wide vulcanCommand, so only values 0 to 255 fit
        /// here.
        /// </summary>
        byte gectorCommand;
        int vulcanCommand;
        /// <summary>
        /// Because ParamSet declares its own add and remove accessors, the compiler creates no
        /// backing field for it, and this private field has the matching delegate type.
        /// </summary>
        EventHandler<SpecPrmSetEventArgs> paramSet;
        SpecParamType paramType;
        private IContainer components;

        protected GroupBox groupBox;
        protected Label Unit_label;
        /// <summary>
        /// Public, unlike the other child controls, which only derived classes can reach; outside
        /// code can read or change this box directly.
        /// </summary>
        public NumericUpDown Value_numericUpDown;
        protected Button Set_button;

        /// <summary>
        /// A public parameterless constructor lets the Windows Forms designer create the control on
        /// a form.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SpecComand()
        {
        }

        /// <summary>
        /// The category attribute affects only how the property grid groups the property, not what
        /// happens at run time.
        /// </summary>
        [Category("Спектрометр")]
        public decimal Maximum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => default;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [Category("Спектрометр")]
        public decimal Minimum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => default;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [Category("Спектрометр")]
        public decimal Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => default;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SpecComand(string text, string unit)
        {
        }

        //возможно количество десятичных знаков
        [Category("Спектрометр")]
        public int DecimalPlaces
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => default;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }
        [Category("Спектрометр")]
        public string CaptionText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => default;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [Category("Спектрометр")]
        public string ButtonText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => default;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [Category("Спектрометр")]
        public string UnitText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => default;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// This property has only a getter, so the property grid shows it as read-only.
        /// </summary>
        [Category("Спектрометр")]
        public string HexGectorCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => default;
        }

        [Category("Спектрометр")]
        public string HexVulcanCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => default;
        }

        [Category("Спектрометр")]
        public byte GectorCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => default;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [Category("Спектрометр")]
        public int VulcanCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => default;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Subscribers receive SpecPrmSetEventArgs, which extends the standard EventHandler pattern
        /// with its own payload.
        /// </summary>
        [Category("Спектрометр")]
        public event EventHandler<SpecPrmSetEventArgs> ParamSet
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }

        /// <summary>
        /// The (object, EventArgs) signature matches the Button.Click event, so it can be attached
        /// to Set_button.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Set_button_Click(object sender, EventArgs e)
        {
        }

        [Category("Спектрометр")]
        public SpecParamType ParamType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => default;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Under the Dispose pattern, disposing is true when Dispose() is called and false when the
        /// finalizer calls it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitializeComponent()
        {
        }
    }
}
