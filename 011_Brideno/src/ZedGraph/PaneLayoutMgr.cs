/*
 * Keeps a layout description for a MasterPane and applies it by resizing the master's PaneList and
 * giving each GraphPane a rectangle. The SetLayout overloads only record state in the shared
 * fields: a layout kind, a flag saying how to read the count array, the counts, and proportion
 * fractions. DoLayout(g, master) reads that state and forwards to one of two internal overloads.
 * One builds a uniform row-by-column grid placed from the master's margins; the other builds a
 * grid inside the master rectangle shrunk by 10 on each side, with optional proportional widths or
 * heights. Both first add or remove panes at the end of the list until the count matches, so new
 * counts take effect only when DoLayout runs after SetLayout.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace ZedGraph
{
	/// <summary>
	/// Summary description for PaneLayoutMgr.
	/// </summary>
	[ Serializable ]
	public class PaneLayoutMgr : ICloneable, ISerializable
	{
		internal void Init()
		{
			_paneLayout = PaneLayout.SingleColumn;

			_isColumnSpecified = true;
			_countList = new int[2] { 1, 1 };
			_prop = new float[2] { 1.0F, 1.0F };
		}

		/// <summary>
		/// Only SingleColumn and SingleRow get their own branch in DoLayout; any other value makes
		/// it use _countList and _prop.
		/// </summary>
		internal	PaneLayout	_paneLayout;

		//-------------------------------

		internal	bool		_isColumnSpecified;
		/// <summary>
		/// With _isColumnSpecified true, a two-element list holds {columns, rows}; otherwise it
		/// holds {rows, columns}. A one-element list makes DoLayout place that many panes side by
		/// side.
		/// </summary>
		internal	int[]		_countList;
		/// <summary>
		/// Fractions of the available width or height, applied per pane only when their count
		/// matches the number of panes in a row or column.
		/// </summary>
		internal	float[]		_prop;

		internal	PaneLayoutMgr()
		{
			Init();
		}

		/// <summary>
		/// Copy constructor, clone the object.
		/// </summary>
		/// <param name="rhs">The object to be copied.</param>
		internal PaneLayoutMgr( PaneLayoutMgr rhs )
		{
			_paneLayout = rhs._paneLayout;

			_isColumnSpecified = rhs._isColumnSpecified;
			// The arrays are cloned so that the copy's counts and proportions can change without
			// touching the source.
			_countList = (int[]) rhs._countList.Clone();
            _prop = (float[]) rhs._prop.Clone();
        }

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// Implement the <see cref="System.ICloneable" /> interface in a
		/// typesafe manner by just calling the typed version of <see cref="Clone" />
		/// </summary>
		/// <returns>A deep copy of this object</returns>
		public PaneLayoutMgr Clone()
		{
			return new PaneLayoutMgr( this );
		}

		#endregion
		#region Serialization

		/// <summary>
		/// Constructor for deserializing objects.
		/// </summary>
		/// <param name="info">A <see cref="SerializationInfo"/> instance that defines the
		/// serialized data</param>
		/// <param name="context">A <see cref="StreamingContext"/> instance that contains
		/// the serialized data</param>
		public PaneLayoutMgr( SerializationInfo info, StreamingContext context )
        {
		}

		/// <summary>
		/// Populate the <see cref="SerializationInfo"/> instance for this class.
		/// </summary>
		/// <param name="info">A <see cref="SerializationInfo"/> instance that defines the
		/// serialized data</param>
		/// <param name="context">A <see cref="StreamingContext"/> instance that contains
		/// the serialized data</param>
		[System.Security.Permissions.SecurityPermission( System.Security.Permissions.SecurityAction.Demand,
			 SerializationFormatter = true )]
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context )
		{
		}
		#endregion

		/// <summary>
		/// Only the two single-line kinds reset counts and proportions; any other kind just stores
		/// the value and leaves the earlier counts in place.
		/// </summary>
		public void SetLayout( PaneLayout paneLayout ) {
			PaneLayout pav = paneLayout;
			_paneLayout = paneLayout;
			switch ( pav )
			{
				case PaneLayout.SingleColumn:
					_isColumnSpecified = true;
					_countList = new int[2] { 1, 1 };
					_prop = new float[2] { 1.0F, 1.0F };
					break;

				case PaneLayout.SingleRow:
					_isColumnSpecified = false;
					_countList = new int[2] { 1, 1 };
					_prop = new float[2] { 1.0F, 1.0F };
					break;
			}
		}

		/// <summary>
		/// Example: 3 rows and 2 columns give column-specified {2, 3}; 2 rows and 4 columns give
		/// row-specified {2, 4}; equal counts take the row-specified branch; 1 by 1 falls back to
		/// SingleColumn.
		/// </summary>
		public void SetLayout( int rows, int columns ) {

			if ( rows == 1 && columns == 1 ) {
				_paneLayout = PaneLayout.SingleColumn;
				_isColumnSpecified = true;
				_countList = new int[2] { 1, 1 };
				_prop = new float[2] { 1.0F, 1.0F };
			}
			else {
				// Any kind but SingleColumn and SingleRow makes DoLayout use these counts.
				_paneLayout = PaneLayout.ForceSquare;

				if ( rows > columns ) {
					_isColumnSpecified = true;
					_countList = new int[2] { columns, rows };
					_prop = new float[2] { 1.0F, 1.0F };
				}
				else {
					_isColumnSpecified = false;
					_countList = new int[2] { rows, columns };
					_prop = new float[2] { 1.0F, 1.0F };
				}
			}
		}

		public void SetLayout( bool isColumnSpecified, int[] countList ) {
			this.SetLayout( isColumnSpecified, countList, null );
		}

		/// <summary>
		/// countList is stored as the caller's array, not a copy, so later edits to it change the
		/// next layout. An empty proportion array is replaced by {1, 1}.
		/// </summary>
		public void SetLayout( bool isColumnSpecified, int[] countList, float[] proportion ) {
			
			_paneLayout			= PaneLayout.ForceSquare;
			_isColumnSpecified	= isColumnSpecified;
			_countList			= countList;

			if ( proportion == null ) {
				proportion = new float[2];
			}

			if ( proportion.Length > 0 ) {
				_prop = proportion;
			}
			else {
				_prop = new float[2] { 1.0F, 1.0F };
			}
		}

		
		/// <summary>
		/// Chooses the placement path from _paneLayout; for the two-count path the counts are
		/// reordered so the grid overload always receives rows first.
		/// </summary>
		public void DoLayout( Graphics g, MasterPane master ) {

			PaneLayout pav = this._paneLayout;

			switch ( pav )
			{
				case PaneLayout.SingleColumn:
					this.DoLayout( g, master, true, new int[2] { 1, 1 }, null );
					break;

				case PaneLayout.SingleRow:
					this.DoLayout( g, master, false, new int[2] { 1, 1 }, null );
					break;
					
				default:
					// A null list reaches the five-argument overload, whose guard rejects it, so
					// the panes stay as they are.
					if ( this._countList != null ) {
						if ( this._countList.Length == 1 ) {
							// When the count is positive and the list is not empty, the grid pass
							// sets the pane count to _countList[0]; the loop below then replaces
							// every rectangle with a full-height strip across the master
							// rectangle.
							this.DoLayout( g, master, this._countList[0], 1 );

							int index = 0;
							float x = master._rect.X;
							foreach ( GraphPane graphpane in master.PaneList ) {
								// Proportions are used only when there is one per pane. For
								// example, 3 panes with no matching proportions and width 300 give
								// strips 100 wide at x, x+100 and x+200.
								if ( this._prop != null && this._prop.Length != 0 && master.PaneList.Count == this._prop.Length ) {
									graphpane.Rect = new RectangleF( x, master._rect.Y, this._prop[index] * master._rect.Width, master._rect.Height );
									x += this._prop[index] * master._rect.Width;
								} else {
									graphpane.Rect = new RectangleF( x, master._rect.Y, master._rect.Width / master.PaneList.Count, master._rect.Height );
									x += master._rect.Width / master.PaneList.Count;
								}
								index++;
							}
						}
						else {
							// Column-specified counts are {columns, rows}, row-specified {rows, columns}.
							DoLayout( g, master, this._countList[this._isColumnSpecified ? 1 : 0], this._countList[this._isColumnSpecified ? 0 : 1] );
						}
					}
					else {
						this.DoLayout( g, master, this._isColumnSpecified, this._countList, this._prop );
					}
					break;
					
			}
		}

		/// <summary>
		/// Trims or pads the list to rows*columns, then fills rectangles in row-major order at
		/// index i*columns+j. An empty list or a non-positive count leaves everything unchanged.
		/// </summary>
		internal void DoLayout( Graphics g, MasterPane master, int rows, int columns ) {

			PaneList paneList = master.PaneList;

			if ( paneList.Count > 0 && rows > 0 && columns > 0 ) {
				while ( paneList.Count > rows * columns ) {
					paneList.RemoveAt( paneList.Count - 1 );
				}
				while ( paneList.Count < rows * columns ) {
					GraphPane newPane = new GraphPane();
					paneList.Add( newPane );
				}


				RectangleF[] newRect = new RectangleF[paneList.Count];
				
				float x = master.MarginLeft;
				float y = master.MarginTop;
				// The gap budget is never less than two gaps: with height 400 and gap 10, 3 rows
				// leave 380, so each row is 126.67 high; 5 rows leave 360, so each row is 72.
				float totalheight = Math.Max( 0.0F, master._rect.Height - 
					(float)Math.Max(2, rows-1) * master.PaneGap );
				float totalwidth = Math.Max( 0.0F, master._rect.Width - 
					(float)Math.Max(2, columns-1) * master.PaneGap );

				for (int i=0; i<rows; i++)
				{
					for (int j=0; j<columns; j++)
					{

						if ( i * columns + j >= paneList.Count)
							continue;
						
                        float height = totalheight / (float) rows;
						float width = totalwidth / (float) columns;

						newRect[i * columns + j] = new RectangleF( x, y, width, height );
						x += width;
					}
					x = master.MarginLeft;
					// Rows step down by their height plus PaneGap, while x advanced by width
					// alone, so columns are not separated by a gap.
					y += totalheight / (float) rows + master.PaneGap;
				}

				for (int i=0; i<paneList.Count; i++) {
					paneList[i].Rect = newRect[i];
				}
			}
		}

		/// <summary>
		/// Needs exactly two positive counts; any other list changes nothing.
		/// </summary>
		internal void DoLayout( Graphics g, MasterPane master, bool isColumnSpecified, int[] countList, float[] proportion ) {

			if ( countList != null && countList.Length == 2 && countList[0] > 0 && countList[1] > 0 ) {
				while ( master.PaneList.Count > countList[0] * countList[1] ) {
					master.PaneList.RemoveAt( master.PaneList.Count - 1 );
				}

				while ( master.PaneList.Count < countList[0] * countList[1] ) {
					GraphPane newPane = new GraphPane();
					master.PaneList.Add( newPane );
				}

				// RectangleF is a struct, so Inflate shrinks only this local copy, by 10 on every
				// side, and master._rect is unchanged.
				RectangleF masterRect = master._rect;
				masterRect.Inflate( (-10.0F), (-10.0F) );
				float left = masterRect.X;
				float top = masterRect.Y;

				RectangleF[] rects = new RectangleF[countList[0] * countList[1]];
				int index = 0;
				// Example without proportions: master (0,0,420,320) shrinks to (10,10,400,300).
				// Then countList {2, 3} gives panes 200 by 100, with panes 0 to 2 stacked at x 10
				// and y 10, 110 and 210, and panes 3 to 5 at x 210. So countList[0] counts columns
				// of countList[1] panes each.
				if ( isColumnSpecified == true ) {
					for (int i=0; i<countList[0]; i++) {
						for (int j=0; j<countList[1]; j++) {
							rects[index] = new RectangleF( masterRect.X, masterRect.Y, masterRect.Width / (float) countList[0], masterRect.Height / (float) countList[1] );

							// With one proportion per inner pane, each outer step becomes a row of
							// height H/countList[0], and pane j is width times proportion[j] wide,
							// placed left to right. Moving X and Y never changes Width or Height,
							// so the divisions always use the shrunk size.
							if (proportion != null && proportion.Length != 0 && countList[1] == proportion.Length ) {
								rects[index].Width = masterRect.Width * proportion[j];
								rects[index].Height = masterRect.Height / (float) countList[0];
								masterRect.X += rects[index].Width;
							} else {
								masterRect.Y += rects[index].Height;
							}

							index++;
						}

						if (proportion != null && proportion.Length != 0 && countList[1] == proportion.Length ) {
							masterRect.X = left;
							masterRect.Y += masterRect.Height / (float) countList[0];
						} else {
							masterRect.Y = top;
							masterRect.X += masterRect.Width / (float) countList[0];
						}
					}
				} else {
					// Row-specified layout fills countList[1] columns, each stacking countList[0]
					// panes top to bottom. When proportion has countList[0] entries, pane i gets
					// height times proportion[i] instead of an equal share.
					for (int j=0; j<countList[1]; j++) {
						for (int i=0; i<countList[0]; i++) {
							rects[index] = new RectangleF( masterRect.X, masterRect.Y, masterRect.Width / (float) countList[1], masterRect.Height / (float) countList[0] );

							if (proportion != null && proportion.Length != 0 && countList[0] == proportion.Length ) {
								rects[index].Height = masterRect.Height * proportion[i];
								masterRect.Y += rects[index].Height;
							} else {
								masterRect.Y += rects[index].Height;
							}

							index++;
						}

						masterRect.Y = top;
						masterRect.X += masterRect.Width / (float) countList[1];
					}
				}

				// Rectangles are assigned in list order, so pane i gets the i-th rectangle built
				// above.
				for (int i=0; i<master.PaneList.Count; i++) {
					master.PaneList[i].Rect = rects[i];
				}
			}
		}
	}
}
