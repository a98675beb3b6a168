/*
 * Declares a plugin derived from BasePlugin whose channel callback has an empty body and whose
 * conversion helpers each return 0 whatever arguments they get, so no path through this class
 * reads or writes the five float fields.
 */
using System;

namespace Brideno.Plugins
{
    #region Base classes
    public class INM42 : BasePlugin
    {
        #region Variables and constants
        #region Fields
        float value1;

        float value2;

        float value3;

        float value4;

        float value5;

        #endregion

        #region Methods

        #region Расчет данных

        /// <summary>
        /// Отсчёты каналов
        /// </summary>
        /// <param name="data">Расчётные данные</param>
        /// <param name="raw">Срезы АЦП</param>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {

        }

        #endregion

        #region Конвертация данных

        /// <summary>
        /// Returns 0f for any array and offset; data is never indexed, so a null array or an
        /// out-of-range offset raises no exception.
        /// </summary>
        float ReadFloat(UInt16[] data, int offset)
        {
            return default(float);
        }

        float ConvertChannel1(double value)
        {
            return default(float);
        }

        float ConvertChannel2(double value)
        {
            return default(float);
        }

        float ConvertChannel3(double value)
        {
            return default(float);
        }

        float ConvertChannel4(double value)
        {
            return default(float);
        }

        float ConvertChannel5(double value)
        {
            return default(float);
        }

        float ConvertChannel6(double value)
        {
            return default(float);
        }

        /// <summary>
        /// Takes seven results, one more than the six channel converters produce, and discards all
        /// of them, leaving the fields unchanged.
        /// </summary>
        void StoreResults(float result1, float result2, float result3, float result4, float result5, float result6, float result7)
        {
        }        
        #endregion
        #endregion        
               
        #endregion
    }

    #endregion
}
