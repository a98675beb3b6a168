namespace Brideno.MIR
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
	using Brideno.Registration;
	using Brideno.Standard;


#if __MOBILE__
#else
	[ComVisible(true)]
#endif
	public class MIRWCOM : IMIRWCOM
	{
		MirWithComm reader = new MirWithComm();

		private string _FileName = "";
		public string FileName { get => _FileName; set => _FileName = value; }

#if __MOBILE__
#else

		private void WriteRD(string fileName, int serial)
		{
			var pr = Progress.Show("Creating server data for № " + serial.ToString(),false,false);
			try
			{
				using (var fs = new FileStream(fileName, FileMode.Create))
				{
					for (int i = 0; i < reader.PacketCount; i++)
					{
						var p = reader.GetPaket(i);
						if (p.SerialNum == serial)
						{
							Progress.SetValue(100 * i / reader.PacketCount);
							if (Progress.Canceling)
							{
								return;
							}
							var o = new RegData(
								new ushort[] { p.SerialNum, (ushort)p.CommState }, p.Data)
							{
								 Time = p.DateTime, U = (short)p.AcpU,
								 I = (short)p.AcpI, Counter=p.Counter,
								  HasNewData = true, DepthCM=p.SecondsFromStart
							};

							o.Serrialize(fs);

						}
					}
				}
			}
			finally
			{
				if (pr) Progress.Close();
			}
		}

		public void ConvertToRegdata(string path)
		{
			var n = GlobalUI.UI.ItemsSelection(this.reader.Serrials, true, "");
			if (n != null)
			{
				foreach (var o in n)
				{
					if (o is int)
					{
						var sn = (int)o;
						var d = path + "\\" + sn.ToString() + ".rd";
						WriteRD(d, sn);
					}
				}
			}
		}

		public bool OpenMIR()
		{
			var n = GlobalUI.UI.OpenFile("Укажите файл");
			if (n!=null)
			{
				this.reader = new MirWithComm();
				reader.Load(n);
				return true;
			}
			return false;
		}

		public double[] fGetRecord(long n)
		{
			if ((n >= 0)&& (n<this.reader.PacketCount))
			{
				var o = reader.GetPaket((int)n);
				double[] d = o.ToDoubleFrame();
				d[0]= o.DateTime.ToOADate();
				return d;
			}
			else
				throw new Exception("Неверный номер записи - " + n.ToString());
		}
		public void CloseMIR()
		{
			reader = null;
			GC.Collect();
		}
		public int fRecordCnt()
		{
			return reader.PacketCount;
		}

		public int fGetChanCnt()
		{
			return 61;
		}

#endif
	}

	[Serializable]
	/// <summary>
	/// Values of MIRPacket.CommState: 1 to 3 pick the channel group (ToDoubleFrame), 0 marks a packet without one.
	/// </summary>
	public static class CommState
	{
		public const int Invalid = 0;
	}

	public class MIRPacket:IMSerrializable
	{
		public ushort[] RawData;

		public float date;
		public float time;
		public DateTime DateTime;
		public int SecondsFromStart;

		public bool SwapData = true;

		public MIRPacket()
		{
		}

		public void Serrialize(Stream s)
		{
			var bw = new BinaryWriter(s);
			bw.Write(RawData.Length);
			RawData.FastWrite(bw);
			bw.Write(this.date);
			bw.Write(this.time);
			bw.Write(this.DateTime.ToOADate());
			bw.Write(this.SecondsFromStart);
		}

		public IMSerrializable Deserialize(Stream s)
		{
			return Deserialize_(s);

		}
		public static MIRPacket Deserialize_(Stream s)
		{
			var br = new BinaryReader(s);
			var o = new MIRPacket();
			var l = br.ReadInt32();
			o.RawData = br.ReadArrayUint16(l);
			o.date = br.ReadSingle();
			o.time = br.ReadSingle();
			o.DateTime = DateTime.FromOADate(br.ReadDouble());
			o.SecondsFromStart = br.ReadInt32();
			return o;
		}

		private ushort swap(ushort v)
		{
			int i = v >> 8;
			int j = v << 8;
			return (ushort)(i | j);
		}

		public double[] ToDoubleFrame()
		{
			var total_tpye = 61;
			var res = new double[total_tpye];

			var cnt = 20;

			var offset = CommState-1;
			if (this.SerialNum==557)
			{
				offset = 0;
			}
			if (this.SerialNum == 306)
			{
				offset = 1;
			}
			if (this.SerialNum == 313)
			{
				offset = 2;
			}

			if ((offset > 0))
			{
				AGAT_KG_42.ExtractChanels(this);
			}
			else
			{
				AGAT_K9.ExtractChanels(this);
			}

			var subOffset = cnt * (offset);
			for (var i = 0; i < res.Length; i++)
			{
				res[i] = -9999D; //empty
			}
			for (var i = 0; offset >= 0 && i < cnt; i++)
			{
				res[i + subOffset] = this.RawData[i];
			}
			return res;
		}

		public MIRPacket(byte[] d)
		{
			this.date = 0;
			this.time = 0;
			DateTime = DateTime.Now;
			SecondsFromStart = 0;

			var bw = new BinaryReader(new MemoryStream(d));
			this.RawData = new ushort[20];
			for (var i = 0; i < this.RawData.Length; i++)
			{
				this.RawData[i] = bw.ReadUInt16();
			}
		}

		public int AcpU => RawData[0] & 0xFF;
		public int AcpI => (RawData[0] >> 8) & 0xFF;
		public int CommState => (byte)(RawData[1] & 0xFF) >> 6 & 3;
		public ushort SerialNum => swap(RawData[2]);
		public ushort SecCount => swap(RawData[3]);
		public ushort Counter => swap(RawData[19]);
		public ushort[] Data
		{
			get
			{
				var res = new ushort[15];
				for (var i = 0; i < res.Length; i++)
				{
					res[i] = SwapData ? swap(RawData[i + 4]) : RawData[i + 4];
				}
				return res;
			}
		}
	}
}
