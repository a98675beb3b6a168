namespace Brideno.Plugins
{
    partial class ErrorCountControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.Label Count_label;
        private System.Windows.Forms.Label Error_label;
    }
}
