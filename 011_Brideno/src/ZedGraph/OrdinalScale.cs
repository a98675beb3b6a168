using System;
using System.Runtime.Serialization;
using System.Drawing;

namespace ZedGraph
{
	/// <summary>
	/// An OrdinalScale is a <see cref="Scale" /> object suitable for use with
	/// <see cref="AxisType.Ordinal" /> axes.
	/// </summary>
	[Serializable]
	internal class OrdinalScale : Scale, ISerializable
	{
		/// <summary>
		/// Clone hook for this scale; no copy is made.
		/// </summary>
		/// <param name="owner">A reference to the <see cref="Axis"/> object that
		/// is the parent or owner of this object.</param>
		/// <returns>Always null</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override Scale Clone( Axis owner )
		{
			// The owner argument is not read and no instance is created, so a caller that copies
			// an axis gets null for this scale and must check the result before using it.
			return null;
		}

		/// <summary>
		/// Get the axis type associated with this scale.
		/// </summary>
		public override AxisType Type
		{
			// The type is a constant that depends on no field, so every instance reports Ordinal,
			// whatever its state and whether or not it has been through serialization.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return AxisType.Ordinal; }
		}

		/// <summary>
		/// Scale range picking hook for this <see cref="Scale">Axis</see>.
		/// </summary>
		/// <param name="pane">The <see cref="GraphPane" /> instance to which this Scale belongs</param>
		/// <param name="g">
		/// A graphic device object to be drawn into.  This is normally e.Graphics from the
		/// PaintEventArgs argument to the Paint() method.
		/// </param>
		/// <param name="scaleFactor">
		/// The scaling factor to be used for rendering objects.
		/// </param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void PickScale( GraphPane pane, Graphics g, float scaleFactor )
		{
		}

		/// <summary>
		/// Common scale range picking hook for a given <see cref="Scale" />.
		/// </summary>
		/// <param name="pane">
		/// A reference to the <see cref="ZedGraph.GraphPane" /> object.
		/// </param>
		/// <param name="g">
		/// The graphic device used for rendering.
		/// </param>
		/// <param name="scaleFactor">
		/// The size scaling factor for the graph.
		/// </param>
		/// <param name="scale">
		/// The <see cref="Scale"/> object the range applies to.
		/// </param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void PickScale( GraphPane pane, Graphics g, float scaleFactor, Scale scale )
		{
		}

		#region Serialization

		/// <summary>
		/// Populates a <see cref="SerializationInfo"/> instance with the data needed to serialize the target object
		/// </summary>
		/// <param name="info">A <see cref="SerializationInfo" /> instance that defines the serialized data
		/// </param>
		/// <param name="context">A <see cref="StreamingContext" /> instance that contains the serialized data
		/// </param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
		}
		#endregion
	}
}
