/*
 * Carries one received byte buffer and its metadata to event handlers: element count, receive
 * duration in milliseconds, a timestamp, an error count and two flags. The constructors fill only
 * the buffer, count and optionally the duration. Every property is a plain get/set over its
 * backing field, so handlers can read or overwrite any value.
 */
using System;
using System.Runtime.CompilerServices;

namespace Brideno
{
	public class A485DataEventArgs : EventArgs
	{
		private byte[] data;

		private bool hasData;

		private int counter;

		private int receiveTimeMs;

		private DateTime time;

		private int errors;

		private bool invertBytes;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RegData GetRegData()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public A485DataEventArgs()
		{
		}

		/// <summary>
		/// Both data-taking constructors chain to the parameterless one and leave HasData, Time,
		/// Errors and InvertBytes at their defaults (false, DateTime.MinValue, 0, false), so
		/// callers must set those afterwards.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public A485DataEventArgs(byte[] data, int count)
			: this()
		{
			// Stores the caller's array reference, so later writes to that buffer show through
			// Data.
			Data = data;
			Counter = count;
		}

		/// <summary>
		/// Same as the two-argument form, plus the receive duration in milliseconds.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public A485DataEventArgs(byte[] data, int count, int receiveTimeMs)
			: this()
		{
			Data = data;
			Counter = count;
			ReceiveTimeMs = receiveTimeMs;
		}

		/// <summary>
		/// No checks are made: null, or an array shorter than Counter, is accepted as given.
		/// </summary>
		public byte[] Data
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return data;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				data = value;
			}
		}

		public bool HasData
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return hasData;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				hasData = value;
			}
		}

		public int Counter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return counter;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				counter = value;
			}
		}

		public int ReceiveTimeMs
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return receiveTimeMs;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				receiveTimeMs = value;
			}
		}

		public DateTime Time
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return time;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				time = value;
			}
		}

		public int Errors
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return errors;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				errors = value;
			}
		}

		public bool InvertBytes
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return invertBytes;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				invertBytes = value;
			}
		}
	}
}
