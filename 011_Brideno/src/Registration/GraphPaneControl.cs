using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno.Registration.Annotations;
using Brideno.Settings;
using Brideno.Split;
using Brideno.Controls.Registration;
using System.ComponentModel;
using Brideno.Planches;
using com.sun.star.uno;
using Brideno.Controls;
using System.Timers;
using N5003;

namespace Brideno.Registration
{
	/// <summary>
	/// Пользовательский контрол, рисующий выбранный планшет
	/// </summary>
	public partial class GraphPaneControl : UserControl
	{
		#region Fields


		#region From GraphPain
		/// <summary>
		/// Backing value for Scrollig, which stores and returns it unchanged.
		/// </summary>
		private int _scrolling;

		public int Scrollig
		{
			get
			{
				return _scrolling;
			}
			set
			{
				_scrolling = value;
			}
		}

		private UnitConvert _uConvert;

		public UnitConvert UnitConvert
		{
			get { return _uConvert; }
			set
			{
				// Assigns only when a different converter reference is given; assigning the same
				// instance does nothing.
				if (_uConvert != value)
				{
					_uConvert = value;
				}
			}
		}

		private bool _registering;

		/// <summary>
		/// Setting this replaces _uConvert each time, with the centimetre converter for true and
		/// the 32 converter for false, so a converter assigned earlier through UnitConvert is
		/// discarded. Set Registring before assigning a custom UnitConvert.
		/// </summary>
		public bool Registring
		{
			get { return _registering; }
			set
			{
				if (value)
				{
					_uConvert = UnitConvert.CreateCMConvert();
				}
				else
				{
					_uConvert = UnitConvert.Create32Convert();
				}

				_registering = value;
			}
		}

		/// <summary>
		/// The getter passes the scroll bar's raw Value through _multScrollVal, so it does not
		/// equal DepthScrollBar.Value directly. The setter widens the int to long and hands it to
		/// the single-argument JumpToDepth.
		/// </summary>
		public int DepthPosition
		{
			get { return _multScrollVal(m_depthScrollBar.Value); }
			set
			{
				JumpToDepth(value);
			}
		}

		private bool _isTableVisible;

		/// <summary>
		/// The table pane's Visible is changed only when the requested value differs from the
		/// cached flag. The flag starts false, so a first assignment of false leaves the pane
		/// exactly as the designer left it.
		/// </summary>
		public bool TableVisible
		{
			get { return _isTableVisible; }
			set
			{
				if (value != _isTableVisible)
				{
					if (value)
						m_tablePane.Visible = true;
					else
						m_tablePane.Visible = false;

					_isTableVisible = value;
				}
			}
		}


		private bool _isHRulerVisible;

		/// <summary>
		/// Uses the same cached-flag rule as TableVisible, applied to the horizontal ruler.
		/// </summary>
		public bool HRulerVisible
		{
			get { return _isHRulerVisible; }
			set
			{
				if (value != _isHRulerVisible)
				{
					if (value)
						m_hRuler.Visible = true;
					else
						m_hRuler.Visible = false;

					_isHRulerVisible = value;
				}

			}
		}


		private bool _isVRulerVisible;

		/// <summary>
		/// Only the flag is recorded here; no control's visibility is changed by this setter.
		/// </summary>
		public bool VRulerVisible
		{
			get { return _isVRulerVisible; }
			set
			{
				if (value != _isVRulerVisible)
				{
					_isVRulerVisible = value;
				}

			}
		}
 
		private PlanshColorSettings _colorsSettings;

		public PlanshColorSettings ColorSettings
		{
			get
			{
				return _colorsSettings;
			}
			set
			{
				if (_colorsSettings != value)
				{
					_colorsSettings = value;
				}
			}
		}
		#endregion


		private RecSession _activeSession;


		/// <summary>
		/// On a different session, the depth scroll bar is reset before the new session is stored.
		/// Lowering Maximum to 0 makes WinForms pull Value and Minimum down to fit, so for Maximum
		/// 500 and Value 120 both become 0. The explicit Value assignment then confirms the start
		/// position.
		/// </summary>
		public RecSession RecordSession
		{
			get
			{
				return _activeSession;
			}
			set
			{
				if (value != _activeSession)
				{
					DepthScrollBar.Maximum = 0;
					DepthScrollBar.Value = 0;
					_activeSession = value;
				}
			}
		}

		private Planshet _selectedPlanche;

		public Planshet Planshet
		{
			get { return _selectedPlanche; }
			set
			{
				if (value != _selectedPlanche)
				{
					_selectedPlanche = value;
				}

			}
		}

		/// <summary>
		/// Plain wrapper over _lockDepth; nothing in this class reads it.
		/// </summary>
		public bool LockDepth
		{
			get
			{
				return _lockDepth;
			}
			set { _lockDepth = value; }
		}

		private bool _lockDepth = false;

		private bool _isLocked = false;

		public const int MMLineWidth = 8;

		private int _sidePanelWidth;

		/// <summary>
		/// Side controls keyed by name, public and assignable by callers.
		/// </summary>
		public Dictionary<string, Control> SideElements;

		private System.ComponentModel.IContainer components = null;
		private MainGraphicsControl mainGraphics;
		private HorRulerControl m_hRuler;
		private TablePaneControl2 m_tablePane;
		private VScrollBar m_depthScrollBar;
		private HScrollBar m_hScrollBar;
		private DepthControl m_depthControl;
		private TableLayoutPanel tableLayoutPanel1;
		private TableLayoutPanel tableLayoutPanel2;
		private Panel panel1;
		private Panel panel2;
		private Panel panel3;
		private Panel panel4;
		
		public VScrollBar DepthScrollBar { get { return m_depthScrollBar; } }

		public MainGraphicsControl MainGraph { get { return mainGraphics; } }

		public TablePaneControl2 TablePane { get { return m_tablePane; } }

		/// <summary>
		/// Reads the data range from MainGraph, so mainGraphics must exist before this is used.
		/// </summary>
		public DepthDiapason DepthDiapason { get { return MainGraph.DataDiapason; } }

		/// <summary>
		/// Returns the raw scroll bar units, not mapped through _multScrollVal, unlike
		/// DepthPosition.
		/// </summary>
		public decimal MaxDepthPosition { get { return m_depthScrollBar.Maximum; } }

		/// <summary>
		/// Converts the browsable range from MainGraph.DepthData to centimetres through ToCM.
		/// </summary>
		public decimal MaxDepthBrowsabe { get { return BrawsableDepth.ToCM(); } }

		#region Events
		public event EventHandler<EventArgs> PlanshetChanged;

		public event EventHandler<SetCursorEventArgs> CursorWasSet;

		public event EventHandler<EventArgs> CursorRemoved;
		#endregion

		#endregion

		#region Handlers
		void GraphPaneControl_TimePositionTrackChanged(object sender, EventArgs e)
		{
		}

	   
		void MainGraph_DepthChanged(object sender, EventArgs e)
		{
		}

		void MainGraph_PositionChanged(object sender, EventArgs e)
		{
		}
		
		void MainGraph_OnCursorSet(object sender, SetCursorEventArgs e)
		{
		}

		void MainGraph_OnCursorsRemoved(object sender, EventArgs e)
		{
		}

		void MainGraph_CursorWasMoved(object sender, EventArgs e)
		{

		}

		void Signal_Control_RequestStatus(object sender, EventArgs e)
		{
		}
		#endregion

		public GraphPaneControl()
		{
		}

		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
		{
			// Command keys are passed on to the base handling and the parent form.
			return base.ProcessCmdKey(ref msg, keyData);
		}

		public void DrawData(OneStepRecord odr, RecSession session)
		{
		}

		public void DrawData(OneStepRecord odr, RecSession session, bool now)
		{
		}

		public void DrawAllData(RecSession session)
		{
		}

		/// <summary>
		/// The range currently shown by MainGraph, as distinct from the full data range in
		/// DepthDiapason.
		/// </summary>
		public DepthDiapason ActualDiapason
		{
			get { return MainGraph.CurentDiapason; }
		}




		public void Render()
		{
		}

		public DepthDiapason BrawsableDepth
		{
			get
			{
				return MainGraph.DepthData;
			}
		}

		public void CalcDScrollBarMaxMin()
		{
		}

		public void JumpToDepth(long depth)
		{
		}

		public void JumpToDepth(long depth, RecDirection dir)
		{
		}

		public void SetSidePanel(Control sideCtrl, Dictionary<string, Control> se)
		{
		}

		public void EnableAllSidePanels()
		{

		}

		public void DisableAllSidePanels()
		{

		}

		public void RemoveSidePanel()
		{
			
		}

		/// <summary>
		/// The designer container is disposed only for an explicit Dispose call (disposing true).
		/// The base class is called in both cases so the control's window handle is released.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}
	}
}
