/*
 * Keeps the process-wide state of a logging session and runs each incoming device frame through
 * it. Receive is the entry point: it derives extra channels for a frame and hands the frame to
 * plugins, processors, the UI and the WCF provider. It then groups frames by depth step into
 * _currentRecord, and when the depth leaves that step it finishes the record, storing it in
 * Session while Registring is on. A two-second timer sets _doShow so that Receive also publishes a
 * preview built from the latest frames. Assigning Planshet or PriborCfg resets dependent state and
 * reloads plugins, whose events call back into this class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using Brideno;
using Brideno.Parser;
using Brideno.Registration;
using Brideno.Registrators;

namespace Registration3
{
  public abstract class Registration
  {
    #region Все данные

    public static List<int> M_Marks = new List<int>();
		static Timer _timer = new Timer();
		static bool _doShow = false;
    static TauProcessor tauProcessor = new TauProcessor();
    static DelayProcessor delayProcessor = new DelayProcessor();
    static long _prevCounter = 0;
    static ExpressionParser parser = new ExpressionParser();
    static long _maxTenseSearchDelay = 20;
    public static bool ResearchMode = false;
    public static ResearchForm ResearchForm = new ResearchForm();
    /// <summary>
    /// Frames of the depth step now being filled; replaced when the step changes, on ClearData and
    /// when a planshet is assigned.
    /// </summary>
    static OneStepRecord _currentRecord = new OneStepRecord(0);
    /// <summary>
    /// XML clone of the configured channels, used only for timer previews; it is built on the first
    /// preview in a step and dropped when the step or the configuration changes.
    /// </summary>
    static ChanelInfoCollection _chanelsCopy;
    public static DateTime StartRecordTime = DateTime.Now;
    static PerfCounter _perfCounter = new PerfCounter();
    static StopWatchReporter _stopWatch = new StopWatchReporter();
    /// <summary>
    /// Error texts per channel from the previous frame; CheckErrorChannels reports only channels
    /// whose text changed since then.
    /// </summary>
    static Dictionary<string, string> _prevErrorChannels = new Dictionary<string, string>();
    /// <summary>
    /// Time of the last shown error notification, used to space notifications more than a second
    /// apart.
    /// </summary>
    static DateTime _lastErrorTime = DateTime.Now;

    /// <summary>
    /// Runs once before first use. It starts the preview timer, reopens the last research task if
    /// its file still exists, and starts remoting when configured, ignoring any failure there so
    /// the class still initializes.
    /// </summary>
    static Registration()
    {
			// Таймер для отображения окна с прогрессом записи
      _timer.Interval = 2000;
      // This is a WinForms timer, so Tick runs on the UI thread; it only raises _doShow, which
      // Receive consumes and clears.
      _timer.Tick += (s, e) => _doShow = true;
      _timer.Start();

      ResearchForm = new ResearchForm();
      if (Reg3Config.Instance.CurrentTask != null)
      {
        if (File.Exists(Reg3Config.Instance.CurrentTask))
          ResearchForm.Research = XmlSerrializedObject.FromFile<Research>(Reg3Config.Instance.CurrentTask);
      }
      ResearchForm.LoadPlanshet += ResearchForm_LoadPlanshet;

      if (Reg3Config.Instance.DoStartRemoting)
      {
        try
        {
          RemotingRegData.StartRemoting();
        }
        catch
        {
        }
      }

      // Messages from the delay processor appear as info notifications for three seconds.
      delayProcessor.ShowSplashWindowMessage += DelayProcessor_ShowSplashWindowMessage;
    }

    static void DelayProcessor_ShowSplashWindowMessage(object sender, TextEventArgs e)
    {
      ShowNotifyMessage("Регистрация", e.Text, NotifyIconType.Info, 3000);
    }

    static void ResearchForm_LoadPlanshet(object sender, EventArgs e)
    {
      // The planshet file name arrives as the sender; senders of other types are ignored.
      if (sender is string)
        MainForm.LoadPlanshet(Planshet.FromFile(sender as string));
    }

    static void UpdatePriborNumber(object sender, EventArgs e)
    {
      if (sender is Planshet)
        MainForm.SetPriborNumber((sender as Planshet).PriborNumber.ToString());
    }

    /// <summary>
    /// Passed to every frame as the Triger channel, 1 or 0.
    /// </summary>
    public static bool Triger { get; set; }

		public static DataProcessor DataProcessor { get; set; } = new DataProcessor();
		private static RecSession _session;

		/// <summary>
		/// Абстракция интерфейса метода регистратора, в котором должна располагаться данная логика
		/// </summary>
		public static RecSession Session
		{
			get
			{
				// Created lazily with the configured depth step, so Reg3Config must be loaded
				// before the first access.
				if (_session == null)
					_session = new RecSession(Reg3Config.Instance.Step);
				return _session;
			}
		}

    static bool _registring = false;
		public static bool Registring
		{
			get => _registring;
			set
			{
        // Clearing the previous errors means the first frame after a toggle only records a
        // baseline and reports nothing.
        _prevErrorChannels.Clear();
				_registring = value;

				// The previous step depth is forgotten, so SetManualMM has nothing to mark until a
				// step is stored again.
				Session.PrevSkDepth = null;

        MainForm.SetRegistring(value);
        MainForm.EnableMenues();

				// Если не идет запись - прерываем все задержки обработки
				if (!Registring)
					delayProcessor.Stop();
			}
		}

    // Alt+R
    static bool _recording = false;
		public static bool Recording
		{
			get => _recording;
			set
			{
				// The start time is reset only on a switch from off to on; setting true again
				// keeps the running time used by the Time channel.
				if (value && value != _recording) // Включение записи
					StartRecordTime = DateTime.Now;
        _recording = value;
        MainForm.EnableMenues();
			}
		}

		public static void ShowNotifyMessage(string title, string msg, NotifyIconType icon, int time)
		{
			MainForm.ShowNotifyMessage(title, msg, icon, time);
		}

		public static void ShowNotifyMessage(string title, string msg, NotifyIconType icon)
		{
			// Default display time is five seconds, doubled for errors.
			int time = 5000;
			if (icon == NotifyIconType.Error)
				time = 10000;
			ShowNotifyMessage(title, msg, icon, time);
		}

		/// <summary>
		/// Абстракция интерфейса основного окна программы регистратора
		/// </summary>
		public static IMainRegWindow MainForm { get; set; }

		public static event EventHandler<EventArgs> PlanshetChanged;

		static Planshet _planshet;
		public static Planshet Planshet
		{
			get => _planshet;
			set
			{
				_stopWatch = new StopWatchReporter();
				_stopWatch.Start("Planshet");
				MobileAppServer.SetPlanshet(value);
				// The instrument number is shown for a non-null new value, and again below if an
				// assembly replaces it.
				if (value != null && value != _planshet)
					UpdatePriborNumber(value, EventArgs.Empty);

				var recalculated = false;
				// recalculated means a planshet with a different name replaces a loaded one; first
				// means none was loaded. Reassigning one with the same name takes neither path, so
				// plugins are not reloaded and PlanshetChanged is not raised.
				var first = _planshet == null;
				if (_planshet != null && value.Name != _planshet.Name)
				{
					recalculated = true;
					var registrator = Registrator.Current;
					// On a switch, the current registrator is closed unless it is a
					// TcpClientRegistrator or HorizRegistrator.
					if (registrator != null && !(registrator is TcpClientRegistrator) && !(registrator is HorizRegistrator))
						registrator.Close(null);

					MainForm.CloseChannelsView();
					MainForm.CloseRegByTimeWindow();
					_stopWatch.Stop("Close");

					// The assembly file is resolved next to the planshet file. When it exists for
					// an assembly planshet, a planshet built from it is saved under the same file
					// name and used in place of value.
					var asmFile = Path.Combine(Path.GetDirectoryName(value.FileName), value.AssemblyFile);
					if (value.IsAssembly && File.Exists(asmFile))
					{
						var plt = XmlSerrializedObject.FromFile<Asm>(asmFile).CreatePlanshet(value);
						plt.FileName = value.FileName;
						plt.Save();
						value = plt;
						UpdatePriborNumber(value, EventArgs.Empty);
					}
					_stopWatch.Stop("Assembly");
				}
				_stopWatch.Stop("Check");

				foreach (var plugin in Plugins)
					if (plugin is BasePlugin)
						(plugin as BasePlugin).Planshet = value;
				_stopWatch.Stop("Plugins");

				_planshet = value;
				// The caption shows the folder holding the file: for a file inside a folder named
				// Wells it ends with the planshet name and [Wells].
				var folder = Path.GetFileName(Path.GetDirectoryName(_planshet.FileName));
				MainForm.SetCaptionText($"{MainForm.WindowCaption} - {value.Name} [{folder}]");
				Reg3Config.Instance.LastPlanshet = _planshet.FileName;
				_planshet.Roads.OrderRoads();
				// Dropping the cached configuration makes the next PriborCfg read load the one
				// named by this planshet.
				_prbcnfg = null;
				_currentRecord = new OneStepRecord(0);
				MainForm.CloseAcousticWindow();
				CommonCurvesExtentions.ApplyToPlanshet(Planshet);
				_stopWatch.Stop("Curves");
				MainForm.SetPlanshet(value);
				_stopWatch.Stop("SetPlanshet");
				MainForm.MainPanelRender();
				MainForm.MainPanelTablePaneRender();
				_stopWatch.Stop("Render");

				// Plugins load on the first planshet and on a name change; the event fires only on
				// a name change.
				if (recalculated || first)
					LoadPlugins();

				if (recalculated)
					PlanshetChanged?.Invoke(value, EventArgs.Empty);

				WcfDataProvider.Plt = value;
				MainForm.UpdateBigDepth();
				Brideno.GeoCloudClient.CloudClient.Instance.CurrentPlanshet = value;
				_stopWatch.Stop();
			}
		}

		static PriborConfig _prbcnfg;

		public static PriborConfig PriborCfg
		{
			get
			{
				// Loaded on the first read after a reset. An empty instrument name stores an empty
				// configuration straight in the field, skipping the setter, so no plugins are
				// loaded and no channels are merged. A missing file goes through the setter with
				// an empty configuration.
				if (_prbcnfg == null)
				{
					if (Planshet.PriborName == string.Empty)
					{
						ShowNotifyMessage("Конфигурация прибора", "Не указан прибор в планшете " + Planshet.PriborName, NotifyIconType.Error);
						_prbcnfg = new PriborConfig();
					}
					else
					{
						// The path is the configuration folder path, the instrument name and .cfg
						// joined without a separator.
						var s = RegPaths.CfgPath + Planshet.PriborName + ".cfg";
						if (File.Exists(s))
							PriborCfg = PriborConfig.FromFile(s);
						else
						{
							PriborCfg = new PriborConfig();
							ShowNotifyMessage("Конфигурация прибора", "Не найден файл конфигурации прибора " + Planshet.PriborName, NotifyIconType.Error);
						}
					}
				}
				return _prbcnfg;
			}
			set
			{
				_prbcnfg = value;
				// LoadPlugins runs here, before the planshet channels are merged below.
				MainForm.SetRegByTimeStabTime(value.StabTime);
				LoadPlugins();
				if (Registrator.CurrentConnected)
					Registrator.Current.CurrentConfig = value;
        // The preview clone is dropped so the next preview clones the new channel list.
        _chanelsCopy = null;
				
				var context = new
        {
          pltCh = Planshet.Channels
        };
        // Copy chanels
        PriborCfg.Chanels.RemoveAll(ch => context.pltCh.Any(plch => plch.ChanelName.ToLower() == ch.ChanelName.ToLower()));
				PriborCfg.Chanels.AddRange(context.pltCh.ToArray());

        foreach (var ch in PriborCfg.Chanels)
          ch.ChanelName = ch.ChanelName.ToLower();
			}
		}

		static IRegPlugin[] _plugins = new IRegPlugin[0];
		public static IRegPlugin[] Plugins
		{
			get => _plugins;
			// The new plugin set is also handed to a connected registrator.
			set
			{
				_plugins = value;
				if (Registrator.CurrentConnected)
					Registrator.Current.Plugins = value;
			}
		}

		public static void LoadPlugins()
		{
			// Reading the configuration may load it through the PriborCfg setter, which loads the
			// plugins itself; in that case they are not loaded a second time.
			var loaded = Plugins;
			_ = PriborCfg;
			if (Plugins != loaded)
				return;

			// Old plugins are closed before new ones are created; they remain in Plugins until the
			// assignment at the end.
			foreach (var plugin in Plugins)
				plugin.Close();

			var plugins = new List<IRegPlugin>();
			// Libraries from the instrument configuration come first, then the common ones. Blank
			// entries are skipped, and a library that fails to load is reported and left out
			// without stopping the rest.
			var libs = PriborCfg.Libs.ToList();
			libs.AddRange(Reg3Config.Instance.CommonLibs);
			for (int i = 0; i < libs.Count; i++)
			{
				try
				{
					if (libs[i].Trim().Length == 0)
						continue;
					// Through these handlers a plugin can send registrator commands, replace the
					// planshet, request redraws, clear data and show messages.
					IRegPlugin plugin = (IRegPlugin)Utils.CreateRegPlugin(libs[i], Planshet, PriborCfg);
					plugin.SendRegCommand += Plugin_SendRegCommand;
					plugin.SetNewPlanshet += Plugin_SetNewPlanshet;
					plugin.ReRenderMainPanel += Plugin_ReRenderMainPanel;
					plugin.UpdateSidePanel += Plugin_UpdateSidePanel;
					plugin.ClearAllData += Plugin_ClearAllData;
					plugin.TextMessage += Plugin_TextMessage;
					plugins.Add(plugin);
				}
				catch (Exception ex)
				{
					ShowNotifyMessage("Ошибка загрузки модуля", "Не удалось загрузить модуль " + libs[i] + "\r\n" + ex.Message, NotifyIconType.Error);
				}
			}
			Plugins = plugins.ToArray();
		}

		static void Plugin_UpdateSidePanel(object sender, EventArgs e)
    {
      MainForm.ResetSidePanel();
    }

    static void Plugin_TextMessage(object sender, TextMessageEventArgs e)
    {
      ShowNotifyMessage(e.Title, e.Message, e.Icon);
    }

    static void Plugin_ClearAllData(object sender, EventArgs e)
    {
      ClearData();
      MainForm.MainPanelRender();
    }

    static void Plugin_SetNewPlanshet(object sender, SetNewPltEventArgs e)
    {
      // A null planshet from a plugin is ignored.
      if (e.Planshet != null)
        Planshet = e.Planshet;
    }

    static void Plugin_ReRenderMainPanel(object sender, EventArgs e)
    {
      MainForm.MainPanelRender();
      MainForm.MainPanelTablePaneRender();
    }

    static void Plugin_SendRegCommand(object sender, RegCmdEventArgs e)
    {
      // Commands are dropped when no registrator is connected.
      if (Registrator.CurrentConnected)
        Registrator.Current.PerformComand(e.Command, null);
    }

    #endregion
    #region Методы

    public static RecSession GetSession()
    {
      return Session;
    }

    /// <summary>
    /// Сброс всех данных прибора
    /// </summary>
    public static void ClearData()
    {
      // Empties the session and starts an empty current record at index zero.
      Session.Clear();
      _currentRecord = new OneStepRecord(0);
    }

    /// <summary>
    /// Событие, возникающее при появлении новых данных по текущей отметке
    /// </summary>
    public static event EventHandler<NewDataAtDepthEventArgs> NewDataAtDepth;
		public static event EventHandler<RawDataReceivedEventArgs> RawDataReceived;
		public static event EventHandler<NewDataAtDepthEventArgs> ChannelsCalculated;
		public static event EventHandler<NewDataAtDepthEventArgs> DataCalcByTimer;


		/// <summary>
		/// Производит загрузку планшета
		/// </summary>
		/// <param name="fileName"></param>
		public static void LoadPlanshet(string fileName)
    {
      Planshet = Planshet.FromFile(fileName);
    }

    /// <summary>
    /// Перерасчет всех данных на основании данных, храняющихся в Session
    /// </summary>
    public static void ReCalculateAll()
    {
      if (Session != null)
        Session.ReCalculateAll(Planshet);
    }

    /// <summary>
    /// Команда для входа в режим регистрации при поднятии прибора с отметки
    /// </summary>
    public static void StartRegOnPoint()
    {
    }

    /// <summary>
    /// Команда для указания отметки ММ
    /// </summary>
    public static void SetManualMM()
    {
      // Marks a manual MM on the last stored step and its two neighbours. With PrevSkDepth 1000
      // and step 10, the records at 990, 1000 and 1010 are flagged and stored again; depths
      // without data are skipped.
      var prevDepth = Session.PrevSkDepth;
      if (prevDepth.HasValue)
      {
        var b = Session.PrevSkDepth.Value;
        int step = Session.Step;
        var depths = new[] { b - step, b, b + step };
        for (int i = 0; i < depths.Length; i++)
        {
          long depth = depths[i];
          var r = (OneStepRecord)Session.GetData(depth);
          if (r != null)
          {
            r.MM.MMPresent = true;
            r.MM.IsManual = true;
            Session.AddRecord(r);
          }
        }
        MainForm.MainPanelRender();
      }

      // Frames of the step still being filled are flagged too, so the mark is carried into that
      // record when it is completed.
      if (_currentRecord != null)
      {
        foreach (var r in _currentRecord.RawData)
        {
          r.MM.MMPresent = true;
          r.MM.IsManual = true;
        }
      }
    }

    public static void Receive(RegData r)
    {
      // Runs first for each frame, before any channel is derived.
      CheckErrorChannels(r);

      // _prevCounter follows DepthCM only on jumps larger than _maxTenseSearchDelay. Starting from
      // 100, a depth of 115 leaves it at 100, while 125 moves it to 125.
      if (Math.Abs(_prevCounter - r.DepthCM) > _maxTenseSearchDelay)
        _prevCounter = r.DepthCM;

      // Plugins see the raw frame before any channel is derived.
      foreach (var plugin in Plugins)
        plugin.RegDataReceived(r);

      RegistredData data = new RegistredData(r, PriborCfg, Planshet);
			// Constant names are lowercased, as is the result channel name below.
			var constants = new Dictionary<string, double>();
			foreach (var constant in Reg3Config.Instance.TenseConstants.Collection)
				Utils.Set(constants, constant.Name.ToLower(), constant.Value);

			string s = Reg3Config.Instance.TenseResultChannel.ToLower();
      // TenseACPNum is one-based, so 3 selects DataA[2]; that value is passed to the expression as
      // the constant acp after a cast to short. An empty expression or an index outside DataA
      // skips the calculation, and a failing expression leaves the channel unset.
      int acpIndex = Reg3Config.Instance.TenseACPNum - 1;
      if (Reg3Config.Instance.TenseExpression.Trim().Length > 0 && acpIndex >= 0 && acpIndex < r.DataA.Length)
      {
        try
        {
          Utils.Set(constants, "acp", (short)r.DataA[acpIndex]);
          double tense = parser.Parse(Reg3Config.Instance.TenseExpression, constants);
          Utils.Set(data.Chanels, s, tense);
        }
        catch
        {
        }
      }

      // Time is the number of seconds since StartRecordTime while registering by time or
      // recording, otherwise 0.
      if (MainForm.IsTimeRegistring() || Recording)
        Utils.Set(data.Chanels, "Time", (DateTime.Now - StartRecordTime).TotalSeconds);
      else
        Utils.Set(data.Chanels, "Time", 0d);

      Utils.Set(data.Chanels, "Triger", Triger ? 1d : 0d);

      Talrezo.SetChannels(data.Chanels);
      BluetoothACPower.SetUIChannels(data.Chanels);
      AktorGekatControlerBase.SetUIChannels(data);

      tauProcessor.Process(data, PriborCfg);

      // In EveryFrame mode the user format file gets each frame with new data while recording.
      if (r.HasNewData && Recording && Planshet.UserFormat.Enabled &&
          Planshet.UserFormat.RecMode == UserDataRocordMode.EveryFrame)
        UserFormatExtentions.AddFrameToCurrentFile(Planshet.UserFormat, data);

      foreach (var plugin in Plugins)
        plugin.ChannelsCalculated(data, r);

      // Delay processing runs only while registering, and only on frames with new data.
      if (Registring && r.HasNewData)
        delayProcessor.Process(data, PriborCfg);

      if (r.HasNewData && Planshet.Acoustics.Count > 0 && Registrator.CurrentConnected &&
          Registrator.Current is VulcanRegistrator vulcan)
      {
        // For a Vulcan registrator and a planshet with acoustics, AcGain is the device gain at the
        // one-based V3AcGainNumber, or 1 for digital acoustics, multiplied by the AcGainK channel
        // when present. Gain 4 with AcGainK 0.5 gives 2.
        double gain = 1d;
        if (!Planshet.AcWinsParams.IsDigitalAcoustic)
          gain = vulcan.CurrentGain[PriborCfg.V3AcGainNumber - 1];
        if (data.Chanels.ContainsKey("AcGainK"))
          gain *= data.Chanels["AcGainK"];
        Utils.Set(data.Chanels, "AcGain", gain);
      }

      RawDataReceived?.Invoke(null, new RawDataReceivedEventArgs(r, data));

      foreach (var plugin in Plugins)
        plugin.ChannelsCalculated2(data, r);

      if (Reg3Config.Instance.DoStartRemoting && WcfDataProvider.Startred && r.HasNewData)
        WcfDataProvider.SetChannelsData(data.Chanels);

      MainForm.AddRegByTimeData(r, data, r.HasNewData);

      // A frame belongs to the current record while its index lies in [DestIndex, DestIndex +
      // Step). With DestIndex 1000 and step 10, indexes 1000 to 1009 stay, while 1010 or 990
      // starts a new record.
      long index = Session.GetIndex(data);
      bool sameStep = index >= _currentRecord.DestIndex && index < _currentRecord.DestIndex + Session.Step;

      // Вывод промежуточных данных по таймеру
      if (_doShow)
      {
        // The preview is built from at most the last five frames of the step and calculated on the
        // channel clone. It then goes through the same events, table, WCF and plugin calls as a
        // finished record, but it is never stored in the session.
        OneStepRecord rec = new OneStepRecord(_currentRecord.DestIndex);
        int start = _currentRecord.RawData.Count - 5;
        if (start < 0)
          start = 0;
        for (int i = start; i < _currentRecord.RawData.Count; i++)
          rec.AddData(_currentRecord.RawData[i]);

        if (_chanelsCopy == null)
          _chanelsCopy = ObjectExtensions.CloneXml(PriborCfg.Chanels) as ChanelInfoCollection;
        rec.CalculateChanels(_chanelsCopy, PriborCfg.DeviceCicle, Planshet);

        ChannelsCalculated?.Invoke(null, new NewDataAtDepthEventArgs(rec));

        rec.CalculateCurves(Planshet);

        DataCalcByTimer?.Invoke(null, new NewDataAtDepthEventArgs(rec));

        MainForm.MainPanelTablePaneDrawDataToTable(rec);

        if (Reg3Config.Instance.DoStartRemoting && WcfDataProvider.Startred)
          WcfDataProvider.SetCurvesData(rec.CurvesData);

        foreach (var plugin in Plugins)
          plugin.CurvesCalcByTime(rec);

        // Cleared so the next preview waits for the next timer tick.
        _doShow = false;
      }

      if (!sameStep)
      {
        // Restarting the timer while registering delays the next preview by a full two seconds
        // after each step change.
        if (Registring)
        {
          _timer.Stop();
          _timer.Start();
        }

        // An empty record, as right after a reset, is replaced without being published.
        if (_currentRecord.RawData.Count > 0)
        {
          // Order matters here. Channels are calculated and announced before curves, and plugins
          // get SkDataReceived before CurvesCalculated. The record is stored and drawn only while
          // registering, but NewDataAtDepth is raised in every case.
          _currentRecord.CalculateChanels(PriborCfg, Planshet);

          ChannelsCalculated?.Invoke(null, new NewDataAtDepthEventArgs(_currentRecord));

          if (Registring)
            foreach (var plugin in Plugins)
              plugin.SkDataReceived(_currentRecord);

          _currentRecord.CalculateCurves(Planshet);

          if (Registring)
            foreach (var plugin in Plugins)
              plugin.CurvesCalculated(_currentRecord);

          if (Reg3Config.Instance.DoStartRemoting && WcfDataProvider.Startred)
            WcfDataProvider.SetCurvesData(_currentRecord.CurvesData);

          if (Registring)
          {
            Session.AddRecord(_currentRecord);
            MainForm.MainPanelDrawData(_currentRecord, Session);
            // Remembered for SetManualMM.
            Session.PrevSkDepth = _currentRecord.DestIndex;
          }

          NewDataAtDepth?.Invoke(null, new NewDataAtDepthEventArgs(_currentRecord));
        }

        // The new record starts at the index of the frame that left the old step; that frame is
        // added to it below.
        _currentRecord = new OneStepRecord(index);
        _doShow = false;
        _chanelsCopy = null;
      }

      _currentRecord.AddData(data);
      // The record keeps at most the latest 1000 frames; older ones are dropped from the front.
      while (_currentRecord.RawData.Count > 1000)
        _currentRecord.RawData.RemoveAt(0);
    }

    /// <summary>
    /// Compares the instrument's error texts for this frame with those of the previous frame. While
    /// registering, it reports only channels listed by GetVariblePribors (compared
    /// case-insensitively) that were present last time and whose text changed. Any failure is
    /// swallowed so frame processing goes on.
    /// </summary>
    private static void CheckErrorChannels(RegData r)
    {
      try
      {
        if (Reg3Config.Instance.ShowExchangeErrorsMessage)
        {
          var dicErrorChannels = PriborCfg.GetErrorChannels(r);

          if (Registring)
          {
            var checks = Planshet.GetVariblePribors().Select(n => n.ToLower()).ToList();
            string s = "";
            foreach (string key in dicErrorChannels.Keys)
            {
              if (!checks.Contains(key.ToLower())) continue;
              if (!_prevErrorChannels.ContainsKey(key)) continue;
              if (_prevErrorChannels[key] != dicErrorChannels[key])
                s += key + ": " + dicErrorChannels[key] + "\r\n";
            }

            string title = Utils.Loc("ChannelsErrorsText", "NotifyTitles", "ОБНАРУЖЕНЫ ОШИБКИ!!!");
            // The indicator and notification are refreshed only if more than a second has passed
            // since the last shown notification. With no changed errors the indicator text is
            // cleared, and its blink flag follows the parity of the current second.
            if ((DateTime.Now - _lastErrorTime).TotalSeconds > 1)
            {
              MainForm.SetReceiveErrorState(s.Length > 0 ? title : "", DateTime.Now.Second % 2 == 0);
              if (s.Length > 0)
              {
                ShowNotifyMessage(title, s, NotifyIconType.Warning);
                SystemSounds.Beep.Play();
                _lastErrorTime = DateTime.Now;
              }
            }
          }

          // The current texts become the baseline even when not registering, so comparison resumes
          // from the latest frame.
          _prevErrorChannels = dicErrorChannels;
        }
      }
      catch
      {
      }
    }
    #endregion
  }
}
