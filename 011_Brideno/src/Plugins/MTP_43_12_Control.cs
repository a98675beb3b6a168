/*
 * A Windows Forms user control that declares two A43 display fields, a layout panel, a group box,
 * a label and three buttons; the constructor runs InitializeComponent, and Dispose releases the
 * component container.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Brideno.Plugins
{
  public class MTP_43_12_Control : UserControl
  {
    AxIK5.AxA43DisplayUI displayA43;
    AxIK5.AxA43DisplayUI displayOpenPI;
    bool configure;
    private IContainer components;
    private FlowLayoutPanel flowLayoutPanel1;
    private GroupBox groupBox1;
    private Button btnCopyAll;
    private Button btnCopyAllPI;
    private Label label1;
    private Button btnMapping;

    private bool MappingMode
    {
      get
      {
        return true;
      }
      set
      {
      }
    }

    public MTP_43_12_Control()
      : base()
    {
      this.InitializeComponent();
    }

    public void SetData(RegData rd)
    {
    }

    private void btnCopyAll_Click(object sender, EventArgs e)
    {
    }

    private void btnCopyAllPI_Click(object sender, EventArgs e)
    {
    }

    private void LoadZones()
    {
    }

    private void btnMapping_Click(object sender, EventArgs e)
    {
    }

    protected override void Dispose(bool disposing)
    {
      // The container is released only on an explicit Dispose and only if it was created.
      // base.Dispose runs on both paths, so the control's own teardown still happens.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
    }
  }
}
