/*
 * Provides a registrator whose capability flags all report true and whose connect, exchange, test
 * and close hooks do nothing, so it holds only state that callers set from outside. Callers store
 * a percent, interval, pause flag, data sizes and a last file name through its properties.
 * ReadPercent advances the stored percent on every read.
 */
namespace Brideno
{
	#region
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Globalization;
	using System.IO;
	
	#endregion
	
	public class FileRegistrator : Registrator
	{
		#region Declarations

		private FileStream fs;
		private FileTestForm testform;
		
		/// <summary>
		/// Starts as null, so a caller can tell whether any value has been assigned.
		/// </summary>
		public Int32?   PercentToSet = null;
		private Int32   percent;
		private Int32   interval;
		private Boolean paused;
		/// <summary>
		/// Static, so one culture object is created once and shared by every instance.
		/// </summary>
		private static CultureInfo uc = new System.Globalization.CultureInfo("ru-RU");
		
		private Int32 dataSize;
		private Int32 dataCount;
		
		private String lastFile = "";

		/// <summary>
		/// Both dictionaries are created empty with the object, so callers can add entries without
		/// a null check.
		/// </summary>
		public Dictionary<Int32, Int64> PercentIndexes = new Dictionary<Int32, Int64>();
		public Dictionary<Int32,DepthTime> DepthIndexes = new Dictionary<Int32, DepthTime>();
		#endregion


        public override String GetTypeName()
        {
            return "Генератор";
        }

        #region Overrides


        public override Boolean MMCorrectionEnabled
		{
			 get{return true;}
		}

		public override Boolean DepthSetAtStart
		{
			get{return true;}
		}
		
		/// <summary>
		/// Left empty, so a device test on this registrator does nothing.
		/// </summary>
		public override void  PriborTest(Object param)
		{
		}
		
		public override String RegistratorName
		{
			get{return "Файловый";}
		}
		
		/// <summary>
		/// Sets the starting value that ReadPercent returns next.
		/// </summary>
		public void  SetPercent(Int32 p)
		{
			this.percent = p;
		}
		
		public Int32 ReadPercent
		{
			// Post-increment returns the current value and then adds one: after SetPercent(5),
			// reads give 5, 6, 7. Every read changes the state, including reads from a debugger
			// watch.
			get{return this.percent++;}
		}
		
		public Int32 ReadInterval
		{
			get{return this.interval;}
			set{this.interval = value;}
		}
		
		public Boolean Paused
		{
			get{return this.paused;}
			set{this.paused = value;}
		}
		
		protected override Boolean DoNotSplitFrames
		{
			get
			{
				return true;
			}
		}
		
		public override void  Exchange(Object param)
		{
		}
		
		public Int32 DataSize
		{
			get{return this.dataSize;}
			set{this.dataSize = value;}
		}
		
		public Int32 DataCount
		{
			get{return this.dataCount;}
			set{this.dataCount = value;}
		}
		
		public String LastFile
		{
			get{return this.lastFile;}
			set{this.lastFile = value;}
		}
		
		public void  Start()
		{
			// Application.Exit closes all forms and ends the Windows Forms message loops, so
			// calling Start shuts the application down.
			System.Windows.Forms.Application.Exit();
		}

		/// <summary>
		/// Empty, so connecting needs no setup and ignores its configuration.
		/// </summary>
		public override void Connect(PriborConfig config, object param)
		{
		}
		
		public override void  Close(Object param)
		{
		}


		public override void  ExchangeComplited(Object param)
		{
		}
		
		public override Boolean DeviceControlSuported
		{
			get{return true;}
		}
		
		public override Boolean OSCSuported
		{
			get{return true;}
		}
		
		public override Boolean DeviceTestSuported
		{
			get{return true;}
		}
		
		public override Boolean VoltageControlSuported
		{
			get{return true;}
		}
		#endregion
	}
}
