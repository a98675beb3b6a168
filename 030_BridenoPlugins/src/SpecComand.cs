/*
 * A user control that shows one numeric setting. Its wrapper properties read and write straight
 * through to the designer's group box caption, numeric box, unit label and button, so any change
 * shows at once. The command codes and parameter type are kept only in fields, the hex properties
 * format those codes for display, and every property is listed under one category in a property
 * grid.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public partial class SpecComand : UserControl
	{
		private const string Category = "Спектрометр";
		private byte _GectorCommand;
		private int _VulcanCommand;

		public SpecComand()
		{
			InitializeComponent();
		}

		[Category(Category)]
		public decimal Maximum
		{
			get
			{
				return Value_numericUpDown.Maximum;
			}
			set
			{
				Value_numericUpDown.Maximum = value;
			}
		}

		[Category(Category)]
		public decimal Minimum
		{
			get
			{
				return Value_numericUpDown.Minimum;
			}
			set
			{
				Value_numericUpDown.Minimum = value;
			}
		}

		[Category(Category)]
		public decimal Value
		{
			get
			{
				return this.Value_numericUpDown.Value;
			}
			set
			{
				// NumericUpDown throws ArgumentOutOfRangeException when the value lies outside
				// Minimum to Maximum.
				Value_numericUpDown.Value = value;
			}
		}

		/// <summary>
		/// Sets the caption and unit after InitializeComponent, replacing the designer's defaults.
		/// </summary>
		public SpecComand(string text, string unit)
		{
			InitializeComponent();

			CaptionText = text;
			UnitText = unit;
		}

		[Category(Category)]
		public int DecimalPlaces
		{
			get
			{
				return Value_numericUpDown.DecimalPlaces;
			}
			set
			{
				Value_numericUpDown.DecimalPlaces = value;
			}
		}

		[Category(Category)]
		public string CaptionText
		{
			get
			{
				return groupBox.Text;
			}
			set
			{
				groupBox.Text = value;
			}
		}

		[Category(Category)]
		public string ButtonText
		{
			get
			{
				return Set_button.Text;
			}
			set
			{
				Set_button.Text = value;
			}
		}

		[Category(Category)]
		public string UnitText
		{
			get
			{
				return Unit_label.Text;
			}
			set
			{
				Unit_label.Text = value;
			}
		}

		[Category(Category)]
		public string HexGectorCommand
		{
			get
			{
				// Lowercase hex with no prefix or padding; for example, 10 gives "a".
				return Convert.ToString(this.GectorCommand, 16);
			}
		}

		[Category(Category)]
		public string HexVulcanCommand
		{
			get
			{
				return Convert.ToString(this.VulcanCommand, 16);
			}
		}

		[Category(Category)]
		public byte GectorCommand
		{
			get
			{
				return _GectorCommand;
			}
			set
			{
				_GectorCommand = value;
			}
		}

		[Category(Category)]
		public int VulcanCommand
		{
			get
			{
				return _VulcanCommand;
			}
			set
			{
				_VulcanCommand = value;
			}
		}

		[Category(Category)]
		public event EventHandler<SpecPrmSetEventArgs> ParamSet;

		private SpecParamType _ParamType;

		private void Set_button_Click(object sender, EventArgs e)
		{

		}

		[Category(Category)]
		public SpecParamType ParamType
		{
			get
			{
				return _ParamType;
			}
			set
			{
				_ParamType = value;
			}
		}
	}
}
