using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Brideno
{
	/// <summary>
	/// Holds one record's field values by name together with their packed byte image. MakeFrame
	/// packs the values into bytes, and ExtractData rebuilds the values from bytes.
	/// </summary>
	public class RBFFrame
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		byte[] data2;

		public void AddData(string name, object data)
		{
			this.data.Add(name, data);
		}

		/// <summary>
		/// Fields with DataSize above 1 are written as raw elements with no length prefix. Only
		/// float[], Int32[] and Byte[] are written; any other array type writes nothing.
		/// </summary>
		private void Write(RBFMneminic m, BinaryWriter bw, object o)
		{
			if (m.DataSize > 1)
			{
				if (o.GetType() == typeof(float[]))
				{
					foreach (float f in (float[])o)
					{
						bw.Write(f);
					}
				}
				else if (o.GetType() == typeof(Int32[]))
				{
					foreach (Int32 f in (Int32[])o)
					{
						bw.Write(f);
					}
				}
				else if (o.GetType() == typeof(Byte[]))
				{
					bw.Write((Byte[])o);
				}
				return;
			}
			switch (m.Type)
			{
				case RBFMnemonicType.RBF_MIME_Byte:
					bw.Write((Byte)o);
					break;
				case RBFMnemonicType.RBF_MIME_Int:
					bw.Write((Int32)o);
					break;
				case RBFMnemonicType.RBF_MIME_Float:
					bw.Write((float)o);
					break;
				case RBFMnemonicType.RBF_MIME_Bool:
					bw.Write((bool)o);
					break;
			}
		}

		public float GetFloat(string name)
		{
			return (float)this.data[name];
		}

		public float[] GetFloatArray(string name)
		{
			return (float[])this.data[name];
		}

		/// <summary>
		/// Reads fields in header order, so the bytes must have been packed against the same
		/// header. A short buffer throws EndOfStreamException.
		/// </summary>
		public void ExtractData(RBFHeader h)
		{
			this.data.Clear();
			BinaryReader br = new BinaryReader(new MemoryStream(this.data2));
			foreach (RBFMneminic m in h.Mnemonics)
			{
				if (m.DataSize > 1)
				{
					// Element count is DataSizeBytes / 4. For example, a float field of size 3
					// gives 12 bytes and reads 3 floats. A Byte field always reports 1 byte, so
					// its element count is taken from DataSize instead.
					int d = m.DataSizeBytes / 4;
					switch (m.Type)
					{
						case RBFMnemonicType.RBF_MIME_Int:
							Int32[] idata = new Int32[d];
							for (int i = 0; i < d; i++)
								idata[i] = br.ReadInt32();
							this.data.Add(m.Name, idata);
							break;
						case RBFMnemonicType.RBF_MIME_Byte:
							Byte[] bdata = new Byte[m.DataSize];
							for (int i = 0; i < m.DataSize; i++)
								bdata[i] = br.ReadByte();
							this.data.Add(m.Name, bdata);
							break;
						case RBFMnemonicType.RBF_MIME_Float:
							float[] fdata = new float[d];
							for (int i = 0; i < d; i++)
								fdata[i] = br.ReadSingle();
							this.data.Add(m.Name, fdata);
							break;
					}
					continue;
				}
				// Bool fields are read back as the single byte that Write packs.
				switch (m.Type)
				{
					case RBFMnemonicType.RBF_MIME_Bool:
						this.data.Add(m.Name, br.ReadBoolean());
						break;

					case RBFMnemonicType.RBF_MIME_Byte:
						data.Add(m.Name, br.ReadByte());
						break;
					case RBFMnemonicType.RBF_MIME_Int:
						this.data.Add(m.Name, br.ReadInt32());
						break;
					case RBFMnemonicType.RBF_MIME_Float:
						data.Add(m.Name, br.ReadSingle());
						break;
				}
			}
		}

		/// <summary>
		/// Every header field must have a value added under its name. Otherwise the dictionary
		/// lookup throws KeyNotFoundException.
		/// </summary>
		public void MakeFrame(RBFHeader head)
		{
			BinaryWriter bw = new BinaryWriter(new MemoryStream());
			foreach (RBFMneminic m in head.Mnemonics)
			{
				Write(m, bw, this.data[m.Name]);
			}
			this.data2 = ((MemoryStream)bw.BaseStream).ToArray();
		}


		public byte[] Data
		{
			get
			{
				return this.data2;
			}
			set
			{
				this.data2 = value;
			}
		}
	}
}
