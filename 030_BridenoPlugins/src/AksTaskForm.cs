using Brideno.Registration;
using Brideno.Registrators.Horiz;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using AksAsmItem = Brideno.Plugins.AksAsm.AksAsmItem;

namespace Brideno.Plugins
{
	public partial class AksTaskForm : Form
	{
		private FTDReader counter0501=null;
		private AksAsmItem toolItem;
		private PriborConfig Config;
		private static Dictionary<int,AKSCalibration> AksCalibrations;
		private AksDataProc AksData;
		public static OneStepRecord CurrentToolTestData=null;
		private bool ControlRiseng=false;
		private DateTime BTimeStop;
		private TimeSpan ControlBreakTime;
		private HorizNotifyState ControlAlwEnable;
		private System.ComponentModel.IContainer components=null;
		private Panel panel1;
		private DateTimePicker dateTimePicker5;
		private Label label16;
		private System.Windows.Forms.Panel panel3;
		private Label label66;
		private Label label65;
		private Label label64;
		private NumericUpDown nlframe21;
		private NumericUpDown nlframe23;
		private NumericUpDown nlframe24;
		private Label label63;
		private System.Windows.Forms.Panel panel2;
		private DateTimePicker dateTimePicker4;
		private Label label21;
		private System.Windows.Forms.Button but_start;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.RadioButton rbtn_grup1;
		private System.Windows.Forms.RadioButton rbtn_grup2;
		private System.Windows.Forms.RadioButton rbtn_grup3;
		private System.Windows.Forms.RadioButton rbtn_grup4;
		private System.Windows.Forms.Panel panel7;
		private System.Windows.Forms.Button btn_next;
		private Label label5;
		private System.Windows.Forms.Button btn_make_test1;
		private Label label7;
		private Label label29;
		private Label label33;
		private Label label34;
		private Label label47;
		private Label label48;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Timer timerall;
		private System.Windows.Forms.Button bttP1;
		private System.Windows.Forms.Button btC5;
		private System.Windows.Forms.Button bP2;
		private System.Windows.Forms.Button btC6;
		private System.Windows.Forms.Button btC14;
		private System.Windows.Forms.Button btC15;
		private System.Windows.Forms.Button btC7;
		private System.Windows.Forms.Button btC8;
		private System.Windows.Forms.Button btC3;
		private Label label58;
		private Label label59;
		private System.Windows.Forms.Button button_P3_LPB;
		private System.Windows.Forms.Button buttonP012;
		private System.Windows.Forms.Panel panel4;
		private Label label73;
		private Label label77;
		private Label label82;
		private Label label9;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.GroupBox groupBox4;
		private Label label85;
		private Label label88;
		private Label label93;
		private Label label96;
		private System.Windows.Forms.Panel panel6;
		private Label label103;
		private System.Windows.Forms.Button btP5;
		private System.Windows.Forms.GroupBox groupBox8;
		private System.Windows.Forms.CheckBox cb_otobr;
		private NumericUpDown nlframe182;
		private Label label109;
		private System.Windows.Forms.Button btn_swn;
		private NumericUpDown numlframe25;
		internal static AksTaskForm CurrentTaskForm;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AksTaskForm()
		{
			InitializeComponent();
			counter0501=new FTDReader();
			this.BTimeStop=DateTime.Now;
			// Without the licence feature the constructor stops here, so ReadConfig, the grid load
			// and the start-time defaults never run and the form keeps only its designer values.
			if(!BridenoLicence.LicenceHasFeature(BridenoLicenceFeature.ASk_Autonom))
			{
				MessageBox.Show("Эта опция не разрешена настройками лицензии.",this.Text,MessageBoxButtons.OK,MessageBoxIcon.Hand);
				return;
			}
			this.ReadConfig();
			// Default start is four minutes ahead; it is replaced below only when the current
			// task's start time is still in the future.
			this.dateTimePicker4.Value=DateTime.Now.AddMinutes(4);
			object arg=GetUserSetting("197617");
			if(arg is int)
				this.SelectedTask=(int)arg;
			LoadAksTaskInfo();
			if(AksTaskInfo.CurrentAksTaskInfo.StarTime>DateTime.Now)
			{
				this.dateTimePicker4.Value=AksTaskInfo.CurrentAksTaskInfo.StarTime;
				// The stored pause is split into days, hours and minutes for the three spinners;
				// seconds are dropped. For example a pause of 1 day 2 h 30 min 45 s shows as 1, 2
				// and 30.
				TimeSpan pause=AksTaskInfo.CurrentAksTaskInfo.EndTime-AksTaskInfo.CurrentAksTaskInfo.StarTime;
				// Each assignment raises ValueChanged, which recomputes dateTimePicker5 from
				// dateTimePicker4, so the start picker has to be set before the pause values.
				this.nlframe24.Value=(decimal)pause.Days;
				this.nlframe23.Value=(decimal)pause.Hours;
				this.nlframe21.Value=(decimal)pause.Minutes;
			}
			this.UpdateTaskTime();
			this.timerall.Start();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void UpdateBreakTime()
		{
			// The spinners hold days, hours and minutes in that order; seconds are always zero.
			// With 0, 3 and 15 and a start of 10:00, the end becomes 13:15.
			TimeSpan ts=new TimeSpan((int)this.nlframe24.Value,(int)this.nlframe23.Value,(int)this.nlframe21.Value,0);
			this.dateTimePicker5.Value=this.dateTimePicker4.Value+ts;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void nlframe23_ValueChanged(object sender,EventArgs e)
		{
			this.UpdateBreakTime();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void nlframe24_ValueChanged(object sender,EventArgs e)
		{
			this.UpdateBreakTime();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void nlframe21_ValueChanged(object sender,EventArgs e)
		{
			this.UpdateBreakTime();
		}

		private static string PathCalibrationFile
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// Resolved against the process's current directory, so the result follows whatever
				// directory is current at call time rather than the program folder.
				return Path.Combine(Environment.CurrentDirectory,"Calibration.config");
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static Registration.Asm GetConfFile()
		{
			// Returns null when the tablet file cannot be read or the .asm file next to it is
			// missing; callers have to handle null.
			Registration.Planshet planshet=AksAsm.Current?.Planshet;
			if(planshet==null)
				return null;
			string filename=Path.Combine(Path.GetDirectoryName(planshet.FileName),planshet.AssemblyFile+".asm");
			if(!File.Exists(filename))
				return null;
			Registration.Asm asm=XmlSerrializedObject.FromFile<Registration.Asm>(filename);
#if ORIGINAL_API
			asm.AfterLoad(null);
#endif
			// The entries are copied out and added to a new collection, so the returned object
			// never holds the collection it was loaded with.
			AsmEntry[] entries=asm.Available.ToArray();
			asm.Available=new AsmEntriesCollection();
			asm.Available.AddRange(entries);
			asm.AsmPictureVariant=2;
			return asm;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static AsmEntry[] GetSubEntries(object aasmEntry)
		{
			List<AsmEntry> res=new List<AsmEntry>();
			AsmEntry sub;
			foreach(AsmEntry entry in ((Registration.Asm)aasmEntry).Available)
			{
				sub=entry;
				// Adapter entries are always kept; tablet entries are kept only when IsPneumatic
				// is not 1, and an absent parameter counts as 0. Other entry types are dropped.
				if(sub is AdapterAsmEntry)
				{
					res.Add(sub);
				}
				else if(sub is PltAsmEntry)
				{
					PltAsmEntry current=sub as PltAsmEntry;
					if(current.GetIntParam("IsPneumatic" ,0) != 1)
					{
						res.Add(current);
					}
				}
			}
			return res.ToArray();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static PltAsmEntry GetPlt(int adr,bool controlExpert)
		{
			// The configuration file is read and parsed again on every call. Only the first tablet
			// entry with a matching address is returned.
			Registration.Asm asm=GetConfFile();
			if(asm==null)
				return null;
			IEnumerable<PltAsmEntry> pla=from i in asm.Available where(i is PltAsmEntry) select(PltAsmEntry)i;
			foreach(PltAsmEntry current in pla)
			{
				if(current.Adress != adr)
					continue;
				return current;
			}
			return null;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static AksAsm.AksAsmItem GetAksAsmItem(int adr)
		{
			PltAsmEntry pla=GetPlt(adr,false);
			if(pla==null)
				throw new Exception(string.Format("Для адреса [{0}] в файле конфигурации не найден соответствующий ему датчик!",adr.ToString()));
			string mnem=(string)pla.GetStringParam("Mnem","");
			string units=((string)pla.GetStringParam("Units","")).Trim();
			// Defaults are used when a parameter is absent: Pol 100, Cnt 1, and every flag off
			// unless its value is exactly 1.
			int poloz=pla.GetIntParam("Pol",100);
			bool noClb=pla.GetIntParam("NoClb",0) == 1;
			int cnt=pla.GetIntParam("Cnt",1);
			string namePr=(string)pla.GetStringParam("Name",null);
			bool invert=pla.GetIntParam("Invert",0) == 1;
			bool vsplesk=pla.GetIntParam("ControlTriggering",0) == 1;
			bool multiclb=pla.GetIntParam("CONST_MultiClb",0) == 1;
			Planshet plt=pla.Planshet;
#if ORIGINAL_API
			if(plt != null)
			{
				PltAsmEntry.GetAllCurveFromDb(pla).Max(c=>c.End);
			}
#endif
			AksAsmItem asm=new AksAsmItem
			{
#if ORIGINAL_API
				Marsh=pla.NumInMarsh,
				SizeY=cnt,
				Pol=poloz,
				Units=units,
				Vsplesk=vsplesk,
#endif
				Adress=adr,
				Plt=plt,
				Mnem=mnem,
				MultiClb=multiclb,
				NoClb=noClb,
				Name=namePr,
				Invert=invert
			};
			asm.Len=pla.Length;
#if ORIGINAL_API
			asm.Diap=pla.Diapason;
#endif
			asm.Diam=pla.Diam;
			return asm;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private AksAsmItem ReadBitBuf485()
		{
			BitBuf485Registration s20bufreg=this.ReadBitBuf();
			// The device's work type is used as the sensor address, and the point count read from
			// the device overrides the configured Cnt.
			AksAsmItem item=GetAksAsmItem(s20bufreg.WorkType);
#if ORIGINAL_API
			item.SizeY=s20bufreg.PointsOfTimeAxi;
#endif
			return item;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private BitBuf485Registration ReadBitBuf()
		{
			// Command word 0 asks for the buffer description; the reply has 12 words, and words 2
			// and 3 hold the work type and the time-axis length. The timeout is 2000.
			counter0501.SendCmd(0);
			ushort[] sizeLenDis=counter0501.ReadUInt16(12,true,2000);
			int workType=sizeLenDis[2];
			int lenDis=sizeLenDis[3];
			BitBuf485Registration result=new BitBuf485Registration
			{
				WorkType=workType,
				PointsOfTimeAxi=lenDis
			};
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private DateTime ReadDateTime(int aano)
		{
			// The number goes in the bits from 10 upward and the command code in the low bits. For
			// example number 3 gives (3<<10)|0x54 = 0x0C54.
			int driDes=(aano<<10)|0x54;
			counter0501.SendCmd((ushort)driDes);
			ushort[] mesureData=counter0501.ReadUInt16(9,true,100);
			// Words 2 to 7 are year, month, day, hour, minute and second. Values outside the
			// DateTime ranges make the constructor throw, and this method does not catch it.
			return new DateTime(mesureData[2],mesureData[3],mesureData[4],mesureData[5],mesureData[6],mesureData[7]);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private AKSTask ReadTask(int arg)
		{
			AKSTask result;
			try
			{
				// Same layout as the clock request, with command code 0x52 and a 17-word reply.
				// Any failure in the exchange or in parsing returns null, not an exception.
				counter0501.SendCmd((ushort)((arg<<10)|0x52));
				result=new AKSTask(counter0501.ReadUInt16(17,true,2000));
			}
			catch(Exception)
			{
				result=null;
			}
			return result;
		}
	}
}
