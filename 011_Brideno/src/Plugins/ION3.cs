/*
 * Declares a plugin that binds three native entry points, two from one library and _controlfp from
 * the C runtime, while its registration start and channel callback have empty bodies, so rawData,
 * angles and tableLoaded keep their defaults of null, null and false.
 */
namespace Brideno.Plugins
{
    #region Base classes
    public class ION3 : BasePlugin
    {
        #region Variables and constants
        #region Fields
        ushort[] rawData;
        double[] angles;

        bool tableLoaded;
        #endregion
        #region Methods

        #region DLL wrapper

        /// <summary>
        /// Cdecl means the caller clears the stack after the call; the string is marshalled as an
        /// ANSI BSTR, so the native side receives a length-prefixed single-byte string.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("IonDll30.dll", EntryPoint = "LoadTarTable", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        static extern private bool LoadTarTable([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.AnsiBStr)] string p0, int p1);

        [System.Runtime.InteropServices.DllImport("IonDll30.dll", EntryPoint = "Inclin", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        unsafe static extern private bool Inclin(ushort* p0, double* p1);

        /// <summary>
        /// _controlfp sets the floating-point control word bits selected by mask to value and
        /// returns the resulting word; a mask of 0 changes nothing and only reads the word.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("msvcr70.dll", EntryPoint = "_controlfp", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int _controlfp(
           int value,
           uint mask
        );

        #endregion

        #region Стадии регистрации


        /// <summary>
        /// Инициализация
        /// </summary>
        public override void StartRegistring()
        {

        }

        #endregion

        #region Расчет данных

        /// <summary>
        /// Отсчёты каналов
        /// </summary>
        /// <param name="d">Расчётные данные</param>
        /// <param name="raw">Срезы АЦП</param>
        public override void ChannelsCalculated(RegistredData d, RegData raw)
        {

        }
        #endregion        
        #endregion        
               
        #endregion
    }
    #endregion
}
