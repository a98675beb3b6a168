/*
 * Supplies the property-grid editor for mask properties. The editor is a selector that lists a
 * "Нет узора" entry first, followed by every mask read from PlanImagerMasks.ini in the application
 * folder when that file exists.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Brideno;
using Brideno.Registration;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit;

namespace BrineNor;

public class QualityMaskPropertyGridEditror: ITypeEditor
{
    public FrameworkElement ResolveEditor(PropertyItem propertyItem)
    {
        var list = new List<QualityMask>();

        list.Add(new QualityMask { Name = "Нет узора" });
        var pfile = RegPaths.App + "PlanImagerMasks.ini";
        if (File.Exists(pfile))
        {
            foreach (var m in QualityMask.ReadMasks(pfile))
            {
                list.Add(m);
            }
        }
        return new QualityMaskSelectorControl(list, propertyItem);
    }
}
