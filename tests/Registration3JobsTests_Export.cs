using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Registration3's record stop and export dialogs: the recorded interval's file name carries
    /// its depths in metres, and the filters that Export intervals, Reg data to LAS and the import
    /// dialogs hand to the file dialogs are ones the dialogs take.
    /// </summary>
    public class Registration3JobsTests_Export
    {
        [Fact]
        public void RecordedIntervalNameGivesItsDepthsInMetres()
        {
            string units = StringExtentions.CurrentDepthUnits.ToLower();
            Assert.Equal(1.5m.ToString("F2") + units + "." + 4m.ToString("F2") + units, new DepthDiapason(150L, 400L).ToStringM());
        }

        [Fact]
        public void ExportAndImportFiltersAreValidFileDialogFilters()
        {
            using (var dlg = new SaveFileDialog())
                foreach (string filter in new[] { RegFilters.LAS, RegFilters.GDT, RegFilters.LIS, RegFilters.Interval, RegFilters.RD, RegFilters.Plansh, RegFilters.Cfg })
                    dlg.Filter = filter;
        }
    }
}
