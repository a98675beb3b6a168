using System;
using System.Drawing;

namespace Brideno.Registration
{
	//////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Event arguments for the CursorChanged event indicating the depth
	/// of the cursor.
	/// </summary>
	public class SetCursorEventArgs : EventArgs
	{
		int _Depth;

		/// <summary>
		/// Initialize a new instance of the SetCursorEventArgs class with
		/// the specified depth of the cursor, in millimeters.
		/// </summary>
		public SetCursorEventArgs(int depth)
		{
			// The depth is stored as given, with no range check, so any int value is reported
			// unchanged.
			_Depth = depth;
		}

		/// <summary>
		/// Get the cursor depth, in millimeters.
		/// </summary>
		public int Depth
		{
			get
			{
				return _Depth;
			}

			set
			{
				_Depth = value;
			}
		}

		/// <summary>
		/// Get the cursor depth, in meters.
		/// </summary>
		public decimal DepthM
		{
			get
			{
				// Decimal division keeps the metre value exact; a depth of 1234 mm gives 1.234,
				// and negative depths stay negative.
				return _Depth / 1000.0M;
			}
		}
	}
	#region RulerControl Class
	//////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// RulerControl UserControl, displays a ruler with a movable cursor and a
	/// mm grid.
	/// </summary>
	public class RulerControl : Brideno.Registration.GraphicsControl
	{
		protected Bitmap Empty;
		protected Pen     _LinesPen;
		protected Font    _DigitFont;

		private Color _TextColor;
		#region Control size
		protected int BorderOffset
		{
			get
			{
				return 0;
			}
		}
		#endregion // Control size
		#region Properties
		/// <summary>
		/// Get or set the color of the scale lines in the graph.
		/// </summary>
		public Color LinesColor
		{
			get
			{
				return _LinesPen.Color;
			}

			set
			{
				// The pen is changed in place rather than replaced, so the disposed pen in Dispose
				// is always the one in use.
				_LinesPen.Color = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Get or set the font used to draw the digits along the scale.
		/// </summary>
		public Font DigitFont
		{
			get
			{
				return _DigitFont;
			}

			set
			{
				// The old font is not disposed here, and Dispose later disposes whichever font was
				// assigned last, including one the caller passed in.
				_DigitFont = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Get or set the color used to draw the digits along the scale.
		/// </summary>
		public Color TextColor
		{
			get
			{
				return _TextColor;
			}

			set
			{
				_TextColor = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Get or set the unit conversion used in this control.
		/// </summary>
		public override UnitConvert UnitConvert
		{
			get
			{
				return base.UnitConvert;
			}

			set
			{
				// Setting the conversion repaints the control because the scale and digits are
				// drawn through it.
				base.UnitConvert = value;
				Invalidate();
			}
		}
		#endregion // Properties
		#region Construction and Destruction
		/// <summary>
		/// Initialize a new instance of the RulerControl class.
		/// </summary>
		public RulerControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used by the control.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Null checks cover Dispose running before InitializeComponent has created the pen
				// and font.
				if (_LinesPen != null)
				{
					_LinesPen.Dispose();
				}

				if (_DigitFont != null)
				{
					_DigitFont.Dispose();
				}

				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base class is disposed last, after this control's own resources are released.
			base.Dispose( disposing );
		}
		#endregion // Construction and Destruction

		#region Component Designer generated code

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			_LinesPen = new Pen(Color.Black);
			_DigitFont = (Font)this.Font.Clone();
			this.Name = "RulerControl";
		}

		#endregion

	}
	#endregion // RulerControl Class
}
