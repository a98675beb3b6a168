/*
 * Runs as a registration plugin whose hooks share one state object, recSession.OneStepTime.
 * Activate parses the plugin argument into Shift. StartRegistring replaces OneStepTime, sets the
 * period and default hours, and initialises alarms. During a run, ChannelsCalculated adds each
 * computed sample to counters and sums. SkDataReceived creates the 102-slot alarm arrays the first
 * time it runs, then moves each analog channel and test slot 100 through start and end flags.
 * StopRegistring and StopRecord work out how much of the current cycle is left, and LoadShift
 * fills the shift hour table from defaults or from StartTimes.sts.
 */
using Brideno;
using Brideno.Calculations;
using Brideno.Core;
using Brideno.Device;
using Brideno.Forms;
using Brideno.Objects;
using Brideno.Registration;
using System;
using System.IO;
using System.Linq;

namespace Brideno.Plugins
{
	public class SAS90MT : BasePlugin
	{
		private static SAS90MT sasMT = null;

		/// <summary>
		/// Set true only by StartRegistring and set false by Activate and StopRegistring, so it is
		/// true only while a registration run is open.
		/// </summary>
		private bool inited;

		private bool _stackMonitorReset;

		private static Sas90MTForm mtForm;

		private int iWaitFor;

		private ushort[] iSettings;

		/// <summary>
		/// Holds the last value parsed by ReadArguments; StartRegistring resets it to 0.
		/// </summary>
		private int iShift;

		/// <summary>
		/// Set to 0 at the start of a run, then set to RegistrationTime on each SkDataReceived
		/// call.
		/// </summary>
		private double PrevRegistrationTime;

		public static SAS90MT Current
		{
			get
			{
				return SAS90MT.sasMT;
			}
		}

		public int Shift
		{
			get
			{
				return this.iShift;
			}
			set
			{
				this.iShift = value;
			}
		}

		public SAS90MT()
		{
		}

		private bool StackMonitorReset
		{
			get
			{
				return this._stackMonitorReset;
			}
			set
			{
				this._stackMonitorReset = value;
			}
		}

		/// <summary>
		/// Reports progress as a count out of a fixed total of 100, so 40 shows as 40 of 100.
		/// </summary>
		private void SetProgress(int percents)
		{
			base.EmitStatus(percents, 100);
		}

		/// <summary>
		/// ReadArguments runs after the base call and parses this.Argument into Shift; inited is
		/// cleared until StartRegistring runs.
		/// </summary>
		public override void Activate(string argument, Planshet plt, PriborConfig cfg)
		{
			base.Activate(argument, plt, cfg);
			this.inited = false;
			base.EmitMessage("Ok");
			this.ReadArguments();
		}

		/// <summary>
		/// If the stored config type is not SAS90WorkWindows, a new instance is used and its type
		/// is recorded; otherwise the existing RegConfig is used. Either way its Dir holds the
		/// "Смены" folder, which is created when missing.
		/// </summary>
		public void LoadShift()
		{
			SAS90WorkWindows sAS90WorkWindow = new SAS90WorkWindows();
			XmlSerrializedObject xmlSerrializedObject = null;
			if (this.config.RegConfigType != sAS90WorkWindow.GetType())
			{
				xmlSerrializedObject = sAS90WorkWindow;
				this.config.RegConfigType = xmlSerrializedObject.GetType();
			}
			else
			{
				xmlSerrializedObject = this.config.RegConfig;
			}
			string shiftsDir = string.Concat(xmlSerrializedObject.Dir, Const.FS, "Смены");
			if (!Directory.Exists(shiftsDir))
			{
				Directory.CreateDirectory(shiftsDir);
			}
			string startTimesPath = string.Concat(xmlSerrializedObject.Dir, Const.FS, "Смены", Const.FS, "StartTimes.sts");
			ushort shiftNumber = 0;
			int year = DateTime.Now.Year;
			// The array has 12 slots and only one of them is set, at index hours / 4, so
			// Times.hours must be between 0 and 47; hours 9 marks index 2.
			string[] month = new string[12];
			OneStepTime oneStepTime = this.recSession.OneStepTime;
			month[oneStepTime.Times.hours / 4] = "У";
			string yearText = (year != 0 ? year.ToString("D4") : "0000");
			// The fields are concatenated with no separator; with month 3, day 7, minute 5 and
			// second 9 the result is "00" "03" "07" "1" "05" "09" "0000".
			string[] stsFields = new string[] { shiftNumber.ToString("D2"), null, null, null, null, null, null };
			int monthNumber = DateTime.Now.Month;
			stsFields[1] = monthNumber.ToString("D2");
			int day = DateTime.Now.Day;
			stsFields[2] = day.ToString("D2");
			stsFields[3] = "1";
			int minute = DateTime.Now.Minute;
			stsFields[4] = minute.ToString("D2");
			int second = DateTime.Now.Second;
			stsFields[5] = second.ToString("D2");
			// shiftNumber is always 0 here, so the year part of the string is always "0000".
			string yearField = (shiftNumber != 0 ? yearText : "0000");
			stsFields[6] = yearField;
			string stsText = string.Concat(stsFields);
			// DataString joins the 12 month slots with spaces, and null slots come out empty.
			// StartFrom is the current time to the second, and Date is January 1 of the current
			// year.
			SAS90STSData sAS90STSDatum = new SAS90STSData()
			{
				DataString = string.Concat(string.Join(" ", month), "     ", stsText),
				Number = shiftNumber,
				Date = new DateTime((year != 0 ? year : 2000), 1, 1, 0, 0, 0),
				Month = month,
				Flags = new string[] { "3" },
				STSString = "1",
				STSFlags = "3",
				StartFrom = new DateTime((DateTime.Now.Year != 0 ? DateTime.Now.Year : 2000), DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second)
			};
			// The hour table is rebuilt only when Times is empty; otherwise the method returns
			// with the session unchanged.
			if (this.recSession.OneStepTime.Times.IsEmpty)
			{
				// The file needs at least one line with seven or more space-separated fields. An
				// empty file fails at index 0, and a shorter line fails at the field index.
				if (File.Exists(startTimesPath))
				{
					string[] startTimesLines = File.ReadAllLines(startTimesPath);
					string[] firstLineFields = startTimesLines[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					sAS90STSDatum.Number = Convert.ToUInt16(firstLineFields[0]);
					// The fields are reordered into year-month-day hour:minute:second; field 0
					// is the shift number and field 4 the minutes.
					string startText = string.Format("{0}-{1}-{2} {3}:{4}:{5}", new object[] { firstLineFields[6], firstLineFields[2], firstLineFields[1], firstLineFields[3], firstLineFields[4], firstLineFields[5] });
					// The single-letter format parts accept both padded and unpadded numbers, so
					// "5" and "05" parse the same way; the year part needs four digits.
					sAS90STSDatum.StartFrom = DateTime.ParseExact(startText, "yyyy-M-d H:m:s", System.Globalization.CultureInfo.InvariantCulture);
				}
				// Shift numbers 1111 and 1110 stop the method before any session field is written.
				if ((new int[] { 1111, 1110 }).Contains<int>(sAS90STSDatum.Number))
				{
					return;
				}
				// Start and end are stored as OLE Automation dates, and the end is the start plus
				// Times.InSeconds, read before Times is cleared below.
				this.recSession.OneStepTime.Type = this.config.DefStsNumber;
				this.recSession.OneStepTime.SASShiftStart = sAS90STSDatum.StartFrom.ToOADate();
				this.recSession.OneStepTime.SASShiftEnd = sAS90STSDatum.StartFrom.AddSeconds((double)this.recSession.OneStepTime.Times.InSeconds).ToOADate();
				this.recSession.OneStepTime.SASShifted = false;
				// A non-zero Type clears the stored cycle constant and moves SASShiftStart to now.
				// SASShiftEnd keeps the value computed from the earlier start.
				if (this.recSession.OneStepTime.Type != 0)
				{
					ConstantsManager.Set("SAS09:LastCycleDataStored", (long)0);
					this.recSession.OneStepTime.SASShiftStart = DateTime.Now.ToOADate();
				}
				// Month.Length is always 12, so each pass sets Times to 12 hours (43200 s). Every
				// k from 0 to 23 is below 48, so all 24 HourData slots get 900 s, their hours set
				// to 1 through 24 and their DateTime set to StartFrom. HourData must have at least
				// 24 entries.
				this.recSession.OneStepTime.Times.Clear();
				for (int k = 0; k < 24; k++)
				{
					this.recSession.OneStepTime.Times.hours = (int)sAS90STSDatum.Month.Length;
					this.recSession.OneStepTime.Times.InSeconds = (int)sAS90STSDatum.Month.Length * 3600;
					this.recSession.OneStepTime.HourData[k].InSeconds = (k < 4 * this.recSession.OneStepTime.Times.hours ? 900 : 0);
					this.recSession.OneStepTime.HourData[k].hours = k + 1;
					this.recSession.OneStepTime.HourData[k].DateTime = sAS90STSDatum.StartFrom;
				}
			}
		}

		/// <summary>
		/// FillTimesAndCoeffs runs first. The beginning and end holders are then created if null,
		/// both are given OneSecFracTrigerCounter, and both keep raw as LastDatum.
		/// </summary>
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			this.recSession.OneStepTime.FillTimesAndCoeffs(raw);
			if (this.recSession.OneStepTime.FracCoeffBeggining == null)
			{
				this.recSession.OneStepTime.FracCoeffBeggining = new HourCoeffValue();
			}
			this.recSession.OneStepTime.FracCoeffBeggining.SetBeginningValue(this.recSession.OneStepTime.OneSecFracTrigerCounter);
			this.recSession.OneStepTime.FracCoeffBeggining.LastDatum = raw;
			if (this.recSession.OneStepTime.FracCoeffEnd == null)
			{
				this.recSession.OneStepTime.FracCoeffEnd = new HourCoeffValue();
			}
			this.recSession.OneStepTime.FracCoeffEnd.SetEndValue(this.recSession.OneStepTime.OneSecFracTrigerCounter);
			this.recSession.OneStepTime.FracCoeffEnd.LastDatum = raw;
			// The Types[9] text picks the polarity. When it matches, samples with Inputs[11] equal
			// to 1 increment HoursPast; otherwise samples equal to 0 do.
			if (this.recSession.OneStepTime.Types[9] == "Срабатывание аварийного сигнализатора давления воды")
			{
				if (raw.Inputs[11] == 1)
				{
					int hoursPast = this.recSession.OneStepTime.HoursPast;
					this.recSession.OneStepTime.HoursPast = hoursPast + 1;
				}
			}
			else if (raw.Inputs[11] == 0)
			{
				int hoursPast = this.recSession.OneStepTime.HoursPast;
				this.recSession.OneStepTime.HoursPast = hoursPast + 1;
			}
			// This needs the arrays that SkDataReceived allocates. Channel i reads raw.Values[i +
			// 1]. Each contributing sample adds 100 to AnalogSeconds, and the ushort sums wrap
			// modulo 65536, so 65500 + 100 gives 64.
			for (int i = 0; i < (int)this.recSession.OneStepTime.AnalogAlarms.Length; i++)
			{
				if (this.recSession.OneStepTime.AnalogSeconds[i] > 0 && this.recSession.OneStepTime.AlarmOutputedToStartSeconds[i])
				{
					if (this.recSession.OneStepTime.AnalogAlarms != null && this.recSession.OneStepTime.AnalogAlarms[i].NPCounter > 0)
					{
						this.recSession.OneStepTime.Analog_Alarm_Values[i] = (ushort)(this.recSession.OneStepTime.Analog_Alarm_Values[i] + this.recSession.OneStepTime.AnalogAlarms[i].Avr);
						int[] analogSeconds = this.recSession.OneStepTime.AnalogSeconds;
						int alarmIndex = i;
						int oldSeconds = analogSeconds[alarmIndex];
						this.recSession.OneStepTime.AnalogSeconds[alarmIndex] = oldSeconds + (this.recSession.OneStepTime.AnalogAlarms[i].NPCounter > 0 ? 100 : 0);
					}
					else if (this.recSession.OneStepTime.AnalogAlarms != null && raw.Values[i + 1] == 0)
					{
						ushort[] alarmValues = this.recSession.OneStepTime.Analog_Alarm_Values;
						int alarmIndex = i;
						ushort oldValue = alarmValues[alarmIndex];
						ushort sampleValue = raw.Values[i + 1];
						alarmValues[alarmIndex] = (ushort)(oldValue + sampleValue);
						int[] analogSeconds1 = this.recSession.OneStepTime.AnalogSeconds;
						int secondsIndex = i;
						analogSeconds1[secondsIndex] = analogSeconds1[secondsIndex] + 100;
					}
				}
			}
			// ReadFConsumption is a running total, and SomeCounter is that total divided by
			// OneSecJustRecorded. Convert.ToInt32 rounds halves to even, so 25 / 10 = 2.5 gives 2;
			// a zero divisor gives infinity, which makes the conversion throw.
			if (this.recSession.OneStepTime.Types[10] == "Расход F")
			{
				this.recSession.OneStepTime.ReadFConsumption += (float)raw.ConversedDiametr;
				this.recSession.OneStepTime.SomeCounter = Convert.ToInt32(this.recSession.OneStepTime.ReadFConsumption / (float)this.recSession.OneStepTime.OneSecJustRecorded);
			}
			this.recSession.OneStepTime.ControlSumm = this.recSession.OneStepTime.ControlSum;
			// Both branches raise the same seven counters by one, so the threshold does not change
			// the result. AnalogAlarmNP needs at least 32 entries because index 31 is used.
			if (this.recSession.OneStepTime.PowerGenerationSeconds < 100)
			{
				MinMaxAvr consumptionSummCounter = this.recSession.OneStepTime.ConsumptionSummCounter;
				consumptionSummCounter.NPCounter = consumptionSummCounter.NPCounter + 1;
				MinMaxAvr tyNp0Summator = this.recSession.OneStepTime.TyNp0Summator;
				tyNp0Summator.NPCounter = tyNp0Summator.NPCounter + 1;
				MinMaxAvr analogAlarmNP0 = this.recSession.OneStepTime.AnalogAlarmNP[0];
				analogAlarmNP0.NPCounter = analogAlarmNP0.NPCounter + 1;
				MinMaxAvr fracCoeffBeginSumm = this.recSession.OneStepTime.FracCoeffBeginSumm;
				fracCoeffBeginSumm.NPCounter = fracCoeffBeginSumm.NPCounter + 1;
				MinMaxAvr analogAlarmNP25 = this.recSession.OneStepTime.AnalogAlarmNP[25];
				analogAlarmNP25.NPCounter = analogAlarmNP25.NPCounter + 1;
				MinMaxAvr fracCoeffEndSumm = this.recSession.OneStepTime.FracCoeffEndSumm;
				fracCoeffEndSumm.NPCounter = fracCoeffEndSumm.NPCounter + 1;
				MinMaxAvr analogAlarmNP31 = this.recSession.OneStepTime.AnalogAlarmNP[31];
				analogAlarmNP31.NPCounter = analogAlarmNP31.NPCounter + 1;
			}
			else
			{
				MinMaxAvr consumptionSummCounter = this.recSession.OneStepTime.ConsumptionSummCounter;
				consumptionSummCounter.NPCounter = consumptionSummCounter.NPCounter + 1;
				MinMaxAvr tyNp0Summator = this.recSession.OneStepTime.TyNp0Summator;
				tyNp0Summator.NPCounter = tyNp0Summator.NPCounter + 1;
				MinMaxAvr analogAlarmNP0 = this.recSession.OneStepTime.AnalogAlarmNP[0];
				analogAlarmNP0.NPCounter = analogAlarmNP0.NPCounter + 1;
				MinMaxAvr fracCoeffBeginSumm = this.recSession.OneStepTime.FracCoeffBeginSumm;
				fracCoeffBeginSumm.NPCounter = fracCoeffBeginSumm.NPCounter + 1;
				MinMaxAvr analogAlarmNP25 = this.recSession.OneStepTime.AnalogAlarmNP[25];
				analogAlarmNP25.NPCounter = analogAlarmNP25.NPCounter + 1;
				MinMaxAvr fracCoeffEndSumm = this.recSession.OneStepTime.FracCoeffEndSumm;
				fracCoeffEndSumm.NPCounter = fracCoeffEndSumm.NPCounter + 1;
				MinMaxAvr analogAlarmNP31 = this.recSession.OneStepTime.AnalogAlarmNP[31];
				analogAlarmNP31.NPCounter = analogAlarmNP31.NPCounter + 1;
			}
			// The tick and ARU counters always move together. Values must have at least 20 entries
			// for index 19.
			if (raw.Values[19] >= 28 || raw.AdcValue >= 125)
			{
				SAS90MT tickCounter = this;
				tickCounter.TickCounter = tickCounter.TickCounter + 1;
				SAS90MT aRUCounter = this;
				aRUCounter.ARUCounter = aRUCounter.ARUCounter + 1;
			}
			// The cast truncates, and the value is written back at the end of the method, so
			// Seconds 12.7 becomes 12.
			int wholeSeconds = (int)this.recSession.OneStepTime.Seconds;
			// ControlSh is reset to 0 inside the block, so each call raises it to 1 and the block
			// runs on every sample. PSch keeps the previous ADC reading, and SPSNPCounter counts
			// changes between readings.
			this.recSession.OneStepTime.ControlSh++;
			if (this.recSession.OneStepTime.ControlSh >= 1)
			{
				this.recSession.OneStepTime.ControlSh = 0;
				this.recSession.OneStepTime.PSch = this.recSession.OneStepTime.PSh;
				this.recSession.OneStepTime.PSh = (double)raw.AdcValue;
				if (this.recSession.OneStepTime.PSch != this.recSession.OneStepTime.PSh)
				{
					MinMaxAvr sPSNPCounter = this.recSession.OneStepTime.SPSNPCounter;
					sPSNPCounter.NPCounter = sPSNPCounter.NPCounter + 1;
				}
				this.recSession.OneStepTime.SPS_Summ += this.recSession.OneStepTime.PSh;
			}
			this.recSession.OneStepTime.Seconds = (double)wholeSeconds;
			// All six bounds are strict, so a minimum equal to its lower limit counts as out of
			// range. Data indices 0, 2 and 21 are tested against the U, H and T limits.
			if (data.CalcType == RegistredData.CalcTypes.TypeOperComparator)
			{
				if (MeasuredData.Current.GetMinMax(data[0]).Min > Const.GetNumericConditionParam(this.recSession.Plt.Params, "Operative/UMin") && MeasuredData.Current.GetMinMax(data[0]).Max < Const.GetNumericConditionParam(this.recSession.Plt.Params, "Operative/UMax") && MeasuredData.Current.GetMinMax(data[2]).Min > Const.GetNumericConditionParam(this.recSession.Plt.Params, "Operative/HMin") && MeasuredData.Current.GetMinMax(data[2]).Max < Const.GetNumericConditionParam(this.recSession.Plt.Params, "Operative/HMax") && MeasuredData.Current.GetMinMax(data[21]).Min > Const.GetNumericConditionParam(this.recSession.Plt.Params, "Operative/TMin") && MeasuredData.Current.GetMinMax(data[21]).Max < Const.GetNumericConditionParam(this.recSession.Plt.Params, "Operative/TMax"))
				{
					this.recSession.Plt.IsOperativeValuesOutOfRange = false;
				}
				else
				{
					this.recSession.Plt.IsOperativeValuesOutOfRange = true;
				}
			}
		}

		public override void CurvesCalculated(OneStepRecord data)
		{
		}

		public override void CurvesCalcByTime(OneStepRecord data)
		{
		}

		/// <summary>
		/// The three groups are each guarded by one array's null check. On a first call, the
		/// AnalogSeconds group creates the start, end and output flag arrays a second time, and
		/// those are the ones kept. AlarmOutputedToStart, AnalogFirstAlarmEd, AnalogAlarmArray and
		/// TestAlarmOutputedToStart are not created here, so they must already exist.
		/// </summary>
		public override void SkDataReceived(OneStepRecord data)
		{
			if (this.recSession.OneStepTime.AlarmTimesSeconds == null)
			{
				this.recSession.OneStepTime.AlarmTimesSeconds = new int[102];
				this.recSession.OneStepTime.AlarmOutputedToStartSeconds = new bool[102];
				this.recSession.OneStepTime.AlarmOutputedSeconds = new bool[102];
				this.recSession.OneStepTime.AlarmOutputedToEnd = new bool[102];
				this.recSession.OneStepTime.AlarmOutputedToEndSeconds = new bool[102];
				this.recSession.OneStepTime.AlarmEnd = new bool[102];
				this.recSession.OneStepTime.AlarmStart = new bool[102];
			}
			if (this.recSession.OneStepTime.TestAlarmSeconds == null)
			{
				this.recSession.OneStepTime.TestAlarmSeconds = new int[102];
				this.recSession.OneStepTime.TestAlarmOutputedToStartSeconds = new bool[102];
				this.recSession.OneStepTime.TestAlarmOutputedSeconds = new bool[102];
				this.recSession.OneStepTime.TestAlarmOutputedToEnd = new bool[102];
				this.recSession.OneStepTime.TestAlarmOutputedToEndSeconds = new bool[102];
			}
			if (this.recSession.OneStepTime.AnalogSeconds == null)
			{
				this.recSession.OneStepTime.AnalogSeconds = new int[102];
				this.recSession.OneStepTime.AlarmAnalogSeconds = new int[102];
				this.recSession.OneStepTime.AlarmLastSeconds = new int[102];
				this.recSession.OneStepTime.AlarmOutputedToStartSeconds = new bool[102];
				this.recSession.OneStepTime.AlarmOutputedSeconds = new bool[102];
				this.recSession.OneStepTime.AlarmOutputedToEnd = new bool[102];
				this.recSession.OneStepTime.AlarmOutputedToEndSeconds = new bool[102];
				this.recSession.OneStepTime.AlarmEnd = new bool[102];
				this.recSession.OneStepTime.AlarmStart = new bool[102];
				this.recSession.OneStepTime.Analog_Alarm_Values = new ushort[102];
			}
			// For a channel that is active and started, either its alarm average is folded into
			// the totals and AnalogSeconds is zeroed, or a zero sample adds 100 seconds. The edge
			// checks below then compare AnalogSeconds with the start flags.
			for (int i = 0; i < (int)this.recSession.OneStepTime.AnalogAlarms.Length; i++)
			{
				if (this.recSession.OneStepTime.AnalogSeconds[i] > 0 && this.recSession.OneStepTime.AlarmOutputedToStartSeconds[i])
				{
					if (this.recSession.OneStepTime.AnalogAlarms != null && this.recSession.OneStepTime.AnalogAlarms[i].NPCounter > 0)
					{
						// The difference is taken before AlarmLastSeconds is updated from
						// AnalogSeconds.
						this.recSession.OneStepTime.AlarmAnalogSeconds[i] = this.recSession.OneStepTime.AnalogSeconds[i] - this.recSession.OneStepTime.AlarmLastSeconds[i];
						this.recSession.OneStepTime.AlarmLastSeconds[i] = this.recSession.OneStepTime.AnalogSeconds[i];
						// A negative difference adds nothing to AlarmTimesSeconds.
						if (this.recSession.OneStepTime.AnalogAlarmNP != null && this.recSession.OneStepTime.AnalogAlarmNP[i].NPCounter > 0)
						{
							this.recSession.OneStepTime.AnalogFirstAlarmEd[i] = this.recSession.OneStepTime.AnalogAlarms[i].Avr;
							this.recSession.OneStepTime.Analog_Alarm_Values[i] = (ushort)(this.recSession.OneStepTime.Analog_Alarm_Values[i] + this.recSession.OneStepTime.AnalogAlarms[i].Avr);
							int[] alarmTimesSeconds = this.recSession.OneStepTime.AlarmTimesSeconds;
							int alarmIndex = i;
							int oldSeconds = alarmTimesSeconds[alarmIndex];
							this.recSession.OneStepTime.AlarmTimesSeconds[alarmIndex] = oldSeconds + (this.recSession.OneStepTime.AlarmAnalogSeconds[i] >= 0 ? this.recSession.OneStepTime.AlarmAnalogSeconds[i] : 0);
						}
						else if (this.recSession.OneStepTime.AnalogFirstAlarmEd[i] < this.recSession.OneStepTime.AnalogAlarms[i].Avr)
						{
							ushort[] analogFirstAlarmEd = this.recSession.OneStepTime.AnalogFirstAlarmEd;
							int alarmIndex = i;
							ushort oldEd = analogFirstAlarmEd[alarmIndex];
							ushort[] analogFirstAlarmEd1 = this.recSession.OneStepTime.AnalogFirstAlarmEd;
							int readIndex = i;
							analogFirstAlarmEd[alarmIndex] = (ushort)(oldEd - (ushort)Math.Abs((int)analogFirstAlarmEd1[readIndex] - this.recSession.OneStepTime.AnalogAlarms[i].Avr));
						}
						else if (this.recSession.OneStepTime.AnalogFirstAlarmEd[i] >= this.recSession.OneStepTime.AnalogAlarms[i].Avr)
						{
							ushort[] analogFirstAlarmEd = this.recSession.OneStepTime.AnalogFirstAlarmEd;
							int alarmIndex = i;
							ushort oldEd = analogFirstAlarmEd[alarmIndex];
							ushort[] analogFirstAlarmEd2 = this.recSession.OneStepTime.AnalogFirstAlarmEd;
							int readIndex = i;
							analogFirstAlarmEd[alarmIndex] = (ushort)(oldEd + analogFirstAlarmEd2[readIndex] - this.recSession.OneStepTime.AnalogAlarms[i].Avr);
						}
						// Zeroing here means the end check below fires in this same call for this
						// channel.
						this.recSession.OneStepTime.AnalogSeconds[i] = 0;
					}
					else if (data.OneSecData.Values[i + 1] == 0)
					{
						// The ratio is integer division before the multiply: Avr 30 and NPCounter
						// 4 give 7, and times an NP average of 3 gives 21 subtracted. The
						// PeredelAlarm source wins when both sources qualify.
						if (this.recSession.OneStepTime.AnalogAlarmNP[i].Avr > 0 && this.recSession.OneStepTime.PeredelAlarm[i].NPCounter > 0)
						{
							ushort[] analogFirstAlarmEd3 = this.recSession.OneStepTime.AnalogFirstAlarmEd;
							int alarmIndex = i;
							ushort oldEd = analogFirstAlarmEd3[alarmIndex];
							ushort predelAlarm = this.recSession.OneStepTime.PeredelAlarm[i].Avr;
							analogFirstAlarmEd3[alarmIndex] = (ushort)(oldEd - (ushort)(predelAlarm / this.recSession.OneStepTime.PeredelAlarm[i].NPCounter * this.recSession.OneStepTime.AnalogAlarmNP[i].Avr));
						}
						else if (this.recSession.OneStepTime.AnalogAlarmNP[i].Avr > 0 && this.recSession.OneStepTime.AnalogAlarms[i].NPCounter > 0)
						{
							ushort[] analogFirstAlarmEd = this.recSession.OneStepTime.AnalogFirstAlarmEd;
							int alarmIndex = i;
							ushort oldEd = analogFirstAlarmEd[alarmIndex];
							ushort avr = this.recSession.OneStepTime.AnalogAlarms[i].Avr;
							analogFirstAlarmEd[alarmIndex] = (ushort)(oldEd - (ushort)(avr / this.recSession.OneStepTime.AnalogAlarms[i].NPCounter * this.recSession.OneStepTime.AnalogAlarmNP[i].Avr));
						}
						ushort[] analogAlarmArray = this.recSession.OneStepTime.AnalogAlarmArray;
						int valueIndex = i;
						ushort oldValue = analogAlarmArray[valueIndex];
						ushort sampleValue = data.OneSecData.Values[i + 1];
						analogAlarmArray[valueIndex] = (ushort)(oldValue + sampleValue);
						int[] analogSeconds = this.recSession.OneStepTime.AnalogSeconds;
						int secondsIndex = i;
						analogSeconds[secondsIndex] = analogSeconds[secondsIndex] + 100;
					}
				}
				// Start edge: the first pass with positive seconds sets both start flags and
				// records the current sample as the first value.
				if (this.recSession.OneStepTime.AnalogSeconds[i] > 0 && !this.recSession.OneStepTime.AlarmOutputedToStartSeconds[i])
				{
					this.recSession.OneStepTime.AlarmOutputedToStart[i] = true;
					this.recSession.OneStepTime.AlarmOutputedToStartSeconds[i] = true;
					this.recSession.OneStepTime.AnalogFirstAlarmEd[i] = data.OneSecData.Values[i + 1];
				}
				// End edge: seconds back to zero on a started channel clear the start flags and
				// raise AlarmEnd.
				if (this.recSession.OneStepTime.AnalogSeconds[i] == 0 && this.recSession.OneStepTime.AlarmOutputedToStart[i])
				{
					this.recSession.OneStepTime.AlarmOutputedToStart[i] = false;
					this.recSession.OneStepTime.AlarmOutputedToStartSeconds[i] = false;
					this.recSession.OneStepTime.AlarmEnd[i] = true;
					this.recSession.OneStepTime.AlarmStart[i] = false;
				}
				// AlarmOutputedToEnd is not cleared in this method, so the end outputs for a
				// channel are set once.
				if (this.recSession.OneStepTime.AlarmEnd[i] && !this.recSession.OneStepTime.AlarmOutputedToEnd[i])
				{
					this.recSession.OneStepTime.AlarmOutputedToEnd[i] = true;
					this.recSession.OneStepTime.AlarmOutputedToEndSeconds[i] = true;
				}
				if (this.recSession.OneStepTime.AlarmStart[i] && !this.recSession.OneStepTime.AlarmOutputedToStart[i])
				{
					this.recSession.OneStepTime.AlarmOutputedToStart[i] = true;
				}
			}
			// The test alarm uses fixed slot 100 of the 102-slot arrays. At this point TestSeconds
			// is 0, so TestAlarmTimesSeconds becomes 0.
			if (this.recSession.OneStepTime.TestSeconds == 0 && this.recSession.OneStepTime.TestAlarm)
			{
				this.recSession.OneStepTime.TestAlarm = false;
				this.recSession.OneStepTime.TestAlarmTimesSeconds = this.recSession.OneStepTime.TestSeconds;
				this.recSession.OneStepTime.TestAlarmEnd = true;
				this.recSession.OneStepTime.TestAlarmStart = false;
			}
			if (this.recSession.OneStepTime.TestSeconds > 0 && !this.recSession.OneStepTime.TestAlarmOutputedToStartSeconds[100])
			{
				this.recSession.OneStepTime.TestAlarmOutputedToStart[100] = true;
				this.recSession.OneStepTime.TestAlarmOutputedToStartSeconds[100] = true;
			}
			if (this.recSession.OneStepTime.TestAlarmEnd && !this.recSession.OneStepTime.TestAlarmOutputedToEnd[100])
			{
				this.recSession.OneStepTime.TestAlarmOutputedToEnd[100] = true;
				this.recSession.OneStepTime.TestAlarmOutputedToEndSeconds[100] = true;
			}
			if (this.recSession.OneStepTime.TestAlarmStart)
			{
				this.recSession.OneStepTime.TestAlarm = true;
				this.recSession.OneStepTime.TestAlarmOutputedToStart[100] = true;
				this.recSession.OneStepTime.TestAlarmStart = false;
			}
			// W48 shares slot 100 and TestAlarmEnd with the test alarm, and copies TestSeconds,
			// not W48Seconds, into TestAlarmTimesSeconds.
			if (this.recSession.OneStepTime.W48Seconds == 0 && this.recSession.OneStepTime.W48)
			{
				this.recSession.OneStepTime.W48 = false;
				this.recSession.OneStepTime.TestAlarmTimesSeconds = this.recSession.OneStepTime.TestSeconds;
				this.recSession.OneStepTime.TestAlarmEnd = true;
				this.recSession.OneStepTime.TestAlarmStart = false;
			}
			if (this.recSession.OneStepTime.W48Seconds > 0 && !this.recSession.OneStepTime.TestAlarmOutputedToStartSeconds[100])
			{
				this.recSession.OneStepTime.TestAlarmOutputedToStart[100] = true;
				this.recSession.OneStepTime.TestAlarmOutputedToStartSeconds[100] = true;
			}
			if (this.recSession.OneStepTime.TestAlarmEnd && !this.recSession.OneStepTime.TestAlarmOutputedToEnd[100])
			{
				this.recSession.OneStepTime.TestAlarmOutputedToEnd[100] = true;
				this.recSession.OneStepTime.TestAlarmOutputedToEndSeconds[100] = true;
			}
			if (this.recSession.OneStepTime.TestAlarmStart)
			{
				this.recSession.OneStepTime.W48 = true;
				this.recSession.OneStepTime.TestAlarmOutputedToStart[100] = true;
				this.recSession.OneStepTime.TestAlarmStart = false;
			}
			this.PrevRegistrationTime = this.RegistrationTime;
			// The left side equals UIn.Avr times (1 + ConvertDiametr). A positive comparison sets
			// the bit of value 2 in Row, and the OR keeps the other bits.
			if (Const.CompareFloats(this.recSession.OneStepTime.UIn.Avr + (float)this.recSession.OneStepTime.UIn.Avr * this.recSession.ConvertDiametr, this.recSession.ConvertDiametr) > 0)
			{
				SAS90MT row = this;
				row.Row = (byte)(row.Row | 2);
			}
			this.recSession.OneStepTime.NPForDS18B20Counter++;
		}

		/// <summary>
		/// OverflowValue is the measured maximum times 100 / 1000, computed in decimal, so a
		/// maximum of 250 gives 25. Replacing OneStepTime does not touch Plt, so the second
		/// identical block writes the same values again.
		/// </summary>
		public override void StartRegistring()
		{
			if (this.config.Klap != 0)
			{
				this.recSession.Plt.Overflow[1] = 1;
				this.recSession.Plt.OverflowValue = (this.recSession.Plt.Settings.Electrical.MeasuredValue.Max * 100M) / 1000M;
			}
			this.recSession.OneStepTime = new OneStepTime();
			if (this.config.Klap != 0)
			{
				this.recSession.Plt.Overflow[1] = 1;
				this.recSession.Plt.OverflowValue = (this.recSession.Plt.Settings.Electrical.MeasuredValue.Max * 100M) / 1000M;
			}
			// The period is cut to whole minutes, converted back to seconds, then reduced by one.
			// RegistrationPeriod 125 gives 2 * 60 - 1 = 119. A period of 59 or less falls back to
			// TestRegistrationPeriod, and a value of 30 gives -1.
			this.recSession.OneStepRegTime = ((this.recSession.OneStepTime.RegistrationPeriod > 59 ? this.recSession.OneStepTime.RegistrationPeriod / 60 : this.recSession.OneStepTime.TestRegistrationPeriod / 60) * 60 - 1);
			this.Shift = 0;
			this.inited = true;
			this.PrevRegistrationTime = 0;
			// PrevTime is whichever is later, now or LastTime. LastTime is reset only after this
			// line, so the old value is still read here.
			this.recSession.OneStepTime.PrevTime = (DateTime.Now < this.recSession.OneStepTime.LastTime ? this.recSession.OneStepTime.LastTime : DateTime.Now);
			this.recSession.OneStepTime.DoInterval = this.recSession.OneStepTime.PrevTime;
			this.recSession.OneStepTime.OeIntervalDone = false;
			// A non-positive hour count falls back to 3 hours, which is 10800 seconds.
			if (this.recSession.OneStepTime.Times.hours <= 0)
			{
				this.recSession.OneStepTime.Times.hours = 3;
				this.recSession.OneStepTime.Times.InSeconds = this.recSession.OneStepTime.Times.hours * 3600;
			}
			// An existing Alarmed array is kept; only a null one is replaced with 25 empty slots.
			if (this.recSession.OneStepData.Alarmed == null)
			{
				this.recSession.OneStepData.Alarmed = new string[25];
			}
			// InitAlarms runs after Times has been set to a positive hour count.
			this.recSession.OneStepTime.InitAlarms();
			this._stackMonitorReset = false;
			this.recSession.OneStepTime.LastTime = DateTime.MinValue;
			for (int k = 0; k < (int)this.recSession.OneStepTime.FConsumption.Length; k++)
			{
				this.recSession.OneStepTime.FConsumption[k] = "";
			}
		}

		/// <summary>
		/// Tokens are split on spaces, and each one must look like "name=value" with an integer
		/// value. Every token overwrites Shift, so "a=2 b=5" leaves 5. A token without '=' or with
		/// a non-integer value throws, and a null argument leaves Shift unchanged.
		/// </summary>
		public void ReadArguments()
		{
			string argument = this.Argument;
			if (argument != null)
			{
				char[] separators = new char[] { ' ' };
				string[] argumentParts = argument.Split(separators, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < argumentParts.Length; i++)
				{
					this.Shift = int.Parse(argumentParts[i].Split(new char[] { '=' })[1]);
				}
			}
		}

		/// <summary>
		/// CycleSeconds is the period cut to whole minutes, and CycleMidLost is the rest of the
		/// current cycle scaled by OneSecJustRecorded. Period 130 gives 120; with LastTotalSeconds
		/// 250, 250 % 120 = 10, leaving 110, and times 2 this gives 220. A period under 60 gives a
		/// CycleSeconds of 0.
		/// </summary>
		public override void StopRegistring()
		{
			if (this.recSession.OneStepTime.TestRegistrationPeriod > 0)
			{
				this.recSession.OneStepTime.CycleSeconds = this.recSession.OneStepTime.TestRegistrationPeriod / 60 * 60;
				this.recSession.OneStepTime.CycleMidLost = (int)((this.recSession.OneStepTime.CycleSeconds - this.recSession.OneStepTime.LastTotalSeconds % this.recSession.OneStepTime.CycleSeconds) * (float)this.recSession.OneStepTime.OneSecJustRecorded);
			}
			else
			{
				this.recSession.OneStepTime.CycleSeconds = this.recSession.OneStepTime.RegistrationPeriod / 60 * 60;
				this.recSession.OneStepTime.CycleMidLost = (int)((this.recSession.OneStepTime.CycleSeconds - this.recSession.OneStepTime.LastTotalSeconds % this.recSession.OneStepTime.CycleSeconds) * (float)this.recSession.OneStepTime.OneSecJustRecorded);
			}
			this.inited = false;
			// Adding this zero value leaves Command as it was. The mark then gets the current time
			// as an OLE Automation date and AppId 17.
			MarkUPCommandTypeSAS90 inputSensorNumber = 0;
			this.recSession.OneStepData.Mark.Command = this.recSession.OneStepData.Mark.Command + (int)inputSensorNumber;
			MarkUPCommandTime mark = this.recSession.OneStepData.Mark;
			DateTime operatorTime = DateTime.Now;
			mark.Time = operatorTime.ToOADate();
			this.recSession.OneStepData.Mark.AppId = 17;
			// Both times end up equal to the old PrevTime. Reversing the two lines would copy
			// LastTime into both instead.
			this.recSession.OneStepTime.LastTime = this.recSession.OneStepTime.PrevTime;
			this.recSession.OneStepTime.PrevTime = this.recSession.OneStepTime.LastTime;
		}

		/// <summary>
		/// A new OneStepTime drops all counters from the previous record, and the form's static
		/// ResetAlarms clears its alarm state.
		/// </summary>
		public override void StartRecord()
		{
			this.recSession.OneStepTime = new OneStepTime();
			Sas90MTForm.ResetAlarms();
		}

		/// <summary>
		/// Uses the same remainder formula as StopRegistring with the CycleSeconds already stored,
		/// which is not recomputed here.
		/// </summary>
		public override void StopRecord()
		{
			this.recSession.OneStepTime.CycleMidLost = (int)((this.recSession.OneStepTime.CycleSeconds - this.recSession.OneStepTime.LastTotalSeconds % this.recSession.OneStepTime.CycleSeconds) * (float)this.recSession.OneStepTime.OneSecJustRecorded);
		}
	}
}
