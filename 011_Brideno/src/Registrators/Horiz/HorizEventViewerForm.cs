/*
 * Shows a binary event file as a read-only table. The constructor builds the controls, then
 * OpenFile splits the file into 16-byte frames and holds them in the Events list. The grid runs in
 * virtual mode: it only holds a row count, and CellValueNeeded pulls each cell's text from Events
 * by row index. Clicking a header re-sorts Events and repaints, so row i always shows Events[i].
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace Brideno.Registrators.Horiz
{
    // =========================================================
    //  Event viewer form
    // =========================================================
    public partial class HorizEventViewerForm : Form
    {
        /// <summary>
        /// Display order of the grid, since row i is served from Events[i]; sorting replaces this
        /// list with a new one.
        /// </summary>
        List<HorizEventFrame> Events = new List<HorizEventFrame>();
		string titleBase = "";
		/// <summary>
		/// Regular header font; a header click resets every header to it before bolding the clicked
		/// one.
		/// </summary>
		Font mono = new Font( "Courier New", 9, FontStyle.Regular );

		private IContainer components = null;
		private DataGridView grid;
		private DataGridViewTextBoxColumn colTime;
		private DataGridViewTextBoxColumn colMode;
		private DataGridViewTextBoxColumn colB1;
		private DataGridViewTextBoxColumn colB2;
		private DataGridViewTextBoxColumn colB3;
		private DataGridViewTextBoxColumn colEvent;
		private DataGridViewTextBoxColumn colB5;
		private ToolStripContainer toolStripContainer;
		private StatusStrip statusStrip;
		private ToolStripStatusLabel statusLabel;

		
        public HorizEventViewerForm(string file )
        {
            InitializeComponent();
			
			// Must come after InitializeComponent, which sets Text to "Event Viewer"; before that
			// call Text would still be the form's default, and OpenFile appends the file name to
			// this base.
			titleBase = Text;
			
			statusLabel.Text = "";

			OpenFile( file );
        }

        // ------------------------------------------------------------------
        //  File loading
        // ------------------------------------------------------------------
        private void OpenFile( string fileName )
        {
			// Both the list and the grid rows are cleared, so reopening a file leaves no stale
			// rows.
			Events.Clear();
			grid.Rows.Clear();

            using( FileStream fs = new FileStream( fileName, FileMode.Open, FileAccess.Read ) )
            {
				var r = new BinaryReader( fs );

				while( fs.Position < fs.Length )
				{
					// If the file length is not a multiple of 16, the last read returns fewer
					// bytes.
					byte[] data = r.ReadBytes( 16 );
					
					try
					{
						// A frame whose constructor throws is dropped silently, so Count can be
						// smaller than the number of 16-byte chunks.
						Events.Add( new HorizEventFrame( data ) );
					}
					catch
					{
					}
				}

				if( Events.Count > 0 )
				{
					// Creates empty rows whose cells are filled on demand. The guard is needed
					// because Rows.Add(int) throws when the count is less than 1.
					grid.Rows.Add( Events.Count );
				}

				statusLabel.Text = "Count: " + Events.Count;
			}

			Text = titleBase + @" — " + Path.GetFileName( fileName );
		}

        // ------------------------------------------------------------------
        //  Virtual data sources
        // ------------------------------------------------------------------
        private void grid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Guards against requests for rows past the end of the list.
            if( Events.Count <= e.RowIndex )
                return;
            if( e.ColumnIndex == 0 )
            {
                e.Value = Events[ e.RowIndex ].Time;
            }
            else
            {
                // Grid columns after Time are shifted down by one; for example, the Event column
                // (index 5) asks for GetStr(4).
                string tmp = Events[ e.RowIndex ].GetStr( e.ColumnIndex - 1 );
                e.Value = tmp;
            }

        }

        private void grid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            foreach( var tmp in grid.Columns )
			{
				( ( DataGridViewColumn )tmp ).HeaderCell.Style.Font = mono;
			}
			
			// Assigning a new style replaces the clicked header's whole style, and it becomes
			// bold.
			grid.Columns[ e.ColumnIndex ].HeaderCell.Style = new DataGridViewCellStyle{ Font = new Font( "Courier New", 9, FontStyle.Bold )};

            switch( e.ColumnIndex )
            {
            case 0: 
				Events = Events.OrderBy( f => f.Time ).ToList(); 
				break;
                
			case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            {
                // Header index n sorts by Data[n - 1], matching the column shift used in
                // CellValueNeeded.
                Events = Events.OrderBy( f => f.Data[ e.ColumnIndex - 1 ] ).ToList(); 
                break;
                }
            }

            // The row count is unchanged, so a repaint is enough for every cell to be requested
            // again from the reordered list.
            grid.Refresh();
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager( typeof( HorizEventViewerForm ) );
			this.grid = new DataGridView();
			this.colTime = new DataGridViewTextBoxColumn();
			this.colMode = new DataGridViewTextBoxColumn();
			this.colB1 = new DataGridViewTextBoxColumn();
			this.colB2 = new DataGridViewTextBoxColumn();
			this.colB3 = new DataGridViewTextBoxColumn();
			this.colEvent = new DataGridViewTextBoxColumn();
			this.colB5 = new DataGridViewTextBoxColumn();
			this.toolStripContainer = new ToolStripContainer();
			this.statusStrip = new StatusStrip();
			this.statusLabel = new ToolStripStatusLabel();
			( ( ISupportInitialize )( this.grid ) ).BeginInit();
			this.toolStripContainer.BottomToolStripPanel.SuspendLayout();
			this.toolStripContainer.ContentPanel.SuspendLayout();
			this.toolStripContainer.SuspendLayout();
			this.statusStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.AllowUserToAddRows = false;
			this.grid.AllowUserToDeleteRows = false;
			this.grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.grid.Columns.AddRange( new DataGridViewColumn[] {
				this.colTime,
				this.colMode,
				this.colB1,
				this.colB2,
				this.colB3,
				this.colEvent,
				this.colB5 } );
			this.grid.Dock = DockStyle.Fill;
			this.grid.Location = new Point( 0, 0 );
			this.grid.Name = "grid";
			this.grid.ReadOnly = true;
			this.grid.RowHeadersVisible = false;
			this.grid.ShowEditingIcon = false;
			this.grid.Size = new Size( 1028, 623 );
			this.grid.TabIndex = 1;
			this.grid.VirtualMode = true;
			this.grid.CellValueNeeded += new DataGridViewCellValueEventHandler( this.grid_CellValueNeeded );
			this.grid.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler( this.grid_ColumnHeaderMouseClick );
			// 
			// colTime
			// 
			this.colTime.HeaderText = "Time";
			this.colTime.Name = "colTime";
			this.colTime.ReadOnly = true;
			this.colTime.Width = 120;
			// 
			// colMode
			// 
			this.colMode.HeaderText = "Mode";
			this.colMode.Name = "colMode";
			this.colMode.ReadOnly = true;
			this.colMode.Width = 200;
			// 
			// colB1
			// 
			this.colB1.HeaderText = "B1";
			this.colB1.Name = "B1";
			this.colB1.ReadOnly = true;
			this.colB1.Width = 60;
			// 
			// colB2
			// 
			this.colB2.HeaderText = "B2";
			this.colB2.Name = "B2";
			this.colB2.ReadOnly = true;
			this.colB2.Width = 60;
			// 
			// colB3
			// 
			this.colB3.HeaderText = "B3";
			this.colB3.Name = "B3";
			this.colB3.ReadOnly = true;
			this.colB3.Width = 60;
			// 
			// colEvent
			// 
			this.colEvent.HeaderText = "Event";
			this.colEvent.Name = "colEvent";
			this.colEvent.ReadOnly = true;
			this.colEvent.Width = 400;
			// 
			// colB5
			// 
			this.colB5.HeaderText = "B5";
			this.colB5.Name = "B5";
			this.colB5.ReadOnly = true;
			this.colB5.Width = 60;
			// 
			// toolStripContainer
			// 
			// 
			// toolStripContainer.BottomToolStripPanel
			// 
			this.toolStripContainer.BottomToolStripPanel.Controls.Add( this.statusStrip );
			// 
			// toolStripContainer.ContentPanel
			// 
			this.toolStripContainer.ContentPanel.Controls.Add( this.grid );
			this.toolStripContainer.ContentPanel.Size = new Size( 1028, 623 );
			this.toolStripContainer.Dock = DockStyle.Fill;
			this.toolStripContainer.Location = new Point( 0, 0 );
			this.toolStripContainer.Name = "toolStripContainer";
			this.toolStripContainer.Size = new Size( 1028, 645 );
			this.toolStripContainer.TabIndex = 2;
			this.toolStripContainer.Text = "toolStripContainer";
			// 
			// statusStrip
			// 
			this.statusStrip.Dock = DockStyle.None;
			this.statusStrip.Items.AddRange( new ToolStripItem[] {
				this.statusLabel } );
			this.statusStrip.Location = new Point( 0, 0 );
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new Size( 1028, 22 );
			this.statusStrip.TabIndex = 0;
			// 
			// statusLabel
			// 
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new Size( 17, 17 );
			this.statusLabel.Text = "Status";
			// 
			// HorizEventViewerForm
			// 
			this.AutoScaleDimensions = new SizeF( 6F, 13F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size( 1028, 645 );
			this.Controls.Add( this.toolStripContainer );
			this.Icon = ( ( Icon )( resources.GetObject( "$this.Icon" ) ) );
			this.Name = "HorizEventViewerForm";
			this.Text = "Event Viewer";
			( ( ISupportInitialize )( this.grid ) ).EndInit();
			this.toolStripContainer.BottomToolStripPanel.ResumeLayout( false );
			this.toolStripContainer.BottomToolStripPanel.PerformLayout();
			this.toolStripContainer.ContentPanel.ResumeLayout( false );
			this.toolStripContainer.ResumeLayout( false );
			this.toolStripContainer.PerformLayout();
			this.statusStrip.ResumeLayout( false );
			this.statusStrip.PerformLayout();
			this.ResumeLayout( false );
		}
		
        public partial class EventFrame  
        {
            DateTime time;

            byte[] data;

            public DateTime Time { get => time; set => time = value;  }
            public byte[] Data { get => data; set => data = value; }
            /// <summary>
            /// Reads the hex digits of a byte as a decimal number: 0x25 gives "25", then 25; for
            /// 0x1A the text "1a" fails to parse and the result is 0.
            /// </summary>
            byte ConvBtByte( byte a )
            {
                byte v = 0;

                string str = Convert.ToString( a, 16 );

                byte.TryParse( str, out v );

                return v;
            }

            /// <summary>
            /// Formats the byte as two uppercase hex digits and adds a name for column 0 (values 0
            /// to 5) and column 4 (listed values). For example, column 4 with d = 69 gives "45 -
            /// Event 69", and d = 10 gives "0A".
            /// </summary>
            public string GetStr(int col)
            {
                string ret = "";
                string name = "";


                byte d = Data[ col ];

                if( col == 0 )
                {
                    switch ( d )
                    {
                    case 0: name = "Mode 0"; break;
                    case 1: name = "Mode 1"; break;
                    case 2: name = "Mode 2"; break;
                    case 3: name = "Mode 3"; break;
                    case 4: name = "Mode 4"; break;
                    case 5: name = "Mode 5"; break;
                    }
                }
                else if( col == 4 )
                {
                    switch ( d )
                    {
                    case 5: name = "Event 5"; break;
                    case 6: name = "Event 6"; break;
                    case 7: name = "Event 7"; break;
                    case 8: name = "Event 8"; break;
                    case 9: name = "Event 9"; break;
                    case 17: name = "Event 17"; break;
                    case 18: name = "Event 18"; break;
                    case 19: name = "Event 19"; break;
                    case 22: name = "Event 22"; break;
                    case 23: name = "Event 23"; break;
                    case 24: name = "Event 24"; break;
                    case 25: name = "Event 25"; break;
                    case 32: name = "Event 32"; break;
                    case 33: name = "Event 33"; break;
                    case 34: name = "Event 34"; break;
                    case 37: name = "Event 37"; break;
                    case 41: name = "Event 41"; break;
                    case 43: name = "Event 43"; break;
                    case 44: name = "Event 44"; break;
                    case 45: name = "Event 45"; break;
                    case 67: name = "Event 67"; break;
                    case 68: name = "Event 68"; break;
                    case 69: name = "Event 69"; break;
                    }
                }

                ret = $"{Convert.ToString(d, 16).ToUpper()}";

                if( ret.Length == 1 )
                {
                    // Pads single digits, so values under 16 still take two characters.
                    ret = ret.Insert( 0, "0" );
                }

                if( name.Length > 0 )
                {
                    ret = ret + " - " + name;
                }
                return ret;

            }
		}
	}
}
