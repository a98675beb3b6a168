/*
 * Describes one block read from a device during automatic detection: its address, byte length,
 * whether it was received, and an optional PltAsmEntry whose channels and library string drive the
 * checks. The base class reports a fatal error and builds an error code from two channels whose
 * names end in _Fazazero_api_V and _Fazazero_api_I, comparing their values with 0xB0 and 0xA0.
 * ProcessData, PrepareAsmPlt and PreparePltEntry are empty hooks for derived entry types, which
 * Lannolix2AutoTablesData lists for XML serialization.
 */
using System;
using System.Xml.Serialization;
using Brideno;
using System.Linq;
using Brideno.Registration;

namespace Brideno.Plugins{
    public class AsmAutoDetectEntry{

        private int FAdress;
        private int FDataLength;
        private bool FReceiveOK;
        private bool FFlashReadMode;
        private int FStartWord;
        private int FRealStartWord;
        private PltAsmEntry FPltEntry;

        /// <summary>
        /// The parameterless constructor lets XmlSerializer create entries when it reads a list.
        /// </summary>
        public AsmAutoDetectEntry(){
        }

        /// <summary>
        /// StartWord, RealStartWord and FlashReadMode keep their defaults (0 and false) here.
        /// </summary>
        public AsmAutoDetectEntry(int adr, int len, bool ok, PltAsmEntry plt){
            Adress = adr;
            DataLength = len;
            ReceiveOK = ok;
            PltEntry = plt;
        }

        

        public int Adress{
            get { return FAdress; }
            set { if(Adress==value) return; FAdress=value; }
        }


        public int DataLength{
            get { return FDataLength; }
            set { if(DataLength==value) return; FDataLength=value; }
        }

        /// <summary>
        /// Derived entries may override this to report a count other than RealWordCount.
        /// </summary>
        public virtual int WordCount{
            get{
                return RealWordCount;
            }
        }
        /// <summary>
        /// The byte length is halved and rounded up, plus one: DataLength 5 gives 1 + 6/2 = 4
        /// words, and DataLength 0 still gives 1.
        /// </summary>
        public virtual int RealWordCount{
            get{
                return 1 + (DataLength + 1) / 2;
            }
        }

        public bool ReceiveOK{
            get { return FReceiveOK; }
            set { if(ReceiveOK==value) return;  FReceiveOK=value; }
        }

        public int StartWord{
            get { return FStartWord; }
            set { if(StartWord==value) return; FStartWord=value; }
        }

        public int RealStartWord{
            get { return FRealStartWord; }
            set { if(RealStartWord==value) return; FRealStartWord=value; }
        }

        public bool FlashReadMode{
            get { return FFlashReadMode; }
            set { if(FlashReadMode==value) return;  FFlashReadMode=value; }
        }

        // Возвращает true при фатальной ошибке при опросе
        public virtual bool ReceiveErr(RegistredData d){
            // With no entry, or if either suffix channel is absent from the entry or from
            // d.Chanels, no fatal error is reported.
            if(PltEntry == null) return false;

            ChanelInfo a = PltEntry.Channels.FirstOrDefault(c => c.ChanelName.EndsWith("_Fazazero_api_V"));
            if(a != null){
                ChanelInfo b = PltEntry.Channels.FirstOrDefault(c => c.ChanelName.EndsWith("_Fazazero_api_I"));
                if(b != null){
                    if(d.Chanels.ContainsKey(a.ChanelName) && d.Chanels.ContainsKey(b.ChanelName)){
                        // Both deviations are summed: V 0xB0 with I 0xA0 gives 0 (no error), while
                        // V 0xB2 with I 0xA0 gives 2 and returns true.
                        if(d.Chanels[a.ChanelName] - 0xB0 + (d.Chanels[b.ChanelName] - 0xA0) != 0)
                            return true;
                    }
                }
            }
            return false;
        }
        public virtual string GetErrCodeState(RegistredData d){
            if(PltEntry == null) return "0";
            string s = "";
            ChanelInfo a = PltEntry.Channels.FirstOrDefault(c => c.ChanelName.EndsWith("_Fazazero_api_V"));
            if(a != null){
                ChanelInfo b = PltEntry.Channels.FirstOrDefault(c => c.ChanelName.EndsWith("_Fazazero_api_I"));
                if(b != null){
                    if(d.Chanels.ContainsKey(a.ChanelName) && d.Chanels.ContainsKey(b.ChanelName)){
                        // Each channel that is off its expected value adds its hex form: V 0xB3
                        // with I 0xA0 gives "B3/", and V 0xB0 with I 0xA5 gives "A5"; if neither
                        // is off, the result is "0".
                        if(d.Chanels[a.ChanelName]-0xB0 != 0)
                            s = s + Convert.ToString((int)d.Chanels[a.ChanelName], 16).ToUpper() + "/";
                        if(d.Chanels[b.ChanelName]-0xA0 != 0)
                            s += Convert.ToString((int)d.Chanels[b.ChanelName], 16).ToUpper();
                    }
                }
            }
            if(s.Length > 0) return s;
            return "0";
        }

        public virtual void ProcessData(RegData raw){}
        public virtual string GetLibString(){
            if(PltEntry != null) return PltEntry.Lib;
            return "";
        }

        public virtual void PrepareAsmPlt(Planshet asmPlt){}

        public PltAsmEntry PltEntry {
            get{ return FPltEntry; }
            set{ if(FPltEntry==value) return;  FPltEntry=value; }
        }

        public virtual void PreparePltEntry(int mtVersion){
        }
    }

    /// <summary>
    /// XmlInclude lets XmlSerializer write and read these derived types as elements of this list of
    /// AsmAutoDetectEntry.
    /// </summary>
    [XmlInclude(typeof(MtAsmAutoEntry))]
    [XmlInclude(typeof(GGKLPAsmAutoEntry))]
    [XmlInclude(typeof(MakAsmAutoEntry))]
    [XmlInclude(typeof(CombiGKSAsmAutoEntry))]
    [XmlInclude(typeof(GksAsmAutoEntry))]
    public class Lannolix2AutoTablesData:System.Collections.Generic.List<AsmAutoDetectEntry>{

    }
}
