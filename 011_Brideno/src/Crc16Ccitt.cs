/*
 * Computes a CRC-16 over bytes, high byte first, with generator polynomial 4129 and a seed of 0 or
 * 65535 chosen at construction; the constructor fills the lookup table both checksum methods
 * share.
 */
using System;
using System.Runtime.CompilerServices;

namespace Brideno {
	public class Crc16Ccitt {
		
		ushort[] table;
		
		ushort seed;
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ushort ComputeChecksum(byte[] bytes) {
			// Starting from the seed means an empty array returns the seed itself.
			ushort result = seed;
			foreach (byte x in bytes) {
				result = (ushort)((result << 8) ^ this.table[((result >> 8) ^ x) & 0xFF]);
			}
			return result;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] ComputeChecksumBytes(byte[] bytes) {
			return System.BitConverter.GetBytes(this.ComputeChecksum(bytes));
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Crc16Ccitt(InitialCrcValue initialValue) {
			this.table = new ushort[256];
			ushort initialCrcValue;
			if (initialValue == InitialCrcValue.Zeros) {
				initialCrcValue = 0;
			} else {
				initialCrcValue = 65535;
			}
			this.seed = initialCrcValue;
			int lastIndex = this.table.Length - 1;
			for (int i = 0; i <= lastIndex; i++) {
				// Each entry is i moved to the high byte, then shifted eight times, XOR-ing 4129
				// whenever bit 15 was set.
				ushort crc = (ushort)(i << 8);
				int lastBit = 7;
				for (int j = 0; j <= lastBit; j++) {
					if ((crc & 32768) != 0) {
						crc = (ushort)(crc << 1 ^ 4129);
					} else {
						crc = (ushort)(crc << 1);
					}
				}
				this.table[i] = crc;
			}
		}
	}
}
