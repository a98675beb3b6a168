using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using Brideno;
using Brideno.Registration;

namespace Registration3
{
    /// <summary>
    /// The state fields that the other Main_Form files set and read.
    /// </summary>
    public partial class Main_Form
    {
        public static RegScript RuningScript;

        private Random random;
        private DateTime startTime;
        private DateTime lastRecordTime;
        private DateTime lastBlinkTime;
        private DateTime RecordStartTime;
        private System.Windows.Forms.Timer dataTimer;
        private System.Windows.Forms.Timer receiveErrorTimer;
        private System.Windows.Forms.Timer idleTimer;
        private BackgroundWorker worker;
        private RalnoRia.ChatWindow ServerChatForm;
        private ChanelsViewDlg ChanelsViewDlg;
        /// <summary>Shows a text message (caption, text, icon) on the UI thread; OnServerTextMessage invokes it.</summary>
        private delegate void ChartState(string caption, string message, NotifyIconType icon);
        private ChartState chartState;

        private sealed partial class DelegateCache
        {
            /// <summary>The one instance whose methods the form passes as filters and converters.</summary>
            internal static readonly DelegateCache Converters = new DelegateCache();
        }

        /// <summary>The planshet and device configuration of the registration, as the form's own.</summary>
        private Planshet Planshet => Registration.Planshet;
        private PriborConfig PriborConfig => Registration.PriborCfg;
        private Dictionary<string, double> channelValues;
        private DataRecorder dataRecorder;
        private NotifyProc notifier;
        private Queue<RegData> pendingData;
        private bool isReady;
        private string captionText;
        private bool IsActive;
        private bool errorReportShown;
        private bool alarmPending;
        private bool blinkState;
        private int simulatedCounter;
        private int sequenceNumber;
        private int exportCount;
        private int baselineDepthCm;
        private int depthCm;
        private Brideno.Dialogs.Registration.MMKoefCorrectionForm koefCorrectionForm;
        private int ReferenceLevel;
        private int ThresholdLevel;
        private long lastRecordNumber;
        private decimal depthValue;
        private decimal imitationSpeed;
        private DepthImitationMode depthImitationMode;
        private RegData currentData;
        private RegData RegDataSource;
        private string filePath;
        private string planshetLabel;
        private FileStream outputStream;
        private Encoding encoding = Encoding.GetEncoding(1251);
        private RegTcpClient tcpClient;
        private AcousticViewForm acousticViewForm;
        private Brideno.Dialogs.Registration.BigDepth bigDepth;
        private Brideno.Dialogs.Registrators.TalrezoDepthImit depthImitDialog;
        private Brideno.Dialogs.Registrators.TalrezoForm talrezoForm;
        private Brideno.Dialogs.Registration.RemoteDepthForm remoteDepthForm;
        private Brideno.Dialogs.StayWarningForm stayWarningForm;
        private Brideno.Dialogs.SpectrsForm SpectrsView;
        private Brideno.Plugins.PFT_90_60_CLB_Form pftClbForm;
        private Brideno.Plugins.AksTaskForm taskForm;
        private ScriptingForm scriptingForm;
        private Brideno.Dialogs.ActiveProgressIndicator progressIndicator;
    }
}
