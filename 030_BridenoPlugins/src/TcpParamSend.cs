/*
 * Streams calculated curve values to a TCP server at the configured registration address on port
 * 8001. Starting registration connects and sends a curve description packet (command 3), and each
 * calculated step then sends name/value pairs (command 2). Every packet is a command byte, a
 * 4-byte length and a payload; strings use code page 1251 and end with a zero byte. Sends happen
 * only while the registrator is connected, and a lost connection is retried from the send path at
 * intervals of more than 20 seconds.
 */
using System;
using System.Linq;
using Brideno.Registration;
using System.Text;
using System.Net.Sockets;
using System.IO;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class TcpParamSend : BasePlugin
    {
        /// <summary>
        /// Null means there is no connection; setting it to null after a failure is what lets
        /// SendData retry.
        /// </summary>
        TcpClient tcpClient = null;
        string hostName;
        /// <summary>
        /// Updated after every send attempt that passes the throttle, even when no client is
        /// connected, so the 2-second interval always applies.
        /// </summary>
        DateTime lastSendTime = DateTime.Now;

        static System.Text.Encoding encodingText = System.Text.Encoding.GetEncoding(1251);

        const string KeyPrefix = "";

        /// <summary>
        /// SendData(OneStepRecord, bool) returns at once while this is false.
        /// </summary>
        bool _IsConnectedRegistration = false;
        /// <summary>
        /// Reference time for the 20-second reconnect interval; it is reset after each reconnect
        /// attempt made from SendData.
        /// </summary>
        DateTime _TimeDisconnected = DateTime.Now;
public string HostName
{
    get => hostName;

    set
    {
        hostName = value;
    }
}

public override void RegistratorConnected()
        {
             base.RegistratorConnected();
            _IsConnectedRegistration = true;
        }



public override void RegistratorDisconnected()
        {
            base.RegistratorDisconnected();
            // Builds a record with 0 for every curve name and sends it with byCurves true to
            // bypass the throttle. It must go before the flag is cleared, because SendData drops
            // everything once the flag is false.
            var eventData = new OneStepRecord(0);
            foreach (var curve in Planshet.LineCurves)
            {
                eventData.CurvesData.Add(curve.Name, 0);
            }
            SendData(eventData, true);
            _IsConnectedRegistration = false;

        }
        /// <summary>
        /// Старт регистрации (была нажата кнопка Пуск)
        /// </summary>
        public override void StartRegistring()
        {

            TryConnect();

        }

        /// <summary>
        /// Задача на расчёт уже какого-то одного шага
        /// </summary>
        /// <param name="data">Событие с расчитанными данными уже</param>
        public override void CurvesCalculated(OneStepRecord data)
        {
            SendData(data, false);
        }

        /// <summary>
        /// Задача на расчёт уже какого-то одного шага
        /// </summary>
        /// <param name="data">Событие с расчитанными данными уже</param>
        public override void CurvesCalcByTime(OneStepRecord data)
        {
            SendData(data, false);
        }

        void TryConnect()
        {
            try
            {
                 SentTextMessage("TCPRegParamSend", "Установка соединения...", NotifyIconType.Info);
                Application.DoEvents();
                HostName = Reg3Config.Instance.RegistrTCPAdress;
                // Runs on every connection attempt, including reconnects started from SendData.
                base.StartRegistring();

                // Any earlier client is closed before it is replaced.
                if (tcpClient != null)
                    tcpClient.Close();
                tcpClient = new TcpClient();
                tcpClient.Connect(HostName, 8001);

                // The description is sent right after connecting, so the server receives the
                // mnemonics before any values.
                SendCurvesInfo();
                SentTextMessage("TCPRegParamSend", "Соединение установлено", NotifyIconType.Info);
            }
            catch (Exception se) when (se is SocketException || se is IOException)
            {
                // Only socket and IO errors are handled here; any other exception propagates to
                // the caller.
                if (tcpClient != null)
                    tcpClient.Close();
                tcpClient = null;
                string outString = "Ошибка установки связи с адресом " + HostName + ":" + 8001 + ": " + "Ошибка отправки: " + se.Message;
                SentTextMessage("TCPRegParamSend", outString, NotifyIconType.Error);
            }
        }

        #region -- Внутренние функции --

        /// <summary>
        /// Отправляет команду на подключение чего-либо к сервису
        /// </summary>
        /// <param name="command">Код команды</param>
        /// <param name="param">Параметры команды, если их нет, отправляется 0</param>
        /// <param name="outStream">Поток для отправки</param>
        static void SendData(byte command, Array param, Stream outStream)
        {
            // The writer is not disposed, because disposing it would also close the underlying
            // stream. BinaryWriter writes the length in little-endian order. For example, command
            // 2 with a 12-byte payload puts 17 bytes on the wire.
            BinaryWriter bw = new BinaryWriter(outStream);
            bw.Write((byte)command);
            bw.Write((int)(param.Length));
            bw.Write((byte[])param);
        }

        /// <summary>
        /// Записывает в поток строку, завершённую нулевым байтом
        /// </summary>
        /// <param name="param">Строка</param>
        /// <param name="outStream">Поток для записи</param>
        static void SendData(string param, MemoryStream outStream)
        {
            // A null value is written as an empty string, which is a single zero byte.
            if (string.IsNullOrEmpty(param))
                param = "";

            BinaryWriter bw = new BinaryWriter(outStream);
            bw.Write((byte[])encodingText.GetBytes(param));
            bw.Write((byte)(0));
        }


        /// <summary>
        /// Записывает в поток имя параметра, завершённое нулевым байтом, и его значение
        /// </summary>
        /// <param name="param">Имя параметра</param>
        /// <param name="value">Значение параметра</param>
        /// <param name="outStream">Поток для записи</param>
        static void SendData(string param, double value, MemoryStream outStream)
        {
            BinaryWriter bw = new BinaryWriter(outStream);
            // Each pair is the name bytes, a zero terminator and an 8-byte double. For example, a
            // two-character name takes 11 bytes.
            bw.Write((byte[])encodingText.GetBytes(param));
            bw.Write((byte)(0));
            bw.Write(value);
        }

        /// <summary>
        /// Отправляет описание кривых планшета
        /// </summary>
        void SendCurvesInfo()
        {
            var planshet = Planshet;
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            foreach (var curve in planshet.LineCurves)
            {
                // Skips curves whose Road is outside 1..Roads.Count, so GetRoad is only called
                // with a valid road number.
                if (curve.Road <= 0 || curve.Road > planshet.Roads.Count)
                    continue;

                string mnemonic = curve.Mnemonic;
                double countStart = curve.Count_Start;
                // For example, Count_Start 0, Value_Cost 10 and Road_Width 5 give countEnd 50.
                double countEnd = countStart + curve.Value_Cost * planshet.GetRoad(curve.Road).Road_Width;

                // Each curve record is its mnemonic, its name, an empty string, its unit, and then
                // the start and end values as doubles.
                SendData(KeyPrefix + mnemonic, ms);
                SendData(KeyPrefix + curve.Name, ms);
                SendData("", ms);
                SendData(curve.Unit, ms);
                bw.Write(countStart);
                bw.Write(countEnd);
            }

            // When there is no connection, the built description is discarded.
            if (tcpClient != null && tcpClient.Connected)
                SendData(3, ms.ToArray(), tcpClient.GetStream());
        }

        private void SendData(OneStepRecord data, bool byCurves)
        {
            if (_IsConnectedRegistration != true)
                return;

            if (tcpClient is null)
            {
                // The reconnect is attempted only after more than 20 seconds, and the timestamp is
                // reset whether or not the attempt succeeds.
                if ((DateTime.Now - _TimeDisconnected).TotalSeconds > 20)
                {
                    TryConnect();
                    _TimeDisconnected = DateTime.Now;
                }
            }

            try
            {
                // Unforced records arriving within 2 seconds of the last send are dropped. For
                // example, with calls at 0 s, 1.5 s and 2.5 s, the call at 1.5 s is skipped.
                if (!byCurves && (DateTime.Now - lastSendTime).TotalSeconds <= 2)
                    return;

                if (tcpClient != null && tcpClient.Connected)
                using (MemoryStream ms = new MemoryStream())
                {
                    foreach (var curve in data.CurvesData)
                    {
                        string name = curve.Key;
                        // Replaces the curve name with the mnemonic of a matching planshet curve;
                        // the last match wins. Keys with no match are sent unchanged.
                        foreach (var lineCurve in Planshet.LineCurves)
                        {
                            if (lineCurve.Name == curve.Key)
                                name = lineCurve.Mnemonic;
                        }
                        double value = curve.Value;

                        SendData(KeyPrefix + name, value, ms);
                    }

                    if (tcpClient != null && tcpClient.Connected)
                        SendData(2, ms.ToArray(), tcpClient.GetStream());
                }

                lastSendTime = DateTime.Now;
            }
            catch (Exception e)
            {
                // Any failure closes the client and sets it to null, so the next call goes through
                // the reconnect check.
                SentTextMessage("TCPRegParamSend", "Соединение разорвано в ходе работы" + Environment.NewLine + e.Message, NotifyIconType.Error);
                Application.DoEvents();
                if (tcpClient != null)
                    tcpClient.Close();
                tcpClient = null;
            }
        }

        #endregion
    }
}
