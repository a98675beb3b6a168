using System;
using System.Runtime.CompilerServices;

namespace Brideno {
	public class Crc16 {
		
		ushort[] table;
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ushort ComputeChecksum(byte[] bytes) {
			ushort result = default(ushort);
			foreach (byte x in bytes) {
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
			ushort num = (ushort)41213;
			int num3 = 255;
			for (int i = 0; i <= num3; i++) {
				int num4 = i << 1;
				ushort num5;
				// Bit 8 of i<<1 is bit 7 of i; it is copied into bit 8 of the table entry.
				if ((num4 & 256) != 0) {
					num5 = 256;
				} else {
					num5 = 0;
				}
				int num6 = num4;
				int num7 = 9;
				for (int j = 0; j <= num7; j++) {
					num6 = num6 << 1;
					if ((num6 & 65536) != 0) {
						// 41213 is 0xA0FD; bit 16 is tested after each of the ten shifts.
						num6 = num6 ^ (int)num;
					}
				}
				// The cast keeps only the low 16 bits of num6 after OR-ing in num5.
				this.table[i] = (ushort)((int)num5 | num6);
			}
		}
	}
}
