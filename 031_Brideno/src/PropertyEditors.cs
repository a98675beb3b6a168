using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Brideno.Dialogs;

namespace Brideno
{
    /// <summary>
    /// Редактор порогов и усилений прибора (массивы чисел) - стандартный редактор массива.
    /// </summary>
    public class PorogdsGainsCollectionEditor : System.ComponentModel.Design.ArrayEditor
    {
        public PorogdsGainsCollectionEditor() : base(typeof(float[]))
        {
        }
    }
}

namespace Brideno.Registration
{
    /// <summary>
    /// Константы кривой: редактируются списком, как другие коллекции (копия; OK - новое значение).
    /// </summary>
    public class ConstStringEditor : NamedCollectionEditor
    {
    }

    /// <summary>
    /// Калибровка кривой: окно редактора калибровки; OK - новое значение.
    /// </summary>
    public class ClbEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var svc = (IWindowsFormsEditorService)provider?.GetService(typeof(IWindowsFormsEditorService));
            if (svc != null && context?.Instance is LineCurve curve && value is CurveClb clb)
            {
                var dlg = new ClbEditorDialog(curve, clb.CloneXml() as CurveClb);
                if (dlg.ShowDialog() == DialogResult.OK)
                    return dlg.Calibration;
            }
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}

namespace Brideno.Registration.Refer
{
    /// <summary>
    /// Данные по исследованию (ReferInfo): по одному полю на справочную запись, в окне
    /// свойств; правится копия, OK - новое значение.
    /// </summary>
    public class ReferInfoTypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var svc = (IWindowsFormsEditorService)provider?.GetService(typeof(IWindowsFormsEditorService));
            if (svc != null && value is ReferInfo info)
            {
                var copy = info.CloneXml() as ReferInfo;
                var frm = new ConfigForm(copy, false, PropertySort.NoSort) { Text = context.PropertyDescriptor?.DisplayName };
                if (frm.ShowDialog() == DialogResult.OK)
                    return frm.SelectedObject;
            }
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }

    /// <summary>
    /// Поле данных скважины: выбор из вариантов справочной записи с именем свойства.
    /// </summary>
    public class ReferDataTypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var svc = (IWindowsFormsEditorService)provider?.GetService(typeof(IWindowsFormsEditorService));
            var entry = context?.PropertyDescriptor == null ? null : ReferEntry.GetEntry(RegPaths.ReferPath, context.PropertyDescriptor.Name);
            if (svc != null && entry != null)
            {
                var dlg = new OneItemSelectDlg(entry.Variants.Cast<object>().ToArray()) { Text = context.PropertyDescriptor.DisplayName, StartPosition = FormStartPosition.CenterParent };
                if (value != null && entry.Variants.Contains(value.ToString()))
                    dlg.SelectedItem = value.ToString();
                if (dlg.ShowDialog() == DialogResult.OK && dlg.SelectedItem != null)
                    return dlg.SelectedItem.ToString();
            }
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
