/*
 * Plugin for the 2BK_7_9 tool, registered under tool address 57862 on top of KaskadDllBase.
 * Activate runs the base activation, then reads NomProbe and ModName from ArgParams to set the
 * probe number, class name and module name. The class holds calibration state (two scalar factors
 * and a 36-float coefficient array). It also declares CalcLL.dll entry points that compute those
 * coefficients and turn a raw ushort frame into calculated floats.
 */
using Brideno.Registration;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ProgressBar = System.Windows.Controls.ProgressBar;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;

namespace Brideno.Plugins
{
    #region Нужная для добавления кода обертка ############   НЕ УДАЛЯТЬ !!!   ###########


    public class _2BK_7_9 : KaskadDllBase
    {
        #region Необходимые параметры по интерфейсам ############   НЕ УДАЛЯТЬ!!! ##########

        public override int ToolAdress => 57862;

        #endregion

        #region Собственно реализация плагина

        public override void Activate(String argument, Planshet plt, PriborConfig cfg)
        {
            int nNomProbe;

            base.Activate(argument, plt, cfg);

            ClsName = "2BK_7_9";

            if (ArgParams.ContainsKey("NomProbe"))
            {
                // A numeric NomProbe such as "3" sets probeNumber to 3; a non-numeric value leaves
                // it unchanged, which is 0 by default.
                if (int.TryParse(ArgParams["NomProbe"], out nNomProbe)) { 
                    probeNumber = nNomProbe;
                }
            }

            if (ArgParams.ContainsKey("NomProbe"))
            {
                // The suffix check ignores case but not surrounding spaces: "ABC_NomProbe"
                // replaces ClsName, while "ABC_NomProbe " with a trailing space does not.
                if ((ArgParams["NomProbe"].ToLower().EndsWith("nomprobe")))
                {
                    ClsName = ArgParams["NomProbe"].Trim();
                }
            }
            if (ArgParams.ContainsKey("ModName"))
            {
                ModuleName = ArgParams["ModName"].Trim();
            }
        }

        unsafe public _2BK_7_9()
        {
            // The coefficient array is sized once at 36 elements; no other shown code reallocates
            // it.
            koefs = new float[36];
        }
        private float rKof7;
        private bool calibrated;
        private float rKof9;
        private float[] koefs;
        private int underType = 0;
        private int probeNumber = 0;
        private static _2BK_7_9 instance = null;      
    #endregion

        #region Подготовка и расчет данных загруженных - Вызов подпрограмм по формированию данных

        //  Расчет калибровочных коэффициентов
        [DllImport("CalcLL.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern int CalcClbKoef(string path_cls, int probe_num, int UnderType,
                    float* rKof7, float* rKof9, float* Koefs);

        //	Расчет одного кадра первичных данных
        [DllImport("CalcLL.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern void CalcFrame(ushort* DATA_RAW, float rKof7, float rKof9, float* Koefs, float* DATA_CALC);
    }
    #endregion
    #endregion
}
