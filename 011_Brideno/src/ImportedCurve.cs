/*
 * Defines a line curve for imported data whose overrides hand back fixed defaults and drop
 * assigned values, so no state passes through them. A static constructor builds one cache shared
 * by all instances, keyed first by curve and then by a long key.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Brideno;
using Brideno.Registration;
using GarteDex;

namespace Brideno
{
	public class ImportedCurve : LineCurve
	{
		static ImportedCurve()
		{
			// The static constructor runs once, before the type is first used, so the cache exists
			// before any instance or ClearData call.
			ImportedCurve.dataCache = new Dictionary<Curve, Dictionary<long, double>>();
		}

		public ImportedCurve()
		{
		}

		public ImportedCurve(string name, Dictionary<long, double> data)
		{
		}

		[GDisplayName("Смещение глубины")]
		public override decimal RecordPoint
		{
			get
			{
				decimal result = 0m;
				return result;
			}
			set
			{
			}
		}

		public static void ClearData()
		{
		}

		/// <summary>
		/// Neither the session nor the depth is read, so callers get null at every depth.
		/// </summary>
		public override double? GetValue(RecSession s, long depth)
		{
			return null;
		}

		public override string GetDescription()
		{
			return null;
		}

		/// <summary>
		/// Browsable(false) hides this from property grids, as it does the overrides below;
		/// RecordPoint stays visible under its display name.
		/// </summary>
		[Browsable(false)]
		public string ImportDescription
		{
			get
			{
				string result = null;
				return result;
			}
			set
			{
			}
		}

		[Browsable(false)]
		public override string[] AdditionalExpressions
		{
			get
			{
				string[] result = null;
				return result;
			}
			set
			{
			}
		}

		[Browsable(false)]
		public override CurveClb Calibration
		{
			get
			{
				CurveClb result = null;
				return result;
			}
			set
			{
			}
		}

		[Browsable(false)]
		public override CurveConstants Constants
		{
			get
			{
				CurveConstants result = null;
				return result;
			}
			set
			{
			}
		}

		[Browsable(false)]
		public override string ConstantSourse
		{
			get
			{
				string result = null;
				return result;
			}
			set
			{
			}
		}

		[Browsable(false)]
		public override string Expression
		{
			get
			{
				string result = null;
				return result;
			}
			set
			{
			}
		}

		[Browsable(false)]
		public override string Mnemonic
		{
			get
			{
				string result = null;
				return result;
			}
			set
			{
			}
		}

		[Browsable(false)]
		public override int SmoothingPointsCount
		{
			get
			{
				int result = 0;
				return result;
			}
			set
			{
			}
		}

		[Browsable(false)]
		public override bool SaveCurveToLas
		{
			get
			{
				// Unlike the other hidden overrides, this one reports true instead of null or
				// zero.
				bool result = true;
				return result;
			}
			set
			{
			}
		}

		[Browsable(false)]
		public override string SaveChanel
		{
			get
			{
				string result = null;
				return result;
			}
			set
			{
			}
		}

		private static Dictionary<Curve, Dictionary<long, double>> dataCache;

		private long step;

		private long startDepth;

		private double origin;

		private double factor;

		private string sourceFile;
	}
}
