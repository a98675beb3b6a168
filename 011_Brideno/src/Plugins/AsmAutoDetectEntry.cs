/*
 * Describes one auto-detect entry: a start address, a length in bytes, receive and read-mode
 * flags, word offsets and a linked PltAsmEntry. Virtual hooks for error checks, data processing
 * and preparation return neutral defaults here, so subclasses supply the real behaviour.
 */
using System.Windows.Forms;


	
namespace Brideno.Plugins
{
    public class AsmAutoDetectEntry
    {
        int _adress;
        public int Adress
        {
            get { return _adress; }
            set { _adress = value; }
		}

		int _length;
		public int DataLength {		
			get { return _length; }
			set { _length = value; }
		}
		
		public virtual int WordCount {		
			// An odd byte length is rounded up before halving, so 5 bytes gives 3 words and 4
			// bytes gives 2.
			get { int len = (_length%2==1) ? _length+1: _length; return len/2; }
		}
		/// <summary>
		/// Same rounding as WordCount, kept virtual so a subclass can report a different count.
		/// </summary>
		public virtual int RealWordCount {		
			get { int len = (_length%2==1) ? _length+1: _length; return len/2; }
		}

		/// <summary>
		/// Starts true, so entries built with the parameterless constructor count as received.
		/// </summary>
		bool _receiveOk=true;
		public bool ReceiveOK {		
			get { return _receiveOk; }
			set { _receiveOk = value; }
		}
	

		int _startWord;
		public int StartWord {		
			get { return _startWord; }
			set { _startWord = value; }
		}
		
		
		public int RealStartWord
		{
			get { return _realStartWord; }
			set { _realStartWord = value; }
		}

		int _realStartWord;

		bool _flashReadMode=true;
		public bool FlashReadMode {		
			get { return _flashReadMode; }
			set { _flashReadMode = value; }
		}
	

		public AsmAutoDetectEntry()
		{	
			
		}
        /// <summary>
        /// StartWord, RealStartWord and FlashReadMode keep their defaults here.
        /// </summary>
        public AsmAutoDetectEntry(int adr, int len, bool ok, Registration.PltAsmEntry plt)
		{
			_adress = adr;
			_length = len;
			_receiveOk = ok;
			PltEntry = plt;
		}
		public virtual bool ReceiveErr(RegistredData d)
		{
			// The base version reports an error for any data.
			return true;
		}
		public virtual string GetErrCodeState(RegistredData d)
		{
			return null;
		}
        public virtual void ProcessData(RegData raw)
        {
        }
        public virtual string GetLibString()
        {
            return null;
        }
        public virtual void PrepareAsmPlt(Registration.Planshet asmPlt)
        {

        }
        Registration.PltAsmEntry _pltEntry;
        public Registration.PltAsmEntry PltEntry
        {
            get { return _pltEntry; }
            set { _pltEntry = value; }
        }
        public virtual void PreparePltEntry(int mtVersion)
        {
            
        }

	}
}
