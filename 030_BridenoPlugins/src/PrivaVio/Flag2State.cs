/*
 * Decodes one status byte into seven boolean flags and keeps the raw byte in Value. The
 * constructor sets the flags once from the byte's bits. Afterwards, each property and Value are
 * separate fields, so changing one leaves the others as they are.
 */
namespace PrivaVio
{
  public class Flag2State
  {
    private byte FValue;
    private bool FErrTekDataBlock;
    private bool FErrClearTekDataBlock;
    private bool FErrWriteTekDataBlock;
    private bool FErrReadWriteTekDataBlockCheck;
    private bool FErrStep;
    private bool FErrClockStop;
    private bool FWrongTime;

    public byte Value
    {
      get
      {
        return this.FValue;
      }
      set
      {
        this.FValue = value;
      }
    }

    public Flag2State(byte k)
    {
      // Bits 0 to 3 map in order to the four data block flags. For example, k = 0x05 sets
      // ErrTekDataBlock (bit 0) and ErrWriteTekDataBlock (bit 2).
      this.ErrTekDataBlock = ((int) k >> 0 & 1) == 1;
      this.ErrClearTekDataBlock = ((int) k >> 1 & 1) == 1;
      this.ErrWriteTekDataBlock = ((int) k >> 2 & 1) == 1;
      this.ErrReadWriteTekDataBlockCheck = ((int) k >> 3 & 1) == 1;
      // Bit 4 is skipped, so it survives only in Value. Bits 5 to 7 follow; for example, 0xC0 sets
      // ErrClockStop and WrongTime.
      this.ErrStep = ((int) k >> 5 & 1) == 1;
      this.ErrClockStop = ((int) k >> 6 & 1) == 1;
      this.WrongTime = ((int) k >> 7 & 1) == 1;
      this.Value = k;
    }

		public bool ErrTekDataBlock
		{
			get
			{
				return this.FErrTekDataBlock;
			}
			set
			{
				this.FErrTekDataBlock = value;
			}
		}

		public bool ErrClearTekDataBlock
		{
			get
			{
				return this.FErrClearTekDataBlock;
			}
			set
			{
				this.FErrClearTekDataBlock = value;
			}
		}

		public bool ErrWriteTekDataBlock
		{
			get
			{
				return this.FErrWriteTekDataBlock;
			}
			set
			{
				this.FErrWriteTekDataBlock = value;
			}
		}

		public bool ErrReadWriteTekDataBlockCheck
		{
			get
			{
				return this.FErrReadWriteTekDataBlockCheck;
			}
			set
			{
				this.FErrReadWriteTekDataBlockCheck = value;
			}
		}

		public bool ErrStep
		{
			get
			{
				return this.FErrStep;
			}
			set
			{
				this.FErrStep = value;
			}
		}

		public bool ErrClockStop
		{
			get
			{
				return this.FErrClockStop;
			}
			set
			{
				this.FErrClockStop = value;
			}
		}

		public bool WrongTime
		{
			get
			{
				return this.FWrongTime;
			}
			set
			{
				this.FWrongTime = value;
			}
		}
	}
}
