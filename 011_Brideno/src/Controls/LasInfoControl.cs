/*
 * A WinForms user control that exposes a public ListView with four column headers, which callers
 * fill by passing a list of LasInfo entries to SetData.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Brideno.Controls
{
    public class LasInfoControl : System.Windows.Forms.UserControl
    {
        private IContainer components;
        private System.Windows.Forms.ColumnHeader Key;
        private System.Windows.Forms.ColumnHeader VersionInformation;
        private System.Windows.Forms.ColumnHeader Value;
        private System.Windows.Forms.ColumnHeader Characteristics;
        /// <summary>
        /// Public, so other code can reach the list view's items and columns directly.
        /// </summary>
        public System.Windows.Forms.ListView listView;

        public LasInfoControl()
        {
            InitializeComponent();
        }

        public void SetData(List<LasInfo> data)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null when the designer adds nothing that needs disposal, so it is
            // checked first; when disposing is false, managed members are left alone and only the
            // base class runs.
            if (disposing && components != null)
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
