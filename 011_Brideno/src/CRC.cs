using System;
using System.Runtime.CompilerServices;

namespace Brideno {
	public static class CRC {
		
		static byte[] CRC8;
		
		static byte[] CRC8x;
		
		static byte[] CRC8i;
		
		static ushort[] CRC16Table;
		
		/// <summary>
		/// Fills the tables: CRC8 is the Dallas/Maxim CRC-8 (reflected polynomial 0x8C, the same
		/// one A485PortReader.crc8 computes bit by bit), CRC16Table the reflected CRC-16 with
		/// polynomial 0xA001 that the table form of CRC16 below takes.
		/// </summary>
		static CRC() {
			CRC8 = new byte[256];
			CRC16Table = new ushort[256];
			for (int i = 0; i < 256; i++) {
				int c8 = i, c16 = i;
				for (int b = 0; b < 8; b++) {
					c8 = (c8 & 1) != 0 ? (c8 >> 1) ^ 0x8C : c8 >> 1;
					c16 = (c16 & 1) != 0 ? (c16 >> 1) ^ 0xA001 : c16 >> 1;
				}
				CRC8[i] = (byte)c8;
				CRC16Table[i] = (ushort)c16;
			}
		}
		
		/// <summary>
		/// Returns the command with its CRC8 appended as the last byte.
		/// </summary>
		public static byte[] Add_CRC8(byte[] data) {
			byte[] res = new byte[data.Length + 1];
			Array.Copy(data, res, data.Length);
			res[data.Length] = Calc_CRC8(data);
			return res;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte Calc_CRC8(byte[] data, int start, int len) {
			byte crc = 0;
			// Covers data[start] through data[start+len-1]; len 0 gives lastIndex = start-1, so the
			// loop is skipped and 0 is returned.
			int lastIndex = start + len - 1;
			for (int i = start; i <= lastIndex; i++) {
				byte dat = data[i];
				crc = CRC8[crc ^ dat];
			}
			return crc;
		}
		
		public static byte Calc_CRC8(byte[] data, int len) {
			return Calc_CRC8(data, 0, len);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte Calc_CRC8(byte[] data) {
			byte result = default(byte);
			foreach (byte dat in data) {
				result = CRC8[result ^ dat];
			}
			return result;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ushort CRC16(ushort[] data) {
			ushort result = default(ushort);
			foreach (ushort dat in data) {
				// Only the low byte of each word is folded in; the high byte of each ushort is
				// ignored.
				int index = (result ^ dat) & 0xFF;
				result = (ushort)(CRC16Table[index] ^ (result >> 8));
			}
			return result;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ushort GetCRC16(ushort[] data) {
			return CRC16(data);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ushort GetCRC16(byte[] data, int len) {
			// Widens each byte to a word, so the result equals CRC16 over the same byte values;
			// len must not exceed data.Length.
			ushort[] array = new ushort[len];
			int upperBound = array.Length - 1;
			for (int i = 0; i <= upperBound; i++) {
				array[i] = data[i];
			}
			return CRC16(array);
		}
	}
}
