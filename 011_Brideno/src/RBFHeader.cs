/*
 * Keeps an ordered list of field descriptors and gives each a byte offset equal to the summed
 * sizes of the fields before it. The header is written as an Int32 count followed by each
 * descriptor. Offsets are not stored, so reading a header back rebuilds the list and then
 * recomputes them.
 */
using System.Collections.Generic;
using System.IO;

namespace Brideno
{
	public class RBFHeader
	{
		List<RBFMneminic> mnemonics = new List<RBFMneminic>();

		public void AddMnem(string name, RBFMnemonicType type)
		{
			this.mnemonics.Add(new RBFMneminic(name, type, 1));
			this.UpdateMnemonicsOffset();
		}

		public void AddMnem(string name, RBFMnemonicType type, int dataSize)
		{
			this.mnemonics.Add(new RBFMneminic(name, type, dataSize));
			this.UpdateMnemonicsOffset();
		}

		/// <summary>
		/// Offsets accumulate in list order: an Int of size 1, a Byte, then a Float of size 3 get
		/// offsets 0, 4 and 5. The header's DataSizeBytes is then 17.
		/// </summary>
		private void UpdateMnemonicsOffset()
		{
			int Offset = 0;
			int shift = 0;
			foreach (RBFMneminic m in this.mnemonics)
			{
				Offset += shift;
				m.Offset = Offset;
				shift = m.DataSizeBytes;
			}
		}

		public List<RBFMneminic> Mnemonics
		{
			get
			{
				return this.mnemonics;
			}
			set
			{
				this.mnemonics = value;
			}
		}


		public int DataSizeBytes
		{
			get
			{
				int result = 0;
				foreach (RBFMneminic m in this.Mnemonics)
				{
					result += m.DataSizeBytes;
				}
				return result;
			}
		}

		public void Serrialize(Stream s)
		{
			BinaryWriter bw = new BinaryWriter(s);

			bw.Write(this.mnemonics.Count);
			foreach (RBFMneminic listMneminic in this.mnemonics)
			{
				listMneminic.Serrialize(bw);
			}
		}

		public static RBFHeader Deserrialize(Stream s)
		{
			RBFHeader header = new RBFHeader();
			BinaryReader br = new BinaryReader(s);

			int i = br.ReadInt32();

			for (int it = 0; it < i; it++)
			{
				// Offsets of the fields added here are computed once all are loaded.
				header.mnemonics.Add(RBFMneminic.Deserrialize(s));
			}
			header.UpdateMnemonicsOffset();

			return header;

		}
	}
}
