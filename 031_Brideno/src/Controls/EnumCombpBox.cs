using System;
using System.ComponentModel;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Controls
{
    /// <summary>
    /// Represents UserControl with ComboBox, fulled by Enum items
    /// </summary>
    public class EnumCombpBox : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.ComboBox comboBox;

        /// <summary>
        /// Initializes a new instance of the EnumCombpBox class
        /// </summary>
        public EnumCombpBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the EnumCombpBox class, filled by Enum items
        /// </summary>
        /// <param name="enumType">Enum type for ComboBox's items</param>
        public EnumCombpBox(Type enumType)
        {
            InitializeComponent();
            SetItems(enumType);
        }

        private Type _EnumType = null;
        private Type EnumType
        {
            get { return _EnumType; }
            set { _EnumType = value; }
        }

        /// <summary>
        /// Sets Enum type for ComboBox's items
        /// </summary>
        /// <param name="enumType">Enum type</param>
        public void SetItems(Type enumType)
        {
            // A type that is not an enum still becomes EnumType, but it leaves the list empty.
            _EnumType = enumType;
            this.comboBox.Items.Clear();
            if (enumType.IsEnum)
            {

				foreach(Enum val in Enum.GetValues (enumType ))
				{
					// Each item keeps the enum value and shows the name from EnumTypeConverter,
					// since EnumItem.ToString is the displayed text.
					this.comboBox.Items.Add(new EnumItem(val, EnumTypeConverter.GetEnumName(val)));
				}
                if (comboBox.Items.Count > 0)
                {
                    // Selecting index 0 raises SelectedIndexChanged, so SelectedItemChanged fires
                    // from SetItems. From the constructor there are no subscribers yet.
                    comboBox.SelectedIndex = 0;
                }
            }
        }

        private class EnumItem
        {
            private object _Item = null;
            private string _Name = "";
            public EnumItem(object item, string name)
            {
                _Item = item;
                _Name = name;
            }


		    ///<summary>
            /// Gets or sets Enum item
            ///</summary>
            public object Item
            {
                get { return _Item; }
                set { _Item = value; }
            }

		    ///<summary>
            /// Gets or sets Enum item's name
            ///</summary>
            public string Name
            {
                get { return _Name; }
                set { _Name = value; }
            }

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Gets or sets selected Enum object
        /// </summary>
        public object Selected
        {
            get 
            {
                // Returns null when nothing is selected.
                if (comboBox.SelectedItem is EnumItem)
                {
                    return (comboBox.SelectedItem as EnumItem).Item;
                }
                return null;
            
            }
            set
            {
                // Nothing changes until SetItems has run or when value is not defined in the enum.
                // Enum.IsDefined throws for a null value or a value of another enum type.
                if (EnumType != null)
                    if (Enum.IsDefined(EnumType, value))
                        foreach(object o in comboBox.Items)
                        {
                            // Items are matched by the text of the value, so the value must be of
                            // the enum type itself. An integer passes IsDefined, but its text is a
                            // number and matches no item name.
                            if ((o is EnumItem) && (o as EnumItem).Item.ToString() == value.ToString())
                            {
                                comboBox.SelectedItem = o;
                            }
                        }
            }
        
        }

        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The sender passed to handlers is the selected enum value, or null, not this control.
            if (SelectedItemChanged != null)
                SelectedItemChanged(Selected, EventArgs.Empty);
             
        }

        /// <summary>
        /// Occurs when selected in ComboBox item is changed
        /// </summary>
        public event EventHandler<EventArgs> SelectedItemChanged;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // comboBox
            // 
            this.comboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox.FormattingEnabled = true;
            this.comboBox.Location = new System.Drawing.Point(0, 0);
            this.comboBox.MinimumSize = new System.Drawing.Size(21, 0);
            this.comboBox.Name = "comboBox";
            this.comboBox.Size = new System.Drawing.Size(120, 21);
            this.comboBox.TabIndex = 0;
            this.comboBox.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
            // 
            // EnumCombpBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBox);
            this.MaximumSize = new System.Drawing.Size(500, 21);
            this.MinimumSize = new System.Drawing.Size(0, 21);
            this.Name = "EnumCombpBox";
            this.Size = new System.Drawing.Size(120, 21);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
