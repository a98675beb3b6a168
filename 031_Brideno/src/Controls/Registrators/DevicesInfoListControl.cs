using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Controls.Registrators
{
    /// <summary>
    /// Список "имя - значение" в рамке с заголовком (номера приборов, ошибки каналов на
    /// тест-формах регистраторов); SetNumbers заменяет строки. У списка ошибок (IsErrControl)
    /// ненулевые значения выделяются красным.
    /// </summary>
    public class DevicesInfoListControl : UserControl
    {
        readonly GroupBox groupBox;
        readonly ListView list;

        public DevicesInfoListControl()
        {
            list = new ListView() { Dock = DockStyle.Fill, View = View.Details, HeaderStyle = ColumnHeaderStyle.None, FullRowSelect = true };
            list.Columns.Add("", 110);
            list.Columns.Add("", 80);
            groupBox = new GroupBox() { Dock = DockStyle.Fill };
            groupBox.Controls.Add(list);
            Controls.Add(groupBox);
        }

        public string Caption
        {
            get { return groupBox.Text; }
            set { groupBox.Text = value; }
        }

        public bool IsErrControl { get; set; }

        public void SetNumbers(Dictionary<string, string> numbers)
        {
            list.BeginUpdate();
            list.Items.Clear();
            if (numbers != null)
            {
                foreach (var p in numbers)
                {
                    var item = new ListViewItem(new[] { p.Key, p.Value });
                    if (IsErrControl && p.Value != "0" && !string.IsNullOrEmpty(p.Value))
                        item.ForeColor = Color.Red;
                    list.Items.Add(item);
                }
            }
            list.EndUpdate();
        }
    }
}
