/*
 * Decodes a stream of 16-bit words into small frames. RegDataReceived copies 198 words out of each
 * new register update and ProcessWords passes them one at a time to a FrameParser. The parser is a
 * field, so a frame can span two updates. Once a frame completes, it is replaced with a fresh
 * parser.
 */
namespace Brideno.Plugins;
#pragma warning disable CA1416 

using System.Collections.Generic;

public class Sas60Test : BasePlugin 
{
	private class FrameParser
	{
		private bool _started;

		/// <summary>
		/// Counts the words added after the first word equal to 1. The frame is complete when this
		/// count reaches three.
		/// </summary>
		private int _wordsAfterStart;

		private List<ushort> _words;

		private byte _ax;

		private byte _ay;

		private ushort _gk;

		private byte _n;

		private byte _checksum;

		public void Add(ushort v)
		{
			if (v == 0)
			{
				return;
			}
			Words.Add(v);
			// The count is raised before the start flag is set, so the 1 that starts the frame is
			// not counted.
			if (_started)
			{
				_wordsAfterStart++;
			}
			if (v == 1)
			{
				_started = true;
			}
			if (!IsComplete)
			{
				return;
			}
			if (Words.Count <= 3)
			{
				return;
			}
			// Fields come from the last three words. For example, a first word of 0x0302 gives AX
			// = 2 and AY = 3. A middle word of 0x0105 gives GK = 5.
			ushort first = Words[Words.Count - 3];
			GK = (ushort)(Words[Words.Count - 2] - 256);
			ushort last = Words[Words.Count - 1];
			AX = (byte)(first & 0xFF);
			AY = (byte)(first >> 8);
			N = (byte)(last >> 8);
			byte sum = 0;
			for (int i = 0; i < Words.Count; i++)
			{
				if (i != Words.Count - 1)
				{
					sum = (byte)(sum + (Words[i] >> 8));
				}
				sum = (byte)(sum + (Words[i] & 0xFF));
			}
		}

		public bool IsComplete
		{
			get
			{
				return _wordsAfterStart == 3;
			}
		}

		public List<ushort> Words
		{
			get
			{
				return _words;
			}
			set
			{
				_words = value;
			}
		}

		public byte AX
		{
			get
			{
				return _ax;
			}
			set
			{
				_ax = value;
			}
		}

		public byte AY
		{
			get
			{
				return _ay;
			}
			set
			{
				_ay = value;
			}
		}

		public ushort GK
		{
			get
			{
				return _gk;
			}
			set
			{
				_gk = value;
			}
		}

		public byte N
		{
			get
			{
				return _n;
			}
			set
			{
				_n = value;
			}
		}

		public byte Checksum
		{
			get
			{
				return _checksum;
			}
			set
			{
				_checksum = value;
			}
		}

		public FrameParser()
		{
			_words = new List<ushort>();
		}
	}

	private FrameParser _parser;

	public override void RegDataReceived(RegData raw)
	{
		base.RegDataReceived(raw);
		if (!raw.HasNewData)
		{
			return;
		}
		// Source index 0 is skipped; words 1 through 198 of DataB are used.
		ushort[] array = new ushort[198];
		for (int i = 0; i < 198; i++)
		{
			array[i] = raw.DataB[i + 1];
		}
		ProcessWords(array);
	}

	private void ProcessWords(ushort[] words)
	{
		for (int i = 0; i < words.Length; i++)
		{
			_parser.Add(words[i]);
			if (_parser.IsComplete)
			{
				// Swapping in a new parser drops the finished frame's words and start state before
				// the next word arrives.
				_parser = new FrameParser();
			}
		}
	}

	public Sas60Test()
	{
		_parser = new FrameParser();
	}
}
