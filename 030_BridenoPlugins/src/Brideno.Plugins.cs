/*
 * Collects depth-tagged frames and saves them as one binary file made of the header bytes followed
 * by each frame's bytes in list order. Each subclass chooses the frame type by overriding AddData,
 * and two of them also replace the header in their constructors. AddData(PluginParams) forwards
 * the params' DataB with Depth_CM as the depth. Write fills the header's Direction and StartDepth
 * from the collected frames just before serializing, so frames should be added first. AinkConfig
 * holds two accumulation settings with display names.
 */
using System.IO;
using System.Text.Json;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Brideno;

namespace Brideno.Plugins
{
	public abstract class AinkWriter
	{
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void Clear()
		{
			// Clear keeps the same header object but swaps in a new frame list, so a list obtained
			// earlier from Data keeps its frames.
			Header.Clear();
			this.Data = new List<AinkDataFrame>();
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void Write(string fileName)
		{
			// With no frames, no file is created, not even a header, and no message is shown.
			if (this.Data.Count == 0)	
				return;

			// Only the first and last depths are compared: first 1500 and last 1200 gives "UP",
			// while equal depths give "DOWN".
			if (Data[0].Depth > Data[Data.Count - 1].Depth)
				Header.Direction = "UP";
			else
				Header.Direction = "DOWN";
			
			Header.StartDepth = Data[0].Depth;
			// FileMode.Create overwrites any existing file, and the path is fileName with Ext
			// appended.
			using (FileStream fs = new FileStream(fileName + Ext, FileMode.Create))
			{
				// The header is serialized after Direction and StartDepth are set, so its bytes
				// carry these values.
				byte[] header = Header.GetBytes();
				fs.Write(header, 0, header.Length);
				foreach (var frame in this.Data)
				{
					fs.Write(frame.Data, 0, frame.Data.Length);
				}
			}
			MessageBox.Show("Файл записан: " + fileName, "Запись");
		}
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void Write()
		{
			// The FileName property supplies the name, and Ext is added inside Write(string).
			Write(FileName);
		}

		private string ext = "";
		public string Ext
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return ext; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set { ext = value; }
		}
		private AinkHeader header = new AinkHeader();
		public AinkHeader Header
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return header; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set { header = value; }
		}
		private List<AinkDataFrame> data = new List<AinkDataFrame>();
		public List<AinkDataFrame> Data
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return data; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set { data = value; }
		}

		private string fileName;
		public string FileName
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return fileName; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set { fileName = value; }
		}
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public virtual void AddHeaderString(string str)
		{
			// Strings go to whichever header is current, so calls made before a header is replaced
			// are lost with the old header.
			this.Header.Params.Add(str);
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void AddData(PluginParams prm)
		{
			AddData(prm.DataB, prm.Param.Depth_CM);
		}
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public virtual void AddData(int[] source, int depth)
		{
		}
	}

	public class Aink90Writer : AinkWriter
	{
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Aink90Writer() : base()
		{
			Ext = "";
		}
		
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public override void AddData(int[] source, int depth)
		{
			Data.Add(new Aink90Frame(source, depth));
		}
	}


	public class Aink43Writer : AinkWriter
	{
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Aink43Writer() : base()
		{
			Ext = "";
			// Replaces the default header created by the base field initializer.
			this.Header = new Aink43Header();
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public override void AddData(int[] source, int depth)
		{
			Data.Add(new Aink43Frame(source, depth));
		}

	}

	public class Aink36Writer : AinkWriter
	{
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Aink36Writer() : base()
		{
			Ext = "";
			this.Header = new Aink36Header();
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public override void AddData(int[] source, int depth)
		{
			Data.Add(new Aink36Frame(source, depth));
		}
	}

	public class AinkConfig : PluginConfig
	{
		[TypeConverter(typeof(BooleanTypeConverter))]
		[DisplayName("Показывать просумированые спектры")]
		public bool ShowAccum
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return _ShowAccum; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set { _ShowAccum = value; }
		}
		bool _ShowAccum = true;

		[DisplayName("Количество спектров для накопления")]
		public int MaxAccumTime
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return _MaxAccumTime; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set { _MaxAccumTime = value; }
		}
		int _MaxAccumTime = 20;

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public AinkConfig() : base()
		{
		}
	}


}
