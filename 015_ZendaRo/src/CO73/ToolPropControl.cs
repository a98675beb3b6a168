using System.Windows.Forms;

namespace ZendaRo.CO73
{
    /// <summary>
    /// Состояние генератора и конфигурации прибора СО-73 (свойства CO73ToolProp) и счетчик
    /// принятых кадров.
    /// </summary>
    public enum GenerStatus { Init, Start, Prep, Ready, Exp }

    public enum ToolConfigStatus { Default, Loaded, Saved, NeedRestart }

    /// <summary>
    /// Панель свойств прибора: PropertyGrid над CO73ToolProp и счетчик принятых кадров.
    /// </summary>
    public class ToolPropControl : UserControl
    {
        private readonly PropertyGrid _grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
        private readonly Label _counter = new Label { Dock = DockStyle.Bottom, Height = 20 };
        private CO73ToolProp _data;

        public ToolPropControl()
        {
            Controls.Add(_grid);
            Controls.Add(_counter);
        }

        public CO73ToolProp CO73Data
        {
            get { return _data; }
            set
            {
                _data = value;
                _grid.SelectedObject = value;
                if (value != null)
                    _grid.PropertyValueChanged += value.PropertyValueChanged;
            }
        }

        public void RxCounter(int counter)
        {
            SetText(_counter, "Принято кадров: " + counter);
        }

        public void reDraw()
        {
            if (_grid.InvokeRequired)
                _grid.BeginInvoke(new MethodInvoker(_grid.Refresh));
            else
                _grid.Refresh();
        }

        private static void SetText(Control c, string text)
        {
            if (c.InvokeRequired)
                c.BeginInvoke(new MethodInvoker(() => c.Text = text));
            else
                c.Text = text;
        }
    }
}
