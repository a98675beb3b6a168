/*
 * Adapts the base spectrum processing to routines in the native CalSgkAm.dll library, called with
 * the Cdecl convention. Init checks that the named calibration file and calb.bin exist, then lets
 * the native code fill the calibration coefficients, matrix, low and high spectra and peak
 * position. Preparation rebuilds the full spectrum's first 128 channels, Shift does nothing,
 * CalcFrame turns the full spectrum into parameters, and ReturnCommand asks the native code for a
 * command. The fields Init fills are read by the later calls, while APikPos and mACoefSpector
 * carry state between them.
 */
namespace Brideno.Plugins
{
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public partial class SGK1024ProcessingAm : SGK1024Processing
    {
        /// <summary>
        /// Peak position, first filled by the calibration call in Init and then passed by reference
        /// to ReturnCommandToToolAm, which can update it on each command request.
        /// </summary>
        public float APikPos;
        // Import calibration DLL
        [DllImport("CalSgkAm.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern unsafe static int CalcClbKoefGksAm(string ClbFile, int Num, ref float mAClbrACoef, ref float mAClbrBCoef, ref float APikPos, float[] matrix, float[] clbrLowSpector, float[] clbrHighSpector);
        
		[DllImport("CalSgkAm.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern unsafe static int CalcClbKoefSgaAm(string ClbFile, int Num, ref float mAClbrACoef, ref float mAClbrBCoef, ref float APikPos, float[] matrix, float[] clbrLowSpector, float[] clbrHighSpector);
		
		[DllImport("CalSgkAm.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern unsafe static int CalcClbKoefGKSEAm(string ClbFile, int Num, ref float mAClbrACoef, ref float mAClbrBCoef, ref float APikPos, float[] matrix, float[] clbrLowSpector, float[] clbrHighSpector);
        
        [DllImport("CalSgkAm.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern unsafe static void LowSpectorPreparationAm(ushort[] SoftLast, ushort[] FullLast, ushort[] Result);

        [DllImport("CalSgkAm.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern unsafe static void SpectorsShiftAm(float[] FFullSpector, float[] FShiftedFullSpector, float[] FSoftSpector, float[] FShiftedSoftSpector);
        
        [DllImport("CalSgkAm.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern unsafe static void CalcFrameAm(float[] FullSpector, float[] mAClbrMatrix, float mACoefSpector, float mAClbrACoef, float mAClbrBCoef, float[] Numbers);

        [DllImport("CalSgkAm.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern unsafe static void ReturnCommandToToolAm(float[] mAClbrLowSpector, float[] mAClbrHighSpector, float[] SoftSpector, float[] FullSpector, ref float PAso, ref float APikPos, ref ushort Command);

        // Constructor
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SGK1024ProcessingAm(string ClbFile, int PriborNum) : base(ClbFile, PriborNum)
        {
        }

        // Calibration
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Init(string ClbFile, int PriborNum)
        {
            int fileExist;
            // Both files are checked before the native call; calb.bin is looked for in the
            // directory of the running executable.
            if (!File.Exists(ClbFile))
                throw new Exception("Отсутствует файл калибровки " + ClbFile + " по ключу!");
            if (!File.Exists(Path.GetDirectoryName(Application.ExecutablePath) + @"\calb.bin"))
                throw new Exception("Отсутствует файл калибровки!");
            fileExist = CalcClbKoefGksAm(ClbFile, PriborNum, ref this.mAClbrACoef, ref this.mAClbrBCoef, ref this.APikPos, this.mAClbrMatrix, this.mAClbrLowSpector, this.mAClbrHighSpector);
            // A nonzero native result is treated as failure, and the exception text includes the
            // device number and the returned code.
            if (fileExist != 0)
                throw new Exception(string.Format("{0}; номер {1}; тип {2}", "UnknownCommand", PriborNum, fileExist));
        }

        // Preparation
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Preparation()
        {
            ushort[] backgroundLoSpectr;
            ushort[] fullSpectr;
            ushort[] command;

            backgroundLoSpectr = new ushort[128];
            fullSpectr = new ushort[128];
            command = new ushort[128];

            // Only the first 128 channels are copied, so both spectrum arrays must hold at least
            // that many; the casts drop fractions, e.g. 37.9 becomes 37.
            for (int i = 0; i < 128; i++)
            {
                backgroundLoSpectr[i] = (ushort)this.FSoftSpector[i];
                fullSpectr[i] = (ushort)this.FFullSpector[i];
            }

            LowSpectorPreparationAm(backgroundLoSpectr, fullSpectr, command);     

            // The native result replaces the first 128 channels of the full spectrum; any channels
            // beyond that are left unchanged.
            for (int i = 0; i < 128; i++)
                this.FFullSpector[i] = command[i];
        }

        // Dummy
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Shift()
        {
            // This override performs no shift and does not call the base implementation.
            return;
        }

        // Calculate signal
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override SGK1024Params CalcFrame()
        {
            float[] Numbers;

            Numbers = new float[8];
            // Every slot starts at -1, so any of the eight values the native routine leaves
            // unwritten stays -1 in the result.
            for (int i = 0; i < Numbers.Length; i++)
                Numbers[i] = -1;

            // The spectrum coefficient is reset to 1 before each frame, replacing any value
            // ReturnCommandToToolAm wrote into it.
            mACoefSpector = 1f;

            CalcFrameAm(FFullSpector, this.mAClbrMatrix, mACoefSpector, this.mAClbrACoef, this.mAClbrBCoef, Numbers);
            return new SGK1024Params(Numbers);
        }

        // Return command
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ushort ReturnCommand()
        {
            ushort com;
            // The command starts at 1 and stays 1 unless the native routine overwrites it; the
            // spectrum coefficient and peak position are likewise updated in place.
            com = 1;
            ReturnCommandToToolAm(mAClbrLowSpector, mAClbrHighSpector, AccumSoft, AccumFull, ref mACoefSpector, ref this.APikPos, ref com);
            GetArrayStr(this.mAClbrLowSpector);
            GetArrayStr(this.mAClbrHighSpector);
            GetArrayStr(AccumSoft);
            GetArrayStr(AccumFull);

            return com;
        }
    } // SGK1024ProcessingAm
} // namespace
