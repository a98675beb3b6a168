namespace Brideno.Dialogs.Registration
{
	partial class LoadConstsToServerForm
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblCaption = new System.Windows.Forms.Label();
			this.lblSelectTreeType = new System.Windows.Forms.Label();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.panelPrinter = new System.Windows.Forms.Panel();
			this.lblCorporation = new System.Windows.Forms.Label();
			this.edtCorp = new System.Windows.Forms.TextBox();
			this.lblSystemName = new System.Windows.Forms.Label();
			this.edtSystemName = new System.Windows.Forms.TextBox();
			this.lblSystemNumber = new System.Windows.Forms.Label();
			this.edtSystemNumber = new System.Windows.Forms.TextBox();
			this.lblDocumentNumber = new System.Windows.Forms.Label();
			this.txtDocumentNumber = new System.Windows.Forms.TextBox();
			this.btnSelectPrinter = new System.Windows.Forms.Button();
			this.panelPrinter.SuspendLayout();
			this.SuspendLayout();
			this.lblCaption.Location = new System.Drawing.Point(12, 9);
			this.lblCaption.Size = new System.Drawing.Size(360, 20);
			this.lblSelectTreeType.Location = new System.Drawing.Point(12, 32);
			this.lblSelectTreeType.Size = new System.Drawing.Size(360, 20);
			this.treeView1.Location = new System.Drawing.Point(12, 55);
			this.treeView1.Size = new System.Drawing.Size(360, 150);
			this.lblCorporation.Location = new System.Drawing.Point(3, 6);
			this.lblCorporation.Size = new System.Drawing.Size(120, 20);
			this.edtCorp.Location = new System.Drawing.Point(130, 3);
			this.edtCorp.Size = new System.Drawing.Size(225, 20);
			this.lblSystemName.Location = new System.Drawing.Point(3, 32);
			this.lblSystemName.Size = new System.Drawing.Size(120, 20);
			this.edtSystemName.Location = new System.Drawing.Point(130, 29);
			this.edtSystemName.Size = new System.Drawing.Size(225, 20);
			this.lblSystemNumber.Location = new System.Drawing.Point(3, 58);
			this.lblSystemNumber.Size = new System.Drawing.Size(120, 20);
			this.edtSystemNumber.Location = new System.Drawing.Point(130, 55);
			this.edtSystemNumber.Size = new System.Drawing.Size(225, 20);
			this.lblDocumentNumber.Location = new System.Drawing.Point(3, 84);
			this.lblDocumentNumber.Size = new System.Drawing.Size(120, 20);
			this.txtDocumentNumber.Location = new System.Drawing.Point(130, 81);
			this.txtDocumentNumber.Size = new System.Drawing.Size(225, 20);
			this.btnSelectPrinter.Location = new System.Drawing.Point(280, 107);
			this.btnSelectPrinter.Size = new System.Drawing.Size(75, 23);
			this.panelPrinter.Controls.Add(this.lblCorporation);
			this.panelPrinter.Controls.Add(this.edtCorp);
			this.panelPrinter.Controls.Add(this.lblSystemName);
			this.panelPrinter.Controls.Add(this.edtSystemName);
			this.panelPrinter.Controls.Add(this.lblSystemNumber);
			this.panelPrinter.Controls.Add(this.edtSystemNumber);
			this.panelPrinter.Controls.Add(this.lblDocumentNumber);
			this.panelPrinter.Controls.Add(this.txtDocumentNumber);
			this.panelPrinter.Controls.Add(this.btnSelectPrinter);
			this.panelPrinter.Location = new System.Drawing.Point(12, 211);
			this.panelPrinter.Size = new System.Drawing.Size(360, 135);
			this.ClientSize = new System.Drawing.Size(384, 358);
			this.Controls.Add(this.lblCaption);
			this.Controls.Add(this.lblSelectTreeType);
			this.Controls.Add(this.treeView1);
			this.Controls.Add(this.panelPrinter);
			this.Name = "LoadConstsToServerForm";
			this.panelPrinter.ResumeLayout(false);
			this.panelPrinter.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
