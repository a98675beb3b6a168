/*
 * Defines a line-by-line log writer, event argument types that carry received data or a command,
 * an empty exception type and a serializable, COM-visible record of registrator settings.
 * LogRecorder empties its file when it is built, and each Write then adds one line and flushes it.
 * Failures in Write and Close are swallowed. The event argument classes only wrap the values
 * handed to their constructors.
 */
namespace Brideno
{
	#region
	using System;
	using System.Windows.Forms;
	using System.IO;
	
	#endregion
	
	#region Classes
	
	public class LogRecorder
	{
		#region Declarations

		/// <summary>
		/// The writer wraps fw, so closing the writer also closes the file stream.
		/// </summary>
		private StreamWriter writer;
		private FileStream fw;

		#endregion
	   #region Constructor

		/// <summary>
		/// Unlike Write, the constructor does not catch errors, so a file that cannot be opened
		/// makes construction throw.
		/// </summary>
		public LogRecorder(String fileName)
		{
			// Create replaces any existing content, so each log starts from an empty file.
			this.fw = new FileStream(fileName, FileMode.Create, FileAccess.Write);
			this.writer = new StreamWriter(this.fw);
		}
		#endregion
		#region "Public Functions"

		public void  Write(String str)
		{
			try
			{
				this.writer.WriteLine(str);
				// Flushing after each line keeps every line written so far if the process stops,
				// at the cost of a disk write per call.
				this.writer.Flush();
			}
			catch (System.Exception)
			{
			}
		}
		
		public void  Close()
		{
			try
			{
				// After Close, later Write calls throw ObjectDisposedException inside their catch,
				// so those lines are silently dropped.
				this.writer.Close();
			}
			catch (System.Exception)
			{
			}
		}
		#endregion
	}
	#endregion
	
	/// <summary>
	/// Adds no members, so it differs from Exception only by its type.
	/// </summary>
	public class RegistratorException : System.Exception
	{
	}
	
	public class DataReceiveEventArgs : System.EventArgs
	{
		#region Declarations

		private RegData rd;
		private Int32 framesLost;

		#endregion
		#region Constructor

		/// <summary>
		/// framesLost is passed through unchanged for handlers to read.
		/// </summary>
		public DataReceiveEventArgs(RegData data, Int32 framesLost) : base()
		{
			this.rd = data;
			this.framesLost = framesLost;
		}
		#endregion
		#region Properties

		public RegData Data
		{
			get {return this.rd;}
		}
		
		public Int32 FramesLost
		{
			get {return this.framesLost;}
		}
		#endregion
	}
	
	public class RegCmdEventArgs : System.EventArgs
	{
		#region Properties
		#region Declarations

		private RegCommand command;

		#endregion

		public RegCommand Command
		{
			get
			{
				return this.command;
			}
			set
			{
				this.command = value;
			}
		}
		#endregion
		#region Constructor

		public RegCmdEventArgs(RegCommand command):base() 
		{
			this.command = command;
		}
		#endregion
	}
	
	[Serializable()]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class AdditionalRegistratorData: IAdditionalRegistratorData
	{
		#region Declarations

		/// <summary>
		/// The arrays start as null, so CurrentGain and CurrentPorog return null until they are
		/// assigned. The properties return the same array reference, so callers can change its
		/// elements.
		/// </summary>
		public Single[] _CurrentGain = null;
		public Single[] _CurrentPorog = null;
		public String CurrentDriverA = "";
		public String CurrentDriverB = "";
		public Int16 CurrentParamB;
		public Int32 CurrentRele = 0, CurrentRevers = 0;
		public ImmMode CurrentDepthMode;
		public Int32 _AcGainPercent;
		public String Status = "";
		public Int32 U = 0;
		public Int32 I = 0;
		public RegistratorType Type;

		#endregion
		#region Properties

		public Single[] CurrentGain
		{
			get
			{
				return this._CurrentGain;
			}
		}
		
		public Single[] CurrentPorog
		{
			get
			{
				return this._CurrentPorog;
			}
		}
		
		public Int32 RegType
		{
			get
			{
				// Casts the enum to its underlying integer value, so callers through the interface
				// receive a number instead of the enum.
				return (Int32) this.Type;
			}
		}
		
		public Int32 AcGainPercent
		{
			get
			{
				return this._AcGainPercent;
			}
		}
		#endregion
	}
}
