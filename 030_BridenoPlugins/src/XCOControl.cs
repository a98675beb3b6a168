/*
 * A WinForms user control that shows a block of register words as rows in a key-value grid. OnData
 * reads fixed positions of a ushort array and derives a level, a temperature, counters and a
 * steady flag from them. It then replaces every grid row and reapplies the grid styling. The
 * lastMode field carries the mode from one call to the next, so the steady flag depends on the
 * order of calls.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class XCOControl : UserControl
    {
        /// <summary>
        /// Assigned only by the second constructor and stays null when the parameterless one is
        /// used.
        /// </summary>
        XcoPlugin plugin;

        public XCOControl()
        {
                    InitializeComponent();
            this.ApplyGridStyle();

        }

        public XCOControl( XcoPlugin plugin )
        {
                    InitializeComponent();
            this.plugin = plugin;
            
                       _ = this.plugin.Config;
                     // These column widths hold only until the first OnData call, because
                     // ApplyGridStyle then sets 85 and 75.
                     keyValueControl.SetColW( 100, 50 );
        }

        /// <summary>
        /// OnData calls this after each SetVals, so the grid styling and cleared selection also
        /// apply after its rows are replaced.
        /// </summary>
        void ApplyGridStyle()
        {
                     keyValueControl.SetColW( 85, 75 );
                         keyValueControl.dataGridView.BackgroundColor = SystemColors.Control;

                    keyValueControl.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;

                    keyValueControl.dataGridView.AlternatingRowsDefaultCellStyle.BackColor = SystemColors.Control;
                    keyValueControl.dataGridView.DefaultCellStyle.BackColor = SystemColors.Control;

                    keyValueControl.dataGridView.ClearSelection();

        }

        /// <summary>
        /// rd.DataB must be a ushort[] with at least 2176 elements, because x[2175] is read; a
        /// shorter array or another type throws.
        /// </summary>
        public   void OnData( RegData rd )
        {
                            ushort[] x = (ushort[])rd.DataB ;

                    List<KeyValueItem> ti = new List<KeyValueItem>();

            // The base offset, so the fields come from x[92] through x[96].
            int c = 86;
            int mode = x[8 + c] >> 8;
            // lastMode starts at 0, so a first call whose mode is 0 already counts as steady.
            bool steady = mode == this.lastMode && mode == 0;

            int iii = x[9 + c] & 255;
            // Joins the high byte of x[95] (low part) with the low byte of x[96] (high part):
            // x[95]=0x1234 and x[96]=0x0056 give 0x5612, which is 22034.
            int iif = ( x[9 + c] >> 8 ) | ( ( x[10 + c] & 255 ) << 8 );

            double t = x[7 + c] & 255;
            // With a low byte of 100, this gives 392.16 - 273 = 119.16.
            double temperature = ( 3.9215686274509802 * t ) - 273.0;

            String s3 = iif.ToString() + Text( 38138) + iii.ToString() + Text( 38146);
            // Both counters are shown only while steady.
            if( !steady )
            {
                s3 = "";
            }

                    double l = x[6 + c];
                    // With a raw word of 1000, this gives (4880 - 500) / 10 = 438.
                    double level = ( l * 4.88 - 500 ) / 10.0;

                    // Formatted as uppercase hex with no padding, so 10 shows as "A".
                    ti.Add(
                                                    new KeyValueItem(Text(155736), Convert.ToString(x[32], 16).ToUpper())
                                                );

                    ti.Add(
                                                    new KeyValueItem(Text(155754), Convert.ToString(x[2175], 16).ToUpper())
                                                );
                    ti.Add(
                                                    new KeyValueItem(Text(155776), level.ToString(Text(2036)))
                                                );

                    ti.Add(
                                                    new KeyValueItem(Text(38384), "", Color.Gray)
                                                );

                    ti.Add(
                                                    new KeyValueItem(Text(46074), temperature.ToString(Text(2036)))
                                                );

                ti.Add(
                            new KeyValueItem( Text( 125684), ( x[7 + c]>>8).ToString() )
                        );

                ti.Add(
                            new KeyValueItem(Text(65420), (x[8 + c] & 255).ToString())
                        );

                string status = steady ? Text( 38522) : Text( 38502) ;

                   ti.Add( 
                       new KeyValueItem( Text( 27788), status, ( steady ? Color.Green : Color.Black ) )
                        );

                        ti.Add(
                                    new KeyValueItem( Text( 47642), s3)
                                );

                    KeyValueControl KVC = keyValueControl;
                KVC.SetVals( ti.ToArray() );
                    this.ApplyGridStyle();

                    // Stored last, so the next call compares its mode with this one.
                    this.lastMode = mode;
         
        }

        protected override  void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    {
                                            components.Dispose();
                    }
            }
            
            
            base.Dispose( disposing );
        }

        void InitializeComponent()
        {
            this.keyValueControl = new KeyValueControl();
            this.SuspendLayout();
            //
            // keyValueControl
            //
            this.keyValueControl.Location = new System.Drawing.Point( 3, 0 );
            this.keyValueControl.Name = Text( 38802);
            this.keyValueControl.Size = new System.Drawing.Size(172, 229);
            this.keyValueControl.SuportsColors = true;
            this.keyValueControl.TabIndex = 6;
            this.keyValueControl.UnitVisivble = false;
            //
            // XCOControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add( this.keyValueControl );
            this.Name = Text( 155788) ;
            this.Size = new System.Drawing.Size( 178, 232 );
            this.ResumeLayout( false );

        }

        /// <summary>
        /// Looks up every label, format string and control name shown here by its numeric id.
        /// </summary>
        static string Text( int id )
        {
            return HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95( id );
        }

        int lastMode;
        System.ComponentModel.IContainer components;
        KeyValueControl keyValueControl;
    }

}
