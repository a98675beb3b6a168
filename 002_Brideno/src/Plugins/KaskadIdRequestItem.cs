/*
 * Describes one data request: its name, a command code shown in hex, the response size and the
 * polling duration. The size is stored as bytes and exposed as two-byte words, and GetPrmString
 * packs the fields into a comma-separated parameter string.
 */
using System.ComponentModel;

namespace Brideno.Plugins
{
    public class KaskadIdRequestItem : IHasName
    {
        [GDisplayName("Название")]
        public string Name { get; set; }

        [GDisplayName("2. Код команды запроса данных")]
        [TypeConverter(typeof(IntHexTypeConverter))]
        public int RequestCode { get; set; }

        [GlobalizedCategory("Опрос")]
        [GDisplayName("3. Количество слов в ответе")]
        public int WordCount
        {
            get
            {
                // Integer division, so an odd ByteCount such as 7 reads back as 3 words.
                return this.ByteCount / 2;
            }
            set
            {
                this.ByteCount = value * 2;
            }
        }

        [Browsable(false)]
        [GDisplayName("Кол-во байт в ответе")]
        public int ByteCount { get; set; }

        [GDisplayName("4. Длительность опроса, мс")]
        public int Time { get; set; }

        public string GetPrmString(int freq)
        {
            return GetPrmString(freq, true);
        }
        public string GetPrmString(int freq, bool enabled)
        {
            // A disabled item keeps its code and size but reports zero time. For example, freq 10,
            // code 0x1A, 4 words and Time 200 give "10,1A,4,200,", or "10,1A,4,0," when disabled.
            int timeToUse = enabled ? this.Time : 0;
            return freq.ToString() + "," + this.RequestCode.ToString("X2") + "," + this.WordCount.ToString() + "," + timeToUse.ToString() + ",";
        }
        public override string ToString()
        {
            return string.Format("{0},Код:{1},К-во:{2},Вр:{3}", Name, this.RequestCode.ToString("X2"), this.WordCount, this.Time);
        }
    }
}
