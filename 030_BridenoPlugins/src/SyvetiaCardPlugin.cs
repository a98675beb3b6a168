/*
 * Hooks a recording card into the host through two File menu entries, a side panel control and a
 * step run when an interval is written. The static constructor builds both menu objects once,
 * GetPluginMenus hands them to the host, and PluginMenuClick tells them apart by reference to open
 * either the card editor or the LAS export dialog. When an interval is written, the current card,
 * if there is one, is attached to that interval's tags.
 */
using System.IO;
using System.Windows.Forms;

using Brideno.Registration;
using Brideno.Plugins;

namespace Brideno.Plugins
{
    public class SyvetiaCardPlugin : BasePlugin
    {
        /// <summary>
        /// Static, so every plugin instance hands out and compares the same menu objects.
        /// </summary>
        static PluginMenu _PluginMenu;
        static PluginMenu _ExportToLasMenu;
        static SyvetiaCardControl _Control;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override PluginMenu[] GetPluginMenus()
        {
            return new PluginMenu[] { _ExportToLasMenu, _PluginMenu };
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void PluginMenuClick(PluginMenu m)
        {
            // Menus are matched by reference identity, so a menu object that is not one of these
            // two does nothing.
            if (m == _PluginMenu)
            {
                SyvetiaCard.Edit();
            }
            else
            {
                if (m == _ExportToLasMenu)
                {
                    // Modal: the click does not return until the export form closes.
                    new SyvetiaExportToLasForm().ShowDialog();
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static SyvetiaCardPlugin()
        {
            _PluginMenu = new PluginMenu
            {
                Caption = "Карта считывания",
                Category = PluginMenuCategory.File
            };

            _ExportToLasMenu = new PluginMenu
            {
                Caption = "Экспорт в LAS...",
                Category = PluginMenuCategory.File
            };
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override object GetSidePanelControl()
        {
            // Each call makes a new control, and the field keeps only the most recent one.
            _Control = new SyvetiaCardControl();
            return _Control;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            base.WritingInterval(fileName, info, session);
            SyvetiaRecInfo ri;
            ri = SyvetiaCard.CurentInfo;
            // With no current card, the interval is written without this tag.
            if (ri != null)
            {
                System.IO.MemoryStream ms;
                ms = new System.IO.MemoryStream();
                // The card is serialized to XML in memory and stored as the raw bytes of a binary
                // tag, under the name SyvetiaExportToLasForm reads it back by.
                Brideno.Utils.SaveAsXml(ri, ms);
                var tag = new BinaryTag("SyvetiaRecInfo", ms.ToArray());
                info.Tag.Add(tag);
            }

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SyvetiaCardPlugin()
        {
        }
    }
}
