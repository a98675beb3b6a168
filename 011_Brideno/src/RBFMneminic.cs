/*
 * Describes one field by name, type and element count, plus an offset that the owning header
 * assigns. It is written as the name, the type's enum name as a string, and the Int32 size; the
 * offset is not written.
 */
using System.IO;

namespace Brideno
{
	public class RBFMneminic
	{
		private string name;
		private int dataSize;
		private int offset;
		private RBFMnemonicType type;

		public RBFMneminic()
		{
		}

		public RBFMneminic(string name, RBFMnemonicType type)
		{
			this.name = name;
			this.type = type;
		}

		public RBFMneminic(string name, RBFMnemonicType type, int dataSize)
		{
			this.dataSize = dataSize;
			this.name = name;
			this.type = type;
		}

		public string Name
		{
			get { return name; }
			set { this.name = value; }
		}

		public int DataSize
		{
			get { return this.dataSize; }
			set { this.dataSize = value; }
		}


		public int Offset
		{
			get { return this.offset; }
			set { this.offset = value; }
		}


		public RBFMnemonicType Type
		{
			get { return this.type; }
			set { this.type = value; }
		}

		public void Serrialize(BinaryWriter bw)
		{
			bw.Write(this.name);
			bw.Write(this.type.ToString());
			bw.Write(this.dataSize);

		}

		public static RBFMneminic Deserrialize(Stream s)
		{
			RBFMneminic result = new RBFMneminic();
			BinaryReader br = new BinaryReader(s);
			result.name = br.ReadString();
			// Enum.Parse throws if the stored name does not match a member of RBFMnemonicType.
			result.type = (RBFMnemonicType)System.Enum.Parse(typeof(RBFMnemonicType), br.ReadString());
			result.DataSize = br.ReadInt32();
			return result;
		}

		public int DataSizeBytes
		{
			get
			{
				// A Byte field reports 1 byte whatever its size, and other types take 4 bytes per
				// element, so an Int of size 3 is 12. The two-argument constructor leaves the size
				// at 0, which gives 0 bytes for non-Byte types.
				switch (this.type)
				{
					case RBFMnemonicType.RBF_MIME_Byte:
						return 1;
					default:
						return 4 * this.dataSize;
				}
			}
		}
	}
}
