/*
 * Maps one row of the HorizFirmwareUpdateLOG table for LINQ to SQL, holding an old and a new
 * version string, SN, CID and an optional date. Every property simply reads or writes its backing
 * field, with no checks or change notification.
 */
namespace Brideno.UpdateService {

    using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System;
	
    [Table(Name="HorizFirmwareUpdateLOG")]
	public class HorizFirmwareUpdateLOG
	{
		
		private int _Id;
		
		private string _OldVer;
		
		private string _NewVer;
		
		private string _SN;
		
		private string _CID;
		
		private System.Nullable<System.DateTime> _Date;
		
		/// <summary>
		/// IsDbGenerated makes the database assign this key on insert, and LINQ to SQL copies it
		/// back after SubmitChanges.
		/// </summary>
		[Column(Name="id", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				this._Id = value;
			}
		}
		
		[Column(Name="OldVer")]
		public string OldVer
		{
			get
			{
				return this._OldVer;
			}
			set
			{
				this._OldVer = value;
			}
		}
		
		[Column(Name="NewVer")]
		public string NewVer
		{
			get
			{
				return this._NewVer;
			}
			set
			{
				this._NewVer = value;
			}
		}
		
		[Column(Name="SN")]
		public string SN
		{
			get
			{
				return this._SN;
			}
			set
			{
				this._SN = value;
			}
		}
		
		[Column(Name="CID")]
		public string CID
		{
			get
			{
				return this._CID;
			}
			set
			{
				this._CID = value;
			}
		}
		
		/// <summary>
		/// Nullable, so a null value is stored as NULL.
		/// </summary>
		[Column(Name="Date")]
		public System.Nullable<System.DateTime> Date
		{
			get
			{
				return this._Date;
			}
			set
			{
				this._Date = value;
			}
		}
	}
}
