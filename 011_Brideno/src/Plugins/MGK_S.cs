/*
 * Builds the header block of a binary record file. GetHeader writes a marker, an ASCII label, the
 * local date and time, and a closing zero into a MemoryStream, then returns the stream's bytes.
 * Every number is written in reversed BitConverter order.
 */
using System;
using System.IO;
using System.Text;

namespace Brideno.Plugins {
	public class MGK_S_Format {
		/// <summary>
		/// Encoder for the header label; characters outside ASCII are replaced rather than written.
		/// </summary>
		protected Encoding enc = Encoding.GetEncoding("ASCII");
	        
		public byte[] GetFrame(int depth, float[] sp, bool 
		mm, ushort u1u2, ushort time, ushort kk) {
			byte[] result = null;
			int index = 0;
			MemoryStream frameStream = new MemoryStream();
                
			if (sp!=null && index < sp.Length) {
                  	  		byte[] buffer = BitConverter.GetBytes(depth);
			        		Array.Reverse(buffer);
		        	       		frameStream.Write(buffer, 0, buffer.Length);
		        	       		buffer = new byte[sp.Length*4];
				}
	        	return result;
		}

		public byte[] GetHeader() {
                	MemoryStream stream = new MemoryStream();
                	// BitConverter gives bytes in machine order, so reversing yields big-endian on
                	// a little-endian host: 1 becomes 00 00 00 01.
                	byte[] fstreems = BitConverter.GetBytes((uint)0x00000001);
                	Array.Reverse(fstreems);
                	stream.Write(fstreems, 0, fstreems.Length);
			// The label is written raw, with no length prefix or terminator, so its 11 bytes put
			// the date fields at offset 15.
			fstreems  = enc.GetBytes("First PRC-1");
                	stream.Write(fstreems, 0, fstreems.Length);
                	// Each date and time part takes 4 bytes, so month 3 becomes 00 00 00 03.
                	fstreems = BitConverter.GetBytes(DateTime.Now.Year);
                	Array.Reverse(fstreems);
                	stream.Write(fstreems, 0, fstreems.Length);
                	fstreems = BitConverter.GetBytes(DateTime.Now.Month);
                	Array.Reverse(fstreems);
                	stream.Write(fstreems, 0, fstreems.Length);
			fstreems = BitConverter.GetBytes(DateTime.Now.Day);
                	Array.Reverse(fstreems);
               	 	stream.Write(fstreems, 0, fstreems.Length);
                	fstreems = BitConverter.GetBytes(DateTime.Now.Hour);
                	Array.Reverse(fstreems);
                	stream.Write(fstreems, 0, fstreems.Length);
                	fstreems = BitConverter.GetBytes(DateTime.Now.Minute);
                	Array.Reverse(fstreems);
                	stream.Write(fstreems, 0, fstreems.Length);
                	fstreems = BitConverter.GetBytes(DateTime.Now.Second);
                	Array.Reverse(fstreems);
                	stream.Write(fstreems, 0, fstreems.Length);
                	// A 2-byte zero ends the header, making it 4 + 11 + 24 + 2 = 41 bytes.
                	fstreems = BitConverter.GetBytes((short)0);
                	Array.Reverse(fstreems);
                	stream.Write(fstreems, 0, fstreems.Length);
                	byte[] result = stream.ToArray();
                		stream.Close();
                	return result;
		}
	}

}
