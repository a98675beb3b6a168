/*
 * Declares a curve table cell whose fields hold a ZedGraph chart, a layout panel, title and value
 * labels, a MyLabel, a tooltip and hover state, with overrides for setting data, rendering and
 * disposal.
 */
namespace Brideno.Controls.Registration;

using System.ComponentModel;
using System.CommonControl.UEventControl2;
using System.Windows.Forms;
using System;

public class AcousticHeaderCellControl : CurveTableCellBase
{
	private bool _isHovered;
	private int _hoverIndex;
	private ToolTip toolTip;
	private IContainer components;
	private ZedGraph.ZedGraphControl zedGraphControl;
	private TableLayoutPanel tableLayoutPanel;
	private Panel panel;
	private Label labelTitle;
	private Label labelValue;
	private MyLabel myLabel;

	/// <summary>
	/// The getter reports small mode as on in every case, and the setter discards the assigned
	/// value, so reading it back after a set still gives true.
	/// </summary>
	public override bool SmallMode {
		get
		{
			return true;
		}
		set
		{
		}
	}

	private void SetSpecialCurves(float[] data)
	{
	}

	public override void SetData(OneStepRecord data)
	{
	}

	public void SetAcData(ushort[] data)
	{
	}

	private float[] ConvertToFloat(ushort[] data)
	{
		return default(float[]);
	}

	public override void Render()
	{
	}

	private void OnGraphEvent(object sender, EventArgs e)
	{
	}

	protected void RemoveToolTIp()
	{
	}

	protected void OnHover(object sender, EventArgs e)
	{
	}

	protected void OnLeave(object sender, EventArgs e)
	{
	}

	protected override void Dispose(bool disposing)
	{
	}

	public AcousticHeaderCellControl()
		: base()
	{
	}

	private void InitializeComponent()
	{
	}
}
