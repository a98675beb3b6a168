/*
 * Combo box that lists an enum's values by the display names from EnumTypeConverter.GetEnumName.
 * Value converts between the selected text and the matching enum value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using System.Windows.Forms;

namespace Brideno
{
    public class EnumComboBox : System.Windows.Forms.ComboBox
    {
        public EnumComboBox() : base()
        {
            this.InitializeComponent();
            this.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        Type EnumType;

        private IContainer components;

        /// <summary>
        /// Replaces all items; Value relies on EnumType to map text back to an enum value.
        /// </summary>
        public void SetEmumType(Type t)
        {
            EnumType = t;
            Items.Clear();
            this.Items.AddRange(Enum.GetValues(t).Cast<Object>().Select(i => EnumTypeConverter.GetEnumName(i)).ToArray());
        }

        /// <summary>
        /// The getter returns null when no enum type is set or when no value's name matches the
        /// current text; otherwise it returns the first value with a matching name. The setter
        /// ignores null.
        /// </summary>
        public Object Value
        {
            get
            {
                if (EnumType == null) return null;
                return Enum.GetValues(EnumType).Cast<Object>().FirstOrDefault(i => EnumTypeConverter.GetEnumName(i) == this.Text);
            }
            set
            {
                if (value != null)
                    this.SelectedItem = EnumTypeConverter.GetEnumName(value);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
