/*
 * Locates features of one recorded acoustic wave between the sample bounds Start and End: a peak
 * time and amplitude, a threshold span and a zero crossing. All of these are kept as sample
 * positions and turned into microseconds from the point set's start time and step. Raw samples sit
 * in Data, and a copy interpolated at _koef points per sample sits in DataInterpol; interpolated
 * indices are converted back by dividing by _koef. CalcMax is the shared peak finder used by
 * CalcParams and CalcParamsPorog, which write their results into T, TA, TP, TL, AK and AP. Data,
 * DataInterpol, Start and End must be set before either is called.
 */
namespace Brideno
{
	/// <summary>
	/// Расчет параметров по результатам расчета координат 
	/// </summary>
	public class CalcAcParamsData
	{
		#region public string AcousticCursorTName = "AcousticCursorTName"; // метка курсора по времени

		public const string AcousticCursorTName = "AcousticCursorTName";

		#endregion

		#region public string AcousticCursorAPName = "AcousticCursorAPName"; //метка курсора по амплитуде проходящей

		public const string AcousticCursorAPName = "AcousticCursorAPName";

		#endregion

		#region public const string AcousticCursorAKName = "AcousticCursorAKName";  // метка курсора по амплитуде конструкции

		public const string AcousticCursorAKName = "AcousticCursorAKName";

		#endregion

		#region private Acoustic _CurrentAPoints; // Набор точек, для которого делаются расчеты

		private Registration.Acoustic _CurrentAPoints;

		private Registration.Acoustic CurrentAPoints
		{
			get
			{
				return _CurrentAPoints;
			}
			set
			{
				_CurrentAPoints = value;
			}
		}

		#endregion

		#region private double GetMks(double t); // перевод в мкс

		private double GetMks(double t)
		{
			if (CurrentAPoints == null)
				return 0;

			// Maps a sample position to microseconds: with WaveStartMks 100 and Delta 2, t = 12.5
			// gives 125. With no point set assigned, every ...MS property reads 0.
			return CurrentAPoints.WaveStartMks + t * (double) CurrentAPoints.Delta;
		}

		#endregion

		#region public int BlockTime; // Переменная, останавливающая обработку при переключении графиков

		/// <summary>
		/// Stays -1 until a caller sets it; CalcParamsPorog starts its threshold search here
		/// instead of at Start when Ok is true.
		/// </summary>
		private int _BlockTime = -1;

		public int BlockTimeMks
		{
			get
			{
				// The cast to int truncates the microsecond value toward zero.
				return (int) GetMks(BlockTime);
			}
		}

		public int BlockTime
		{
			get
			{
				return _BlockTime;
			}
			set
			{
				_BlockTime = value;
			}
		}

		#endregion

		#region private int _Start; // координаты ближнего к источнику участка конструкции

		private int _Start;

		public int Start
		{
			get
			{
				return _Start;
			}
			set
			{
				_Start = value;
			}
		}

		#endregion

		#region private int _End; // координаты дальнего к источнику участка конструкции

		private int _End;

		public int End
		{
			get
			{
				return _End;
			}
			set
			{
				_End = value;
			}
		}

		#endregion

		#region private float[] _Data; // проходящая волна

		private float[] _Data;

		public float[] Data
		{
			get
			{
				return _Data;
			}
			set
			{
				_Data = value;
			}
		}

		/// <summary>
		/// Expected to hold _koef interpolated points per Data sample, as Interpol(Data, _koef)
		/// produces, because the search loops index it at _koef times the sample positions.
		/// </summary>
		private float[] _DataInterpol;

		public float[] DataInterpol
		{
			get
			{
				return _DataInterpol;
			}
			set
			{
				_DataInterpol = value;
			}
		}

		#endregion

		private  int _MaxAcp;
		public int MaxAcp 
		{
			get
			{
				return _MaxAcp;
			}
			set
			{
				_MaxAcp = value;
			}

		}

		/// <summary>
		/// Interpolation factor: interpolated index i corresponds to sample position i / _koef, so
		/// index 1234 is 123.4.
		/// </summary>
		private int _koef = 10;

		#region private bool _Ok; // Ок, если есть расчет координат и границы не одинаковы

		private bool _Ok;

		private bool Ok
		{
			get
			{
				return _Ok;
			}
			set
			{
				_Ok = value;
			}
		}

		public bool CalcOK
		{
			get
			{
				// Zero is the unset default of T and AP, so either one still at zero counts as no
				// result; equal bounds also fail.
				if (T == 0 || AP == 0)	
					return false;
				return Start != End;
			}
		}

		#endregion

		#region public double AP; // амплитуда проходящей волны в интегральном виде

		private double _AP;

		public double AP
		{
			get
			{
				return _AP;
			}
			set
			{
				_AP = value;
			}
		}

		#endregion

		private double _AP_Simple; // амплитуда проходящей волны без интегрирования

		public double AP_Simple
		{
			get
			{
				return _AP_Simple;
			}

			set
			{
				_AP_Simple = value;
			}
		}


		#region public double AK; // амплитуда структурной волны в интегральном виде

		private double _AK;

		public double AK
		{
			get
			{
				return _AK;
			}
			set
			{
				_AK = value;
			}
		}

		#endregion

		private double _AK_Simple; // амплитуда структурной волны без интегрирования

		public double AK_Simple
		{
			get

			{
				return _AK_Simple;
			}
			set
			{
				_AK_Simple = value;
			}
		}


		#region public double T; // оценка координаты в единицах дельт

		private double _T;

		public double T
		{
			get
			{
				return _T;
			}
			set
			{
				_T = value;
			}
		}

		#endregion

		#region public double TMS; // координаты по времени в мкс

		public double TMS
		{
			get
			{
				return GetMks(T);
			}
		}

		#endregion

		#region public double TP; // время начала интегрирования проходящей 

		private double _TP;

		public double TP
		{
			get
			{
				return _TP;
			}
			set
			{
				_TP = value;
			}
		}

		#endregion

		#region public double TPMS; //  время начала интегрирования проходящей в мкс

		public double TPMS
		{
			get
			{
				return GetMks(TP);
			}
		}

		#endregion

		#region public double TA;  // время начала интегрирования структурной волны 

		private double _TA;

		public double TA
		{
			get
			{
				return _TA;
			}
			set
			{
				_TA = value;
			}
		}

		#endregion

		#region public double TAMS;  //  время начала интегрирования структурной волны в мкс

		public double TAMS
		{
			get
			{
				return GetMks(TA);
			}
		}

		#endregion

		#region public double TL; // координата конца

		private double _TL;

		public double TL
		{
			get
			{
				return _TL;
			}
			set
			{
				_TL = value;
			}
		}

		#endregion

		/// <summary>
		/// Амплитуда проходящей превышает порог
		/// </summary>
		public bool IsExeedMaxAcp
		{
			get
			{
				// True when either the transmitted (AP) or the structural (AK) amplitude reaches
				// MaxAcp.
				if (AP < MaxAcp)
					return AK >= MaxAcp;
				return true;
			}
		}

		#region public double TLMS; // координата  конца в мкс

		public double TLMS
		{
			get
			{
				return GetMks(TL);
			}
		}

		#endregion

		#region public double CalcMax(int start, int end, ref double t, ref double simpleMax)   // вычисление максимума

		/// <summary>
		/// Returns the largest Data value in [start, end] and writes its position to t, refined to
		/// 0.01 sample by fitting a parabola through the peak and its two neighbours; simpleMax
		/// gets the unrefined sample value.
		/// </summary>
		public double CalcMax(int start, int end, ref double t, ref double simpleMax)
		{
			double max = double.MinValue;
			int maxIndex = 0;

			for (int i = start; i <= end; i++)
			{
				// Out-of-range indices are skipped, and so is the last sample, so the neighbour
				// read at maxIndex + 1 below stays in bounds.
				if (i < 0 || i >= Data.Length - 1)
					continue;

				// Strict comparison keeps the first of equal maxima. If no index qualifies, t
				// keeps the caller's value and max stays double.MinValue.
				if (!(Data[i] > max))
					continue;

				max = Data[i];
				t = i;
				maxIndex = i;
			}

			simpleMax = max;

			// нахождение времени max по интерполированым данным

			if (t > 1)
			{
				if (t >= Data.Length - 1)
					return max;

				// Refinement runs only when the peak index is above 1; the three points are
				// maxIndex-1, maxIndex and maxIndex+1 with their raw values.
				var maxL = new System.Collections.Generic.List<double[]>();
				int startL = maxIndex - 1;

				for (int i = startL; i <= maxIndex + 1; i++)
				{
					maxL.Add(new double[2] {i, Data[i]});
				}

				var A = Brideno.Registration.CalcMetrConsts.Calc_lev2_ABC(maxL);

				 double a1 = 0;
				 double b1 = 0;
				 double c1 = 0;

				// Coefficients arrive as c, b, a for a*x*x + b*x + c. If the fit gives no
				// three-element result they stay 0, and the sweep below then yields 0 at startL.
				if (A != null &&  A.Length == 3)
				{
					c1 = A[0];
					b1 = A[1];
					a1 = A[2];
				}

				 max = double.MinValue;
			 
				// Samples the parabola in 0.01 steps from maxIndex-1 up to just below maxIndex+1,
				// about 200 points. For maxIndex 50 it covers 49.00 to about 50.99 and returns the
				// highest value, with its position in t.
				for (double j = startL ; j < maxIndex + 1; j += 0.01)
				{
					double res = a1*j*j + b1*j + c1;

					if (res <= max)
						continue;

					max = res;
					t = j;
				}


				return max;
			}

			return max;
		}

		#endregion

		#region public void CalcParams();   // основной метод рассчета параметров по координатам 

		/// <summary>
		/// Sets T to the last upward zero crossing of DataInterpol inside [Start, End] and TA to
		/// the peak time from CalcMax; the peak amplitude itself is discarded.
		/// </summary>
		public void CalcParams()
		{
			for (int i = Start*_koef; i <= End*_koef; i++)
			{
				if (i < 0 || i >= DataInterpol.Length - 1)
					continue;

				float max = DataInterpol[i];
				float nextMax = DataInterpol[i + 1];

				if (max >= 0)
					continue;

				if (nextMax < 0)
					continue;

				// There is no break, so a later crossing overwrites an earlier one. A negative
				// value at 1234 followed by a non-negative one gives T = 123.4; with no crossing,
				// T keeps its previous value.
				T = (double) i / _koef;
			}

			double peakTime = 0;
		    double simpl = 0;

            CalcMax(Start, End, ref peakTime, ref simpl);

            TA = peakTime;
		}

		#endregion

		#region public void CalcParamsPorog(int porog)

		/// <summary>
		/// Fills AK, AK_Simple and TA from the peak in [Start, End]. Then, from the first
		/// interpolated point above porog, finds where the wave first turns negative (T) and the
		/// transmitted peak within that span (AP, AP_Simple, TP). Walking back from that peak, it
		/// finds the last point below porog (TL).
		/// </summary>
		public void CalcParamsPorog(int porog)
		{
		    double maxA = 0, maxAp = 0;

		    AK = CalcMax(Start, End, ref maxA, ref maxAp);
		    AK_Simple = maxAp;
		    TA = maxA;

		    int startPoint = Start;

		    if (Ok)
		        startPoint = BlockTime;

            int intK = -1;
            int endK = -1;
		    int startPointK;

            // начало по превышению порога
            for (startPointK = startPoint*_koef; startPointK <= DataInterpol.Length; startPointK++)
            {
                if (startPointK < 0 || startPointK >= DataInterpol.Length - 1)
                    continue;

                if (DataInterpol[startPointK] > porog)
                {
                    intK = startPointK;
                    break;
                }
            }

            // Nothing above porog, or a first hit at index 0, ends the method here, leaving T, AP,
            // AP_Simple, TP and TL from any earlier call.
            if (intK <= 0)
                return;

            // нахождение конца и амплитуды проходящей через него
            for (int i = intK; i <= DataInterpol.Length; i++)
            {
                if (i < 0 || i >= DataInterpol.Length - 1)
                    continue;

                if (DataInterpol[i] < 0)
                {
                    T = (double) i / _koef;
                    endK = i;

                    // Bounds are converted back to samples by integer division, so intK 523 and
                    // endK 611 search samples 52 through 61.
                    AP = CalcMax(intK / _koef, endK / _koef, ref maxA, ref maxAp);
                    AP_Simple = maxAp;
                    TP = maxA;
                    break;
                }
            }

            //  конец по границе измерения
            for (int i = (int) (maxA * _koef); i > 0; i--)
            {
                // Walks back from the transmitted peak time; if no negative value was found, maxA
                // still holds TA from the first CalcMax. For porog 100 and a peak at 52.37, the
                // walk starts at 523, and if index 510 is the first below 100, TL is 51.0.
                if (i >= DataInterpol.Length - 1)
                    continue;

                if (DataInterpol[i] < porog)
                {
                    TL = (double) i / _koef;
                    return;
                }
            }
		}
        #endregion

        #region public static float[] Interpol(float[] d, int koef)   // интерполяция

        public static float[] Interpol(float[] d, int koef)
		{
			// Linear interpolation: the pair d[i], d[i+1] fills koef slots starting at i * koef.
			// The last sample has no successor, so the final koef slots stay 0; d = {0, 10} with
			// koef 10 gives 0, 1, ..., 9 followed by ten zeros.
			float[] result = new float[d.Length * koef];

			for (int i = 0; i < d.Length; i++)
			{
				if (i >= d.Length - 1)
					break;
				float curr = d[i];
				float next = d[i + 1];

				int start = i * koef;
				for (int j = 0; j < koef; j++)
				{
					result[start + j] = curr + ((next - curr) * j / (float)koef);
				}
			}

			return result;
		}
		#endregion
	}
}
