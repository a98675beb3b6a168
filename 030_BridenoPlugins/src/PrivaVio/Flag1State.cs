/*
 * Decodes one status byte into eight boolean flags, one per bit, and keeps the raw byte in Value.
 * The constructor is the only place the flags are derived from the byte. After that, each property
 * and Value are separate fields, so setting one leaves the others unchanged.
 */
namespace PrivaVio
{
  public class Flag1State
  {
    private byte FValue;
    private bool FIntErr;
    private bool FWrongNumBlockFlash;
    private bool FWrongAdrFlash;
    private bool FWrongNumDataFlash;
    private bool FErrReadETB;
    private bool FErrReadWriteCheck;
    private bool FErrWriteFlashNotEmpty;
    private bool FErrWriteFlashService;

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

    public Flag1State(byte k)
    {
      // Each bit is shifted down to position 0 and masked with 1. For example, k = 0x21 sets
      // IntErr (bit 0) and ErrReadWriteCheck (bit 5), and leaves the other six false.
      this.IntErr = ((int) k >> 0 & 1) == 1;
      this.WrongNumBlockFlash = ((int) k >> 1 & 1) == 1;
      this.WrongAdrFlash = ((int) k >> 2 & 1) == 1;
      this.WrongNumDataFlash = ((int) k >> 3 & 1) == 1;
      this.ErrReadETB = ((int) k >> 4 & 1) == 1;
      this.ErrReadWriteCheck = ((int) k >> 5 & 1) == 1;
      this.ErrWriteFlashNotEmpty = ((int) k >> 6 & 1) == 1;
      this.ErrWriteFlashService = ((int) k >> 7 & 1) == 1;
      // The raw byte is kept alongside the decoded flags, so callers can still compare or log the
      // full value.
      this.Value = k;
    }

		public bool IntErr
		{
			get
			{
				return this.FIntErr;
			}
			set
			{
				this.FIntErr = value;
			}
		}

		public bool WrongNumBlockFlash
		{
			get
			{
				return this.FWrongNumBlockFlash;
			}
			set
			{
				this.FWrongNumBlockFlash = value;
			}
		}

		public bool WrongAdrFlash
		{
			get
			{
				return this.FWrongAdrFlash;
			}
			set
			{
				this.FWrongAdrFlash = value;
			}
		}

		public bool WrongNumDataFlash
		{
			get
			{
				return this.FWrongNumDataFlash;
			}
			set
			{
				this.FWrongNumDataFlash = value;
			}
		}

		public bool ErrReadETB
		{
			get
			{
				return this.FErrReadETB;
			}
			set
			{
				this.FErrReadETB = value;
			}
		}

		public bool ErrReadWriteCheck
		{
			get
			{
				return this.FErrReadWriteCheck;
			}
			set
			{
				this.FErrReadWriteCheck = value;
			}
		}

		public bool ErrWriteFlashNotEmpty
		{
			get
			{
				return this.FErrWriteFlashNotEmpty;
			}
			set
			{
				this.FErrWriteFlashNotEmpty = value;
			}
		}

		public bool ErrWriteFlashService
		{
			get
			{
				return this.FErrWriteFlashService;
			}
			set
			{
				this.FErrWriteFlashService = value;
			}
		}
	}
}
