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

    /// <summary>
    /// The table as the tool sends it: the offset, the count of bad blocks, then their numbers (words).
    /// </summary>
    public ErrBlockTable(byte[] data)
    {
      var r = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
      FOffset = r.ReadUInt16();
      FErrBlckCnt = r.ReadUInt16();
      FData = new ushort[FErrBlckCnt];
      for (int i = 0; i < FErrBlckCnt; i++)
        FData[i] = r.ReadUInt16();
    }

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
