/*
 * Keeps the registrator connected to a remote server over TCP and forwards data to it.
 * InitializeWorker starts a BackgroundWorker whose loop checks the shared tcpClient field once a
 * second and, when it is not connected and server start is enabled, builds a new RegTcpClient. The
 * loop passes status strings and the new client through ReportProgress, and
 * OnWorkerProgressChanged subscribes to the client's events and starts it. The send helpers drop
 * data while tcpClient is null or disconnected. Incoming registration data goes to the mobile app,
 * the display, the TCP server, remoting and the WCF provider, and timer records are written to a
 * text file.
 */
using Brideno;
using Brideno.Dialogs.Registrators;
using Brideno.GeoCloudClient;
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Registration3
{
  public partial class Main_Form : Form, IMainRegWindow
  {
    private void InitializeWorker()
    {
      if (GetRunMobileAppSupport(Brideno.Reg3Config.Instance))
        StartMobileAppServer(this);

      // Planshet changes and outgoing chat messages are pushed to the server through the current
      // tcpClient.
      Registration.PlanshetChanged += OnPlanshetChanged;
      ServerChatForm.MessageSent += OnChatMessageSent;

      worker = new BackgroundWorker();
      worker.DoWork += RunConnectionLoop;
      // ReportProgress throws InvalidOperationException unless this is set, and the loop depends
      // on it for every status update.
      worker.WorkerReportsProgress = true;
      worker.ProgressChanged += OnWorkerProgressChanged;
      worker.RunWorkerAsync();
    }

    /// <exclude />
    private void OnWorkerProgressChanged(
      object sender,
      ProgressChangedEventArgs e)
    {
      if (e.UserState is string)
      {
        // The progress percentage works as a channel code: 0 shows a notification balloon, 1 sets
        // the status label, and any other value is ignored.
        switch (e.ProgressPercentage)
        {
          case 0:
            ShowNotification("Реестратор", e.UserState.ToString(), NotifyIconType.Info);
            break;
          case 1:
            statusLabel3.Text = e.UserState.ToString();
            break;
        }
      }
      // The new client arrives with percentage 0 as well, but because it is not a string it is
      // only handled here.
      if (true == (e.UserState is RegTcpClient))
      {
        var newClient = e.UserState as RegTcpClient;
        newClient.TCPDataReceived += OnTcpDataReceived;
        newClient.RegTcpClientComplited += OnRegTcpClientCompleted;
        StartTcpClientWork(newClient);
      }
    }

    private void RunConnectionLoop(object sender, DoWorkEventArgs e)
    {
      // The loop ends only when the form is disposed.
      while (!IsDisposed)
      {
        Thread.Sleep(1000);
        if (IsClientConnected)
          continue;
        // While server start is disabled the loop keeps polling every second, so turning it on
        // later takes effect without a restart.
        if (!Brideno.Reg3Config.Instance.DoStartServer)
          continue;
        try
        {
          worker.ReportProgress(0, LookupString(4666));
          worker.ReportProgress(1, LookupString(4718));
          Thread.Sleep(1000);
          // The previous client is closed before the field is replaced.
          if (tcpClient != null)
            tcpClient.Close();
          object serverAddress = GetServerAddress(Brideno.Reg3Config.Instance);
          ClientEnterInfo enterInfo = new ClientEnterInfo();
          SetClientName(enterInfo, Brideno.Reg3Config.Instance.NetName);
          SetClientWatcher(enterInfo, false);
          tcpClient = new RegTcpClient(1583, (string)serverAddress, enterInfo, null);
          // This sends the current planshet configuration, but only if the new client already
          // reports Connected.
          OnPlanshetChanged(null, null);
          worker.ReportProgress(0, LookupString(4750));
          worker.ReportProgress(0, tcpClient);
          worker.ReportProgress(1, LookupString(4750));
        }
        catch (Exception ex)
        {
          worker.ReportProgress(0, (string)LookupString(4792) + ex.Message);
          worker.ReportProgress(1, "");
          // After a failure the next attempt comes about 11 seconds later: 10 seconds here plus
          // the 1-second sleep at the top of the loop.
          Thread.Sleep(10000);
        }
      }
    }

    /// <exclude />
    private bool IsClientConnected
    {
      get
      {
        if (tcpClient != null)
        {
          if (tcpClient.Connected == true)
            return true;
        }
        return false;
      }
    }

    public void OpenServerChatForm()
    {
      ServerChatForm.Show();
    }

    private void DoNothing()
    {
    }

    private void OnPlanshetChanged(object a, EventArgs b)
    {
      if (tcpClient == null)
        return;
      if (tcpClient.Connected == false)
        return;
      tcpClient.EnqueueData(new PlanshCfgComplect(Registration.Planshet, Registration.PriborCfg));
    }

    private void OnTcpDataReceived(object a, TCPDataReceivedEventArgs b)
    {
      if (b.Data is ChatMessage)
      {
        ServerChatForm.AddMessage(b.Data as ChatMessage);
      }
      // A settings request is answered only when its ClientName equals this registrator's NetName.
      // The reply is the same configuration bundle that is sent when the planshet changes.
      if (b.Data is TcpClientSettingsRequest
        &&
        (b.Data as TcpClientSettingsRequest).ClientName == Brideno.Reg3Config.Instance.NetName)
      {
        tcpClient.EnqueueData(new PlanshCfgComplect(Registration.Planshet, Registration.PriborCfg));
      }
    }

    private void OnRegTcpClientCompleted(
        object a,
        RegTcpClientComplitedEventArgs b)
    {
      // Once Connected reports false, the connection loop builds a new client on one of its next
      // passes.
      ShowNotification("Реестратор", "Отключились от сервера", NotifyIconType.Warning);
      statusLabel3.Text = "";
    }

    private void OnChatMessageSent(object a, ChatMessageEventArgs b)
    {
      if (tcpClient == null)
        return;
      if (tcpClient.Connected == false)
        return;
      tcpClient.EnqueueData(GetChatMessage(b));
    }

    /// <exclude />
    private void SendToTcpClient(object a)
    {
      if (tcpClient == null)
        return;
      if (!tcpClient.Connected)
        return;
      tcpClient.EnqueueData(a);
    }

    public void OnDataReceived(object sender, DataReceiveEventArgs e)
    {
      SetMobileAppData(e.Data);
      UpdateDisplayValues((RegData)e.Data);
      currentData = e.Data as RegData;
      if (HasNewRegData(e.Data))
        RegDataSource = e.Data as RegData;
      // In RegData server mode only samples with new data are forwarded, so repeated samples do
      // not reach the server.
      if (Brideno.Reg3Config.Instance.ServerMode == ServerMode.RegData)
      {
        if (HasNewRegData(e.Data))
          SendToTcpClient(e.Data);
      }
      if (Brideno.Reg3Config.Instance.DoStartRemoting)
      {
        Brideno.RemotingRegData.CurrentRegData = e.Data as RegData;
        if (IsWcfProviderStarted() && (e.Data as RegData).HasNewData)
          Brideno.WcfDataProvider.SetProcRawData((Brideno.RegData)e.Data);
      }
      ToolRuningHours.Move(ConvertToDecimal(e.Data.Depth_M));
      RefreshLevelDisplay(GetDepthCm(e.Data));
    }

    private void OnDataCalcByTimer(object sender, NewDataAtDepthEventArgs e)
    {
      OneStepRecord record = (OneStepRecord)e.Record;
      MobileAppServer.SetData(record);
      ExportCurvesToFile(record);
      Brideno.RemotingRegData.CurrentData = e.Record;
      HandleRecordWarnings(record);
    }

    private void ExportCurvesToFile(OneStepRecord _1)
    {
      // The counter goes up before the write, so PROTOCOL counts attempts: if the third attempt
      // fails, the next file still shows PROTOCOL = 4.
      this.exportCount++;
      string filename = GetAppPath() + (string)LookupString(4930);
      StringBuilder sb;
      try
      {
        sb = new StringBuilder();
        sb.AppendLine("PROTOCOL = " + this.exportCount.ToString());
        sb.AppendLine((string)LookupString(4988) + GetDestIndex(_1).ToString());
        foreach (string key in _1.CurvesData.Keys)
          sb.AppendLine(key + " = " + _1.CurvesData[key].ToString());
        // Every comma becomes a dot, so a value written as "1,5" under a comma-decimal culture
        // appears as "1.5". Commas inside curve names change too.
        string s = sb.ToString().Replace(',', '.');
        byte[] bytes = encoding.GetBytes(s);
        // FileMode.Create truncates an existing file, so it only ever holds the latest record.
        using (FileStream fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
          fileStream.Write(bytes, 0, bytes.Length);
      }
      catch
      {
      }
    }
  }
}
