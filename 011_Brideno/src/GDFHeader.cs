/*
 * Holds the header metadata of a GDF file: fixed-width text fields padded with NUL to 40
 * characters, a step value and an ordered list of channel descriptors. AddChanel places each new
 * channel at the current DataSize, which is the end of the last channel, so channel byte ranges
 * lie back to back in the order they were added. The getters return text with the padding and
 * surrounding whitespace removed. MakeScripts copies the text of the two Tcl elements into Party
 * and ServerVaribles, so both elements must be non-null before it is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace Brideno
{
	public class GDFHeader
	{
		private string _signature;

		private int _numChanels;

		private List<GDFChanelInfo> _chanelInfo;

		private string _instrument;

		private string _scenario;

		private string _party;

		private string _source;

		private Encoding _encoding;

		private TclElement _partyTcl;

		private TclElement _serverVariblesTcl;

		private string _title;

		private List<string> _partyList;

		private List<string> _scenarioList;

		private string _note;

		private string _serverVaribles;

		/// <summary>
		/// Defaults to 0.01953125 and is replaced by SetAkkParams.
		/// </summary>
		public double Step;

		private int _packetLen;

		public string Source
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _source;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_source = value;
			}
		}

		public TclElement ServerVariblesTcl
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _serverVariblesTcl;
			}
		}

		public TclElement PartyTcl
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _partyTcl;
			}
		}

		public string Signature
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _signature;
			}
		}

		public int NumChanels
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _numChanels;
			}
		}

		public int PacketLen
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _packetLen;
			}
		}

		public List<GDFChanelInfo> ChanelInfo
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _chanelInfo;
			}
		}

		public string Instrument
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _instrument.Trim('\0').Trim();
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Unlike the other setters, this one does not trim; PadRight leaves values longer
				// than 40 characters unshortened.
				_instrument = (value).PadRight(40, '\0');
			}
		}

		public string Scenario
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _scenario.Trim('\0').Trim();
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_scenario = (value.Trim('\0').Trim()).PadRight(40, '\0');
			}
		}

		public string Party
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _party.Trim('\0').Trim();
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_party = (value.Trim('\0').Trim()).PadRight(40, '\0');
			}
		}

		public string ServerVaribles
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _serverVaribles.Trim('\0').Trim();
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_serverVaribles = (value.Trim('\0').Trim()).PadRight(40, '\0');
			}
		}

		public uint DataSize
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// With no channels the data size is 0, so the first channel added starts at offset
				// 0.
				if (_numChanels == 0)
				{
					return 0u;
				}
				// Relies on _numChanels matching the list count, which AddChanel keeps in sync. If
				// the first channel's DataSize is 8, the second starts at 8, and this returns the
				// last channel's end.
				return (uint)(_chanelInfo[checked(_numChanels - 1)].EndPosition);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetAkkParams(int begin, int end, int delta)
		{
			// The checked block traps only int overflow in end - begin. With begin equal to end
			// the double division gives Infinity or NaN rather than throwing; begin 0, end 100,
			// delta 1 gives 0.01.
			Step = checked((double)delta / (double)(end - begin));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void MakeScripts()
		{
			Party = _partyTcl.ToString().Trim('\0').Trim();
			ServerVaribles = _serverVariblesTcl.ToString().Trim('\0').Trim();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddChanel(string name, GDFDataType type, int dimention)
		{
			// Reads DataSize before adding, so the new channel's position is the old end of the
			// data.
			_chanelInfo.Add(new GDFChanelInfo(name, type, dimention, DataSize));
			_numChanels = _chanelInfo.Count;
		}

		/// <summary>
		/// Linear search that returns the first channel whose name matches exactly, using
		/// case-sensitive ordinal string equality.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public GDFChanelInfo GetChanelInfo(string name)
		{
			IEnumerator enumerator = default(IEnumerator);
			try
			{
				enumerator = _chanelInfo.GetEnumerator();
				while (enumerator.MoveNext())
				{
					GDFChanelInfo chanelInfo = (GDFChanelInfo)enumerator.Current;
					if (chanelInfo.Name == name)
					{
						return chanelInfo;
					}
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}
			// Reached only when no channel matched, including when the list is empty.
			throw new GDFException("Chaneel " + name + " not found");
		}

		/// <summary>
		/// Reads one byte at a time and stops at end of stream, at a zero byte, or when the read
		/// leaves Position on a multiple of 8. The stopping byte is consumed but not kept, so
		/// reading "ABCDEFGH" from position 0 returns "ABCDEFG". Needs a stream that supports
		/// Position.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string ReadAlignedString(Stream stream)
		{
			MemoryStream memoryStream = new MemoryStream();
			byte[] array = new byte[1];
			while (true)
			{
				if (stream.Read(array, 0, array.Length) == 0)
				{
					break;
				}
				if ((array[0] == 0) | ((stream.Position % 8) == 0))
				{
					break;
				}
				memoryStream.Write(array, 0, array.Length);
			}
			byte[] bytes = memoryStream.ToArray();
			return _encoding.GetString(bytes);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public GDFHeader()
		{
			_chanelInfo = new List<GDFChanelInfo>();
			_encoding = Encoding.ASCII;
			// Instrument, scenario and party defaults are stored already padded to the
			// 40-character form that the setters produce.
			_instrument = "BRIDENO OSIRIS".PadRight(40, '\0');
			_scenario = "Scenario".PadRight(40, '\0');
			_party = "Party".PadRight(40, '\0');
			_title = "Brideno Data File\0";
			_signature = "GDF\0";
			_source = "Lab 3.0";
			_packetLen = 32;
			Step = 0.01953125;
		}
	}
}
