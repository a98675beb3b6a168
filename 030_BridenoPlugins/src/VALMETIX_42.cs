using System;
using Brideno;

namespace Brideno.Plugins
{
    // ═══ ПЛАГИН: 512 выборок, пары чередующихся значений ═══
    //
    // Формат DataB: служебный заголовок 32 значения, далее пары значений.
    // Пары разделяются на две последовательности, которые приводятся
    // к 512 выборкам по числу точек из заголовка.
    public class VALMETIX_42: BasePlugin
    {
        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);

            int numSample = 512;
            int offset = 32;   // служебный заголовок

            ushort[] t1 = null;
            ushort[] t2 = null;
            ushort[] t3 = null;
            ushort[] t4 = null;

            // The input must hold at least 32 + 512 * 2 = 1056 values. Anything beyond that is not
            // carried into the new buffer.
            if (((ushort[])raw.DataB).Length < offset + numSample * 2) return;

            // Header value 2 is the number of valid points. It is unsigned, so it is never
            // negative.
            int count = (int)((ushort[])raw.DataB)[2];
            // A count above 512 would index past the split sequences, so such frames are left
            // untouched.
            if (count > numSample) return;

            // Разделяем чередующиеся значения
            t1 = new ushort[numSample];
            t2 = new ushort[numSample];
            for (int i = 0; i < numSample; i++)
            {
                t1[i] = ((ushort[])raw.DataB)[offset + i * 2];
                t2[i] = ((ushort[])raw.DataB)[offset + i * 2 + 1];
            }

            // Инициализируем массивы
            t3 = new ushort[numSample];
            t4 = new ushort[numSample];

            // Интерполяция
            int j;
            for (int i = 0; i < numSample; i++)
            {
                // Maps output index i onto the first count points. With count = 256 and i = 3, 3 *
                // 256 / 512 = 1.5 rounds to 2, because Math.Round defaults to midpoint-to-even. A
                // count of 0 repeats point 0.
                j = (int)Math.Round((double)i * count / numSample);
                if (j >= numSample) j = numSample - 1;
                if (j < 0) j = 0;
                t3[i] = t1[j];
                t4[i] = t2[j];
            }

            // Создаем новый буфер: заголовок + две последовательности
            ushort[] DataB = new ushort[offset + numSample * 2];

            // Копируем заголовок
            for (int i = 0; i < offset; i++)
            {
                DataB[i] = ((ushort[])raw.DataB)[i];
            }

            // Добавляем точки после заголовка
            for (int i = 0; i < numSample; i++)
            {
                DataB[i + offset] = t3[i];
                DataB[i + offset + numSample] = t4[i];
            }

            // Обновляем RegData
            raw.DataB = DataB;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        public override void CurvesCalculated(OneStepRecord data)
        {
            base.CurvesCalculated(data);
        }
    }
}
