using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Registration3's export dialogs: the filters that Export intervals, Reg data to LAS and the import
    /// dialogs hand to the file dialogs are ones the dialogs take.
    /// </summary>
    public class Registration3JobsTests_Export
    {
        [Fact]
        public void ExportAndImportFiltersAreValidFileDialogFilters()
        {
            using (var dlg = new SaveFileDialog())
                foreach (string filter in new[] { RegFilters.LAS, RegFilters.GDT, RegFilters.LIS, RegFilters.Interval, RegFilters.RD, RegFilters.Plansh, RegFilters.Cfg })
                    dlg.Filter = filter;
        }
    }
}
