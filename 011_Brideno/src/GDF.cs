/*
 * Abstract base for a GDF data file. It exposes a header and a list of raw byte arrays, which
 * subclasses fill through the protected fields. GDFException is thrown when
 * GDFHeader.GetChanelInfo finds no channel with the given name.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace Brideno
{
	public class GDFException : Exception
	{
	}

	public abstract class GDF
	{
		protected GDFHeader _Header;
		protected List<byte[]> _Data;

		public GDFHeader Header
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _Header;
			}
		}

		public List<byte[]> Data
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _Data;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected GDF()
		{
		}
	}
}
