namespace PrivaVio
{
  /// <summary>
  /// Holds an error block table as plain values. Nothing ties ErrBlckCnt to the length of Data, and
  /// Data stays null until it is assigned.
  /// </summary>
  public class ErrBlockTable
  {
    private ushort FOffset;
    private ushort FErrBlckCnt;
    private ushort[] FData;

		public ushort Offset
		{
			get
			{
				return this.FOffset;
			}
			set
			{
				this.FOffset = value;
			}
		}

		public ushort ErrBlckCnt
		{
			get
			{
				return this.FErrBlckCnt;
			}
			set
			{
				this.FErrBlckCnt = value;
			}
		}

		public ushort[] Data
		{
			get
			{
				return this.FData;
			}
			set
			{
				this.FData = value;
			}
		}
	}
}
