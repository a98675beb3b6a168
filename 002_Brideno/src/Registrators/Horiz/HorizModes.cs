/*
 * Defines sets of charge-mode parameters, converts each set to and from a 16-byte binary block,
 * and keeps a list of sets in an XML file in the application folder. HorizChargeMode holds the
 * values with property-grid captions, and its byte-array constructor and ToByteArray mirror each
 * other field by field. HorizChargeModes loads the list through GetModes, which falls back to
 * three built-in sets. It writes the list back through SaveModes and exposes it to generic editing
 * code through IItemsCollection. UInt32HexTypeConverter shows unsigned 32-bit values as
 * hexadecimal text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace Brideno.Registrators.Horiz
{
    public class HorizChargeMode
    {

        /// <summary>
        /// This value is not part of the binary block: the byte-array constructor sets it to 12,
        /// and ToByteArray never writes it.
        /// </summary>
        int _ElementCount;
        [DisplayName("Число элементов")]
        public int ElementCount
        {
            get
            {
                return _ElementCount;
            }

            set
            {
                // Each setter in this class compares before assigning, and no change notification
                // is raised either way.
                if (_ElementCount != value)
                {

                    _ElementCount = value;


                }
            }
        }

        ushort _Capacitance;
        [DisplayName("Емкость, мА/ч")]
        public ushort Capacitance
        {
            get
            {
                return _Capacitance;
            }

            set
            {
                if (_Capacitance != value)
                {

                    _Capacitance = value;


                }
            }
        }

        ushort _U_Discharge_Level;
        [DisplayName("Напряжение разряда, мВ")]
        public ushort U_Discharge_Level
        {
            get
            {
                return _U_Discharge_Level;
            }

            set
            {
                if (_U_Discharge_Level != value)
                {

                    _U_Discharge_Level = value;


                }
            }
        }

        ushort _Amp_Fast;
        [DisplayName("Ток быстрого заряда, мА")]
        public ushort Amp_Fast
        {
            get
            {
                return _Amp_Fast;
            }

            set
            {
                if (_Amp_Fast != value)
                {

                    _Amp_Fast = value;


                }
            }
        }

        ushort _Amp_Main;
        [DisplayName("Ток основного заряда, мА")]
        public ushort Amp_Main
        {
            get
            {
                return _Amp_Main;
            }

            set
            {
                if (_Amp_Main != value)
                {

                    _Amp_Main = value;


                }
            }
        }

        ushort _Amp_Trickle;
        [DisplayName("Ток капельного заряда, мА")]
        public ushort Amp_Trickle
        {
            get
            {
                return _Amp_Trickle;
            }

            set
            {
                if (_Amp_Trickle != value)
                {

                    _Amp_Trickle = value;


                }
            }
        }
        byte _Delta_Volt_Main;
        [DisplayName("Дельта основного заряда, мВ")]
        public byte Delta_Volt_Main
        {
            get
            {
                return _Delta_Volt_Main;
            }

            set
            {
                if (_Delta_Volt_Main != value)
                {

                    _Delta_Volt_Main = value;


                }
            }
        }

        byte _Delta_Volt_Fast;
        [DisplayName("Дельта быстрого заряда, мВ")]
        public byte Delta_Volt_Fast
        {
            get
            {
                return _Delta_Volt_Fast;
            }

            set
            {
                if (_Delta_Volt_Fast != value)
                {

                    _Delta_Volt_Fast = value;


                }
            }
        }

        ushort _Amp_DisCharge;
        [DisplayName("Ток разряда, мА")]
        public ushort Amp_DisCharge
        {
            get
            {
                return _Amp_DisCharge;
            }

            set
            {
                if (_Amp_DisCharge != value)
                {

                    _Amp_DisCharge = value;


                }
            }
        }

        byte _Amp_delta_BBR;
        [DisplayName("Ток потребления ББР, мА")]
        public byte Amp_delta_BBR
        {
            get
            {
                return _Amp_delta_BBR;
            }

            set
            {
                if (_Amp_delta_BBR != value)
                {

                    _Amp_delta_BBR = value;


                }
            }
        }

        /// <summary>
        /// This byte is written last in the binary block. Browsable(false) hides it from the
        /// property grid only, so XmlSerializer still saves it as a public read/write property.
        /// </summary>
        byte _bit_flag = 0;
        [DisplayName("")]
        [Browsable(false)]
        public byte bit_flag
        {
            get
            {
                return _bit_flag;
            }
            set
            {
                if (_bit_flag != value)
                {

                    _bit_flag = value;


                }
            }
        }



        /// <summary>
        /// This value is in neither the binary block nor either constructor, so it stays 0 unless
        /// assigned. XML serialization still includes it.
        /// </summary>
        int _Num = 0;
        [Browsable(false)]
        public int Num
        {
            get
            {
                return _Num;
            }
            set
            {
                if (_Num != value)
                {
                    _Num = value;

                }
            }
        }

        public override string ToString()
        {

            // For a default-constructed mode this yields "12; 8800".
            return ElementCount + "; " + Capacitance;
        }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor. During deserialization these
        /// values remain for any property missing from the XML.
        /// </summary>
        public HorizChargeMode()
        {
            ElementCount = 12;

            Delta_Volt_Fast = 90;

            Delta_Volt_Main = 60;
            Capacitance = 8800;
            U_Discharge_Level = 11000;

            Amp_Fast = 1500;
            Amp_Main = 800;
            Amp_Trickle = 250;

            Amp_DisCharge = 1000;
            Amp_delta_BBR = 15;
        }

        /// <summary>
        /// Reads little-endian values in ToByteArray's order: two bytes, six UInt16 values, then
        /// two bytes, 16 in total. A shorter buffer makes BinaryReader throw EndOfStreamException,
        /// and bytes past the sixteenth are ignored. For example, leading bytes 0x5A 0x3C give
        /// Delta_Volt_Fast 90 and Delta_Volt_Main 60.
        /// </summary>
        public HorizChargeMode(byte[] buf)
        {
            ElementCount = 12;
            var read = new BinaryReader(new MemoryStream(buf));

            Delta_Volt_Fast = read.ReadByte();
            Delta_Volt_Main = read.ReadByte();
            Capacitance = read.ReadUInt16();
            U_Discharge_Level = read.ReadUInt16();
            Amp_Fast = read.ReadUInt16();
            Amp_Main = read.ReadUInt16();
            Amp_Trickle = read.ReadUInt16();

            Amp_DisCharge = read.ReadUInt16();
            Amp_delta_BBR = read.ReadByte();
            bit_flag = read.ReadByte();
        }

        /// <summary>
        /// Writes the same 16-byte little-endian layout the byte-array constructor reads, so the
        /// two must change together. For example, Capacitance 8800 (0x2260) is emitted as 0x60
        /// 0x22.
        /// </summary>
        public byte[] ToByteArray()
        {
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);


            {

                bw.Write(Delta_Volt_Fast);
                bw.Write(Delta_Volt_Main);
                bw.Write(Capacitance);
                bw.Write(U_Discharge_Level);
                bw.Write(Amp_Fast);
                bw.Write(Amp_Main);
                bw.Write(Amp_Trickle);


                bw.Write(Amp_DisCharge);
                bw.Write(Amp_delta_BBR);
                bw.Write(bit_flag);
            }
            // ToArray returns only the bytes written (16 here), not the stream's larger internal
            // buffer.
            return ms.ToArray();
        }

    }

    /// <summary>
    /// This is the persisted list of charge modes, handed to generic collection-editing code
    /// through IItemsCollection.
    /// </summary>
    public class HorizChargeModes : IItemsCollection
    {
        List<HorizChargeMode> _Modes = new List<HorizChargeMode>();
        public List<HorizChargeMode> Modes
        {
            get { return _Modes; }
            set
            {
                _Modes = value;

            }
        }

        /// <summary>
        /// The path is recomputed on every access from RegPaths.App, so loading and saving both
        /// follow its current value.
        /// </summary>
        static string filename => Path.Combine(RegPaths.App, "RegisteratorModes.xml");

        /// <summary>
        /// A missing file, any read or parse exception, a null result or an empty list all yield
        /// the three built-in modes. Those defaults are not written to disk here.
        /// </summary>
        public static HorizChargeModes GetModes()
        {
            if (File.Exists(filename))
            {
                try
                {
                    var szr = new XmlSerializer(typeof(HorizChargeModes));
                    using (FileStream f = File.OpenRead(filename))
                    {
                        var r = szr.Deserialize(f) as HorizChargeModes;

                        // A saved empty list counts as unusable, so an empty list cannot survive a
                        // reload.
                        if (r != null && (r.Modes.Count > 0)) return r;
                    }
                }
                catch
                {

                }
            }
            return CreateDefault();
        }

        /// <summary>
        /// File.Create truncates an existing file. Unlike GetModes, this method lets I/O and
        /// serialization exceptions reach the caller.
        /// </summary>
        public static void SaveModes(HorizChargeModes modes)
        {
            var szr = new XmlSerializer(typeof(HorizChargeModes));
            using (FileStream f = File.Create(filename))
            {
                szr.Serialize(f, modes);
            }

        }

        static HorizChargeModes CreateDefault()
        {

            // The collection initializer adds to the list already created by the field
            // initializer. Each entry keeps the parameterless constructor's other values, such as
            // Amp_Fast 1500 and ElementCount 12.
            var x = new HorizChargeModes()
            {
                Modes = {
                            new HorizChargeMode() { Capacitance = 8800, Amp_Main = 800, Amp_Trickle = 250},
                            new HorizChargeMode() { Capacitance = 5500, Amp_Main = 500, Amp_Trickle = 150},
                            new HorizChargeMode() { Capacitance = 7700, Amp_Main = 700, Amp_Trickle = 200}
                        }
            };
            return x;
        }

        public bool DataTypeSupported(Type type)
        {
            // Only HorizChargeMode items are accepted, matching what NewItem creates.
            return type == typeof(HorizChargeMode);
        }

        public IList GetList()
        {
            // Returns the live list, so additions or removals through it change Modes directly.
            return Modes;
        }

        public IItemsCollection Clone()
        {
            // The copy goes through CloneXml, and the as-cast gives null if that result is not a
            // HorizChargeModes.
            return this.CloneXml() as HorizChargeModes;
        }

        public object NewItem()
        {
            // New items start with the parameterless constructor's values.
            return new HorizChargeMode();
        }
        public string CollectionName { get { return "HorizChargeModes"; } }

        public void SomePropertyChanged() { }

        public object GetItem(string name)
        {
            // Returns null for every name.
            return null;
        }
    }

    public class UInt32HexTypeConverter : UInt32Converter
    {
        /// <summary>
        /// Turns a UInt32 into uppercase hex with a 0x prefix, so 255 becomes "0xFF". Other values
        /// and target types, and all parsing from text, are left to UInt32Converter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (value is UInt32)
                if (destinationType == typeof(string))
                {
                    return "0x" + Convert.ToString((UInt32)value, 16).ToUpper();
                }

            return base.ConvertTo(context, culture, value, destinationType);
        }



    }
}
