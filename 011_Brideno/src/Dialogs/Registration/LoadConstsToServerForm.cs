/*
 * A Windows Forms dialog that holds a tree view, text boxes, labels and a printer-selection
 * button, and keeps the string array its caller passes in.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
	public partial class LoadConstsToServerForm : Form
	{
		/// <summary>
		/// Set only by the constructor, which keeps the caller's array reference as given.
		/// </summary>
		private string[] names;

		private IContainer components;

		private TreeView treeView1;

		private TextBox txtDocumentNumber;

		private Label lblDocumentNumber;

		private Panel panelPrinter;

		private Button btnSelectPrinter;

		private TextBox edtSystemNumber;

		private Label lblSystemNumber;

		private TextBox edtSystemName;

		private Label lblSystemName;

		private TextBox edtCorp;

		private Label lblCorporation;

		private Label lblSelectTreeType;

		private Label lblCaption;

		public LoadConstsToServerForm(string[] names)
		{
			// Stored before InitializeComponent runs, so the field is already set while the
			// controls are built.
			this.names = names;
			this.InitializeComponent();
		}
	}
}
