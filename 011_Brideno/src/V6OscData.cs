/*
 * Wraps an array of 16-bit samples, stored by reference through the Data property.
 */
namespace Brideno {
	public class V6OscData {
		
		int xTrigger;
		
		ushort[] mData;
		
		public V6OscData(ushort[] d) {
			this.Data = d;
		}
		
		public ushort[] Data {
			get {
				return this.mData;
			}
			set {
				ushort[] v = value;
				this.mData = v;
			}
		}
	}
}
