/*
 * Turns raw data from a received event into a map from module name to decoded number text. Each
 * DeviceNumberDecoder in the list supplies a module name, a decode type, a channel string and a
 * fraction flag. GetNumbers hands each of these to GetNum, which either reads a named registered
 * channel value or picks one word of RegData.DataB and formats it with one of the Sova3 helpers.
 * Decoders whose result is empty are left out of the map.
 */
using Brideno;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Brideno
{
    [TypeConverter(typeof(ItemsListArrayConvertor))]
    public class NumberDecoderCollection : System.Collections.Generic.List<DeviceNumberDecoder>, IItemsCollection
    {

        /// <summary>
        /// The check is exact type equality, so a type derived from DeviceNumberDecoder is not
        /// accepted.
        /// </summary>
        public bool DataTypeSupported(Type type)
        {
            return type == typeof(DeviceNumberDecoder);
        }

        public IList GetList()
        {
            return this;
        }

        public IItemsCollection Clone()
        {
            return this;
        }

        public object NewItem()
        {
            return new DeviceNumberDecoder();
        }

        public string CollectionName
        {
            get { return RDevExecStd.NumberDecode; }
        }

        public void SomePropertyChanged()
        {

        }

        public object GetItem(string name)
        {
            return null;
        }

        /// <summary>
        /// The low byte becomes the number and bits 8–11 index the letter table, so the index is
        /// 0–15; for y above 1 the whole high byte is used as a character code instead, replaced by
        /// 65 ('A') outside 65–122. Example: 0x0305 at y=0 gives "5 D", but at y=2 the high byte 3
        /// is out of range, giving "5 A".
        /// </summary>
        static string GetSova3(ushort[] data, int y)
        {
            // An out-of-range index and a zero word both give an empty string, which GetNumbers
            // treats as no value.
            if (y < 0 || y >= data.Length)
                return "";
            ushort data1 = data[y];
            if (data1 == 0)
                return "";
            int number = data1 & byte.MaxValue;
            int index = data1 >> 8 & 15;
            char ch = "ABCDHEFGIJKLMNOPUQRSTUVXYZW".ToString()[index];
            if (y > 1)
            {
                int letterCode = data1 >> 8 & byte.MaxValue;
                if (letterCode < 65 || letterCode > 122)
                    letterCode = 65;
                ch = (char)letterCode;
            }
            return number.ToString() + " " + ch.ToString();
        }

        /// <summary>
        /// Decodes like GetSova3 but pads the number to three digits with no space: 0x4207 at y=2
        /// gives code 66, so "007B".
        /// </summary>
        static string GetSova3_K(ushort[] data, int y)
        {
            if (y < 0 || y >= data.Length)
                return "";
            ushort data1 = data[y];
            if (data1 == 0)
                return "";
            int number = data1 & byte.MaxValue;
            int index = data1 >> 8 & 15;
            char letter = "ABCDHEFGIJKLMNOPUQRSTUVXYZW".ToString()[index];
            if (y > 1)
            {
                int code = data1 >> 8 & byte.MaxValue;
                if (code < 65 || code > 122)
                    code = 65;
                letter = (char)code;
            }
            return number.ToString("000") + letter.ToString();
        }
        /// <summary>
        /// Always uses the high byte as the character code, whatever y is: 0x5A0C gives "012Z".
        /// </summary>
        static string GetSova3_KRas(ushort[] data, int y)
        {
            if (y < 0 || y >= data.Length)
                return "";
            if (data[y] != 0)
            {
                int number = data[y] & byte.MaxValue;
                int letterCode = data[y] >> 8 & byte.MaxValue;
                if (letterCode < 65 || letterCode > 122)
                    letterCode = 65;
                return number.ToString("000") + ((char)letterCode).ToString();
            }
            return "";
        }
        /// <summary>
        /// Always uses the table lookup, whatever y is, and formats as "number letter".
        /// </summary>
        static string GetSova3Osn(ushort[] data, int y)
        {
            if (y < 0 || y >= data.Length)
                return "";
            if (data[y] != 0)
            {
                int number = data[y] & byte.MaxValue;
                int letterIndex = data[y] >> 8 & 15;
                char ch = "ABCDHEFGIJKLMNOPUQRSTUVXYZW".ToString()[letterIndex];
                return number.ToString() + " " + ch.ToString();
            }
            else
                return "";
        }
        private static string GetNum(RawDataReceivedEventArgs e, NumberDecodeType dType, string channel, bool allow_fract)
        {
            double result;
            int channelNumber = -1;

            // If the channel text is not an integer, channelNumber becomes 0, so DataB finds
            // nothing while the Sova3 helpers read index 0.
            int.TryParse(channel, out channelNumber);
            switch (dType)
            {
                case NumberDecodeType.Channel:
                    {
                        // The Channel case looks up the channel string itself as a key, not the
                        // parsed number.
                        if (e.RegistredData != null && e.RegistredData.Chanels.ContainsKey(channel))
                        {
                            result = e.RegistredData.Chanels[channel];
                            // The int cast truncates toward zero: 7.9 gives "7" and -7.9 gives
                            // "-7".
                            if (!allow_fract) return ((int)result).ToString();

                            // The comma is swapped so that cultures using a decimal comma still
                            // yield a dot, e.g. "3,5" becomes "3.5".
                            return result.ToString().Replace(',', '.');
                        }
                        break;
                    }
                case NumberDecodeType.DataB:
                    {
                        // DataB channels are 1-based, so "1" reads DataB[0]; the Sova3 cases below
                        // pass channelNumber on unchanged as a 0-based index.
                        if (channelNumber > 0 && channelNumber <= e.RegData.DataB.Length) return e.RegData.DataB[channelNumber - 1].ToString();
                        break;
                    }
                case NumberDecodeType.Sova3:
                    { return GetSova3(e.RegData.DataB, channelNumber); }
                case NumberDecodeType.Sova3_Drameno:
                    { return GetSova3_K(e.RegData.DataB, channelNumber); }
                case NumberDecodeType.Sova3_DramenoRas:
                    { return GetSova3_KRas(e.RegData.DataB, channelNumber); }
                case NumberDecodeType.Sova3Osn:
                    { return GetSova3Osn(e.RegData.DataB, channelNumber); }
            }
            // Unhandled decode types and failed lookups both end here with an empty string.
            return "";
        }

        /// <summary>
        /// Получим все сырые данные в формате Number
        /// </summary>
        public Dictionary<string, string> GetNumbers(RawDataReceivedEventArgs e)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (var item in this)
            {
                var rrr = GetNum(e, item.DecodeType, item.ChannelNumber, item.AllowFract);
                // Dictionary.Add throws ArgumentException if two decoders with non-empty results
                // share a ModuleName.
                if (rrr.Length > 0) result.Add(item.ModuleName, rrr);
            }
            return result;
        }
    }
}
