/*
 * Fills a panel with one item control per entry of TPL76.Active.Settings.ChItems; EnableControls
 * turns the whole panel on or off at once.
 */
using System.Windows.Forms;

namespace Brideno.Plugins;

public partial class TPL76Control : UserControl
{
    public TPL76Control()
    {
        InitializeComponent();
        FillControls();
    }

    public void FillControls()
    {
        fpChs.Controls.Clear();

        var chItems = TPL76.Active.Settings.ChItems;

        foreach (var ch in chItems)
        {
            // Entries with Num of zero or below, like the first default entry, get no control.
            if (ch.Num > 0)
                fpChs.Controls.Add(new TPL67ChItemControl(ch));
        }
    }

    public void EnableControls(bool enabled)
    {
        fpChs.Enabled = enabled;
    }
}
