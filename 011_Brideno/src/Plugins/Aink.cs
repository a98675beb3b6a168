/*
 * Builds binary spectrum frames from integer sample arrays or from parameter sets, and writes them
 * after a header into one file. AinkDataFrame holds a byte buffer plus the layout fields the
 * writer reads, and each subclass lays samples out differently between marker bytes. An AinkWriter
 * subclass chooses the frame class from its own runtime type, queues frames in Data and passes
 * each frame's first byte to the shared header. Write emits the header, then each frame's bytes
 * from startInFrame to RawFrameSize, then clears the frames and the header's VPC list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Reflection;
namespace Brideno.Plugins
{
	public abstract class AinkDataFrame
	{
		private byte[] data;
		public int Depth;
		public int startInSource;
		/// <summary>
		/// Write emits RawFrameSize - startInFrame bytes per frame, starting at buffer index
		/// startInFrame.
		/// </summary>
		public int startInFrame;
		public int specSize;
		public int SpecCount;
		public int FrameSize;
		public int DepthAdr;
		public int MMAdr;
		public int RawFrameSize;
		public byte[] Data
		{
			get { return this.data; }
			set { this.data = value; }
		}

		public AinkDataFrame()
		{
		}

		/// <summary>
		/// Decodes the first RawFrameSize bytes as ASCII, so a RawFrameSize larger than the buffer
		/// throws and bytes above 0x7F come out as '?'.
		/// </summary>
		public override string ToString()
		{
			if (this.Data == null)
			{
				return "";
			}
			return Encoding.ASCII.GetString(this.Data, 0, this.RawFrameSize);
		}

		/// <summary>
		/// Keys are read exactly as spelled, including "MMadr"; Convert.ToInt32 turns a null value
		/// into 0.
		/// </summary>
		public virtual void MakeData(PluginParams prm)
		{
			this.startInSource = Convert.ToInt32(prm["startInSource"]);
			this.startInFrame = Convert.ToInt32(prm["startInFrame"]);
			this.specSize = Convert.ToInt32(prm["specSize"]);
			this.FrameSize = Convert.ToInt32(prm["FrameSize"]);
			this.MMAdr = Convert.ToInt32(prm["MMadr"]);
			this.DepthAdr = Convert.ToInt32(prm["DepthAdr"]);
			this.Depth = Convert.ToInt32(prm["Depth"]);
			this.RawFrameSize = Convert.ToInt32(prm["RawFrameSize"]);
		}

		public virtual void MakeData(int[] source, int depth)
		{
			this.Depth = depth;
		}
	}

	public class Aink90Frame : AinkDataFrame
	{
		/// <summary>
		/// Example with three samples: FrameSize is (2 + 12) * 2 = 28 and the buffer holds 29
		/// bytes. Byte 0 is 0x55, bytes 2 to 7 hold each sample's top two bytes, and 0xaa lands at
		/// (1 + 6) * 2 = 14. Only bits 16 to 31 of each sample survive.
		/// </summary>
		public override void MakeData(int[] source, int depth)
		{
			base.MakeData(source, depth);
			this.MMAdr = 2;
			this.DepthAdr = 0;
			this.startInFrame = 1;
			this.FrameSize = (2 + (source.Length * 4)) * 2;
			this.specSize = 2 * source.Length;
			byte[] data = new byte[this.FrameSize + 1];
			this.startInSource = 0;
			for (int index = 0; index < source.Length; index++)
			{
				// The shift on int is arithmetic, but the byte cast keeps the low eight bits, so
				// this is bits 24 to 31 even for negative samples.
				data[(1 + index) * 2] = (byte) ((source[index] & unchecked((int) 0xff000000)) >> 0x18);
				data[((1 + index) * 2) + 1] = (byte) ((source[index] & 0xff0000) >> 0x10);
			}
			data[0] = 0x55;
			data[(1 + (source.Length * 2)) * 2] = 0xaa;
			this.Data = data;
			this.RawFrameSize = this.FrameSize;
		}

		/// <summary>
		/// If reading or casting FrameBytes throws, the exception is swallowed, leaving Data null
		/// and SpecCount 0.
		/// </summary>
		public Aink90Frame(PluginParams prm)
		{
			base.MakeData(prm);
			try
			{
				this.Data = (byte[]) prm["FrameBytes"];
				this.SpecCount = 2;
			}
			catch
			{
			}
		}

		public Aink90Frame(int[] source, int depth)
		{
			this.MakeData(source, depth);
			this.SpecCount = 2;
		}
	}

	public class Aink36Frame : AinkDataFrame
	{
		/// <summary>
		/// The buffer is 0x1800 + 15 + 1 = 6160 bytes, so at most 2048 samples fit; a longer array
		/// throws. Writing starts at the 0xbb byte at 15, so 6144 bytes per frame reach the file
		/// and the 0x55 at 0 is seen only by DecideVersion.
		/// </summary>
		public override void MakeData(int[] source, int depth)
		{
			base.MakeData(source, depth);
			this.MMAdr = 14;
			this.DepthAdr = 1;
			this.startInFrame = 0xf;
			this.FrameSize = 0x1800 + this.startInFrame;
			this.specSize = 3 * 2048;
			byte[] data = new byte[this.FrameSize + 1];
			this.startInSource = 3;
			for (int i = 0; i < source.Length; i++)
			{
				// Three bytes per sample, high byte first, written right after the marker at
				// startInFrame.
				int pos = this.startInFrame + 1 + (i * 3);
				data[pos] = (byte) ((source[i] >> 16) & 0xff);
				data[pos + 1] = (byte) ((source[i] >> 8) & 0xff);
				data[pos + 2] = (byte) (source[i] & 0xff);
			}
			data[0] = 0x55;
			data[0xf] = 0xbb;
			// Written after the sample loop, so this marker replaces whatever sample byte sits at
			// 0x1808.
			data[0x1808] = 0xaa;
			this.Data = data;
			this.RawFrameSize = this.FrameSize;
		}

		public Aink36Frame(PluginParams prm)
		{
			base.MakeData(prm);
			try
			{
				this.Data = (byte[]) prm["FrameBytes"];
			}
			catch
			{
			}
		}

		public Aink36Frame(int[] source, int depth)
		{
			this.MakeData(source, depth);
		}
	}

	public class Aink43Frame : AinkDataFrame
	{
		public override void MakeData(int[] source, int depth)
		{
			base.MakeData(source, depth);
			// Depth 0x36 selects a layout of 16-bit words split into two halves; every other depth
			// uses a fixed 0x6039-byte buffer of three-byte samples.
			if (depth == 0x36)
			{
				this.MMAdr = 2;
				this.DepthAdr = 0;
				this.startInFrame = 1;
				// Example with two samples: FrameSize is (2 + 6) * 2 = 16. High words go to bytes
				// 2 to 5, low words to 6 to 9, the depth word to 10 and 11, and 0xaa to (3 + 4) *
				// 2 = 14.
				this.FrameSize = (2 + (source.Length * 3)) * 2;
				this.specSize = 2 * source.Length;
				byte[] data = new byte[this.FrameSize + 1];
				data[0] = 0x55;
				this.startInSource = 0;
				for (int index = 0; index < source.Length; index++)
				{
					data[(1 + index) * 2] = (byte) ((source[index] & unchecked((int) 0xff000000)) >> 0x18);
					data[((1 + index) * 2) + 1] = (byte) ((source[index] & 0xff0000) >> 0x10);
					// The second half holds the low 16 bits low byte first, while the first half
					// holds the high 16 bits high byte first.
					data[(1 + index + source.Length) * 2] = (byte) ((source[index] & 0xffffff) & 0xff);
					data[((1 + index + source.Length) * 2) + 1] = (byte) ((source[index] & 0xffffff) >> 8);
				}
				data[(3 + (source.Length * 2)) * 2] = 0xaa;
				ushort reversedDepth = BitSwap.GetReverse((ushort) depth);
				data[(1 + (source.Length * 2)) * 2] = (byte) (reversedDepth & 0xff);
				data[((1 + (source.Length * 2)) * 2) + 1] = (byte) (reversedDepth >> 8);
				this.Data = data;
			}
			else
			{
				this.specSize = 2048 * 3;
				this.MMAdr = 0x46;
				this.startInFrame = 0;
				this.DepthAdr = 1;
				// The 0xbb at 0x37 and the 0xaa at the last index 0x6038 leave room for exactly
				// 8192 three-byte samples. With startInFrame 0 the depth byte is written too, and
				// it, not 0x55, is what DecideVersion receives.
				this.FrameSize = (0x38 + 0x6000) + 1;
				byte[] buffer2 = new byte[this.FrameSize];
				this.startInSource = 3;
				for (int i = 0; i < source.Length; i++)
				{
					int offset = 0x38 + (i * 3);
					buffer2[offset + 0] = (byte) ((source[i] >> 16) & 0xff);
					buffer2[offset + 1] = (byte) ((source[i] >> 8) & 0xff);
					buffer2[offset + 2] = (byte) (source[i] & 0xff);
				}
				buffer2[0] = (byte) depth;
				buffer2[0x37] = 0xbb;
				buffer2[0x6038] = 0xaa;
				this.Data = buffer2;
			}
			this.RawFrameSize = this.FrameSize;
		}

		public Aink43Frame(PluginParams prm)
		{
			base.MakeData(prm);
			try
			{
				this.Data = (byte[]) prm["FrameBytes"];
				// A frame whose byte 3 is zero is replaced by an all-zero buffer of FrameSize
				// bytes. A null FrameBytes makes this index throw, and the catch leaves Data null.
				if (this.Data[3] == 0)
				{
					this.Data = new byte[this.FrameSize];
				}
			}
			catch
			{
			}
		}

		public Aink43Frame(int[] source, int depth)
		{
			this.MakeData(source, depth);
			this.SpecCount = 2;
		}
	}

	public abstract class AinkWriter
	{
		private List<AinkDataFrame> data;
		private AinkHeader header;
		private string fileName;
		private string ext;
		public string Ext
		{
			get { return this.ext; }
			set { this.ext = value; }
		}

		public AinkHeader Header
		{
			get { return this.header; }
			set { this.header = value; }
		}

		public List<AinkDataFrame> Data
		{
			get { return this.data; }
			set { this.data = value; }
		}

		/// <summary>
		/// The subclass AddData overrides compare the VPC count with a fixed number, so emptying it
		/// here makes the next frame rebuild the list.
		/// </summary>
		public void Clear()
		{
			this.Header.HeaderVpcList.Clear();
			this.Data.Clear();
		}

		public void Write(string fileName)
		{
			this.FileName = fileName;
			this.Write();
		}

		/// <summary>
		/// FileMode.Create truncates an existing file, and the header gets the stream before any
		/// frame bytes. Clear runs at the end, so each Write consumes the queued frames.
		/// </summary>
		public void Write()
		{
			FileStream stream = new FileStream(this.FileName, FileMode.Create, FileAccess.Write);
			this.Header.MakeFile(stream);
			BinaryWriter writer = new BinaryWriter(stream);
			foreach (AinkDataFrame frame in this.Data)
			{
				writer.Write(frame.Data, frame.startInFrame, frame.RawFrameSize - frame.startInFrame);
			}
			writer.Flush();
			stream.Close();
			this.Clear();
		}

		public string FileName
		{
			get { return this.fileName; }
			set { this.fileName = value; }
		}

		/// <summary>
		/// Each call appends another sign; Clear leaves HeaderSignsList untouched.
		/// </summary>
		public virtual void AddHeaderString(string str)
		{
			this.Header.PrepareParams();
			this.Header.HeaderSignsList.Add(new HeaderSign(0x206, str));
		}

		/// <summary>
		/// Aink90Writer and Aink43Writer get their own frames; every other writer gets Aink36Frame.
		/// This overload is not overridden, so no VPC rebuild runs, and a frame with a null buffer
		/// is still queued.
		/// </summary>
		public void AddData(PluginParams prm)
		{
			AinkDataFrame item = null;
			if (this is Aink90Writer)
			{
				item = new Aink90Frame(prm);
			}
			else if (this is Aink43Writer)
			{
				item = new Aink43Frame(prm);
			}
			else
			{
				item = new Aink36Frame(prm);
			}
			this.Data.Add(item);
			if (item.Data != null)
			{
				this.Header.DecideVersion(item.Data[0]);
			}
		}

		public virtual void AddData(int[] source, int depth)
		{
			AinkDataFrame item = null;
			if (this is Aink90Writer)
			{
				item = new Aink90Frame(source, depth);
			}
			else if (this is Aink43Writer)
			{
				item = new Aink43Frame(source, depth);
			}
			else
			{
				item = new Aink36Frame(source, depth);
			}
			this.Data.Add(item);
			this.Header.DecideVersion(item.Data[0]);
		}

		/// <summary>
		/// Every writer starts with a header linked back to it, an empty frame list, the executing
		/// assembly's version and the name temp.ain.
		/// </summary>
		protected AinkWriter()
		{
			this.Header = new AinkHeader(this);
			this.Data = new List<AinkDataFrame>();
			this.Header.pluginVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			this.FileName = "temp.ain";
		}
	}

	public class Aink90Writer : AinkWriter
	{
		public Aink90Writer()
		{
			base.Ext = "a90";
			this.Header.SpecType = OPCode.Spectr90;
			this.Header.HeaderVpcList.Add(new VpcEep(3, 0x82));
			this.Header.HeaderVpcList.Add(new VpcEep(5, 0x10));
			this.Header.HeaderVpcList.Add(new VpcEep(4, 6));
			this.Header.HeaderVpcList.Add(new VpcEep(0x60, 0x100));
		}

		/// <summary>
		/// After a Clear the list is empty, so the next frame restores the four entries the
		/// constructor adds.
		/// </summary>
		public override void AddData(int[] source, int depth)
		{
			base.AddData(source, depth);
			if (this.Header.HeaderVpcList.Count != 4)
			{
				this.Header.HeaderVpcList.Clear();
				this.Header.HeaderVpcList.Add(new VpcEep(3, 0x82));
				this.Header.HeaderVpcList.Add(new VpcEep(5, 0x10));
				this.Header.HeaderVpcList.Add(new VpcEep(4, 6));
				this.Header.HeaderVpcList.Add(new VpcEep(0x60, 0x100));
			}
		}
	}

	public class Aink43Writer : AinkWriter
	{
		public Aink43Writer()
		{
			base.Ext = "aon";
			this.Header.SpecType = OPCode.Spectr9336;
			this.Header.HeaderVpcList.Add(new VpcEep(5, 0xa00));
			this.Header.HeaderVpcList.Add(new VpcEep(2, 0x120));
		}

		/// <summary>
		/// The rebuilt list holds (0x20, 0x30), (2, 0x120) and (5, 0xa00) in that order. The depth
		/// of the frame that triggers the rebuild picks the type: 0 or 0x11 gives Spectr24k,
		/// anything else Spectr9336.
		/// </summary>
		public override void AddData(int[] source, int depth)
		{
			base.AddData(source, depth);
			if (this.Header.HeaderVpcList.Count != 5)
			{
				this.Header.HeaderVpcList.Clear();
				this.Header.HeaderVpcList.Add(new VpcEep(2, 0x120));
				this.Header.HeaderVpcList.Add(new VpcEep(5, 0xa00));
				this.Header.HeaderVpcList.Insert(0, new VpcEep(0x20, 0x30));
				this.Header.SpecType = OPCode.Spectr9336;
				if ((depth == 0) || (depth == 0x11))
				{
					this.Header.SpecType = OPCode.Spectr24k;
				}
			}
		}
	}

	public class Aink36Writer : AinkWriter
	{
		public Aink36Writer()
		{
			base.Ext = "aon";
			this.Header.SpecType = OPCode.Spectr36;
		}

		/// <summary>
		/// The constructor adds no VPC entries, so the first frame installs these three; SpecType
		/// is left unchanged.
		/// </summary>
		public override void AddData(int[] source, int depth)
		{
			base.AddData(source, depth);
			if (this.Header.HeaderVpcList.Count != 6)
			{
				this.Header.HeaderVpcList.Clear();
				this.Header.HeaderVpcList.Add(new VpcEep(1, 0x120));
				this.Header.HeaderVpcList.Add(new VpcEep(4, 0x1800));
				this.Header.HeaderVpcList.Add(new VpcEep(0x20, 0x36));
			}
		}
	}

	/// <summary>
	/// Two accumulation settings with property-grid display names; the defaults are 10 spectra with
	/// accumulated spectra shown, and MaxAccumTime takes any int.
	/// </summary>
	public class AinkConfig : PluginConfig
	{
		private bool showAccum;
		private int maxAccumTime;
		[TypeConverter(typeof(BooleanTypeConverter)), DisplayName("Показывать просумированые спектры")]
		public bool ShowAccum
		{
			get
			{
				return this.showAccum;
			}
			set
			{
				this.showAccum = value;
			}
		}

		[DisplayName("Количество спектров для накопления")]
		public int MaxAccumTime
		{
			get
			{
				return this.maxAccumTime;
			}
			set
			{
				this.maxAccumTime = value;
			}
		}

		public AinkConfig()
		{
			this.MaxAccumTime = 10;
			this.ShowAccum = true;
		}
	}

}
