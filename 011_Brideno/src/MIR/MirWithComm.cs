using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Brideno.MIR
{
    /// <summary>
    /// Класс, представляющий файл данных МИР 34 с сохранением команд и ответов
    /// (с полным дублированием всех пакетов)
    /// </summary>
    public class MirWithComm
    {
        /// <summary>
        /// Размер сектора жесткого диска - 512 байт
        /// </summary>
        public const int SectorSize = 512;

        /// <summary>
        /// Физический номера блока памяти в котром зафиксировано событие (для случаев,
        /// когда несколько регистраторов находятся на одном объекте) 
        /// </summary>
        public List<int> Serrials;

        /// <summary>
        /// Общее количество пакетов (начиная со второго) сохранённое в файле МИР 34
        /// </summary>
        public int PacketCount;

        //имя исходного файла
        private string fileName;
        //создёный для доступа к исходному файлу поток
        private FileStream fstrm;
        //Связанный с потомк byte Reader
        private BinaryReader brdr;
        //"Ассоциативный массив" - ключ номер сектора с которого начинается пакет (Плюс смещение
        //ежели пакет начинается не с начала сектора), значение - объект RecordIndexer
        private Dictionary<int, RecordIndexer> indexer = new Dictionary<int, RecordIndexer>();
        //Обработчик, вызываемый при чтении пакета
        private EventHandler<MirPacketLoadedEventArgs> packetLoadedHandler;
        private bool collectPackets = true;

        /// <summary>
        /// Метод возвращает объект MirPacket по его порядковому номеру
        /// </summary>
        /// <param name="index">Порядковый номер пакета</param>
        /// <returns>Объект MirPacket</returns>
        public MIRPacket GetPaket(int index)
        {
            // Вернём пакет из зарегистрированных в индексе пакетов
            int counter = 0;
            // The counter adds up the packet counts of the records in enumeration order. For
            // example, with records holding 3 and 2 packets, index 4 maps to data[1] of the second
            // record.
            foreach (RecordIndexer record in Indexer.Values)
            {
                MIRPacket[] data = record.GetData();
                // A record whose array is no longer reachable is skipped, and its packets do not
                // count toward the index.
                if (data == null)
                    continue;
                if (index < counter + data.Length)
                    return data[index - counter];
                counter += data.Length;
            }
            // Returned when index is negative overflow of the total count, or beyond the last
            // stored packet.
            return null;
        }

        private Dictionary<int, RecordIndexer> Indexer
        {
            get
            {
                // The file is read on first access whenever the index is empty. When
                // CollectPackets is false, Load adds nothing to the index, so the next access
                // reads the file again.
                if (indexer.Count == 0)
                    Load(fileName);
                return indexer;
            }
            set { indexer = value; }
        }

        /// <summary>
        /// Обытие, возникающее при обработке <see cref="PacketCollection"/> пакетов файла МИР.
        /// </summary>
        public event EventHandler<MirPacketLoadedEventArgs> PacketLoaded
        {
            //При регистрации обработчика
            add
            {
                // Delegate.Combine with a null current handler returns value itself, so the first
                // subscriber needs no special case.
                packetLoadedHandler = (EventHandler<MirPacketLoadedEventArgs>)
                                Delegate.Combine(packetLoadedHandler, value);
            }

            //При дерегистрации
            remove
            {
                packetLoadedHandler = (EventHandler<MirPacketLoadedEventArgs>)
                                Delegate.Remove(packetLoadedHandler, value);
            }
        }

        /// <summary>
        /// Собирать ли при чтении файла "чистые" пакеты
        /// </summary>
        public bool CollectPackets
        {
            get
            {
                return collectPackets;
            }
            set
            {
                collectPackets = value;
            }
        }

        /// <summary>
        /// Метод осуществляет чтение файла и индексирование записей.
        /// </summary>
        /// <param name="fileName">Путь к файлу с данными.</param>
        public void Load(string fileName)
        {
            this.fileName = fileName;
            // FileShare.ReadWrite lets other processes keep writing to the file while it is being
            // read.
            fstrm = new FileStream( fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            Serrials = new List<int>(1);
            brdr = new BinaryReader(fstrm);
            //Добавить данные файла в "Cache"
            long progPcnt = 0;
            // The handler is copied once before the loop, so handlers added or removed during
            // loading do not affect this pass.
            EventHandler<MirPacketLoadedEventArgs> eh = packetLoadedHandler;
            int oldPercent = 0;
            while (fstrm.Position < fstrm.Length)
            {
                //номер сектора с которого начинается пакет
                uint secNum = (uint)(fstrm.Position / SectorSize);
                //Узнать смещение начала пакета в секторе и конец сектора
                MIRPacket paket = new MIRPacket(brdr);
                // Serial is nullable. Packets without it are not counted as devices, and each
                // serial is stored only once.
                if (paket.PacketInfo.Serial != null)
                    if (Serrials.IndexOf((int)paket.PacketInfo.Serial) < 0)
                    {
                        Serrials.Add((int)paket.PacketInfo.Serial);
                    }
                // Progress is reported only when the packet ends in the same sector it began in; a
                // packet that crosses a sector boundary never raises PacketLoaded.
                if (secNum == fstrm.Position / SectorSize)
                {
                    // The multiplication is done in long before dividing, so large files do not
                    // overflow. For example, position 1048576 of length 4194304 gives 25.
                    int pcnt = (int)(100 * fstrm.Position / fstrm.Length);
                    // The event fires at most once per whole percent, so a file gives at most 100
                    // notifications.
                    if (oldPercent < pcnt)
                    {
                        oldPercent = pcnt;
                        if (eh != null)
                            eh(this, new MirPacketLoadedEventArgs(paket, oldPercent));
                    }
                }

                progPcnt += paket.Size;
                uint packetSecIndex;
          
                if (CollectPackets)
                {
                    // PacketArraySize is static, so this assignment applies to every RecordIndexer
                    // in the process, not only to this file.
                    RecordIndexer.PacketArraySize = 1000;
                    //Сохранить его в индексе
                    packetSecIndex = secNum;
                    //Если отсутствует запись с таким индексом - добавить
                    if (!(indexer.ContainsKey((int)packetSecIndex)))
                    {
                        //Создать запись
                        indexer[(int)packetSecIndex] = (new RecordIndexer(packetSecIndex, brdr, new MIRPacket[1] { paket }));


                    }
                    else//Добавить в запись индекса пакет
                    {
                        // Packets that start in the same sector share one key. The record is
                        // rebuilt with an array that is one element longer, and the packet order
                        // is kept.
                        MIRPacket[] tmpPack = indexer[(int)packetSecIndex].GetData();
                        MIRPacket[] tmpPackNew = tmpPack.Concat(new[] { paket }).ToArray();
                        indexer[(int)packetSecIndex] = (new RecordIndexer(packetSecIndex, brdr, tmpPackNew));
                    }
                }
                else
                {
                    RecordIndexer.PacketArraySize = 1;
                    //Сохранить его в индексе
                    packetSecIndex = secNum;
                }
            }

            MirSecondTimeDecoder.CheckTimeForEventsAndMems(this);
            
            GC.Collect();
        }

        /// <summary>
        /// Метод проверяет файл: удовлетворяет ли он требованиям для загрузки в программу,
        /// Если он не подходит, то метод выбрасывает исключение.
        /// </summary>
        /// <param name="fileName">Путь к проверяемому файлу.</param>
        public static void CheckFile(string fileName)
        {
            FileStream tmpMirFileStream = null;
            BinaryReader tmpMirReader = null;

            try
            {
                tmpMirFileStream = File.OpenRead(fileName);

                // 32768 bytes is 64 sectors of SectorSize. Anything shorter is rejected before the
                // signature is read.
                if (tmpMirFileStream.Length < 32768)
                    throw (new FileNotFoundException("Длина файла слишком мала для МИР 34"));

                //Тестируем
                tmpMirReader = new BinaryReader(tmpMirFileStream);
                byte[] b;
                // ReadBytes may return fewer than 7 bytes, but the length check above guarantees
                // that enough bytes are present.
                b = tmpMirReader.ReadBytes(7);
                // The first three bytes must match the fixed signature.
                if (b[0] != 0x46 || b[1] != 0x73 || b[2] != 0xFB)
                    throw (new FormatException("Сигнатура не подходит для МИР 34"));
                // Bytes 5 and 6 hold the packet size field and must match the expected value.
                if (b[5] != 0x40 || b[6] != 0x00)
                    throw (new FormatException("Неверный размер пакета"));

            }
            catch (Exception exc)
            {
                throw exc;
            }
            finally
            {
                // Closing the stream also releases tmpMirReader, which reads from it. The file is
                // closed on both success and failure.
                if (tmpMirFileStream != null)
                    tmpMirFileStream.Close();
            }

        }

        public class RecordIndexer
        {
            public uint Adress
            {
                get { return adress; }
                set { adress = value; }
            }
            private List<MIRPacket[]> totalCache = new List<MIRPacket[]>();
            //Размер массива для хранения пакетов в отпимизированом режиме
            public static int PacketArraySize = 1000;

            //Ссылки на объект .Net
            private BinaryReader br;
            //для возврата пакетов
            private WeakReference wr;
            //Сектор с которого начинается пакет
            private uint adress;

            /// <summary>
            /// Конструктор, инициализирует полями на входе
            /// </summary>
            /// <param name="adr">Адрес сектор с которого начинается пакет</param>
            /// <param name="br">Ридер</param>
            /// <param name="data">Массив пакетов</param>
            public RecordIndexer(uint adr, BinaryReader br, MIRPacket[] data)
            {
                // Every array is also kept in this record's totalCache, so the WeakReference target
                // stays reachable and IsAlive remains true for as long as the record holds it.
                totalCache.Add(data);
                this.adress = adr;
                wr = new WeakReference(data);
                this.br = br;
            }

            /// <summary>
            /// Метод возвращает пакеты, относящиеся к конкретному сектору
            /// </summary>
            /// <returns>Массив пакетов.</returns>
            public MIRPacket[] GetData()
            {
                if (wr.IsAlive)
                {
                    return (MIRPacket[])wr.Target;
                }
                else
                {
                    long oldstreampos = br.BaseStream.Position;
                    br.BaseStream.Seek(oldstreampos, SeekOrigin.Begin);
                    return null;

                }
            }
        }

        /// <summary>
        /// Класс, представляющий объекты, переданные в обработчик события.
        /// </summary>
        public class MirPacketLoadedEventArgs : EventArgs
        {
            private MIRPacket packet;
            private int percent;
            /// <summary>
            /// Конструктор класса, вызывается при создании экземпляра события.
            /// </summary>
            /// <param name="p">Считанный пакет данных.</param>
            /// <param name="percent">Процент завершения.</param>
            public MirPacketLoadedEventArgs(MIRPacket p, int percent)
            {
                Packet = p;
                Percent = percent;
            }

            public MIRPacket Packet
            {
                get
                {
                    return packet;
                }
                set
                {
                    packet = value;
                }
            }

            public int Percent
            {
                get
                {
                    return percent;
                }
                set
                {
                    percent = value;
                }
            }
        }
    }
    /// <summary>
    /// Коллекция для хранения пакетов МИР-34.
    /// </summary>
    public class PacketCollection : List<MIRPacket> { }
}
