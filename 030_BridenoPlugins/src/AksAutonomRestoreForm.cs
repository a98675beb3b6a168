/*
 * Restores data recorded in autonomous mode from .dat files in two passes per file. The first pass
 * finds every packet by its SHEADER marker, parses it into RegData with a time and a depth, and
 * writes all packets to an intermediate ".result" file. When the depth-time selector has a file
 * open, depth is interpolated from its time-to-depth table within each chosen interval, and a
 * moving speed is added. The second pass runs once for each device id collected in m_sns: it reads
 * the intermediate file again, feeds that device's packets to a DataProcessor and writes a
 * recorded interval.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Brideno;
using Brideno.Registration;
using Brideno.Registrators;

namespace Brideno.Plugins
{
	public partial class AksAutonomRestoreForm : Form
	{
		/// <summary>
		/// Eight-word marker that starts every packet. FindHeader matches it, and GetRegData puts
		/// it back at the front of each packet's data.
		/// </summary>
		private static readonly ushort[] SHEADER = new ushort[] { 0x100,0xE05,0x557,0xFCA9,0x357,0xD5C,0x6AE,0xD63B };

		/// <summary>
		/// Maps a device id (ar[0] &gt;&gt; 10) to the serial number from the first packet seen
		/// with that id; later duplicates are ignored. It is cleared per file and read by
		/// ProcessFile's second pass.
		/// </summary>
		private Dictionary<int,int> m_sns;

		public AksAutonomRestoreForm()
		{
			InitializeComponent();
			m_sns=new Dictionary<int,int>();

			Utils.ApplyScaleToColumns(lvFiles);
			// AksTaskInfo.Load must run before FillList, which reads CurrentAksTaskInfo.Items.
			AksTaskInfo.Load();
			FillList();
		}

		private void FillList()
		{
			lvAssembly.Items.Clear();
			foreach(AsmEntry a in AksTaskInfo.CurrentAksTaskInfo.Items)
			{
				ListViewItem l=new ListViewItem(a.GetName());
				l.SubItems.Add(a.Length.ToString());
				lvAssembly.Items.Add(l);
			}
		}

		private void miEditAssembly_Click(object sender, EventArgs e)
		{
			// The list is rebuilt only when EditAsm returns true.
			if(AksTaskForm.EditAsm()) FillList();
		}

		private void btnAddFiles_Click(object sender, EventArgs e)
        {
            OpenFileDialog d=new OpenFileDialog();
            d.Filter="*.dat|*.dat";
            d.Multiselect=true;
            if(d.ShowDialog()!=DialogResult.OK) return;

            string[] fl = d.FileNames;
            foreach (var str in fl)
            {
                FileInfo fi=new FileInfo(str);
                // The FileInfo kept in Tag is what btnProcess_Click checks for and processes.
                ListViewItem l=new ListViewItem(Path.GetFileName(str)) { Tag = fi };
                // The size in MiB as a decimal: 3,145,728 bytes gives 3.0.
                var s=fi.Length / 1024m / 1024m;
                l.SubItems.Add(s.ToString("0.0")+" ̐");
                lvFiles.Items.Add(l);
                btnProcess.Enabled=lvFiles.Items.Count > 0;
            }
		}

		/// <summary>
		/// Регион пакета в потоке находится между двумя маркерами SHEADER
		/// </summary>
		private static bool FindHeader(BinaryReader br)
		{
			// Slides forward one byte at a time, comparing eight words with SHEADER. On a match it
			// returns true with the stream just past the marker, so GetRegData reads the body
			// next. It gives up once 16 or fewer bytes remain.
			long sp=br.BaseStream.Position;

			while(sp+16<br.BaseStream.Length)
			{
				if(Brideno.Progress.Canceling)
					throw new Exception("Операция была отменена!");
				ushort[] test=br.ReadArrayUint16(8,true);
				bool ok=true;
				for(int i=0;i<test.Length;i++)
				{
					if(SHEADER[i]!=test[i])
					{
						ok=false;
						break;
					}
				}
				if(ok) return ok;
				sp++;
				br.BaseStream.Position=sp;
			}
			return false;
		}

		private RegData GetRegData(BinaryReader br)
		{
			// Any exception, such as a read past the end or an impossible date, makes the method
			// return null. ProcessFile then searches on from the current position.
			try
			{
				ushort[] ar=br.ReadArrayUint16(3,true);
				ushort[] header=br.ReadArrayUint16(15,true);
				header[0]&=0x7FFF;

				// The id is the top six bits: ar[0] = 0x1C05 gives 7.
				int id=ar[0] >> 10;
				int SN=header[14];
				if(!m_sns.ContainsKey(id)) m_sns.Add(id,SN);
				int dt=header[3];
			    // header[4] holds the month in the high byte and the day in the low byte: 0x0A1F
			    // gives October 31.
			    int month=header[4] >> 8;
				int day=header[4] & 0xFF;
				// header[5]:header[6] form a 32-bit count of 50 ms steps, so 1200 adds 60 seconds.
				int pass = (header[5] << 16) | (header[6]);
				DateTime dtm=new DateTime(dt, month, day);
				dtm=dtm.AddMilliseconds(pass * 50);
				// Body length in words: ar[2] = 100 reads 86 words.
				int start_len=ar[2]-15+1;
				ushort[] data=br.ReadArrayUint16(start_len,true);

				var l=new List<ushort>();
				l.AddRange(SHEADER);
				l.AddRange(ar);
				l.AddRange(header);
				l.AddRange(data);
				// DataA[0] holds the id that the second pass filters on, and DataA[1] holds the
				// body length.
				RegData r=new RegData(new ushort[] { (ushort)id,(ushort)start_len,0,0,0,0,0,0 },l.ToArray()) { HasNewData=true,Time=dtm };
				return r;
			}
			catch
			{
			}
			return null;
		}

		private void ProcessFile(string fname,Brideno.LasDepthTimeInterval interval,Dictionary<double, double> times)
		{
            bool p = Brideno.Progress.Show("Интервалов:", false);
			try
			{
                btnProcess.Enabled=false;
                // Used both as the per-packet depth step and as the first argument to dp.Create.
                int len = 10;

				string outfname=fname + ".result";
				// Adding the interval to the name gives each interval of one file its own
				// intermediate file.
				if(interval != null) outfname = fname + " " + interval.DepthDiap + "_" + interval.Direction + ".result";
				m_sns.Clear();
				using(FileStream f = File.OpenRead(fname))
				using(FileStream s = File.Create(outfname))
				{
					BinaryReader br=new BinaryReader(f);
					double[] x=null;
					double[] y=null;
					if(times != null && interval != null)
					{
						// x and y are parallel arrays of table times inside the interval and their
						// depths.
						x=times.Keys.Where(e => e >= interval.BeginTime && e <= interval.EndTime).ToArray();
						y=new double[x.Length];
						for(int i=0;i < x.Length;i++) y[i]=times[x[i]];
					}
					var sl=new List<double>();
                    var prevDepth = -1;
                    // cutWin bounds the moving window of speeds. timePeriod is the assumed spacing
                    // between packets.
                    var cutWin = 20;
                    var timePeriod = 0.25d;
                    int currentDepth = 0;
                    while(FindHeader(br))
					{
                        Brideno.Progress.SetValue(f.Position, f.Length);
                        if (Brideno.Progress.Canceling)
                            throw new Exception("Операция была отменена!");
						RegData r=GetRegData(br);
						// An unreadable packet still advances the step depth.
						if(r == null)
						{
							currentDepth += len;
							continue;
						}
                        r.DepthCM = currentDepth;
                        if (x != null)
                        {
							double oad=r.Time.ToOADate();
							// Packets outside the interval are neither written nor counted toward
							// currentDepth.
							if(oad < interval.BeginTime || oad > interval.EndTime) continue;
							if(x.Length == 0) continue;
							int ind = x.Length - 1;
							// Picks the table row just below the packet time; if no row is later,
							// ind stays at the last row and its depth is used.
							for(int i=1;i < x.Length;i++) if(x[i] > oad)
								{
									ind = i - 1;
									break;
								}
							var p1 = y[ind];
							if(ind < x.Length - 1)
							{
								int i2 = ind + 1;
								var x1 = x[ind];
								var x2 = x[i2];
								var y1 = y[ind];
								var y2 = y[i2];
								// Linear interpolation: with x1 = 1.0, x2 = 2.0, y1 = 100, y2 =
								// 110 and oad = 1.5, p1 = 105, so DepthCM is 10500.
								p1 = y1 + (oad - x1) * (y2 - y1) / (x2 - x1);
							}
							r.DepthCM = (int)(p1 * 100);
                            // A depth change of 5 gives 0.05 / (0.25 / 3600) = 720.
                            var speed = Math.Abs(r.DepthCM - prevDepth) / 100d / (timePeriod / 3600);

                            // The first packet only sets prevDepth, because -1 marks that there is
                            // no earlier depth yet.
                            if (prevDepth != -1)
                                sl.Add(speed);
                            // Only the last cutWin speeds are kept, so Speed is a moving average.
                            while (sl.Count > cutWin)
                                sl.RemoveAt(0);
                            prevDepth = r.DepthCM;

                            if (sl.Count > 0)
                            {
                                r.Speed=sl.Average();
                            }
						}

						// Packets from every device go into the same intermediate file.
						r.Serrialize(s);
                        currentDepth += len;
					}
				}

				// The same offset is used for PreparePlanshet and for the 18 + sa offset given to
				// ProcData.
				int sa = 8;
                foreach (var ssn in this.m_sns.Keys)
                {
                    Brideno.Progress.SetCaption("Восстановление данных...");
					var ai=AksTaskForm.GetAksAsmItem(ssn);
					ai.SN=this.m_sns[ssn];
					var c=AksDataProc.TryCreate(ai.DataProcString);
                    AksAsm.PreparePlanshet(ai.Plt, ai.Mnem, ai.ShortName, sa, 5);
                    // Without a table, RecordPoint is reset to 0. With one, it is shifted by the
                    // lengths of the preceding assembly entries.
                    if (times == null)
                    {
                        foreach (var cur in ai.Plt.Curves)
                            cur.RecordPoint=0;
                    }
                    else
                    {
                        this.PreapareLastTuningData(ai);
                    }
                    // Saves the constants of every calibration whose address matches this device.
                    foreach (var cons in AksTaskInfo.CurrentAksTaskInfo.Clbs.Where(a => a.Adress == ai.Adress).ToArray())
                    {
                        cons.SaveConsts(cons.Name);
                    }

					ai.Plt.PriborNumber.Default=ai.SN.ToString();
                    ai.Plt.ReadConstants(false);
                    var dp=new DataProcessor() { SaveDataTuQueue=false };
                    var tmp=System.IO.Path.GetTempFileName();
                    PriborConfig ecfg = PriborConfig.FromFile(RegPaths.CfgPath + "BridenoControlConfigurator.xml");
                    ecfg.Chanels=ai.Plt.Channels;
                    dp.SetContext(ai.Plt, ecfg);
                    dp.Create(len, tmp);
                    bool first=true;
					string aa="";
					if(ai.HasSourceAct) SourseActParamPlugin.SourseActParam=AksTaskInfo.CurrentAksTaskInfo.SourseActParam;

					int iii=0;
					// The whole intermediate file is read again for each device id. DataB goes
					// through c for every packet before the id filter.
					using(FileStream f = File.OpenRead(outfname)) while(f.Position < f.Length)
					{
                            if (Brideno.Progress.Canceling)
                                throw new Exception("Операция была отменена!");
                            Brideno.Progress.SetValue(f.Position, f.Length);
							RegData r=RegData.Deserialize(f);
							if(c != null)
							{
								r.DataB=c.ProcData(r.DataB, 18+sa, ai.Plt);
							}
							if(r.DataA[0] == ssn)
							{
								RegistredData rr=new RegistredData(r, ecfg, ai.Plt);
								if(c != null) c.ProcData(rr);
								if(ai.HasSourceAct) SourseActParamPlugin.SetChannels(rr);
								dp.AddData(r,rr);

								if(first && r.DataA[1] > 1)
								{
									// iii++ > 10 first holds on the twelfth qualifying packet. The
									// instrument number is then decoded once, and its date goes
									// into the interval name.
									if(iii++ > 10)
									{
										first=false;
										RawDataReceivedEventArgs e=new RawDataReceivedEventArgs(r,rr);
										var dic=ecfg.NumberDecoderCollection.GetNumbers(e);
										ai.Plt.PriborNumber.SetNumber(dic);
										ai.Plt.ReadConstants(false);
										aa=" " + r.Time.GetDateString(true) + "";										
									}
								}
							}
					}

					var ss=dp.Session;
					string name=$"Прибор {ai.ShortName}_{ai.Plt.PriborNumber.Default}{aa}";
					if(interval != null) name+=" " + interval.DepthDiap + "_" + interval.Direction;
					// The depth range comes from the session's min and max index.
					IntervalInfo ii=new IntervalInfo(ai.Plt, new DepthDiapason(ss.MinIndex, ss.MaxIndex), ss, AksTaskInfo.CurrentAksTaskInfo.WellInfo);
					if(ai.HasSourceAct) SourseActParamPlugin.SetIntervalInfo(ii);
					ii.DeviceLengthes=new DeviceLengthes();
					ii.DeviceLengthes.Set(ai.ShortName, ai.Len);
					RecordInterval.WriteInterval(ss, ii, RegPaths.IntervalsPath + $"{name}.data", true, true);

				}

			}
			catch(Exception ex)
			{
				// Errors are reported without rethrowing. The finally block re-enables btnProcess
				// either way.
				if(p) Brideno.Progress.Close();
				MessageBox.Show("ошибка при обработке " + ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if(p) Brideno.Progress.Close();
				btnProcess.Enabled=true;
			}
        }

		private void PreapareLastTuningData(AksAsm.AksAsmItem clb)
		{
			// Sums Length over the entries before the first PltAsmEntry with this device's
			// address, then adds it to each curve. Entries of length 2 and 3 before the match add
			// 5; with no match, every entry is summed.
			decimal recordPoint = 0;
			foreach (AsmEntry ent in AksTaskInfo.CurrentAksTaskInfo.Items)
			{
				if (ent is PltAsmEntry && (ent as PltAsmEntry).Adress == clb.Adress)
					break;
				recordPoint+=ent.Length;
			}
			foreach(var cur in (clb.Plt).Curves)
			{
				cur.RecordPoint=cur.RecordPoint + recordPoint;
			}
		}

		private void btnProcess_Click(object sender, EventArgs e)
		{
            // Without a loaded table the user only confirms. With one, time intervals must be
            // selected.
            if (!depthTimeSelector.FileOpened)
            {
                if (MessageBox.Show("Начать обработку данных?", Text,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            }
			else if(!depthTimeSelector.IntervalsSelected)
			{
				MessageBox.Show("Конечные интервалы времени недоступны!", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
            foreach(ListViewItem l in lvFiles.Items)
            {
                if(l.Tag is FileInfo)
                {
                    if(depthTimeSelector.FileOpened)
                    {
                        // Each file is processed once per interval.
                        foreach(var inter in depthTimeSelector.TimeIntervals)
						{
							ProcessFile((l.Tag as FileInfo).FullName, inter, depthTimeSelector.Times);
						}
                    }
                    else
                    {
                        ProcessFile((l.Tag as FileInfo).FullName,null,null);
					}
				}
			}
		}


		private void AksDirectRestoreForm_Load(object sender, EventArgs e)
		{
			// Without the licence feature the form closes as soon as it loads.
			if(!BridenoLicence.LicenceHasFeature(BridenoLicenceFeature.ASk_Autonom))
			{
				MessageBox.Show("Нет лицензии на функционал плагина!", Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				this.Close();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

	}
}
