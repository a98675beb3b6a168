/*
 * Computes a 16-bit table-driven CRC over bytes, high byte first, starting from zero; the
 * constructor builds the 256-entry table from the polynomial once, and every later checksum on the
 * instance reads it.
 */
using System;
using System.Runtime.CompilerServices;

namespace Brideno {
	public class Crc16 {
		
		ushort[] table;
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ushort ComputeChecksum(byte[] bytes) {
			ushort result = default(ushort);
			foreach (byte x in bytes) {
				// The high byte of the running CRC, XORed with the input byte, picks the table
				// entry; an empty array returns 0.
				result = (ushort)((result << 8) ^ this.table[((result >> 8) ^ x) & 0xFF]);
			}
			return result;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] ComputeChecksumBytes(byte[] bytes) {
			return BitConverter.GetBytes(this.ComputeChecksum(bytes));
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Crc16() {
			this.table = new ushort[256];
			ushort polynomial = 41213;
			int lastIndex = 255;
			for (int i = 0; i <= lastIndex; i++) {
				int shifted = i << 1;
				ushort bit8;
				if ((shifted & 256) != 0) {
					bit8 = 256;
				} else {
					bit8 = 0;
				}
				int entry = shifted;
				int lastShift = 9;
				for (int j = 0; j <= lastShift; j++) {
					entry = entry << 1;
					if ((entry & 65536) != 0) {
						entry = entry ^ polynomial;
					}
				}
				// The cast keeps only the low 16 bits of entry after OR-ing in bit8.
				this.table[i] = (ushort)(bit8 | entry);
			}
		}
	}
}
