using System;
using System.Drawing;

namespace ZedGraph
{
	/// <summary>
	/// This is the GraphObjList class, which defines a collection of GraphObj items.  This collection
	/// is based on <see cref="CollectionPlus"/>
	/// </summary>
	[Serializable]
	public class GraphObjList : CollectionPlus, ICloneable 
	{

		#region Constructors
		/// <summary>
		/// Default constructor that initializes a <see cref="GraphObjList"/>
		/// </summary>
		/// <seealso cref="Add"/>
		public GraphObjList() {	}

		/// <summary>
		/// Initialize a <see cref="GraphObjList"/> based on another
		/// <see cref="GraphObjList"/>.
		/// </summary>
		/// <param name="rhs">The <see cref="GraphObjList"/> from which to copy</param>
		public GraphObjList(GraphObjList rhs)
		{
			// Each item is cloned so the new list shares no GraphObj with rhs. A null rhs or a
			// null item in it throws here.
			foreach(GraphObj item in rhs)
				this.Add( item.Clone() );
		}
		#endregion

		/// <summary>
		/// The explicit ICloneable implementation forwards to the typed deep copy, so both paths
		/// give the same result.
		/// </summary>
		object ICloneable.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// Typesafe, deep-copy clone method.
		/// </summary>
		/// <returns>A new, independent copy of this class</returns>
		public new GraphObjList Clone()
		{
			return new GraphObjList( this );
		}

		/// <summary>
		/// Indexer to access the specified <see cref="GraphObj"/> object by its ordinal position in the list.
		/// </summary>
		public new GraphObj this[ int index ]  
		{
			get { return ((GraphObj)List[index]); }
			set { List[index] = value; }
		}
		
		/// <summary>
		/// Indexer to access the specified <see cref="GraphObj"/> object by its <see cref="GraphObj.Tag"/>
		/// string.
		/// </summary>
		/// <value> A <see cref="GraphObj"/> object reference, or null if there is no <see cref="GraphObj"/>
		/// with the <paramref name="tag"/> specified.
		/// </value>
		/// <param name="tag">A string containing the <see cref="GraphObj.Tag"/> of the
		/// desired item.  This string is case sensitive.
		/// </param>
		public GraphObj this[ string tag ]
		{
			get 
			{
				int iItem = IndexOfTag( tag );
				// A missing tag gives null rather than throwing.
				return ( iItem >= 0 ) ? (GraphObj) List[iItem] : null;
			}
		}

		/// <summary>
		/// Add a new <see cref="GraphObj" /> to this collection
		/// </summary>
		/// <param name="item">The <see cref="GraphObj" /> to be added</param>
		/// <returns>The <see cref="GraphObj" /> that was added</returns>
		public GraphObj Add( GraphObj item )
		{
			List.Add(item);
			return item;
		}

		/// <summary>
		/// Insert a <see cref="GraphObj" /> into this collection
		/// </summary>
		/// <param name="index">The ordinal position (zero-based) where the
		/// item is to be inserted</param>
		/// <param name="item">The <see cref="GraphObj" /> to be added</param>
		public void Insert( int index, GraphObj item )
		{
			List.Insert( index, item );
		}

		/// <summary>
		/// Return the zero-based position of the <see cref="GraphObj" />
		/// in the <see cref="GraphObjList" /> who's <see cref="GraphObj.Tag"/>
		/// matches the specified string.
		/// </summary>
		/// <param name="tag">The <see cref="GraphObj.Tag"/> value to be searched for.</param>
		/// <value>The zero-based index position, or -1 if the specified item
		/// was not found.</value>
		public int IndexOfTag( string tag )
		{
			// Only string tags can match; items with a null or non-string Tag are skipped. The
			// comparison is ordinal and case sensitive, and with duplicate tags the first one is
			// returned. A null tag argument never matches.
			for ( int i=0; i<List.Count; i++ )
				if ( this[i].Tag is string && (string) this[i].Tag == tag )
					return i;
			return -1;
		}
		
		/// <summary>
		/// Draw all the <see cref="GraphObj" />'s to the specified <see cref="Graphics" /> device
		/// </summary>
		/// <param name="g">
		/// A graphic device object to be drawn into.  This is normally e.Graphics from the
		/// PaintEventArgs argument to the Paint() method.
		/// </param>
		/// <param name="pane">The <see cref="PaneBase"/> object upon which the items are drawn.</param>
		/// <param name="scaleFactor">The scaling factor to be used for rendering objects.  This is
		/// calculated and passed down by the <see cref="ZedGraph.PaneBase.CalcScaleFactor" /> method </param>
		/// <param name="zOrder">A <see cref="ZOrder" /> enum value that specifies the z-order placement
		/// of the item.  All items will be drawn that match the ZOrder.  Any items that don't match will
		/// not be drawn.</param>
		public void Draw( Graphics g, PaneBase pane, float scaleFactor, ZOrder zOrder )
		{
			// Items are drawn in list order, so within one ZOrder layer a later item paints over
			// an earlier one. Items of other layers are skipped and must be drawn by a separate
			// call.
			for ( int i=0; i<List.Count; i++ )
			{
				GraphObj obj = this[i];
				if ( obj.ZOrder == zOrder )
					obj.Draw( g, pane, scaleFactor );
			}
		}

		/// <summary>
		/// This method finds the item under the mouse coordinates, searching all
		/// the items in the current list.  Where several items contain the point,
		/// the one with the highest <see cref="ZOrder" /> value is chosen.
		/// </summary>
		/// <param name="mousePt">A <see cref="PointF" /> struct specifying the mouse location.</param>
		/// <param name="pane">The <see cref="PaneBase"/> object upon which the items are to be located.</param>
		/// <param name="g">A graphic device object to be drawn into.  This is normally e.Graphics from the
		/// PaintEventArgs argument to the Paint() method.  This effects point selection because
		/// the points must be converted to pixel coordinates and then compared to the current
		/// point location.
		/// </param>
		/// <param name="scaleFactor">The scaling factor to be used for rendering objects.  This is
		/// calculated and passed down by the <see cref="ZedGraph.PaneBase.CalcScaleFactor" /> method </param>
		/// <param name="index">The zero-based index position of the item under the mouse
		/// location (see param <paramref name="mousePt" />).</param>
		/// <returns>true if there is a match, false if no item contains the mouse location.</returns>
		public bool FindPoint( PointF mousePt, PaneBase pane, Graphics g, float scaleFactor,
					out int index )
		{
			// Stays -1 when no item contains the point, matching the false return.
			index = -1;
			for ( int i=0; i<List.Count; i++)
			{
				GraphObj curve = this[i];

				if ( curve.PointInBox( mousePt, pane, g, scaleFactor ) )
				{
					// Only a strictly higher ZOrder replaces the current pick, so among hits with
					// equal ZOrder the earliest in the list wins. Testing index < 0 first keeps
					// this[index] from being read at -1.
					if ( index < 0 || curve.ZOrder > this[index].ZOrder )
						index = i;
				}
			}
			if ( index >= 0 )
				return true;
			else
				return false;
		}
	}

}
