using System;
using System.IO;
using System.IO.Compression;

namespace TalleTro.Ctrl
{
	sealed class SnmDataWriter : IDisposable
	{
		/// <summary>
		/// The <see cref="BinaryWriter"/> for the data file.
		/// </summary>
		private BinaryWriter _writer;

		public SnmDataWriter(string filename)
		{
			// Buffering in front of GZip gathers the many small writes. FileMode.Create overwrites
			// an existing file.
			_writer = new BinaryWriter(new BufferedStream(new GZipStream(File.Open(filename, FileMode.Create), CompressionMode.Compress), 8192));
		}

		/// <summary>
		/// Write a measurement to the data file.
		/// </summary>
		/// <param name="depthCm">depth of the measurement in cm</param>
		/// <param name="values">values to write</param>
		public void Write(int depthCm, short[] values)
		{
			if (_writer == null)
				throw new ObjectDisposedException(null);
			// Record: 8-byte local timestamp, 4-byte depth, then 2 bytes per value. The value
			// count is not stored, so a reader must already know it.
			_writer.Write(DateTime.Now.ToBinary());
			_writer.Write(depthCm);
			foreach (var v in values)
				_writer.Write(v);
		}

		/// <summary>
		/// Close the data file.
		/// </summary>
		public void Close()
		{
			if (_writer != null)
				_writer.Close();
		}

		public void Dispose()
		{
			if (_writer != null)
			{
				_writer.Close();
				_writer = null;
			}
		}
	}
}
