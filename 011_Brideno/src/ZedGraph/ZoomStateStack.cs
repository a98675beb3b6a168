using System;

namespace ZedGraph
{
	/// <summary>
	/// Summary description for ZoomStateStack.
	/// </summary>
	public class ZoomStateStack : CollectionPlus, ICloneable
	{
		#region Constructors

		public ZoomStateStack()
		{
		}

		public ZoomStateStack( ZoomStateStack rhs )
		{
			// Clones keep the original order, so index 0 stays the bottom.
			foreach ( ZoomState state in rhs )
				Add( state.Clone() );
		}
		#endregion

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return (object)Clone();
		}

		public new ZoomStateStack Clone()
		{
			return new ZoomStateStack( this );
		}

		#endregion

		public bool IsEmpty
		{
			get { return List.Count < 1; }
		}

		public new ZoomState this[int index]
		{
			get{ return (ZoomState)List[index]; }
		}

		public void Add( ZoomState state )
		{
			List.Add( state );
		}
		
		/// <summary>
		/// Create a new state by copying this GraphPane, and
		/// push it on the stack
		/// </summary>
		/// <param name="pane">The GraphPane to copy from</param>
		/// <param name="type">The stype assigned to this zoom state</param>
		/// <returns>Returns the ZoomState that was pushed</returns>
		public ZoomState Push( GraphPane pane, ZoomState.StateType type )
		{
			ZoomState state = new ZoomState( pane, type );

			return Push( state );
		}

		public ZoomState Push( ZoomState state )
		{
			Add( state );

			return state;
		}

		public ZoomState Pop( GraphPane pane )
		{
			// Are we below the bottom?
			if ( IsEmpty )
				return null;

			// Get the top
			ZoomState state = Top;

			// Applied before removal; the returned state is no longer on the stack.
			state.ApplyState( pane );

			// Drop the top
			List.RemoveAt( List.Count - 1 );

			return state;
		}

		/// <summary>
		/// Fully un-zoom out the graph to match the first state on the stack.
		/// </summary>
		/// <param name="pane"></param>
		/// <returns></returns>
		public ZoomState PopAll( GraphPane pane ) 
		{
			if ( IsEmpty )
			   return null;

			// Index 0 holds the oldest view, so the pane returns there and all history is dropped.
			ZoomState firstState = this[0];

			// clear the stack
			Clear();

			// apply the first state (this should be the full 100% only
			// view of the graph)
			if ( firstState != null )
				firstState.ApplyState( pane );

			return firstState;
		}

		public ZoomState Top
		{
			get
			{
				// Top is the last entry; on an empty stack the index is -1, so check IsEmpty
				// first.
				return this[ List.Count - 1 ];
			}
		}
	}
}
