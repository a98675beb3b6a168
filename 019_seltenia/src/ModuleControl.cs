using System.Collections.Generic;
using System.Windows.Forms;
using seltenia.Classes;
using seltenia.Classes.Inter;

namespace seltenia
{
    /// <summary>
    /// Вкладка одного модуля Горизонта: номер модуля и параметры батареи (Prop_bat), которые
    /// заполняет связь с прибором. Сообщения передает форме через ErrorEvent.
    /// </summary>
    public class ModuleControl : UserControl
    {
        public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);
        public event ErrorEventHandler ErrorEvent;

        private readonly ListView props = new ListView { Dock = DockStyle.Fill, View = View.Details };

        public Horiz_link_dll horDlllink;
        public byte NumModul;
        public Dictionary<int, IPribor> Pribors;
        public List<IRegistr> Registrs;
        public Dictionary<string, int> Prop_bat;

        public ModuleControl()
        {
            Dock = DockStyle.Fill;
            props.Columns.Add("Параметр", 150);
            props.Columns.Add("Значение", 100);
            Controls.Add(props);
        }

        /// <summary>
        /// Показывает текущие параметры батареи модуля.
        /// </summary>
        public void RefreshProps()
        {
            props.Items.Clear();
            if (Prop_bat == null)
            {
                ErrorEvent?.Invoke(this, new ErrorEventArgs("Модуль " + NumModul + ": нет данных"));
                return;
            }
            foreach (var p in Prop_bat)
                props.Items.Add(new ListViewItem(new[] { p.Key, p.Value.ToString() }));
        }

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                RefreshProps();
        }
    }
}
