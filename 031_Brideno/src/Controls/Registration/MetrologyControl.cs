/*
 * Edits a CurveConstants object through two views: a calibration table in the embedded
 * ClbEditorControl and the constant list as text in the rich text box. SetMetrology fills both
 * views and GetMetrology rebuilds the object from them. PropertyChanged is raised by edits in
 * either view, by loading a constants file, or by a confirmed additional-parameters dialog.
 */
using System;
using Brideno.Registration;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Brideno.Controls.Registration
{
    public partial class MetrologyControl : UserControl
    {
        /// <summary>
        /// Starts non-null so that GetMetrology and the additional-parameters button work before
        /// SetMetrology is called.
        /// </summary>
        private CurveConstants _Metrology = new CurveConstants();

        public MetrologyControl()
        {
            InitializeComponent();
        }		

        public void SetMetrology(CurveConstants value)
        {
            // If the cast yields null, the guard below leaves both views showing their previous
            // content.
            _Metrology = value.CloneXml() as CurveConstants;
            if (clbEditorControl != null && Constants_RichTextBox != null && _Metrology != null)
            {
                clbEditorControl.SetData(_Metrology.Calibration);
                Constants_RichTextBox.Text = _Metrology.ToStringList();
            }
        }

        public CurveConstants GetMetrology()
        {
            // The text is parsed on every call, so typed edits are what gets returned. The field
            // itself is returned, not a new instance.
            _Metrology.Collection = CurveConstants.FromStringList(Constants_RichTextBox.Text).Collection;
            if(clbEditorControl != null)
            {
                _Metrology.Calibration = clbEditorControl.Calibration;
            }
            // Keeps the calibration's name in step with the curve's name each time the object is
            // read back.
            _Metrology.Calibration.Name = _Metrology.Name;
            return _Metrology;
        }

        public event EventHandler<EventArgs> PropertyChanged;

        void OnPropertyChanged(object sender, EventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, EventArgs.Empty);
            }
        }

        private void LoadConsts_button_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            if(dlg.ShowDialog()== DialogResult.OK)
            {
                string res = "";
                using(StreamReader reader = new StreamReader(dlg.FileName, Encoding.GetEncoding(866)))
                {
                    string line = reader.ReadLine();
                    // Only the first line is read, and its space-separated values are labelled in
                    // order. For example, "1.5 2 3" becomes "A = 1.5", "B = 2" and "C = 3" on
                    // separate lines, and values past the ninth are dropped.
                    string[] vn = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I" };
                    if (line != null)
                    {
                        string[] data = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < data.Length; i++)
                        {
                            if (i < vn.Length)
                            {
                                res += vn[i] + " = " + data[i].ToString() + "\r\n";
                            }
                        }
                    }
                }
                // An empty file, or a first line of only spaces, leaves res empty. The text box
                // then keeps its content and a message is shown instead.
                if(res.Length > 0)
                {
                    Constants_RichTextBox.Text = res;
                }
                else
                {
                    MessageBox.Show("Константы не найдены", "Загрузка констант");
                }
            }
        }

        private void Additional_button_Click(object sender, EventArgs e)
        {
            ConfigForm dlg = new ConfigForm(_Metrology.AdditCurveInfo.CloneXml(), false, PropertySort.Alphabetical);
            dlg.Text = "Дополнительные параметры";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                _Metrology.AdditCurveInfo = dlg.SelectedObject as AdditCurveInfo;
                // Raised directly because replacing AdditCurveInfo changes no control that would
                // raise the event.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
