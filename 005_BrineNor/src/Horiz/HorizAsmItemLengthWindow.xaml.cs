/*
 * Modal dialog that edits an assembly item's device length and container length in millimetres. It
 * works on an XML clone exposed as Item, so the caller's object is untouched unless it takes Item
 * after OK. BBRs holds the clone's own BBR, when there is one, followed by the candidates passed
 * in, as the choices for the bound view. OK checks the lengths before writing anything back and
 * converts millimetres to metres.
 */
using Brideno;
using RalnoRia;
using Brideno.Registrators.Horiz;
using System.Collections.Generic; 
using System.Windows;
using System.Windows.Controls;

namespace BrineNor.Horiz
{
    /// <summary>
    /// Логика взаимодействия для HorizAsmItemLengthWindow.xaml
    /// </summary>
    public partial class HorizAsmItemLengthWindow : Window
    {
        public HorizAsmItem Item { get; set; }


        public List<HorizAsmItem> BBRs { get; } = new List<HorizAsmItem>();


        public HorizAsmItemLengthWindow(HorizAsmItem item, HorizAsmItem[] bBRs)
        {
            InitializeComponent();

            Item = item.CloneXml() as HorizAsmItem;

            Title = item.Name;

            // Metres become whole millimetres, truncated: 1.2345 m shows as 1234.
            Len_numericUpDown.Value = (int)(item.DeviceLengthM * 1000);

            // A zero container length leaves the control at its XAML default.
            if (item.ContainerLengthM != 0)
                ContainerLen_numericUpDown.Value = (int)(item.ContainerLengthM * 1000);

            if (item.BBR != null)
            {
                BBR_checkBox.IsChecked = true;
                // The clone's BBR instance is added rather than the original's, so it matches the
                // reference held by the bound Item.BBR.
                BBRs.Add(Item.BBR); 
            }
            foreach(var a in bBRs)
            {
                BBRs.Add(a);
            } 


            DataContext = this;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            var Message = "";

            var d = (decimal?)Len_numericUpDown.Value;
            if (d == null || d <= 0)
            { Message += Brideno.StringExtentions.Loc("Length must be greater than 0." + "\r\n", "Длина должна быть больше 0.\r\n"); }

            if (Item.IsInContainer)
            {
                // Example: a device of 1500 mm with a BBR of 0.8 m gives l = 2.3, so a container
                // of 2200 mm (2.2 m) is rejected.
                var l = (d ?? 0) / 1000;
                if (Item.BBR != null) l += Item.BBR.DeviceLengthM;
                if ((decimal)(ContainerLen_numericUpDown.Value ?? 0) / 1000 < l)
                    Message += Brideno.StringExtentions.Loc("Container length cannot be less than the instrument length.", "Длина контейнера не может быть меньше длины прибора.");
            }


            // Both messages can build up and are shown together, and nothing is written to Item on
            // failure.
            if (Message.Length > 0)
            {
                MessageBoxWindow.ErrorMessage(Message, this.Title);
                return;
            }


            // The container length is stored even when the item is not in a container, and an
            // empty control gives 0.
            Item.ContainerLengthM = (decimal)(ContainerLen_numericUpDown.Value ?? 0) / 1000;

            Item.DeviceLengthM = (decimal)Len_numericUpDown.Value / 1000;

            DialogResult = true;

        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
