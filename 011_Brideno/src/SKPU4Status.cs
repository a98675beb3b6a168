/*
 * Decodes an SKPU1-4 status frame into text, joining the state, quality and mode sections with " |
 * ".
 */
using System;

namespace Brideno
{
	public class SKPU4Status:PrifilemerStatus
	{
		public override string GetStatus (ushort[] data)
		{
			try
			{
				base.GetStatus(data);
			
				String message ="";
				String newmesage="";		
		
				// ---------- ниже стоят все состояния прибора, проверка на данном уровне
				switch (data[17])			
				{		
					case 1: 
						message= "сигнал разрешен";
						break;
					case 0:  
						message= "сигнал запрещен";
						// When word 17 is 0, a word 226 of 0 ends decoding: "нет сигнала" if word
						// 199 is 1, otherwise "стоп". If the frame is too short for these indexes,
						// the message of the resulting exception is returned.
						if (Convert.ToInt16(data[226])== 0  && Convert.ToInt16(data[199]) == 1)   return "нет сигнала"; 
						if (Convert.ToInt16(data[226])== 0)  return "стоп";	
						break;
				}
	
				switch (data[29])			
				{			
					case 5: newmesage="качество плохое"; break;
					case 4: newmesage="удержание скорости"; break;
				}
				if (newmesage!="") 
				{ 
				if (message!="") message+=" | "; 
					 	message+= newmesage; 
				}	
	
				newmesage="";
				switch (Convert.ToInt16(data[76]))			
				{		
					case 3: newmesage="самотест"; 	break;
					case 2: newmesage="замер по тем"; break;
					case 1:  newmesage="замер"; break;
					
				}
				if (newmesage!="") 
				{ 
					if (message!="") message+=" | "; 
					 	message+= newmesage; 
				}
			
				return message;
			}
			catch(Exception e)
			{
			
				return e.Message;
			}
			
		}
	}
}
