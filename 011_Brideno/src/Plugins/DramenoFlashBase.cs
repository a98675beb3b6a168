/*
 * Base class for flash-based device plugins. It records whether the device has reported a software
 * version and a calibration version, and forwards those records to listeners. On disconnect it
 * zeroes the software version column, but only if no software version was ever reported.
 * RegDataReceived sets the private flags that RegistratorDisconnected reads, so the records
 * received before a disconnect decide whether the column is cleared. Derived classes supply
 * serial-number assignment, calibration parsing and record checks through the abstract members.
 */
using Brideno.Registration;
using System.IO;


namespace Brideno.Plugins
{
    public abstract class DramenoFlashBase : BasePlugin
    {
        //*************************
        protected byte[] ClbData = null;

        /// <summary>
        /// Изначальная версия градуировочных коэффициентов
        /// </summary>
        private int clbVersion = 0;

        /// <summary>
        /// Изначальная версия программного обеспечения
        /// </summary>
        private int iVersion = 0;

        /// <summary>
        /// Серийный номер
        /// </summary>
        protected int Num = 0;

        /// <summary>
        /// Значение по умолчанию определяется актуальностью функции
        /// ReadClbData
        /// </summary>
        private bool hardwarePrVersion = false;
        /// <summary>
        /// Like hardwarePrVersion, this is set to true only in RegDataReceived and, being private,
        /// is never cleared.
        /// </summary>
        private bool hardwareClbVersion = false;
        

        protected abstract void SetNumToDataB(RegData raw);

        //***************************************************************
        protected abstract void ReadClbData(System.IO.BinaryReader br, ConstantsCollection col);

        /// <summary>
        /// Writes 0x32 at the buffer index held by clbVersion, which stays 0 here, so it always
        /// targets the first element of Mass_Memory_Buf.
        /// </summary>
        public override void BeforeGetSerialNumbers()
        {
            // Установка режима запрос 
            device.Mass_Memory_Buf[clbVersion] = 0x32;
        }

        public abstract string DevName
        {
            get;
        }

        public override void RegistratorDisconnected()
        {
            // hardwarePrVersion becomes true once any record carried a software version other than
            // 0xFFFF, and then the reported value is kept.
            if (hardwarePrVersion)
            {
                return;
            }

            //устанавливаем значения колонок равным нулю
            ConstantsCollection col = device.Constant;
            col.BeginUpdate();
            col[prVersCnt].MeasuredValuesCollection[iVersion].Value = 0;
            col.EndUpdate();
            // EndUpdate closes the batch, and UpdateToBase is then called to store the zeroed
            // value, a step SetCnt does not take.
            col.UpdateToBase();
        }

        public virtual int ErrChNum
        {
            get
            {
                return 0;
            }
        }

        //***************************************************************
        /// <summary>
        /// Обработка приходящих данных от регистратора 
        /// </summary>
        /// <param name="raw"></param>
        public override void RegDataReceived(RegData raw)
        {
            //структура данных:
            //0 - цикл
            //6 - позиция детектора
            //10 - спин
            //14 - тамп
            //20,21 - ошибки
            //24 - дата (число, миллисекунды)
            //26 - дата (час, мин, сек)
            //28 - дата (день, месяц)
            //30 - дата (год, ? минуты)
            if (Num == 0)
            {
                // This runs before the address filter below, so a serial number is assigned from
                // the first record of any address while Num is still 0.
                SetNumToDataB(raw);
            }

            ushort[] data = raw.InfoWords;

            //адрес регистратора
            if (raw.PostAddress != 4)
            {
                return;
            }

            //***
            //версия ПО
            if (PrMultiplicityIsCorrect(data, prVersCnt))
            {
                // 0xFFFF marks an unset word, and any other value counts as a reported version.
                if (data[iVersion] != 0xFFFF)
                {
                    hardwarePrVersion = true;
                    RiseDataReceived(data);
                }
            }

            //градуировка
            if (ClmMultiplicityIsCorrect(data, clbVersCnt))
            {
                // A record that passes both this check and the software version check is raised
                // twice.
                if (data[clbVersion] != 0xFFFF)
                {
                    hardwareClbVersion = true;
                    RiseDataReceived(data);
                }
            }
        }

        public virtual string SplashMessage
        {
            get
            {
                return null;
            }
        }

        //------------------------------------------------------------
        protected abstract bool ISData(RegData rd);
        protected abstract bool IsClb(RegData rd);

        //------------------------------------------------------------
        protected virtual void LoadClb()
        {
        }
        protected abstract void FillClb(ushort[] d);

        //------------------------------------------------------------
        protected void SetCnt(ConstantsCollection col, string curve, string[] cntNames, double[] vals)
        {
            col.BeginUpdate();
            col[curve].MeasuredValuesCollection.ClearPathData();
            // The loop is bounded by vals, so cntNames must be at least as long: with three values
            // and five names, only the first three names are written, and names missing from the
            // collection are skipped.
            for (int i = 0; i < vals.Length; i++)
            {
                CntMeasuredValues cntData = col[curve].MeasuredValuesCollection[cntNames[i]];
                if (cntData != null)
                {
                    col[curve].MeasuredValuesCollection[cntNames[i]].Value = vals[i];
                }
            }
            col.EndUpdate();
        }
    }
}
