/*
 * Decodes one frame of 16-bit device status words into a status string, and serves as the base for
 * GFK73Status. Early checks on frame length and key words return a single message. Otherwise
 * several state texts are joined with " | " in a fixed order. Any exception raised while decoding
 * is returned as the message text instead of being thrown.
 */
using System;

namespace Brideno
{
	public partial class GF40Status:PrifilemerStatus
	{
		/// <summary>
		/// Index of an extra word that is checked for the value 2017 before the main state checks;
		/// the check is skipped when this index equals 18.
		/// </summary>
		protected int StatusChannel;
		
		protected virtual bool DoCheck 
		{
			get { return true; }
		}
		
		public override string GetStatus(ushort[] data)
		{
		
		  try
		{
			 base.GetStatus(data);
			
			// Fewer than 30 words (word 29 is read below) is treated as no data, which the plugin
			// counts as a stop.
			if (data.Length < 30) return "нет данных"; 
			// Accepted frames are 30 to 37 words long. A zero in word 14 or in word 17 ends
			// decoding with its own message.
			if (data.Length > 37) return "лишние данные";
			if (Convert.ToInt16(data[14]) == 0) return " антипаразит не вкл";
			if ((Convert.ToInt16(data[17]) == 0)) return "радар не отвечает";
			 
			
			String message ="";
			String newmesage="";		
		
			// With StatusChannel at 18 this block is skipped, and word 18 is then read only by the
			// state switch below.
			if (StatusChannel!=18)
			{
				
				switch (data[StatusChannel])			
				{		
					case 2017: message= "Сильная радиопомеха";break; //  - сильный уровень помех, выше критического
				} 			
				if (message!="")  return message;  
			}
			
			// ---------- ниже стоят все состояния прибора, проверка на данном уровне
			switch (data[18])			
			{		
				case 1: 
					message= "сигнал разрешен";
					if (Convert.ToInt16(data[issignal])==2003 )  return "сильные помехи";break;
				case 0:  
					message= "сигнал запрещен";		
					if (Convert.ToInt16(data[issignal])< 40 && Convert.ToInt16(data[ploho_t_outer]) == 1)  return "стоп";	
					if (Convert.ToInt16(data[ploho_t_outer]) == 1)   return "нет сигнала, слабый"; 
					break;
			}
	
			// Each later section fills newmesage and appends it after a " | " separator only when
			// earlier text exists. For example, word 18 = 1, word 20 = 4, word 29 = 1 and no other
			// matches gives "сигнал разрешен | удержание скорости | замер".
			switch (data[20])			
			{			
				case 5: newmesage="качество плохое"; break;
				case 4: newmesage="удержание скорости"; break;
				case 2: 
					newmesage="удержание нуля"; 	
					if (Convert.ToInt16(data[18])==0 &&  Convert.ToInt16(data[21])==0 && Convert.ToInt16(data[19])==0 
					    && Convert.ToInt16(data[issignal])< 40 && Convert.ToInt16(data[ploho_t_outer]) == 1) return "стоп";
					break;	
			}
			if (newmesage!="") 
			{ 
				if (message!="") message+=" | "; 
					 	message+= newmesage; 
			}	
	
			newmesage="";
			// Convert.ToInt16 throws OverflowException for a word above 32767; the catch turns
			// this into the returned text.
			switch (Convert.ToInt16(data[29]))			
			{		
				case 3: newmesage="самотест"; 	break;
				case 2: newmesage="замер по темп"; break;
				case 1:  newmesage="замер"; break;
					
			}
			if (newmesage!="") 
			{ 
				if (message!="") message+=" | "; 
					 	message+= newmesage; 
			}
	
	
			newmesage="";
			switch (Convert.ToInt16(data[16]))			
			{		
				case 15: newmesage="подстройка"; break;
					
			}
		
			if (newmesage!="") 
			{ 
				if (message!="") message+=" | "; 
					 	message+= newmesage; 
			}	
	
			newmesage="";
			switch (data[issignal])			
			{		
						
				case 2000: newmesage="тихий"; break;
				case 2002: newmesage="средний"; break;
				case 2003: newmesage="громкий"; break;
			}
			if (newmesage!="") 
			{ 
				if (message!="") message+=" | "; 
				message+= newmesage;
			}
		
			// The two words after ploho_t_outer carry separate flags, and each is reported when it
			// equals 1.
			int tem=ploho_t_outer+1;
			newmesage="";
				switch (Convert.ToInt16(data[tem]))			
				{		
					case 1: newmesage="плохое качество сигнала"; break;
				}
			if (newmesage!="") 
			{ 
				if (message!="") message+=" | "; 
				message+= newmesage;
			}
		tem=ploho_t_outer+2;
			newmesage="";
			switch (Convert.ToInt16(data[tem]))			
			{		
				case 1: newmesage="низкий уровень сигнала"; break;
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
