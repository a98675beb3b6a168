/*
 * Exports a list of recorded intervals into a target folder as LAS files, plus optional extra
 * formats, reports and copies of source data, and returns the non-fatal errors as text.
 * CreateFiles drives the export. It first builds an optional Excel report and a span summary
 * through SaveToolRuning. It then handles the intervals in list order, naming each output with
 * FixSOJ, and afterwards compresses acoustic data and converts the written LAS files. A progress
 * window opens at the start and is closed in a finally block before the final conversion step.
 */
namespace Brideno
{
	using Brideno.Controls.Registration;
	using Brideno.Controls;
	using Brideno.Registration;
	using Brideno.Storage;
	using MongoDB.Bson.Serialization.Attributes;
	using System.Collections.Generic;
	using System.Drawing.Printing;
	using System.IO;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Runtime.Remoting.Lifetime;
	using System.ServiceModel;
	using System;

	public static class LasWritingParamsExtentions
	{
		[DllImport("Convert.dll", CallingConvention=CallingConvention.StdCall)]
		static extern string GDTtoWPI(string filename);

		/// <summary>
		/// Called in CreateFiles right after the interval's curves are written to the GDT folder;
		/// it receives only the target file name.
		/// </summary>
		[DllImport("Convert.dll", CallingConvention=CallingConvention.StdCall)]
		public static extern void GDTtoTAP(string filename);

		[DllImport("Convert.dll", CallingConvention=CallingConvention.StdCall)]
		static extern void GDTtoARMG(string filename);

		/// <summary>
		/// Collects the distinct upper-cased tool names of all intervals and the span from the
		/// earliest start to the latest end, then writes them to Span_summary.xlsx in path. An
		/// interval with no variable tools contributes its tablet's single tool name. An empty list
		/// makes Min throw, and CreateFiles catches that.
		/// </summary>
		public static void SaveToolRuning(List<RecordInterval> intervals, string path)
		{
			List<string> tools = new List<string>();
			foreach (RecordInterval interval in intervals)
			{
				List<string> pribors = interval.IntervalInfo.Planshet.GetVariblePribors().ToList();
				if (pribors.Count == 0)
					pribors.Add(interval.IntervalInfo.Planshet.PriborName);
				foreach (string prb in pribors)
				{
					// Comparing upper-cased names makes "abc" and "ABC" count as one tool.
					if (!tools.Contains(prb.ToUpper()))
						tools.Add(prb.ToUpper());
				}
			}
			string fileName = Path.Combine(path, "Span_summary.xlsx");
			DateTime min = intervals.Min((i) => i.IntervalInfo.StartDateTime);
			DateTime max = intervals.Max((i) => i.IntervalInfo.EndDateTime);
			ToolRuningHours.MakeExcelReport(fileName, min, max, tools);
		}

		/// <summary>
		/// Pads a to two digits and, when the mask-based name is not blank, appends "_" and that
		/// name, then normalizes the result. For example, a=3 with the name "WELL5" gives
		/// "03_WELL5", and a=12 with a blank name gives "12". b must be an IntervalInfo or the cast
		/// throws.
		/// </summary>
		static string FixSOJ(int a, object b)
		{
			string result = a.ToString("D2");
			string trashapp = "";
			var tads = b;
			trashapp = FileNameFormatter.GetName((IntervalInfo)tads, Reg3Config.Instance.KipFileNameMask);
			{
				if (trashapp.Trim().Length>0)
				{
					result += "_" + trashapp;
				}
				result = StringExtentions.NormalizeFileName(result);
			}
			return result;
		}

		public static string CreateFiles(List<RecordInterval> intervals, string p, LasWritingParams prms)
		{
			// The trailing backslash lets later paths be built by plain concatenation, such as
			// p+fname+".las".
			if(!p.EndsWith(@"\")) p+=@"\";
			bool showProgress = Progress.Show(Utils.Loc("Writing_LAS_files"));
			List<string> ls = new List<string>();
			string error = "";
			try
			{
				if(prms.MakeExcelReport)
				{
					Progress.SetCaption(Utils.Loc("Make_Excel_report_"), true);
					try
					{
						string template = prms.ExcelTemplate;
						string gisGoalsPath = RegPaths.App + @"gis_goals.xml";
						if(File.Exists(gisGoalsPath))
						{
							GisGoals goals = XmlSerrializedObject.FromFile<GisGoals>(gisGoalsPath);
							foreach(OneGisGoal g in goals.Collection)
							{
								// A matching goal with a non-empty report overrides the configured
								// template; with several matches the last one wins. Only the first
								// interval's well is consulted.
								if(g.Name == intervals[0].IntervalInfo.Well.GisGoal && g.Report.Length > 0)
									template = g.Report;
							}
						}
						intervals[0].IntervalInfo.Well.MakeExcelReport(template, p+@"Report\", intervals.ToArray());
					}
					catch(Exception ex)
					{
						// On any failure the Excel report is replaced by a text report, and the
						// exception text is saved in the output folder.
						intervals[0].IntervalInfo.Well.MakeTextReport(p+@"Report\", intervals.ToArray());
						File.WriteAllText(Path.Combine(p, "ExcelReportError.txt"), ex.ToString());
					}
				}
				try
				{
					SaveToolRuning(intervals, p);
				}
				catch(Exception ex)
				{
					error += "Error while make Span_summary: "+ex.Message+"\r\n";
				}
				Progress.SetCaption(Utils.Loc("_Copying_source_data_"));
				for(int i = 0;i<intervals.Count;i++)
				{
					var interval = intervals[i];
					if(prms.CopySourceData)
						File.Copy(interval.IntervalInfo.FileName, p+Path.GetFileName(interval.IntervalInfo.FileName));
					if(prms.CopySourceDataRD)
					{
						string fn = Path.Combine(Path.GetDirectoryName(interval.IntervalInfo.FileName), Path.GetFileNameWithoutExtension(interval.IntervalInfo.FileName)+".RD");
						if(File.Exists(fn))
						{
							File.Copy(fn, Path.Combine(p, Path.GetFileName(fn)));
						}
					}
					// Source files are copied first; an interval without a session is then
					// replaced by a new RecordInterval built from the same file before anything is
					// saved.
					if(interval.Session == null)
						interval = new RecordInterval(interval.IntervalInfo.FileName, false);
					// Returning here still runs the finally block, but it skips compression and
					// the Onix step.
					if(Progress.Canceling)
						return error;
					string fname = FixSOJ(i+1, interval.IntervalInfo);
					string filn = p+fname+".las";
					// Only the LAS path is length-limited; the other outputs reuse fname as it is.
					filn = Utils.LimitFileNameLen(filn);
					interval.SaveToLas(filn, prms.ShowLasParams, prms);
					ls.Add(filn);
					if(interval.IntervalInfo.Planshet.Acoustics.Count>0)
					{
						// The folder uses the zero-based i, so the first interval writes "01….las"
						// and "ACOUSTIC0".
						string acpath = string.Format(@"{0}ACOUSTIC{1}", p, i);
						if(!Directory.Exists(acpath))
							Directory.CreateDirectory(acpath);
						interval.SaveAcoustics(acpath, prms.RepeataValues);
					}
					if(prms.MakeLIS)
						interval.SaveToLis(p+fname+".lis", prms.RepeataValues);
					if(prms.MakeGDT)
					{
						string gdtpath = Path.Combine(p, "TEMPGDT");
						Directory.CreateDirectory(gdtpath);
						string tpath = Path.Combine(gdtpath, (i+1).ToString());
						Directory.CreateDirectory(tpath);
						interval.Session.SaveCurvesToGdt(interval.IntervalInfo.Diapason, interval.IntervalInfo.Planshet.Curves.ToArray(), interval.IntervalInfo, tpath);
					}
					if(prms.MakeDataExcel)
					{
						string fileName = p+fname+"_DATA.xlsx";
						interval.SaveToDataExcel(fileName, prms.ShowLasParams, prms);
					}
					if(prms.MakeARMG || prms.MakeTAP || prms.MakeWPI)
					{
						string gdtDir = p+@"GDT\";
						if(!Directory.Exists(gdtDir))
							Directory.CreateDirectory(gdtDir);
						Utils.CopyGDTToClipboard(interval.Session.SaveCurvesToGdt(interval.IntervalInfo.Diapason, interval.IntervalInfo.Planshet.Curves.ToArray(), gdtDir, true).ToList());
						if(prms.MakeWPI)
						{
							// A WPI failure is recorded against the source file and the loop
							// continues.
							try
							{
								interval.SaveToWPI(p+fname+".WPI");
							}
							catch(Exception ex)
							{
								error += "File "+interval.IntervalInfo.FileName+": "+ex.Message+"\r\n";
							}
						}
						if(prms.MakeTAP)
							GDTtoTAP(p+fname+".TAP");
						if(prms.MakeARMG)
							GDTtoARMG(p+fname+".ARM");
					}
					if(interval.IntervalInfo.OtherFormatFiles!=null)
					{
						foreach(var greatReservoisFile in interval.IntervalInfo.OtherFormatFiles.Where((f) => File.Exists(f)))
						{
							File.Copy(greatReservoisFile, p+Path.GetFileName(greatReservoisFile));
						}
					}
				}
				// Runs once over the whole output folder after every interval is written.
				if(prms.CompressAcoustic)
				{
					try
					{
						ACompress.CompressPath(p, true, true, new string[]{"*.las"});
					}
					catch(System.Exception ex)
					{
						error += "Possible errors while acoustic compression: "+ex.Message;
					}
				}
			}finally
			{
				if(showProgress)
					Progress.Close();
			}
			try
			{
				bool isFirst = true;
				// Uses the LAS files in the order they were written; only the first call gets
				// true, and any exception ends this step without adding to error.
				if(prms.MakeOnix)
				{
					foreach(string lasFile in ls)
					{
						string onixFile = Path.GetDirectoryName(lasFile)+@"\"+Path.GetFileNameWithoutExtension(lasFile)+".XML";
						Onix.ConvertLasToOnix(lasFile, isFirst);
						isFirst = false;
					}
				}
			}catch {}
			// An empty string means no errors were recorded; Excel report failures go to
			// ExcelReportError.txt instead.
			return error;
		}
	}
}
