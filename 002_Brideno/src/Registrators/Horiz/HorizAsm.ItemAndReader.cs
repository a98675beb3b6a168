/*
 * Builds an in-memory assembly from a binary stream. ReadHorizAsm reads a one-byte item count,
 * then a fixed 16-byte record per item made of eight unsigned 16-bit words. It turns millimetre
 * words into metre decimals and names each item from the device settings table or from fixed
 * strings. HorizAsmItem holds both lengths and reports the container length instead of the device
 * length when the item is flagged as in a container. A non-zero BBR word attaches a nested adapter
 * item.
 */
using Brideno.Standard;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Registrators.Horiz
{
    public class HorizAsmItem
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return this.Name + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(1250) + this.LengthM.ToString() + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(22418);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetTotalHeigthPts(HorizAsmRes res)
        {
            return res.MtoPoint(this.LengthM);
        }

        public HorizAsmItem BBR { get; set; }
        public bool IsAdapter { get; set; }
        public bool IsInContainer { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// The reader sets IsInContainer only when the container length exceeds the device length,
        /// so this always returns the larger of the two lengths read for that item.
        /// </summary>
        public decimal LengthM { get
            {
                if (this.IsInContainer)
                {
                    return this.ContainerLengthM;
                }
                else
                {
                    return this.DeviceLengthM;
                }
            } }

        public decimal DeviceLengthM { get; set; }
        public decimal ContainerLengthM { get; set; }
        /// <summary>
        /// The cast truncates toward zero. Lengths from the reader are whole millimetres divided by
        /// 1000, so they round-trip exactly: 1500 gives 1.5 m and then 1500 again.
        /// </summary>
        public int LengthMM { get { return (int)(this.LengthM * 1000); } }

        public List<HorizAsmMethod> Methods { get; set; }
        public int DevID { get; set; }

        /// <summary>
        /// The prefix tested here is the same string the reader assigns to kind-2 adapters and to
        /// BBR children, so those items report true.
        /// </summary>
        public bool IsBBR
        {
            get
            {
                if (this.Name != null)
                    return this.Name.ToUpper().StartsWith(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(22428));
                return false;
            }
        }
    }

    public abstract class HorizAsmExtentions
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static HorizAsm ReadHorizAsm(System.IO.BinaryReader br)
        {
            HorizAsm asm = new HorizAsm();
            // The count is a single byte, so one assembly holds at most 255 items.
            int itemCount = br.ReadByte();
            List<HorizDeviceSettings> allSettings = HorizDeviceSettings.GetAllSettings();
            for (int i = 0; i < itemCount; i++)
            {
                int devId = br.ReadUInt16();
                // Lengths are stored in millimetres, for example a raw 1500 becomes 1.5 m.
                decimal deviceLength = br.ReadUInt16() / (decimal)1000;
                decimal containerLength = br.ReadUInt16() / (decimal)1000;
                int bbrLength = br.ReadUInt16();
                int adapterKind = br.ReadUInt16();
                // These three words are read and discarded so the reader stays aligned on the
                // start of the next 16-byte record.
                br.ReadUInt16();
                br.ReadUInt16();
                br.ReadUInt16();

                HorizAsmItem item = new HorizAsmItem
                {
                    DevID = devId,
                    IsAdapter = devId == 0,
                    DeviceLengthM = deviceLength
                };
                // When the container length is equal to or shorter than the device length, the
                // item stays out of a container and ContainerLengthM keeps its default of zero.
                if (containerLength > deviceLength)
                {
                    item.IsInContainer = true;
                    item.ContainerLengthM = containerLength;
                }

                if (item.IsAdapter)
                {
                    // Adapter kinds other than 1 and 2 leave Name null, so IsBBR is false for
                    // them.
                    if (adapterKind == 1)
                    {
                        item.Name = uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(22438);
                    }
                    if (adapterKind == 2)
                    {
                        item.Name = uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(22428);
                    }
                }
                else
                {
                    // If several settings share a type code, the first one in the list wins.
                    HorizDeviceSettings settings = allSettings.FirstOrDefault(s => s.DeviceTypeCode == devId);
                    if (settings != null)
                    {
                        item.Name = settings.Name;
                    }
                    else
                    {
                        item.Name = uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(22462);
                    }
                    // The BBR length is also in millimetres. The child is never placed in a
                    // container, so its LengthM is its device length.
                    if (bbrLength > 0)
                    {
                        item.BBR = new HorizAsmItem
                        {
                            Name = uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(22428),
                            IsAdapter = true,
                            DeviceLengthM = bbrLength / (decimal)1000
                        };
                    }
                }
                asm.Items.Add(item);
            }
            return asm;
        }
    }
}
