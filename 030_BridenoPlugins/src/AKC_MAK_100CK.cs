using Brideno;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Plugins
{
    // Класс регистра
    public class AKC_MAK_100CK_WorkMode
    {
        /*Адреса регистров АРМ-Поиск_2 (№
п/п)
Шестнадца-
тиричный
адрес
Второй
байт
слова
АРМ-Поиск_2 (№
п/п)
Назначение Признак
по-
следнего
слова
D15
0x5E ДЕ 94 АРМ - Поиск_2
9, бит 1 = 1
АД1 6, D0 Адрес 6-го анализируемого
радиоизлучения
0
0x5F ДЕ 95 АРМ - Поиск_2
10, бит 1 = 1
КУ 6, D2 Работа с КУ для 6-го
анализируемого
радиоизлучения
0
0x60 ДЦ 96 АРМ - Поиск_2
11, бит 1 = 1
АД2 6, D0 Адрес 7-го анализируемого
радиоизлучения
0
0x61 ДЦ 97 АРМ - Поиск_2
12, бит 1 = 1
КУ 7, D2 Работа с КУ для 7-го
анализируемого
радиоизлучения
0
*/
        public enum WorkMode
        {
            На1,
            На2,
            На3,
            На4,
            На5,
            На6,
        }
        private readonly WorkMode mode;
        //Адрес
        public int Adress { get; set; }
        //КУ работа с корреляционными узлами
        public int KU { get; set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AKC_MAK_100CK_WorkMode(WorkMode mode, int Adress, int KU)
        {
            this.mode = mode;
            this.Adress = Adress;
            this.KU = KU;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public WorkMode GetMode()
        {
            return mode;
        }
    }

    public class AKC_MAK_100CK_WavesCfg
    {
        /// <summary>
        /// The member order fixes the default, Four, which is what a short buffer reports.
        /// </summary>
        public enum AKC_MAK_100CK_WavesCfgType
        {
            Four,//4
            Two,//2
            One//1
        }
        //4 (у одного приемника под 2 направления только)
        //2 (у двух приемников)
        //1 (у одного приемника - 1 направл)
        public AKC_MAK_100CK_WavesCfgType WavesCfgType { get; set; }


        /// <summary>
        /// Four slots are always present. The parser replaces them by index 0 to 3 and never
        /// resizes the array.
        /// </summary>
        public AKC_MAK_100CK_WaveDescriptor[] AKC_MAK_100CK_WaveDescriptors = new AKC_MAK_100CK_WaveDescriptor[]
        {
            new AKC_MAK_100CK_WaveDescriptor(false,false,0),
            new AKC_MAK_100CK_WaveDescriptor(false,false,0),
            new AKC_MAK_100CK_WaveDescriptor(false,false,0),
            new AKC_MAK_100CK_WaveDescriptor(false,false,0)
        };
    }

    public class AKC_MAK_100CK_WaveDescriptor
    {
        public AKC_MAK_100CK_WaveDescriptor(ushort val)
        {
            bool[] bits = new bool[16];
            for (int i = 0; i < bits.Length; i++)
            {
                bits[i] = ((val >> i) & 1) == 1;
            }

            // After the reversal, element 0 is bit 15, element 1 is bit 14, and so on down to bit
            // 0.
            var val2 = bits.Reverse().ToArray();
            // A set bit 15 gives value 1, which is Device2. A clear bit 15 gives Device1.
            Key = (KeyType)Enum.ToObject(typeof(KeyType), val2[0] ? 1 : 0);
            Id = (IdType)Enum.ToObject(typeof(IdType), val2[1] ? 1 : 0);
            // This takes bits 13 down to 7. The first of them, bit 13, lands at position 0 of the
            // array, which is the least significant bit of the result. So 0x2000, with only bit 13
            // set, gives 1.
            WaveNumber = GetIntFromBitArray(val2.Skip(2).Take(7).ToArray());
        }

        public AKC_MAK_100CK_WaveDescriptor(bool Key, bool Id, int WaveNumber)
        {
            // In this constructor true means Device1, the opposite of the bit-to-value mapping in
            // the ushort constructor.
            this.Key = Key?AKC_MAK_100CK_WaveDescriptor.KeyType.Device1: AKC_MAK_100CK_WaveDescriptor.KeyType.Device2;
            this.Id = Id ? AKC_MAK_100CK_WaveDescriptor.IdType.Device1 : AKC_MAK_100CK_WaveDescriptor.IdType.Device2;
            this.WaveNumber = WaveNumber;
        }

public enum KeyType
{
    Device1,
    Device2
}

public enum IdType
{
    Device1,
    Device2
}

//Принадлежность к устройству
public KeyType Key { get; set; }
//Принадлежность к одному из АСП-3000
public IdType Id { get; set; }

//Условный номер волны
public int WaveNumber { get; set; }

public static int GetIntFromBitArray(bool[] bitArray)
{
    if (bitArray.Length > 32)
        throw new ArgumentException("Argument length shall be at most 32 bits.");

    // BitArray copies element 0 into the lowest bit of the int. For example, {true,false,true}
    // gives 5.
    int[] array = new int[1];
    new BitArray(bitArray).CopyTo(array, 0);
    return array[0];
}
    }
}
