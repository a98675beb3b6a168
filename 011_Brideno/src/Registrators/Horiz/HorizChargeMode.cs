/*
 * Holds one set of charge and discharge settings and converts it to and from a fixed 21-byte block
 * and a semicolon-separated text line. The byte-array constructor and ToByteArray use the same
 * offsets, so a block read in and written back keeps bytes 0 to 19. Byte 20 is never read and is
 * always written as zero. ElementCount lives only in memory and is part of neither format. The
 * properties only read and store their fields, and their attributes set the labels and visibility
 * that component-model editors such as a property grid use.
 */
using System;
using System.ComponentModel;

namespace Brideno.Registrators.Horiz
{
    public class HorizChargeMode
    {
        /// <summary>
        /// Kept only in memory: it is not parsed from the block, not written to it and not listed
        /// by ToString.
        /// </summary>
        private int elementCount;
        private ushort capacitance;
        private ushort uDischargeLevel;
        private ushort ampFast;
        private ushort ampMain;
        private ushort ampTrickle;
        private byte deltaVoltMain;
        private byte deltaVoltFast;
        private ushort ampDischarge;
        private byte ampDeltaBbr;
        private byte bitFlag;
        /// <summary>
        /// Stored as a signed 32-bit value at offsets 16 to 19, the last multi-byte field of the
        /// block.
        /// </summary>
        private int num;
        public override string ToString()
        {
            // Emits the eleven block fields in block order, joined by semicolons, without
            // ElementCount. Byte values print as plain decimals, so capacitance 1000 and bitFlag 3
            // give text starting "1000;" with "3" as its tenth value.
            return string.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10}", (object)this.capacitance, (object)this.uDischargeLevel, (object)this.ampFast, (object)this.ampMain, (object)this.ampTrickle, (object)this.deltaVoltMain, (object)this.deltaVoltFast, (object)this.ampDischarge, (object)this.ampDeltaBbr, (object)this.bitFlag, (object)this.num);
        }
        /// <summary>
        /// Leaves every field at zero, so calling ToByteArray on a fresh instance yields 21 zero
        /// bytes.
        /// </summary>
        public HorizChargeMode()
        {
        }
        public HorizChargeMode(byte[] buf)
        {
            // Only an exact 21-byte length is parsed. Any other length leaves all fields at zero
            // without an error, and a null buffer throws when Length is read.
            switch (buf.Length)
            {
                case 21:
                    // BitConverter reads in the machine's byte order, so on a little-endian host
                    // the bytes E8 03 at offsets 0 and 1 give a capacitance of 1000.
                    this.capacitance = BitConverter.ToUInt16(buf, 0);
                    this.uDischargeLevel = BitConverter.ToUInt16(buf, 2);
                    this.ampFast = BitConverter.ToUInt16(buf, 4);
                    this.ampMain = BitConverter.ToUInt16(buf, 6);
                    this.ampTrickle = BitConverter.ToUInt16(buf, 8);
                    // Goes through the property setter, which only stores the value, so the effect
                    // matches the direct field writes around it.
                    this.Delta_Volt_Main = buf[10];
                    this.deltaVoltFast = buf[11];
                    this.ampDischarge = BitConverter.ToUInt16(buf, 12);
                    this.ampDeltaBbr = buf[14];
                    this.bitFlag = buf[15];
                    // Reads offsets 16 to 19; byte 20 is ignored.
                    this.num = BitConverter.ToInt32(buf, 16);
                    break;
            }
        }
        public byte[] ToByteArray()
        {
            // A new array starts zeroed, so byte 20, which no field fills, stays zero.
            byte[] sourceArray = new byte[21];
            byte[] capacitanceBytes = BitConverter.GetBytes(this.capacitance);
            byte[] uDischargeLevelBytes = BitConverter.GetBytes(this.uDischargeLevel);
            byte[] ampFastBytes = BitConverter.GetBytes(this.ampFast);
            byte[] ampMainBytes = BitConverter.GetBytes(this.ampMain);
            byte[] ampTrickleBytes = BitConverter.GetBytes(this.ampTrickle);
            byte[] ampDischargeBytes = BitConverter.GetBytes(this.ampDischarge);
            byte[] numBytes = BitConverter.GetBytes(this.num);
            // These offsets must match the constructor's exactly. Each ushort takes two bytes and
            // the int takes four, which leaves single bytes at 10, 11, 14 and 15.
            Array.Copy(capacitanceBytes, 0, sourceArray, 0, capacitanceBytes.Length);
            Array.Copy(uDischargeLevelBytes, 0, sourceArray, 2, uDischargeLevelBytes.Length);
            Array.Copy(ampFastBytes, 0, sourceArray, 4, ampFastBytes.Length);
            Array.Copy(ampMainBytes, 0, sourceArray, 6, ampMainBytes.Length);
            Array.Copy(ampTrickleBytes, 0, sourceArray, 8, ampTrickleBytes.Length);
            sourceArray[10] = this.deltaVoltMain;
            sourceArray[11] = this.deltaVoltFast;
            Array.Copy(ampDischargeBytes, 0, sourceArray, 12, ampDischargeBytes.Length);
            sourceArray[14] = this.ampDeltaBbr;
            sourceArray[15] = this.bitFlag;
            Array.Copy(numBytes, 0, sourceArray, 16, numBytes.Length);
            return sourceArray;
        }
        /// <summary>
        /// The DisplayName text is the label a property grid shows in place of the property name.
        /// </summary>
        [DisplayName("Число элементов")]
        public int ElementCount
        {
            get
            {
                return this.elementCount;
            }
            set
            {
                this.elementCount = value;
            }
        }
        [DisplayName("Емкость, мА/ч")]
        public ushort Capacitance
        {
            get
            {
                return this.capacitance;
            }
            set
            {
                this.capacitance = value;
            }
        }
        [DisplayName("Напряжение разряда, мВ")]
        public ushort U_Discharge_Level
        {
            get
            {
                return this.uDischargeLevel;
            }
            set
            {
                this.uDischargeLevel = value;
            }
        }
        [DisplayName("Ток быстрого заряда, мА")]
        public ushort Amp_Fast
        {
            get
            {
                return this.ampFast;
            }
            set
            {
                this.ampFast = value;
            }
        }
        [DisplayName("Ток основного заряда, мА")]
        public ushort Amp_Main
        {
            get
            {
                return this.ampMain;
            }
            set
            {
                this.ampMain = value;
            }
        }
        [DisplayName("Ток капельного заряда, мА")]
        public ushort Amp_Trickle
        {
            get
            {
                return this.ampTrickle;
            }
            set
            {
                this.ampTrickle = value;
            }
        }
        [DisplayName("Дельта основного заряда, мВ")]
        public byte Delta_Volt_Main
        {
            get
            {
                return this.deltaVoltMain;
            }
            set
            {
                this.deltaVoltMain = value;
            }
        }
        [DisplayName("Дельта быстрого заряда, мВ")]
        public byte Delta_Volt_Fast
        {
            get
            {
                return this.deltaVoltFast;
            }
            set
            {
                this.deltaVoltFast = value;
            }
        }
        [DisplayName("Ток разряда, мА")]
        public ushort Amp_DisCharge
        {
            get
            {
                return this.ampDischarge;
            }
            set
            {
                this.ampDischarge = value;
            }
        }
        [DisplayName("Ток потребления ББР, мА")]
        public byte Amp_delta_BBR
        {
            get
            {
                return this.ampDeltaBbr;
            }
            set
            {
                this.ampDeltaBbr = value;
            }
        }
        /// <summary>
        /// Browsable(false) hides this from property grids, but it is still written at offset 15
        /// and listed by ToString.
        /// </summary>
        [Browsable(false)]
        [DisplayName("")]
        public byte bit_flag
        {
            get
            {
                return this.bitFlag;
            }
            set
            {
                this.bitFlag = value;
            }
        }
        /// <summary>
        /// Hidden from property grids, but its value still travels in the block and in ToString.
        /// </summary>
        [Browsable(false)]
        public int Num
        {
            get
            {
                return this.num;
            }
            set
            {
                this.num = value;
            }
        }
    }
}
