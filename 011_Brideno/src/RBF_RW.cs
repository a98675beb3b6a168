/*
 * Reads and writes a text file made of a header, a frame count line and one line per frame. Load
 * parses the header from the whole text, then builds an RBFFrame from each line after the first
 * two. Write rebuilds the same layout from the current header and frame list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Brideno
{
	public class RBF_RW
	{
		private RBFHeader myHeader;
		private List<RBFFrame> myFrames;

		/// <summary>
		/// Frames stays null until Load runs or Frames is set, so Write needs one of those first.
		/// </summary>
		public RBF_RW()
		{
			myHeader = new RBFHeader();
		}

		public RBF_RW(string fileName)
		{
			Load(fileName);
		}

		public RBFHeader Header
		{
			get { return myHeader; }
			set { myHeader = value; }
		}

		public List<RBFFrame> Frames
		{
			get { return myFrames; }
			set { myFrames = value; }
		}

		/// <summary>
		/// Replaces both header and frames. Every line after the first two becomes a frame,
		/// except an empty last line left by a trailing newline.
		/// </summary>
		public void Load(string fileName)
		{
			var txt=File.ReadAllText(fileName);
			myHeader = new RBFHeader();
			myHeader.Parse(txt);
            // Splitting on all three line-break forms accepts files with any line ending.
            var lines = txt.Split(new [] { "\r\n", "\r", "\n" }, StringSplitOptions.None).Skip(2).ToList();
            if (lines.Count > 0 && lines[lines.Count - 1].Length == 0)
                lines.RemoveAt(lines.Count - 1);
			myFrames=new List<RBFFrame>();
            foreach (var line in lines)
            {
                myFrames.Add(new RBFFrame(line));
                Console.WriteLine(myFrames.FirstOrDefault().ac[0]);
            }
		}

		public void Write(string fileName)
		{
			StringBuilder sb=new StringBuilder();
			sb.Append(myHeader.Write());
			sb.Append("\r\n");
			sb.Append(String.Format("{0}\r\n",myFrames.Count));
			foreach(var f in myFrames)
			{
				sb.Append(f.Write());
				sb.Append("\r\n");
			}
			
			File.WriteAllText(fileName, sb.ToString());
		}

	}
}
