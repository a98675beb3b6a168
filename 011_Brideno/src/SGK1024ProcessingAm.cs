/*
 * Binds the AM variant of SGK-1024 spectrum processing to native routines in CalSgkAm.dll. Each
 * override hands buffers held by the base class to one cdecl export and reads back what it writes.
 * Init loads calibration from the given file and sets Flag_KalibrWorked; Preparation, Shift and
 * CalcFrame pass the program and full spectra to the library, and ReturnCommand gets a 16-bit
 * command word from it.
 */
using System;
using System.Runtime.InteropServices;

namespace Brideno
{
    public unsafe class SGK1024ProcessingAm:SGK1024Processing
    {
        /// <summary>
        /// Holds the int returned by the calibration call, converted to float.
        /// </summary>
        public float APikPos;


        [DllImport("CalSgkAm.dll", CallingConvention = CallingConvention.Cdecl)]
        private static unsafe extern int CalcClbKoefGksAm(
               String FName,
               int B_Index,
               float* ah_full,
               float* full_Flh,
               float* full_Fl,
               float* b_RSp,
               float* a_RSp,
               float* a_Coef);


        [DllImport("CalSgkAm.dll", CallingConvention = CallingConvention.Cdecl)]
        private static unsafe extern int CalcClbKoefSgaAm(
         String FName,
         int B_Index,
         float* ah_full,
         float* full_Flh,
         float* full_Fl,
         float* b_RSp,
         float* a_RSp,
         float* a_Coef);

        /// <summary>
        /// The three program spectra are marshalled as input only.
        /// </summary>
        [DllImport("CalSgkAm.dll", CallingConvention = CallingConvention.Cdecl)]
        private static unsafe extern void LowSpectorPreparationAm([In]UInt16 *Prog_0,[In] UInt16 *Prog_1,[In] UInt16 *Prog_2);


        [DllImport("CalSgkAm.dll", CallingConvention = CallingConvention.Cdecl)]
        private static unsafe extern void SpectorsShiftAm(float* shft_prog, float* shft_full, float* sh_koef , float *shift);

        [DllImport("CalSgkAm.dll", CallingConvention = CallingConvention.Cdecl)]
        private static unsafe extern void CalcFrameAm(float* full, float* prog, float A0, float A1, float A2, float *wd);

        /// <summary>
        /// The command word is written through the last pointer.
        /// </summary>
        [DllImport("CalSgkAm.dll", CallingConvention = CallingConvention.Cdecl)]
        private static unsafe extern void ReturnCommandToToolAm(float* sp_full, float* sp_prog, float* a_coef, float* b_RSp, float* a_RSp, float* wd,[Out] UInt16 *cmd);



        protected override void Init(string ClbFile, int PriborNum)
        {
            // Board index is fixed at 1.
            APikPos = CalcClbKoefSgaAm(ClbFile, 1, a_full, ah_full, full_Fl, b_RSp, a_RSp, a_Coef);
            Flag_KalibrWorked = 1;
        }

        public override void Preparation()
        {
            LowSpectorPreparationAm(Prog_0, Prog_1, Prog_2);
        }


        public override void Shift()
        {
            SpectorsShiftAm(Prog_Shift, Full_Shift, a_Coef, Shift0);
        } 


        public override SGK1024Params CalcFrame()
        {
            SGK1024Params pSGK1024Params = new SGK1024Params();

            // The native call fills Frame; the first five elements are read below.
            CalcFrameAm(Full, Prog, A0, A1, A2, Frame);

            // Frame order is Zamer, Level, Porog, Is, Fz.
            pSGK1024Params.Zamer = Frame[0];
            pSGK1024Params.Level = Frame[1];
            pSGK1024Params.Porog = Frame[2];
            pSGK1024Params.Is = Frame[3];
            pSGK1024Params.Fz = Frame[4];


            return pSGK1024Params;
        }


        public override UInt16 ReturnCommand()
        {
            // A zero in the first element is replaced by 1 before the native call.
            if (data2[0] == 0)
                data2[0] = 1;

            // Pinning the Cmd field keeps the object from moving while native code writes through
            // pCmd; Cmd is read after the block.
            fixed (UInt16* pCmd = &Cmd)
            {
                ReturnCommandToToolAm(Full, Prog, a_coef, b_RSp, a_RSp, data2, pCmd);
            }

            return Cmd;
        }
    }
}
