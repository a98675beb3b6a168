namespace Brideno.Controls.Registration
{
    partial class ConstantManagerControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConstantManagerControl));
            this.SelectedDiveceConsts_groupBox = new System.Windows.Forms.GroupBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.установитьДатуКалибровкиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.изменитьНомерToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ClbExp_label = new System.Windows.Forms.Label();
            this.DeviceLength_textBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.CurveInfo_panel = new System.Windows.Forms.Panel();
            this.SaveConstants_button = new System.Windows.Forms.Button();
            this.Expression_label = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.metrologyControl = new MetrologyControl();
            this.Curves_itemsListConrtol = new Brideno.Controls.ItemsListConrtol();
            this.DeviceNumbers_itemsListConrtol = new Brideno.Controls.ItemsListConrtol();
            this.SelectedDiveceConsts_groupBox.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.CurveInfo_panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // SelectedDiveceConsts_groupBox
            // 
            resources.ApplyResources(this.SelectedDiveceConsts_groupBox, "SelectedDiveceConsts_groupBox");
            this.SelectedDiveceConsts_groupBox.ContextMenuStrip = this.contextMenuStrip1;
            this.SelectedDiveceConsts_groupBox.Controls.Add(this.ClbExp_label);
            this.SelectedDiveceConsts_groupBox.Controls.Add(this.DeviceLength_textBox);
            this.SelectedDiveceConsts_groupBox.Controls.Add(this.label3);
            this.SelectedDiveceConsts_groupBox.Controls.Add(this.label2);
            this.SelectedDiveceConsts_groupBox.Controls.Add(this.CurveInfo_panel);
            this.SelectedDiveceConsts_groupBox.Controls.Add(this.metrologyControl);
            this.SelectedDiveceConsts_groupBox.Controls.Add(this.Curves_itemsListConrtol);
            this.SelectedDiveceConsts_groupBox.Name = "SelectedDiveceConsts_groupBox";
            this.SelectedDiveceConsts_groupBox.TabStop = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.установитьДатуКалибровкиToolStripMenuItem,
            this.изменитьНомерToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // установитьДатуКалибровкиToolStripMenuItem
            // 
            this.установитьДатуКалибровкиToolStripMenuItem.Name = "установитьДатуКалибровкиToolStripMenuItem";
            resources.ApplyResources(this.установитьДатуКалибровкиToolStripMenuItem, "установитьДатуКалибровкиToolStripMenuItem");
            this.установитьДатуКалибровкиToolStripMenuItem.Click += new System.EventHandler(this.установитьДатуКалибровкиToolStripMenuItem_Click);
            // 
            // изменитьНомерToolStripMenuItem
            // 
            this.изменитьНомерToolStripMenuItem.Name = "изменитьНомерToolStripMenuItem";
            resources.ApplyResources(this.изменитьНомерToolStripMenuItem, "изменитьНомерToolStripMenuItem");
            this.изменитьНомерToolStripMenuItem.Click += new System.EventHandler(this.изменитьНомерToolStripMenuItem_Click);
            // 
            // ClbExp_label
            // 
            resources.ApplyResources(this.ClbExp_label, "ClbExp_label");
            this.ClbExp_label.Name = "ClbExp_label";
            // 
            // DeviceLength_textBox
            // 
            resources.ApplyResources(this.DeviceLength_textBox, "DeviceLength_textBox");
            this.DeviceLength_textBox.Name = "DeviceLength_textBox";
            this.DeviceLength_textBox.TextChanged += new System.EventHandler(this.DeviceLength_textBox_TextChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // CurveInfo_panel
            // 
            resources.ApplyResources(this.CurveInfo_panel, "CurveInfo_panel");
            this.CurveInfo_panel.Controls.Add(this.SaveConstants_button);
            this.CurveInfo_panel.Controls.Add(this.Expression_label);
            this.CurveInfo_panel.Name = "CurveInfo_panel";
            // 
            // SaveConstants_button
            // 
            resources.ApplyResources(this.SaveConstants_button, "SaveConstants_button");
            this.SaveConstants_button.Name = "SaveConstants_button";
            this.SaveConstants_button.UseVisualStyleBackColor = true;
            this.SaveConstants_button.Click += new System.EventHandler(this.SaveConstants_button_Click);
            // 
            // Expression_label
            // 
            resources.ApplyResources(this.Expression_label, "Expression_label");
            this.Expression_label.Name = "Expression_label";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // metrologyControl
            // 
            resources.ApplyResources(this.metrologyControl, "metrologyControl");
            this.metrologyControl.Name = "metrologyControl";
            this.metrologyControl.PropertyChanged += new System.EventHandler<System.EventArgs>(this.metrologyControl_PropertyChanged);
            // 
            // Curves_itemsListConrtol
            // 
            resources.ApplyResources(this.Curves_itemsListConrtol, "Curves_itemsListConrtol");
            this.Curves_itemsListConrtol.List = null;
            this.Curves_itemsListConrtol.MultySelect = false;
            this.Curves_itemsListConrtol.Name = "Curves_itemsListConrtol";
            this.Curves_itemsListConrtol.TryGetNewItem += new System.EventHandler<Brideno.TryGetNewItemEventArgs>(this.Curves_itemsListConrtol_TryGetNewItem);
            this.Curves_itemsListConrtol.Cleared += new System.EventHandler<System.EventArgs>(this.Curves_itemsListConrtol_Cleared);
            this.Curves_itemsListConrtol.Deleted += new System.EventHandler<System.EventArgs>(this.Curves_itemsListConrtol_Deleted);
            this.Curves_itemsListConrtol.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.Curves_itemsListConrtol_SelectedIndexChanged);
            // 
            // DeviceNumbers_itemsListConrtol
            // 
            resources.ApplyResources(this.DeviceNumbers_itemsListConrtol, "DeviceNumbers_itemsListConrtol");
            this.DeviceNumbers_itemsListConrtol.List = null;
            this.DeviceNumbers_itemsListConrtol.MultySelect = false;
            this.DeviceNumbers_itemsListConrtol.Name = "DeviceNumbers_itemsListConrtol";
            this.DeviceNumbers_itemsListConrtol.Cleared += new System.EventHandler<System.EventArgs>(this.DeviceNumbers_itemsListConrtol_Cleared);
            this.DeviceNumbers_itemsListConrtol.Added += new System.EventHandler<Brideno.Controls.AddItemEventArgs>(this.DeviceNumbers_itemsListConrtol_Added);
            this.DeviceNumbers_itemsListConrtol.Deleted += new System.EventHandler<System.EventArgs>(this.DeviceNumbers_itemsListConrtol_Deleted);
            this.DeviceNumbers_itemsListConrtol.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.DeviceNumbers_itemsListConrtol_SelectedIndexChanged);
            // 
            // ConstantManagerControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.SelectedDiveceConsts_groupBox);
            this.Controls.Add(this.DeviceNumbers_itemsListConrtol);
            this.Name = "ConstantManagerControl";
            this.SelectedDiveceConsts_groupBox.ResumeLayout(false);
            this.SelectedDiveceConsts_groupBox.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.CurveInfo_panel.ResumeLayout(false);
            this.CurveInfo_panel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Brideno.Controls.ItemsListConrtol DeviceNumbers_itemsListConrtol;
        private System.Windows.Forms.GroupBox SelectedDiveceConsts_groupBox;
        private Brideno.Controls.ItemsListConrtol Curves_itemsListConrtol;
        private MetrologyControl metrologyControl;
        private System.Windows.Forms.Button SaveConstants_button;
        private System.Windows.Forms.Label Expression_label;
        private System.Windows.Forms.Panel CurveInfo_panel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox DeviceLength_textBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem установитьДатуКалибровкиToolStripMenuItem;
        private System.Windows.Forms.Label ClbExp_label;
        private System.Windows.Forms.ToolStripMenuItem изменитьНомерToolStripMenuItem;
    }
}
