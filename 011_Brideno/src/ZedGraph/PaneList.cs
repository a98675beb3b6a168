using System;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace ZedGraph
{
	/// <summary>
	/// Summary description for PaneList.
	/// </summary>
	[ Serializable ]
	public class PaneList : CollectionPlus, ICloneable
	{
		#region Serialization
		/// <summary>
		/// Current schema value that defines the version of the serialized file
		/// </summary>
		public const int schema = 10;

		/// <summary>
		/// Default constructor
		/// </summary>
		public PaneList() : base()
		{
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="rhs"></param>
		public PaneList( PaneList rhs )
			: base( rhs )
		{
		}

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// The copy is made through the base copy constructor.
		/// </summary>
		new public PaneList Clone()
		{
			return new PaneList( this );
		}

		#endregion
		/// <summary>
		/// Constructor for deserializing objects
		/// </summary>
		/// <param name="info">A <see cref="SerializationInfo"/> instance that defines the
		/// serialized data</param>
		/// <param name="context">A <see cref="StreamingContext"/> instance that contains
		/// the serialized data</param>
		protected PaneList( SerializationInfo info, StreamingContext context ) :
				base( info, context )
		{
		}

		[System.Security.Permissions.SecurityPermission( System.Security.Permissions.SecurityAction.Demand,
			 SerializationFormatter = true )]
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context )
		{
		}
		#endregion
		/// <summary>
		/// Helper indexer to obtain the <see cref="GraphPane"/> instance at the given <paramref name="index"/>
		/// </summary>
		public new GraphPane this[ int index ]
		{
			get { return (GraphPane) List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// Helper indexer to obtain the <see cref="GraphPane"/> instance with the given
		/// <paramref name="title"/>.
		/// </summary>
		public GraphPane this[ string title ]
		{
			// Returns null when no title matches; the first match wins.
			get
			{
				int index = IndexOf( title );
				return (index < 0) ? null : (GraphPane) List[index];
			}
		}

		/// <summary>
		/// Add a <see cref="GraphPane"/> to this collection.
		/// </summary>
		/// <param name="pane"></param>
		public void Add( GraphPane pane )
		{
			List.Add( pane );
		}
		
		/// <summary>
		/// Find the <see cref="GraphPane"/> instance whose title is the specified
		/// <paramref name="title"/> string.
		/// </summary>
		/// <param name="title"></param>
		/// <returns></returns>
		public int IndexOf( string title )
		{
			int index = 0;
			foreach( GraphPane pane in this )
			{
				// Title text is compared exactly, with case and ordinal string equality.
				if ( pane.Title.Text == title ) return index;
				index++;
			}
			return -1;
		}

		/// <summary>
		/// Returns the index of the first pane whose Tag, converted to a string, equals the given
		/// text, or -1 when none does. Panes with a null Tag are skipped. A tag of any type matches
		/// by its string form, so an integer 5 matches "5".
		/// </summary>
		public int IndexOfTag( string tagStr )
		{
			int		index = 0;
			
			foreach (GraphPane pane in this) {
				if ( pane.Tag != null && pane.Tag.ToString().Equals( tagStr ) ) {
					return( index );
				}
				index++;
			}
			return( -1 );
		}

	}
}
