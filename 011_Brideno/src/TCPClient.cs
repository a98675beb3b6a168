/*
 * Drives the remote control service by sending text commands that begin with '#' through
 * BridenoMetrologyServer.PriborControlClient, and hands out registration records taken from queues
 * on BridenoMetrologyServer.BridenoServer. Most command methods first check that the control
 * client's Client exists and is connected, and otherwise do nothing; StartRegistring,
 * StopRegistring and SetDepth send without that check. The DataMonitorOn flag is shared state:
 * StartRegistring, StopRegistring, Disconnect and CollectData write it, and ReceiveData reads it
 * to decide when an ErrorRData record is handed out as the final one.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;

using System.Data.SqlTypes;
using Brideno.Dialogs;
namespace Brideno
{
    /// <summary>
    /// Exposed to COM so the workstation can drive the remote control service through this class;
    /// every call is forwarded to the static BridenoMetrologyServer clients rather than to the
    /// fields below.
    /// </summary>
    [ComVisible(true)]
    public class TCPClient : ITCPClient
    {
        #region Поля
        private AdditionalRegistratorData m_additionalData;
        public RegTcpClient client;
        private Queue<RegData> m_receiveData;
        private bool m_Connected;
        private string connection;
        private int gain;
        #endregion

        #region Свойства
          /// <summary>
          /// Not cached: read from the control client's current Client object on every access.
          /// </summary>
          private string MachineIP
        {

            get
            {
                return BridenoMetrologyServer.PriborControlClient.Client.remoteIP;
            }

        }

        /// <summary>
        /// Setting this changes only the server's monitoring flag; unlike StartRegistring and
        /// StopRegistring, no command goes to the device.
        /// </summary>
        public bool CollectData
        {
            get
            {
                return BridenoMetrologyServer.BridenoServer.DataMonitorOn ;
            }
            set
            {
                BridenoMetrologyServer.BridenoServer.DataMonitorOn = value;
            }      

        }

        /// <summary>
        /// Counts records still waiting in the server's RegData queue; records in ErrorRData are
        /// not included.
        /// </summary>
        public int QueueLength
        {
            get
            {
                return BridenoMetrologyServer.BridenoServer.RegData.Count;
            }

        }

        public AdditionalRegistratorData AdditionalData
        {
            get { return m_additionalData; }
        
        }
        #endregion

        #region Методы

        /// <summary>
        /// The reply to #GETGAIN goes through Convert.ToInt32. Without a live link the result is 0,
        /// the same value a real zero gain gives, so 0 alone does not show whether the device
        /// answered.
        /// </summary>
        public int GetGainPercent()
        {

 if(BridenoMetrologyServer.PriborControlClient.Client!=null) 
                  if (  BridenoMetrologyServer.PriborControlClient.Client.Connected)
                      return  Convert.ToInt32( BridenoMetrologyServer.PriborControlClient.SendCommand("#GETGAIN"));
                  else 
                      return 0;
               else return 0;
        }
        /// <summary>
        /// For g = 45 the text sent is "#SETGAIN 45"; without a live link the value is dropped with
        /// no error.
        /// </summary>
        public void SetGainPercent(int g)
        {
            if (BridenoMetrologyServer.PriborControlClient.Client != null)
                if (BridenoMetrologyServer.PriborControlClient.Client.Connected)
                     BridenoMetrologyServer.PriborControlClient.SendCommand("#SETGAIN "+g.ToString());

        }
        /// <summary>
        /// The flag is raised before the command so that ReceiveData stops treating an ErrorRData
        /// record as the last one while registration runs.
        /// </summary>
        public void StartRegistring()
        {
            BridenoMetrologyServer.BridenoServer.DataMonitorOn = true;
  BridenoMetrologyServer.PriborControlClient.SendCommand("#STARTREGISTRING");
        }

        /// <summary>
        /// Once the flag is cleared and RegData has drained, ReceiveData starts handing out the
        /// ErrorRData record marked as the end of the recording.
        /// </summary>
        public void StopRegistring()
        {
            BridenoMetrologyServer.BridenoServer.DataMonitorOn = false;
  BridenoMetrologyServer.PriborControlClient.SendCommand("#STOPREGISTRING");
        }

        /// <summary>
        /// The flag becomes 1 or 0: depth 120 with now = true sends "#FOCALLINE 120 1".
        /// </summary>
        public void SetDepth(int depth, bool now)
        {
                      BridenoMetrologyServer.PriborControlClient.SendCommand("#FOCALLINE "+depth.ToString()+" "+(now?1:0).ToString());

     
        }

        /// <summary>
        /// U comes before I, separated by spaces: U = 5 and I = 10 send "#SETUIPARAM 5 10".
        /// </summary>
        public void SetUI(int U, int I)
        {
            if (BridenoMetrologyServer.PriborControlClient.Client != null)
                if (BridenoMetrologyServer.PriborControlClient.Client.Connected)
                    BridenoMetrologyServer.PriborControlClient.SendCommand("#SETUIPARAM " + U.ToString()+" "+I.ToString());
        }

        /// <summary>
        /// Both names follow "#CONNECT_D", each separated by a single space.
        /// </summary>
        public void ConnectToRegistrator(string registrator, string pribor)
        {
            if (BridenoMetrologyServer.PriborControlClient.Client != null)
                if (BridenoMetrologyServer.PriborControlClient.Client.Connected)
                    BridenoMetrologyServer.PriborControlClient.SendCommand("#CONNECT_D " + registrator + " " + pribor);

        }

        /// <summary>
        /// This single-name form, sent as "#CONNECT_21" followed by the name, is the overload
        /// listed in ITCPClient.
        /// </summary>
        public void ConnectToRegistrator(string pribor)
        {
            if (BridenoMetrologyServer.PriborControlClient.Client != null)
                if (BridenoMetrologyServer.PriborControlClient.Client.Connected)
                    BridenoMetrologyServer.PriborControlClient.SendCommand("#CONNECT_21 "+pribor);

        }

        /// <summary>
        /// This method, CallTest, CallOSC and CallPriborControl each send one fixed command with no
        /// arguments, and only while the link is up.
        /// </summary>
        public void CallVoltage()
        {

            if (BridenoMetrologyServer.PriborControlClient.Client != null)
                if (BridenoMetrologyServer.PriborControlClient.Client.Connected)
                    BridenoMetrologyServer.PriborControlClient.SendCommand("#CALLVOLTAGE");
             

        }

        public void CallTest()
        {

            if (BridenoMetrologyServer.PriborControlClient.Client != null)
                if (BridenoMetrologyServer.PriborControlClient.Client.Connected)
                    BridenoMetrologyServer.PriborControlClient.SendCommand("#CALLTEST");


        }

        public void CallOSC()
        {

            if (BridenoMetrologyServer.PriborControlClient.Client != null)
                if (BridenoMetrologyServer.PriborControlClient.Client.Connected)
                    BridenoMetrologyServer.PriborControlClient.SendCommand("#CALLOSC");
         

        }

        /// <summary>
        /// Asks the station of that name for its planshet and configuration; null when there is no
        /// link or no answer came.
        /// </summary>
        public PlanshCfgComplect AskClientSettings(string clientName)
        {
            // The request carries only the station name, and whatever AskSettings returns is
            // passed straight back.
            if (BridenoMetrologyServer.PriborControlClient.Client != null)
                if (BridenoMetrologyServer.PriborControlClient.Client.Connected)
                    return BridenoMetrologyServer.PriborControlClient.AskSettings(new Brideno.Dialogs.Registrators.TcpClientSettingsRequest { ClientName = clientName });
            return null;
        }

        public void CallPriborControl()
        {
            if (BridenoMetrologyServer.PriborControlClient.Client != null)
                if (BridenoMetrologyServer.PriborControlClient.Client.Connected)
                    BridenoMetrologyServer.PriborControlClient.SendCommand("#CALLCONTROL");
        }
        /// <summary>
        /// Returns true only when TryToConnect reports success and the resulting Client also
        /// reports Connected.
        /// </summary>
        public bool TryConect()
        {
            if(BridenoMetrologyServer.PriborControlClient.TryToConnect())
                return BridenoMetrologyServer.PriborControlClient.Client.Connected;
           
            return false;
             
        }

        public void Connect(string clientName, string adr, ActiveProgressIndicator progr)
        {
            BridenoMetrologyServer.PriborControlClient.RunProgram() ;

          

        }

        public void Connect(string clientName, string adr)
        {
            BridenoMetrologyServer.PriborControlClient.SetAddress(adr);
        }
        

        /// <summary>
        /// Monitoring is switched off after the shutdown. Once RegData is empty, a later
        /// ReceiveData call can then return the leftover ErrorRData record marked as the end.
        /// </summary>
        public void Disconnect()
        {
            BridenoMetrologyServer.PriborControlClient.Shutdown();
  
            BridenoMetrologyServer.BridenoServer.DataMonitorOn=false;
                
        }

        private void DataReceived(object sender, TCPDataReceivedEventArgs e)
        {
            
        }
        #endregion

        #region IRegistrator Members


        /// <summary>
        /// The checks run in a fixed order. A missing RegData queue gives null. If RegData is
        /// empty, ErrorRData has a record and monitoring is off, that record is returned with
        /// end_rec set. Otherwise the next RegData record is returned. Example: with RegData empty,
        /// one record in ErrorRData and monitoring off, the first call returns that record marked
        /// end_rec and the next call returns null.
        /// </summary>
        public RegData ReceiveData()
        {
            if (BridenoMetrologyServer.BridenoServer.RegData == null) return null;
            
            if(BridenoMetrologyServer.BridenoServer.RegData.Count==0 // нет свежих данных
                && BridenoMetrologyServer.BridenoServer.ErrorRData.Count>0 // но имеется последняя запись ошибочная, либо это последняя задпись
                && BridenoMetrologyServer.BridenoServer.DataMonitorOn==false
               )  // и сейчас нет реестрации
            {
                RegData d = BridenoMetrologyServer.BridenoServer.ErrorRData.Dequeue();
                // A record without DataA is still removed from ErrorRData, so it is dropped and
                // the caller sees the same null as for an empty queue.
                if ((d == null) || (d.DataA==null) || (d.DataA.Length==0))  return null;
                d.end_rec = true;
                return d;
            }

            if (BridenoMetrologyServer.BridenoServer.RegData.Count == 0) return null;

            RegData data = BridenoMetrologyServer.BridenoServer.RegData.Dequeue();

            
            // An empty record here is also consumed and null returned even if more records wait
            // behind it, so a null does not by itself mean the queue is empty; QueueLength tells
            // the two apart.
            if ((data==null)||(data.DataA==null)||(data.DataA.Length==0)) return null;
                return data;
            
        }
        #endregion

       
        /// <summary>
        /// Tells the user when a completed request finds the registrator's connection closed.
        /// </summary>
        void client_Complited(object sender, RegTcpClientComplitedEventArgs e)
        {
            if(e!=null)
            {
                if(!e.Client.Connected)
                   MessageBox.Show("Реестратор не ответил на запрос");
                    
            }
        }
    }

	/// <summary>
	/// Класс является специализированным для работы в 
	/// многопоточном режиме при работе с TCP Socket-ом
	/// </summary>
	[ComVisible(true)]
	public interface ITCPClient
	{
		void StartRegistring();
		void StopRegistring();
		void CallVoltage();
		void CallTest();
		void CallOSC();
		void CallPriborControl();
		void SetGainPercent(int g);
        int GetGainPercent();

		int QueueLength {get;} //длина очереди сообщений в мс
		AdditionalRegistratorData AdditionalData { get; } //Данные управления усилением и порогом
		void SetUI(int U, int I);
		void SetDepth(int depth,bool now);
		/// <summary>
		/// Only this one-name overload is exposed through the interface; Connect, TryConect,
		/// AskClientSettings and CollectData exist on the class alone.
		/// </summary>
		void ConnectToRegistrator(string pribor);
		void Disconnect();
		RegData ReceiveData();
	}
}
