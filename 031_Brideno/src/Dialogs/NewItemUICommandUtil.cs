/*
 * Builds new objects for the create-item commands. MakeNewItem dispatches on the command to one of
 * five factories, each of which walks the user through one or more dialogs and returns the new
 * object. Every factory returns null when the user cancels or gives unusable input, and so does
 * MakeNewItem for an unlisted command, so callers must treat null as nothing created. Results come
 * back typed as object, and the caller casts them.
 */
using System;
using System.Linq;
using Brideno.Standard;
using System.Reflection;
using Brideno.Registration;
using System.Windows.Forms;
using Brideno.Registrators.Horiz;
using Brideno.Dialogs.Registration;

namespace Brideno.Dialogs
{
    /// <summary>
    /// Перечень вспомогательных функций для обработки команд создания объекта
    /// </summary>
    static public class NewItemUICommandUtil
    {
        /// <summary>
        /// Создает новый объект методики
        /// </summary>
        /// <returns>новый объект</returns>
        static public object MakeNewResearchMethod()
        {
            // Created before the dialogs so that its ToString can go into the configuration
            // window's title.
            ResearchMethod rm = new ResearchMethod();
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = RegPaths.PlanshPath;
            ofd.Filter = RegFilters.Plansh;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // A fresh template is built around the chosen planshet file and then edited in
                // ConfigForm. If that form is cancelled, the method object is dropped and null is
                // returned.
                rm.Template = new ResearchMethodTemplate();
                rm.Template.AvaliblePlanshets.Add(ofd.FileName);
                ConfigForm c = new ConfigForm(rm.Template, false, PropertySort.NoSort);
                c.Text = c.Text + " для " + rm.ToString();
                if (c.ShowDialog() == DialogResult.OK)
                    return rm;
            }
            return null;
        }
        /// <summary>
        /// Создает элемент сборки
        /// </summary>
        /// <returns>новый объект</returns>
        static public object MakeNewAsmEntry()
        {
            /*Сначала спрашиваем тип нового элемента сборки*/
            AsmElementTypeDlg dlg = new AsmElementTypeDlg();
            // The return value is ignored here; the check below reads the same result from the
            // dialog's DialogResult.
            dlg.ShowDialog();
            if (dlg.DialogResult == DialogResult.OK)
            {
                Planshet pl = null;
                        // Any entry type other than the two cases below also ends in null.
                        switch (dlg.AsmEntryType)
                        {
                            case AsmEntryType.Planshet:
                                pl = new Planshet();
                                // pl is replaced by whatever Open returns; a null result breaks
                                // out of the switch and the method returns null.
                                pl=pl.Open(null);
                                if(pl!=null) return new PltAsmEntry() {Planshet = pl };
                                break;
                            case AsmEntryType.Adapter:
                                return new AdapterAsmEntry();
                        }
            }
            return null;
        }
        /// <summary>
        /// Создает входной канал
        /// </summary>
        /// <returns>новый объект</returns>
        static public object MakeNewNewHorizChannelEntry()
        {
            // Candidates are every non-abstract direct or indirect subclass of HorizChannelEntry
            // declared in the assembly that holds it, shown by short type name.
            Assembly asm = Assembly.GetAssembly(typeof(HorizChannelEntry));
            /*Здесь печатаем список всех типов изделий*/
            string[] typeStrings = (from Type t in asm.GetTypes()
                                    where t.IsAbstract == false && t.IsSubclassOf(typeof(HorizChannelEntry))
                                    select t.Name).ToArray();
            OneItemSelectDlg dlg = new OneItemSelectDlg(typeStrings);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string selType = dlg.SelectedItem as string;
                // The full name is rebuilt from the base type's namespace plus the chosen short
                // name, so only subclasses in that same namespace are found; for any other,
                // CreateInstance returns null. The type also needs a public parameterless
                // constructor.
                return asm.CreateInstance(typeof(HorizChannelEntry).Namespace + @"." + selType);
            }
            return null;
        }
        /// <summary>
        /// Создает новое изделие
        /// </summary>
        /// <returns>новое изделие</returns>
        static public object MakeNewDeviceConstants()
        {
            GetStringDlg sel = new GetStringDlg();
            sel.Text = "Enter device number".Loc("Укажите номер прибора", "Cihaz nömrəsini daxil edin");
            sel.Selected = "0";
            // Input is trimmed before both the emptiness check and construction. So "  12 " is
            // passed on as "12", and blank or whitespace-only input yields null.
            if ((sel.ShowDialog() == DialogResult.OK) && (sel.Selected.Trim().Length>0))
                {
                    object ret = new DeviceConstants(sel.Selected.Trim());
                    return ret;
                }
            return null;
        }
        /// <summary>
        /// Создает новую кривую
        /// </summary>
        /// <returns>новый объект</returns>
        static public object MakeNewCurve()
        {
            CurveTypeSelectorDlg selectorDlg = new CurveTypeSelectorDlg();
            if (selectorDlg.ShowDialog() != DialogResult.OK)
                return null;
            object o;
            // Indexes 0 to 3 map to the four curve types, and any other index falls back to
            // LineCurve, so a confirmed choice never yields null.
            switch (selectorDlg.Index)
            {
                case 0:
                    o = new LineCurve();
                    break;
                case 1:
                    o = new Acoustic();
                    break;
                case 2:
                    o = new Spectr();
                    break;
                case 3:
                    o = new ScanView();
                    break;
                default:
                    o = new LineCurve();
                    break;
            }
            return o;
        }
        /// <summary>
        /// Создает команду по указанному типу
        /// </summary>
        /// <param name="cmd">тип команды</param>
        /// <returns>созданный объект</returns>
        static public object MakeNewItem(NewItemUICommand cmd)
        {
            switch (cmd)
            {
                case NewItemUICommand.NewCurve:
                    return MakeNewCurve();
                case NewItemUICommand.NewDeviceConstants:
                    return MakeNewDeviceConstants();
                case NewItemUICommand.NewHorizChannelEntry:
                    return MakeNewNewHorizChannelEntry();
                case NewItemUICommand.NewAsmEntry:
                    return MakeNewAsmEntry();
                case NewItemUICommand.NewResearchMethod:
                    return MakeNewResearchMethod();
                default:
                    return null;
            }
        }
    }
}
