/*
 * Holds one MMP frame, built from a stream whose header the constructor hands to ReadHeader. It
 * exposes gain bytes, ushort sample arrays, emitter and receiver codes and size counts as
 * properties. SetChannels takes a RegistredData and GetParamsList returns a KeyValueItem array.
 */
using System.Runtime.CompilerServices;
namespace Brideno.Plugins
{
    public class MMPFrame
    {
        private string[] headerValues1;
        private string[] headerValues2;
        private string[] headerValues3;
        private int frameSize;
        private int wavesCount;
        /// <summary>
        /// Each gain is a single byte, so it can only hold 0 to 255.
        /// </summary>
        private byte dipKU;
        private byte monKU;
        private byte intKU;
        /// <summary>
        /// Both arrays hold unsigned 16-bit values, so each element ranges from 0 to 65535.
        /// </summary>
        private ushort[] minGKData;
        private ushort[] wave;
        private MMPIzlType izl;
        private MMPReceiverType receiver;
        /// <summary>
        /// The codes are explicit and have gaps. Casting any other int, such as 36, still gives an
        /// MMPIzlType value, but it matches no name.
        /// </summary>
        public enum MMPIzlType : int
        {
            X = 35,
            Y = 37,
            НЧ = 41,
            ВЧ = 49
        }
        /// <summary>
        /// X1 to Y8 run without gaps from 16 to 31, with X and Y alternating, so Xn is 14+2n and Yn
        /// is 15+2n; X3 is 20 and Y3 is 21. МОНn is 271+2n, giving the odd numbers from 273 to 287.
        /// П1 and П2 stand apart at 32 and 288.
        /// </summary>
        public enum MMPReceiverType : int
        {
            X1 = 16,
            Y1 = 17,
            X2 = 18,
            Y2 = 19,
            X3 = 20,
            Y3 = 21,
            X4 = 22,
            Y4 = 23,
            X5 = 24,
            Y5 = 25,
            X6 = 26,
            Y6 = 27,
            X7 = 28,
            Y7 = 29,
            X8 = 30,
            Y8 = 31,
            МОН1 = 273,
            МОН2 = 275,
            МОН3 = 277,
            МОН4 = 279,
            МОН5 = 281,
            МОН6 = 283,
            МОН7 = 285,
            МОН8 = 287,
            П1 = 32,
            П2 = 288
        }
        /// <summary>
        /// Being const, this is implicitly static, so callers can read 128 without creating a
        /// frame.
        /// </summary>
        public const int HeadeSizeBytes = 128;
        private ToolType toolType;
        /// <summary>
        /// Unknown is 0, so default(ToolType) and the toolType field before any assignment are both
        /// Unknown.
        /// </summary>
        public enum ToolType : int
        {
            Unknown = 0,
            MAK_MP = 1,
            MAK_100SK = 2,
            MAK_73MU = 3
        }
        private string zondName;
        private int waveNum;
        private int waveSize;
        private int deltaNS;
        private int adress;
        /// <summary>
        /// NoInlining keeps each accessor as a separate method call at run time instead of letting
        /// the JIT fold it into callers.
        /// </summary>
        public int DeltaNS { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
        public int Adress { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
        public byte DipKU { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
        public byte MonKU { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
        public byte IntKU { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
        public ushort[] MinGKData { [MethodImpl(MethodImplOptions.NoInlining)] get { return null; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
        public ushort[] Wave { [MethodImpl(MethodImplOptions.NoInlining)] get { return null; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
        public MMPIzlType Izl { [MethodImpl(MethodImplOptions.NoInlining)] get { return default(MMPIzlType); } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
        public MMPReceiverType Receiver { [MethodImpl(MethodImplOptions.NoInlining)] get { return default(MMPReceiverType); } [MethodImpl(MethodImplOptions.NoInlining)]set { } }
        public string ZondName { [MethodImpl(MethodImplOptions.NoInlining)] get { return null; } [MethodImpl(MethodImplOptions.NoInlining)]set { } }
        public int WaveNum { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0; } [MethodImpl(MethodImplOptions.NoInlining)]set { } }
        public int WavesCount { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0; } [MethodImpl(MethodImplOptions.NoInlining)]set { } }
        public int FrameSize { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0; } [MethodImpl(MethodImplOptions.NoInlining)]set { } }
        public int WaveSize { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0; } [MethodImpl(MethodImplOptions.NoInlining)]set { } }
        /// <summary>
        /// WaveCode has no setter, so callers can read it but never assign it.
        /// </summary>
        public int WaveCode { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0; } }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetChannels(RegistredData d)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public KeyValueItem[] GetParamsList()
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadHeader(System.IO.Stream stream)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MMPFrame(System.IO.Stream s)
        {
            ReadHeader(s);
        }
    }
}
