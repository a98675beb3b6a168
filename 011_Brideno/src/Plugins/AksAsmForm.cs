/*
 * Shows the codes of the given items and the undeleted active entries of an Asm, then edits that
 * Asm from the current list selections. The constructor fills both list boxes. An entry is shown
 * by its matching item's code when one shares its UPC, and otherwise as its UPC and quantity
 * joined by a semicolon. ReplaceItem and RemoveEntry parse the selected entry's text back into a
 * code and a quantity, resolve the code through AksAsm.GetItems, and change the Asm's entry lists
 * in place, so they depend on the boxes being filled first.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class AksAsmForm : Form
    {
        /// <summary>
        /// Set once in the constructor; every edit goes straight into its entry lists.
        /// </summary>
        Asm asm;
        private IContainer components;
        private Button button1;
        private Button button2;
        private Button button3;
        private Label label1;
        private ListBox itemsListBox;
        private Label label2;
        private ListBox entriesListBox;
        private Button button4;
        private Button button5;
        private Panel panel1;
        private GroupBox groupBox1;
        private Label label3;
        private Button button6;
        
        public AksAsmForm(AksAsm.AksAsmItem[] items, Asm asm)
        {
            this.asm = asm;
            InitializeComponent();

            itemsListBox.Items.Clear();
            foreach (AksAsm.AksAsmItem item in items)
            {
                itemsListBox.Items.Add(item.ItemCode);
            }

            // Entries with any nonzero Deleted value are left out of the list.
            List<AsmEntry> aes = asm.ActiveEntries.Where((f) => f.Deleted == 0).ToList();
            AksAsm.AksAsmItem tmpItem;
            foreach (AsmEntry ae in aes)
            {
                // When several items share the UPC, the first one in the array is used.
                tmpItem = items.Where(f => f.Upc == ae.Upc).FirstOrDefault();
                if (tmpItem != null)
                {
                    entriesListBox.Items.Add(new akLBItm(tmpItem.ItemCode, ae.QtySold));
                }
                else
                {
                    entriesListBox.Items.Add(ae.Upc + ";" + ae.QtySold);
                }
            }
        }

        private void ReplaceItem()
        {
            if (itemsListBox.SelectedItem == null || entriesListBox.SelectedItem == null)
                return;

            string itemcode = itemsListBox.SelectedItem.ToString();
            // The entry text is split on ';', with element 0 taken as the code to look up and
            // element 1 as the quantity.
            string[] s = entriesListBox.SelectedItem.ToString().Split(';');
            string oldItemCode = s[0];
            int qty = 0;
            // A missing or non-numeric quantity part throws and is swallowed, leaving qty at 0.
            try
            {
                qty = Convert.ToInt32(s[1]);
            }
            catch (Exception ex) { }

            AksAsm.AksAsmItem[] items = AksAsm.GetItems(oldItemCode);
            if (items == null)
            {
                MessageBox.Show("invalid item code");
                return;
            }
            // Both zero matches and several matches are rejected, because exactly one UPC must be
            // chosen.
            if (items.Length != 1)
            {
                MessageBox.Show("invalid item code");
                return;
            }

            long upc = items[0].Upc;

            // A new entry is added only when an undeleted active entry exists for the old code's
            // UPC.
            List<AsmEntry> aes = asm.ActiveEntries.Where((f) => f.Deleted == 0 && f.Upc == upc).ToList();
            
            if(aes.Count != 0)
            {
                items = AksAsm.GetItems(itemcode);
                if (items == null)
                {
                    MessageBox.Show("invalid item code");
                    return;
                }
                if (items.Length != 1)
                {
                    MessageBox.Show("invalid item code");
                    return;
                }

                upc = items[0].Upc;

                // The ushort cast wraps quantities outside 0..65535, for example 70000 becomes
                // 4464. The current entry count is passed as the first argument.
                asm.ActiveEntries.Add(new AsmEntry(asm.ActiveEntries.Count, 1, (ushort)qty, upc, DateTime.Now, true));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal; Form then frees the
            // rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void RemoveEntry()
        {
            if (entriesListBox.SelectedItem == null)
                return;

            string[] s = entriesListBox.SelectedItem.ToString().Split(';');
            string ss = "";
            int qty = 0, i = 0;
            try
            {
                ss = s[0];
                qty = Convert.ToInt32(s[1]);
            }
            catch (Exception ex) { }

            // Only rows whose quantity is 0, or could not be parsed, are removed.
            if (qty == 0)
            {
                i = entriesListBox.SelectedIndex;
                // The row leaves the list before the lookup, so it is gone even if the code then
                // fails to resolve.
                entriesListBox.Items.RemoveAt(i);
                AksAsm.AksAsmItem[] items = AksAsm.GetItems(ss);
                if (items == null)
                    return;
                if (items.Length != 1)
                    return;

                // Searches AsmEntries rather than ActiveEntries and sets Deleted to 3 on each
                // match whose bit 2 is clear, so values 0 and 1 become 3 while 2 and 3 are
                // skipped.
                asm.AsmEntries.Where((f) => f.Upc == items[0].Upc && ((f.Deleted & 2) == 0)).ToList().ForEach((f) => f.Deleted = 3);
            }
        }

        private class SummaryRow
        {
            public decimal Quantity { get; set; }

            public decimal Price { get; set; }

            public decimal Amount { get; set; }
        }
    }
}
