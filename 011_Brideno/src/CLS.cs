/*
 * Holds a CLS file as raw text lines, a list of element headers and a list of binary data frames.
 * The constructor only loads the file's text, and headers and frames start empty for callers to
 * fill. Write saves only the frames' bytes back to back. New frames take their layout from the
 * last header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cy.Core.Extensions;
using System.Windows.Forms;
using Brideno.Remoting;
using Cy.Communication.Telnet;
using Cy.Security;
using Renci.SshNet;
using Cy.Data;

using Brideno.Remoting.CLSService;
using Brideno.Properties;
using sysio = System.IO;
using System.ComponentModel;
using Cy.Desktop;
using System.ComponentModel.Design;
using System.Text;

using IGN43Lib;
using System.Data;
using System.Drawing;
using QRCoder;
using Cy.Win32.Hardware.Storage;
using Cy.System;
using ICSharpCode.SharpZipLib.Zip;
using Brideno.XmlData;
using System.Data.SqlClient;
using Brideno.Data.Db;
using System.DirectoryServices;


namespace Brideno
{
	public class CLS
	{
		public const string FileFilter = "Файлы CLS (*.cls)|*.cls";

		#region Props

		List<CLSElementHeader> headers;

		private List<string> lines;
		private Encoding encoding;
		
		public string Tool { get; set; }

		/// <summary>
		/// One frame's byte size. When frames exist it is the end of the last one (Offset +
		/// Bytes.Length, e.g. 100 + 24 = 124). Otherwise it is the sum of ElementsNo × Size over
		/// all headers (e.g. 4×2 + 1×8 = 16).
		/// </summary>
		public int FrameSizeBytes
		{
			get
			{
				if( this.DataFrames.Count > 0 )
				{
					CLSDataFrame frame = this.DataFrames.Last();
					return (int)(frame.Offset + frame.Bytes.Length);
				}

				return DataHeaders.Sum(h => h.ElementsNo * h.Size);
			}
		}

		[TypeConverter(typeof(ItemsListArrayConvertor))]
		public List<CLSElementHeader> DataHeaders
		{
			get { return headers; }
			set { headers = value; }
		}

		private CLSDataCollection frames;
		[ExpandProperties()]
		public CLSDataCollection DataFrames 
		{
			get { return frames; }
			set 
			{
				frames = value;
			}
		}

		/// <summary>
		/// Compares the text form of SequenceNumberTime with num and returns the first match, or
		/// null if none matches.
		/// </summary>
		public CLSDataFrame GetFrameByNum(string num) { return DataFrames.Find(p => p.SequenceNumberTime.ToString() == num); }

		#endregion

		#region Read/Write Routines

		/// <summary>
		/// The buffer is sized to the whole stream, and only the count of bytes returned by the
		/// single Read is decoded.
		/// </summary>
		private string ReadToEnd(sysio.Stream source)
		{
			byte[] buffer = new byte[source.Length];
			int count = source.Read(buffer, 0, buffer.Length);
			return encoding.GetString(buffer, 0, count);
		}

		public CLS(string fileName)
		{
			encoding = Encoding.Default;
			DataHeaders = new List<CLSElementHeader>();
			DataFrames = new CLSDataCollection();
			
			using( FileStream fs = new FileStream( fileName, FileMode.Open, FileAccess.Read ) )
			{
				// Splitting on '\n' alone leaves any '\r' at the end of each line.
				var src = ReadToEnd(fs).Split('\n');
				lines = src.ToList();
			}
		}
		
		public void Write(string fileName)
		{
			// Earlier contents are removed, and the output holds the frames' bytes in list order,
			// without headers or text lines.
			if(File.Exists(fileName)) File.Delete(fileName);
			
			FileInfo fi = new FileInfo(fileName);
			using( FileStream fs = fi.Create() )
			{
				foreach( var elem in this.DataFrames )
				{
					var buf = (byte[])elem.Bytes.Clone();
					fs.Write(buf, 0, buf.Length);
				}
			}
		}
		
		public CLSDataFrame CreateAndAddNewFrame( bool cloneLast )
		{
			// With no header there is no layout to build from, so nothing is added and null is
			// returned.
			if( DataHeaders.Count == 0 ) return null;

			var header = DataHeaders.Last();
			CLSDataFrame dataFrame = new CLSDataFrame(header);

			if( cloneLast && DataFrames.Count > 0 )
			{
				var x = DataFrames.Last();
				var src = x.Bytes;
				// Array.Copy throws if the new frame's buffer is shorter than the last frame's.
				Array.Copy( src, dataFrame.Bytes, src.Length );
			}

			DataFrames.Add(dataFrame);
			return dataFrame;
		}

		#endregion
	}
}
