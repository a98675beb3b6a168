namespace Brideno.Registration
{
    partial class ViewClbGrapthsDlg
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewClbGrapthsDlg));
			this.Curves_checkedListBox = new System.Windows.Forms.CheckedListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.GraphControl = new ZedGraph.ZedGraphCursorControl();
			this.SuspendLayout();
			// 
			// Curves_checkedListBox
			// 
			resources.ApplyResources(this.Curves_checkedListBox, "Curves_checkedListBox");
			this.Curves_checkedListBox.FormattingEnabled = true;
			this.Curves_checkedListBox.Name = "Curves_checkedListBox";
			this.Curves_checkedListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.Curves_checkedListBox_ItemCheck);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// GraphControl
			// 
			resources.ApplyResources(this.GraphControl, "GraphControl");
			this.GraphControl.CurrentCursor = null;
			this.GraphControl.CursorEnabled = false;
			this.GraphControl.CursorModiferKeys = System.Windows.Forms.Keys.None;
			this.GraphControl.CursorRemoveOnDBClick = true;
			this.GraphControl.EditModifierKeys = System.Windows.Forms.Keys.None;
			this.GraphControl.IsAntiAlias = true;
			this.GraphControl.IsEnableHWhellZoom = true;
			this.GraphControl.IsEnableVWhellZoom = true;
			this.GraphControl.Name = "GraphControl";
			this.GraphControl.NextSelectionEveryTime = false;
			this.GraphControl.ScrollMaxX = 0D;
			this.GraphControl.ScrollMaxY = 0D;
			this.GraphControl.ScrollMaxY2 = 0D;
			this.GraphControl.ScrollMinX = 0D;
			this.GraphControl.ScrollMinY = 0D;
			this.GraphControl.ScrollMinY2 = 0D;
			this.GraphControl.SelectionIndex = -1;
			// 
			// ViewClbGrapthsDlg
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.Curves_checkedListBox);
			this.Controls.Add(this.GraphControl);
			this.Name = "ViewClbGrapthsDlg";
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

        private ZedGraph.ZedGraphCursorControl GraphControl;
        private System.Windows.Forms.CheckedListBox Curves_checkedListBox;
        private System.Windows.Forms.Label label1;
    }
}
