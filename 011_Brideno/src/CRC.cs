using System.Runtime.CompilerServices;

namespace Brideno {
	public static class CRC {
		
		static byte[] CRC8;
		
		static byte[] CRC8x;
		
		static byte[] CRC8i;
		
		static ushort[] CRC16Table;
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte Calc_CRC8(byte[] data, int start, int len) {
			byte num = 0;
			// Covers data[start] through data[start+len-1]; len 0 gives num2 = start-1, so the
			// loop is skipped and 0 is returned.
			int num2 = (int)(start + len - 1);
			for (int i = start; i <= num2; i++) {
				byte dat = data[i];
				// CRC8 is never filled in this class, so it must be assigned before any call or
				// indexing throws.
				num = CRC8[num ^ dat];
			}
			return num;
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
				int index = (int)((result ^ dat) & 0xFF);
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
			int upperBound = (int)(array.Length - 1);
			for (int i = 0; i <= upperBound; i++) {
				array[i] = (ushort)data[i];
			}
			return CRC16(array);
		}
	}
}
