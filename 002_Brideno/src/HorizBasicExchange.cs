/*
 * Wraps one HorizRegistrator for a simple request-and-reply exchange with the device. OpenDevice
 * must run first: it closes any earlier registrator, then creates and connects a new one in basic
 * exchange mode. The other methods act through that single static instance, which every object of
 * this class shares. SendData frames a command with its payload, waits, and gathers the reply in
 * chunks of at most PartSize bytes, with ReceiveData reading and checking the first chunk.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Brideno;
using System.IO;
using System.Linq;

namespace Brideno
{
    public class HorizBasicExchange
    {
        /// <summary>
        /// Static, so opening or closing through one instance affects all instances.
        /// </summary>
        static HorizRegistrator HorizRegistrator;
        /// <summary>
        /// Открывает прибор
        /// </summary>
        public async Task OpenDevice()
        {
            // Closes the previous connection before replacing it, so two registrators are never
            // left open at once.
            if (HorizRegistrator != null)
            {
                await HorizRegistrator.Close(null);
            }
            HorizRegistrator = new HorizRegistrator()
            {
                BasicExchangeMode = true
            };
            await HorizRegistrator.Connect(new PriborConfig(), null);
        }

        /// <summary>
        /// Переключает модуль памяти
        /// </summary>
        /// <param name="num"> Номер модуля памяти </param>
        public void SetModule(int num)
        {
            HorizRegistrator.SetMode(num);
        }

        /// <summary>
        /// Закрывает прибор
        /// </summary>
        public async Task Close()
        {
            if (HorizRegistrator != null)
            {
                await HorizRegistrator.Close(null);
            }
        }

        /// <summary>
        /// Проверка Открыт ли прибор или нет
        /// </summary>
        /// <returns></returns>
        public bool Connected
        {
            get { return (HorizRegistrator != null && HorizRegistrator.Connected); }
        }

        public static int PartSize = 1024;
        private byte[] ReceiveData(int receiveCount, out bool ok)
        {
            ok = false;
            // Rounds the request down to a multiple of 64 and adds 128; for receiveCount 100,
            // (100+2+67)/64 = 2, so 2*64+128 = 256 bytes are read.
            int readLen = ((receiveCount + 2 + 67) / 64) * 64 + 128;
            byte[] data = HorizRegistrator.ReadDataFromReg(readLen);
            // Keeps everything except the last 67 bytes of what was read.
            byte[] read = new byte[data.Length - 67];
            for (int i = 0; i < read.Length; i++)
            {
                read[i] = data[i];
            }
            data = read;
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            int len = reader.ReadUInt16(); // в первом регистре записана длина
            // The reply is accepted only when its leading length equals the expected count and
            // fits in the remaining bytes.
            if (len == receiveCount && len <= (data.Length - 2))
            {
                // Only the first PartSize bytes come from this read; SendData fetches the rest.
                if (len > PartSize)
                    len = PartSize;
                byte[] dataA = reader.ReadBytes(len);
                ok = true;
                return dataA;
            }
            // On a mismatch the whole trimmed buffer is returned, length prefix included, with ok
            // still false.
            return data;
        }
        /// <summary>
        /// Отправка данных на прибор
        /// </summary>
        /// <param name="data">Данные</param>
        /// <param name="speed">Скорость</param>
        /// <param name="time">Время</param>
        /// <param name="receiveCount">Сколько принимать</param>
        /// <param name="ok">Успешно или не успешно</param>
        /// <returns></returns>
        public byte[] SendData(byte[] data, int speed, int time, int receiveCount, out bool ok)
        {
            ok = false;
            if (Connected)
            {
                Encoding encoding = Encoding.GetEncoding(1251);
                // For a 3-byte payload, speed 9600 and time 500, the text is "send_dat0 9600 500
                // 3=" in code page 1251, after a leading byte 8.
                string pred = "send_dat0 " + speed + " " + time + " " + data.Length + "=";
                List<byte> sendData = new List<byte>();
                sendData.Add(Convert.ToByte(8));
                sendData.AddRange(encoding.GetBytes(pred));
                sendData.AddRange(data);
                HorizRegistrator.SendDataToReg(sendData.ToArray());
                // Waits the given time plus 100 ms before reading the reply.
                Thread.Sleep(time + 100);
                // ok reflects only this first chunk; later chunks are not checked.
                List<byte> receiveData = new List<byte>(ReceiveData(receiveCount, out ok));
                // For receiveCount 2500: the first chunk gives 1024 bytes, then part 1 gives 1024
                // and part 2 gives 452.
                int length = receiveCount - PartSize;
                int part = 1;
                while (length > 0)
                {
                    int readLen = length;
                    if (readLen > PartSize)
                        readLen = PartSize;
                    // Each further chunk is requested by number, starting at 1.
                    HorizRegistrator.SendStringToReg("send_dat" + part);
                    Thread.Sleep(50);
                    int len = ((readLen + 2 + 67) / 64) * 64 + 128;
                    byte[] dataB = HorizRegistrator.ReadDataFromReg(len);
                    // Bytes are copied from the start of the raw buffer, with no length prefix
                    // read or checked.
                    for (int i = 0; i < readLen; i++)
                    {
                        receiveData.Add(dataB[i]);
                    }
                    length -= readLen;
                    part++;
                }
                return receiveData.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Устанавливает напряжение
        /// </summary>
        /// <param name="u">Напряжение</param>
        public void SetU(float u)
        {
            if (Connected)
            {
                // Converts the voltage to a one-byte DAC value before sending it.
                byte Dacu = Brideno.HorizRegistrator.UToDac(u);
                HorizRegistrator.Set_U(Dacu);
            }
        }

        /// <summary>
        /// Устанавливет Питание прибора on вкл off выкл
        /// </summary>
        /// <param name="on"></param>
        public void SetPowerOnOff(bool on)
        {
            if (HorizRegistrator != null && HorizRegistrator.Connected)
            {
                if (on == true)
                {
                    HorizRegistrator.TurnPowerON();
                }
                else
                {
                    HorizRegistrator.TurnPowerOFF();
                }
            }
        }
        /// <summary>
        /// Считывает серийный номер
        /// </summary>
        /// <returns></returns>
        public string ReadAdapID()
        {
            if (HorizRegistrator != null && HorizRegistrator.Connected)
            {
                // Refreshes AdapID on the registrator, which is then returned.
                HorizRegistrator.ReadAdapID();
                return HorizRegistrator.AdapID;
            }
            return null;
        }
    }
}
