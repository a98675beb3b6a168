/*
 * Writes a binary GDF file through one Stream field. WriteHeader creates or truncates the file and
 * registers a fixed list of float32 channels, each with a count of 1, with the base class. Write
 * runs the whole sequence: it loads data, checks that records exist, writes the header and each
 * record, then closes the stream. WriteFrame and Close use the same stream, so WriteHeader has to
 * run before either of them, or the null field throws.
 */
using System;
using System.IO;

namespace Brideno
{
	public class GDWriter : GDF
	{
		/// <summary>
		/// Null until WriteHeader opens it; WriteFrame, Close and Write all share it.
		/// </summary>
		Stream writer;

		public GDWriter() : base()
		{
		}

		/// <summary>
		/// Copies the whole buffer unchanged at the current stream position, with no length prefix
		/// or framing added.
		/// </summary>
		public void WriteFrame(byte[] data)
		{
			writer.Write(data, 0, data.Length);
		}

		/// <summary>
		/// Closes the stream that WriteHeader opened. Write closes it by itself, so this is for
		/// callers who write frames by hand.
		/// </summary>
		public void Close()
		{
			this.writer.Close();
		}

		/// <summary>
		/// FileMode.Create replaces any existing file with this name. Channels are registered in
		/// the order listed. Calling this again reopens the stream and repeats every AddInfo call
		/// on the same object.
		/// </summary>
		public void WriteHeader(string fileName)
		{
			writer = File.Open(fileName, FileMode.Create);
			AddInfo("DEPT", GDFDataType.float32, 1);
			AddInfo("ELV", GDFDataType.float32, 1);
			AddInfo("AVGD", GDFDataType.float32, 1);
			AddInfo("ARAT", GDFDataType.float32, 1);
			AddInfo("ACTB", GDFDataType.float32, 1);
			AddInfo("ACTB", GDFDataType.float32, 1);
			AddInfo("ACTB", GDFDataType.float32, 1);
			AddInfo("MIND", GDFDataType.float32, 1);
			AddInfo("MAXD", GDFDataType.float32, 1);
			AddInfo("DMAX", GDFDataType.float32, 1);
			AddInfo("ACSU", GDFDataType.float32, 1);
			AddInfo("WJSU", GDFDataType.float32, 1);
			AddInfo("DRUM", GDFDataType.float32, 1);
			AddInfo("FPG1", GDFDataType.float32, 1);
			AddInfo("FPG2", GDFDataType.float32, 1);
			AddInfo("FPG4", GDFDataType.float32, 1);
			AddInfo("FPG5", GDFDataType.float32, 1);

			AddInfo("FPFader", GDFDataType.float32, 1);
			AddInfo("TRAC", GDFDataType.float32, 1);
			AddInfo("CHFI", GDFDataType.float32, 1);
			AddInfo("ACA1", GDFDataType.float32, 1);
			AddInfo("ACA2", GDFDataType.float32, 1);
			AddInfo("ACA3", GDFDataType.float32, 1);
			AddInfo("AFTL", GDFDataType.float32, 1);
			AddInfo("AFTO", GDFDataType.float32, 1);
			AddInfo("AFTU", GDFDataType.float32, 1);
			AddInfo("GR1", GDFDataType.float32, 1);
			AddInfo("TMP1", GDFDataType.float32, 1);
			AddInfo("GD04", GDFDataType.float32, 1);
			AddInfo("GD05", GDFDataType.float32, 1);
			AddInfo("GR", GDFDataType.float32, 1);
			AddInfo("ACCX", GDFDataType.float32, 1);
			AddInfo("ACCY", GDFDataType.float32, 1);
			AddInfo("ACFX", GDFDataType.float32, 1);
			AddInfo("ACFY", GDFDataType.float32, 1);
			AddInfo("ACFZ", GDFDataType.float32, 1);
			AddInfo("BTTO", GDFDataType.float32, 1);
			AddInfo("RPAA", GDFDataType.float32, 1);
			AddInfo("RPAC", GDFDataType.float32, 1);
			AddInfo("RPAI", GDFDataType.float32, 1);
			AddInfo("RPAR", GDFDataType.float32, 1);
			AddInfo("RPIR", GDFDataType.float32, 1);
			AddInfo("RPRA", GDFDataType.float32, 1);
			AddInfo("RPSN", GDFDataType.float32, 1);
			AddInfo("TFHS", GDFDataType.float32, 1);
			AddInfo("TMRX", GDFDataType.float32, 1);
			AddInfo("TMRY", GDFDataType.float32, 1);
			AddInfo("TMRZ", GDFDataType.float32, 1);
			AddInfo("SEQN", GDFDataType.float32, 1);
			AddInfo("BCNM", GDFDataType.float32, 1);
			AddInfo("SYER", GDFDataType.float32, 1);
			AddInfo("RGAM", GDFDataType.float32, 1);
			AddInfo("CLID", GDFDataType.float32, 1);
			AddInfo("CLOW", GDFDataType.float32, 1);
			AddInfo("CLPA", GDFDataType.float32, 1);
			AddInfo("CLPT", GDFDataType.float32, 1);
			AddInfo("CLST", GDFDataType.float32, 1);
			AddInfo("CLTE", GDFDataType.float32, 1);
			AddInfo("EDIA", GDFDataType.float32, 1);
			AddInfo("EREW", GDFDataType.float32, 1);
			AddInfo("EREW2", GDFDataType.float32, 1);
			AddInfo("ERFA", GDFDataType.float32, 1);
			AddInfo("UEPX", GDFDataType.float32, 1);
			AddInfo("TCOSAX", GDFDataType.float32, 1);
			AddInfo("TCOSAY", GDFDataType.float32, 1);
			AddInfo("TCOSAZ", GDFDataType.float32, 1);
			AddInfo("TCOSGX", GDFDataType.float32, 1);
			AddInfo("TCOSGY", GDFDataType.float32, 1);
			AddInfo("TCOSGZ", GDFDataType.float32, 1);
			AddInfo("UACT", GDFDataType.float32, 1);
			AddInfo("TUSW", GDFDataType.float32, 1);
			AddInfo("UBTA", GDFDataType.float32, 1);
			AddInfo("UD4S", GDFDataType.float32, 1);
			AddInfo("UICT", GDFDataType.float32, 1);
			AddInfo("FCLT", GDFDataType.float32, 1);
			AddInfo("UBT", GDFDataType.float32, 1);
			AddInfo("UBTF", GDFDataType.float32, 1);
			AddInfo("UFTO", GDFDataType.float32, 1);
			AddInfo("UFTR", GDFDataType.float32, 1);
			AddInfo("UFTS", GDFDataType.float32, 1);
			AddInfo("UGTP", GDFDataType.float32, 1);
			AddInfo("UGTS", GDFDataType.float32, 1);
			AddInfo("UIA1", GDFDataType.float32, 1);
			AddInfo("UIA2", GDFDataType.float32, 1);
			AddInfo("UIA3", GDFDataType.float32, 1);
			AddInfo("UIA4", GDFDataType.float32, 1);
			AddInfo("UIA5", GDFDataType.float32, 1);
			AddInfo("UMWD", GDFDataType.float32, 1);
			AddInfo("UOPP", GDFDataType.float32, 1);
			AddInfo("UPP", GDFDataType.float32, 1);
			AddInfo("EDGE", GDFDataType.float32, 1);
			AddInfo("GTOT", GDFDataType.float32, 1);
			AddInfo("GX", GDFDataType.float32, 1);
			AddInfo("GY", GDFDataType.float32, 1);
			AddInfo("GZ", GDFDataType.float32, 1);
			AddInfo("INCL", GDFDataType.float32, 1);
			AddInfo("BTEM", GDFDataType.float32, 1);
			AddInfo("BVNT", GDFDataType.float32, 1);
			AddInfo("SRAD", GDFDataType.float32, 1);
			AddInfo("XGA", GDFDataType.float32, 1);
			AddInfo("XGAC", GDFDataType.float32, 1);
			AddInfo("YGA", GDFDataType.float32, 1);
			AddInfo("YGAC", GDFDataType.float32, 1);
			AddInfo("ZGA", GDFDataType.float32, 1);
			AddInfo("ZGAC", GDFDataType.float32, 1);
			AddInfo("XMGC", GDFDataType.float32, 1);
			AddInfo("YMGC", GDFDataType.float32, 1);
			AddInfo("ZMGC", GDFDataType.float32, 1);
			AddInfo("INC1", GDFDataType.float32, 1);
			AddInfo("AZI1", GDFDataType.float32, 1);
			AddInfo("AZI", GDFDataType.float32, 1);
			AddInfo("AZIC", GDFDataType.float32, 1);
			AddInfo("AZIT", GDFDataType.float32, 1);
			AddInfo("CALIP2", GDFDataType.float32, 1);
			AddInfo("CLSP", GDFDataType.float32, 1);
		}

		/// <summary>
		/// The order matters: LoadData runs first so records is filled before the empty check, and
		/// the header is written before any record so the file begins with it.
		/// </summary>
		public void Write(string fileName) 
		{
			base.LoadData();
			
			// An empty records list stops here, before WriteHeader creates or touches the file.
			if (this.records.Count == 0)
			    throw new Exception("Необходимо создать нужное количество frame с данными а так же src.");
			
			WriteHeader(fileName);
			// The loop runs up to nrecords, a count held by the base class, not up to
			// records.Count.
			for (int i = 0; i < this.nrecords; i++)
				this.WriteRecord( i);
			// The stream is closed here, so WriteFrame cannot follow Write unless WriteHeader runs
			// again.
			this.writer.Close();
		}
	}
}
