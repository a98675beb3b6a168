/*
 * Holds a set of integer gain and minimum values and decimal error values as read-write
 * properties, with defaults set in the constructor. Its CreateNew override returns a fresh
 * instance carrying those defaults.
 */
namespace Brideno.Plugins
{
	/// <summary>
	/// פרמטרים - פלאג-ין חיץ בקרה אורכית ממוחשבת C לרכבת משאה - יעוד 90
	/// </summary>
	public class Ksprk_sh_90_Config : XmlSerrializedObject
	{
		#region Constructor
        /// <summary>
        /// פרמטרים - פלאג-ין חיץ בקרה אורכית ממוחשבת C לרכבת משאה - יעוד 90
        /// </summary>
		public Ksprk_sh_90_Config()
		{
			// Each of the four gains defaults to 128, and each MinInt value defaults to 100. The
			// error values default to 5, except ErrBZ, which defaults to 7.
			SZ_Gain = 128;
			SGK_Gain = 128;
			BZ_Gain = 128;
			MZ_Gain = 128;
			MinIntSZ = 100;
			MinIntBZ = 100;
			MinIntMZ = 100;
			ErrMZ = 5;
			ErrSZ = 5;
			ErrBZ = 7;
		}
		#endregion

		#region Public Stuff - Properties & functions
		/// <summary>
		/// These properties simply store and return a backing field with no range checks, so any
		/// int, including zero or a negative value, is kept as given.
		/// </summary>
		public int MZ_Gain
		{
			get { return _MZ_Gain; }
			set { _MZ_Gain = value; }
		}
		private int _MZ_Gain;

		public int BZ_Gain
		{
			get { return _BZ_Gain; }
			set { _BZ_Gain = value; }
		}
		private int _BZ_Gain;

		public int SZ_Gain
		{
			get { return _SZ_Gain; }
			set { _SZ_Gain = value; }
		}
		private int _SZ_Gain;

		public int SGK_Gain
		{
			get { return _SGK_Gain; }
			set { _SGK_Gain = value; }
		}
		private int _SGK_Gain;

		public int MinIntMZ
		{
			get { return _MinIntMZ; }
			set { _MinIntMZ = value; }
		}
		private int _MinIntMZ;

		public int MinIntSZ
		{
			get { return _MinIntSZ; }
			set { _MinIntSZ = value; }
		}
		private int _MinIntSZ;

		public int MinIntBZ
		{
			get { return _MinIntBZ; }
			set { _MinIntBZ = value; }
		}
		private int _MinIntBZ;

		/// <summary>
		/// The error values are decimal rather than int, so they can hold fractional values
		/// exactly.
		/// </summary>
		public decimal ErrMZ
		{
			get { return _ErrMZ; }
			set { _ErrMZ = value; }
		}
		private decimal _ErrMZ;

		public decimal ErrSZ
		{
			get { return _ErrSZ; }
			set { _ErrSZ = value; }
		}
		private decimal _ErrSZ;

		public decimal ErrBZ
		{
			get { return _ErrBZ; }
			set { _ErrBZ = value; }
		}
		private decimal _ErrBZ;

		/// <summary>
		/// This builds a new object through the constructor rather than copying this one, so the
		/// result has the default values, not this instance's current ones.
		/// </summary>
		public override XmlSerrializedObject CreateNew() 
		{ return new Ksprk_sh_90_Config();}		
		#endregion
	}
}
