/*
 * Sends fixed-layout command frames that set a voltage or switch power, handing each to SendData
 * and trying again once when no success is reported.
 */
using System.Net.Sockets;
using Brideno.Registrators.Horiz;

namespace Brideno
{
	/// <summary>
	/// Обмен с регистратором Горизонт
	/// </summary>
	public partial class HorizBasicExchange
	{
		public static int PartSize=1024;

		/// <summary>
		/// Static, so every instance of the class shares one registrator reference.
		/// </summary>
		static HorizRegistrator privRegistrator;

		public void OpenDevice()
		{
		}

		public void SetModule(int num)
		{

		}

		public void Close()
		{

		}

		public bool Connected
		{
			get { return true; }
		}

		private byte[] CreateFrame(int send,out bool b)
		{
			b=true;
			return null;
		}

		public byte[] SendData(byte[] data,int speed,int time,int receiveCount,out bool ok)
		{
			ok=false;
			return null;
		}

		public void SetU(float u)
		{
			var val=SetUValue(u);
			//set voltage
			byte[] data={0x00,0x03,0x01,val,(byte)UcrcByteCalculate(val),0x00,0x00,0x00,0x00,0x00,0x00};
			bool ok=false;
			// At most two attempts; the loop ends early as soon as SendData sets ok.
			for(int i=0;i<2;i++)
			{
				SendData(data,i<2?1500:2000,100,2,out ok);
				if(ok)
					 break;
			}
		}

		public void SetPowerOnOff(bool on)
		{
			//set power
			byte[] data={0x00,0x03,0x01,on?(byte)0xFF:(byte)0xEF,on?(byte)0x00:(byte)0x01,0x00,0x00,0x00,0x00,0x00,0x00,0x00};
			bool ok=false;
			// Same two-attempt rule as SetU, with the frame's fourth and fifth bytes chosen by on.
			for(int i=0;i<2;i++)
			{
				SendData(data,i<2?1500:2000,100,2,out ok);
				if(ok)
					break;
			}
		}

		public string ReadAdapID()
		{
			return null;
		}

		public HorizBasicExchange()
		{
		}
	}
}
