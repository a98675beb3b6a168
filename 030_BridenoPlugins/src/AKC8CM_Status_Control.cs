/*
 * Shows caption/value pairs as a vertical stack of fixed-size ValueItemControl rows; callers pass
 * the whole set to SetValues on each update.
 */
using Brideno.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class AKC8CM_Status_Control : UserControl
    {
        public AKC8CM_Status_Control()
        {
            InitializeComponent();
        }

        public void SetValues(Dictionary<string, string> vals)
        {
            // Rows are rebuilt only when the entry count changes; otherwise the existing rows are
            // reused and relabelled.
            if (FlCurVals.Controls.Count != vals.Count)
            {
                FlCurVals.Controls.Clear();
                foreach (var t in vals.Values)
                {
                    var v = new ValueItemControl
                    {
                        Width = 200,
                        Height = 16,
                        AutoSize = false
                    };
                    FlCurVals.Controls.Add(v);
                }
            }

            for (var i = 0; i < vals.Count; i++)
            {
                // Row i shows the i-th key in the dictionary's enumeration order.
                var caption = vals.Keys.ToArray()[i];
                if (FlCurVals.Controls[i] is ValueItemControl c)
                {
                    c.Caption = caption;
                    c.Value = vals[caption];
                }
            }
        }
    }
}
