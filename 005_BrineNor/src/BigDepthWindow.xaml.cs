/*
 * Shows a large-type panel of live logging readings: fixed values such as depth, speed and
 * tension, one entry per plotted curve, and a power readout. The owner pushes data in through
 * OnData, CurvesByDepthCalculated, SetValue and the connect and disconnect handlers. Each call
 * finds a BigValueItem by name and changes its text or color, and the XAML binds to those items.
 * OrderControls rebuilds the item lists from scratch, so every value returns to "--" after it
 * runs. Tension takes two steps: CurvesByDepthCalculated stores it in Tense, and the next OnData
 * displays it.
 */
using Brideno;
using Brideno.Registration;
using Brideno.Registrators;
using Registration3;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using RalnoRia;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для BigDepthWindow.xaml
    /// </summary>
    public partial class BigDepthWindow : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Holds every item, including the power item, and is the list that all lookups search;
        /// items are matched by Name and IsCurve together.
        /// </summary>
        public ObservableCollection<BigValueItem> BigValueItems { get; set; } = new ObservableCollection<BigValueItem>();

        /// <summary>
        /// Holds the same items as BigValueItems except PowerBigValueItem, because OrderControls
        /// appends the power item only after copying.
        /// </summary>
        public ObservableCollection<BigValueItem> VisibleBigValueItems { get; set; } = new ObservableCollection<BigValueItem>();

        /// <summary>
        /// Created once per window and re-added on each rebuild, so it keeps its state across
        /// OrderControls; it has no Name, so no SetValue call reaches it.
        /// </summary>
        public BigValueItem PowerBigValueItem { get; } = new BigValueItem()
        {
            OnOffPropName = "ShowPower",
            Caption = "Питание прибора"
        };

        /// <summary>
        /// Created in Window_Loaded, so the Time item reads "--" until the first tick, about a
        /// second after the window loads.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer Timer;

        public BigDepthWindow(IRegistration registration)
        {
            InitializeComponent();
            // Must be assigned before OrderControls, which reads the curve list through Plt and
            // hands Registration to every item.
            this.Registration = registration;
            OrderControls();
            ConnectPSU();
            DataContext = this;
        }

        public IRegistration Registration { get; }
        private Planshet Plt { get { return Registration.Planshet; } }

        /// <summary>
        /// Latest tension from CurvesByDepthCalculated; it raises no change notification and
        /// reaches the screen only when OnData next formats it.
        /// </summary>
        public double Tense { get; set; }

        public async Task FlashDepth()
        {
            await FlashValue("Depth");
        }


        public async Task FlashValue(string name)
        {
            // Only fixed items flash; a curve item sharing the name is skipped by the IsCurve
            // test, and an unknown name does nothing.
            var b = BigValueItems.FirstOrDefault(x => x.Name == name && !x.IsCurve);
            if (b != null)
                await b.Flash();
        }

        public void SetValue(string name, string value, bool isCurve = false, string wingValue = "")
        {
            // Matching on IsCurve as well keeps a curve named, say, "Depth" apart from the fixed
            // Depth item. Unknown names are ignored, and wingValue defaults to empty, so a call
            // without it clears any earlier glyph.
            var b = BigValueItems.FirstOrDefault(x => x.Name == name && x.IsCurve == isCurve);
            if (b != null)
            {
                b.Value = value;
                b.WingValue = wingValue;
            }
        }

        public void SetColor(string name, Color color)
        {
            var b = BigValueItems.FirstOrDefault(x => x.Name == name && !x.IsCurve);
            if (b != null)
                b.Color = color;
        }

        public void SetRecInterval(decimal d)
        {
            // Two decimals, so 0.5 shows as "0.50".
            SetValue("RecInterval", d.ToString("0.00"));
        }

        public void UpDateControls()
        {
            // A rebuild creates new items, so every value restarts at "--" until the next data
            // arrives.
            OrderControls();
        }

        private void OrderControls()
        {
            // Очищаем старые
            BigValueItems.Clear();
            // Clearing both lists discards the old item objects along with their values and
            // colors; only PowerBigValueItem survives, because it is re-added.
            VisibleBigValueItems.Clear();

            BigValueItems.Add(new BigValueItem()
            {
                Name = "Depth",
                OnOffPropName = "ShowDepth",
                Color = Colors.Green,
                Caption = "Глубина, м"
            });
            BigValueItems.Add(new BigValueItem()
            {
                Name = "Speed",
                OnOffPropName = "ShowSpeed",
                Color = Colors.DarkBlue,
                Caption = "Скорость, м/ч"
            });
            BigValueItems.Add(new BigValueItem()
            {
                Name = "LastMM",
                OnOffPropName = "ShowLastMM",
                Color = Colors.Black,
                Caption = "Последняя метка, м"
            });
            BigValueItems.Add(new BigValueItem()
            {
                Name = "Nabeg",
                OnOffPropName = "ShowNabeg",
                Color = Colors.Green,
                Caption = "Набег, см"
            });
            BigValueItems.Add(new BigValueItem()
            {
                Name = "Tense",
                OnOffPropName = "ShowTense",
                Color = Colors.SaddleBrown,
                Caption = "Натяжение, кг"
            });
            BigValueItems.Add(new BigValueItem()
            {
                Name = "LowDepth",
                OnOffPropName = "LowDepth",
                Color = Colors.DarkRed,
                Caption = "Глубина нижней точки, м"
            });
            BigValueItems.Add(new BigValueItem()
            {
                Name = "Time",
                OnOffPropName = "Time",
                Color = Colors.DarkGreen,
                Caption = "Время"
            });

            BigValueItems.Add(new BigValueItem()
            {
                Name = "RecInterval",
                OnOffPropName = "RecInterval",
                Color = Colors.Purple,
                Caption = "Интервал записи, м"
            });

            // Every curve gets an item, also one switched off here: it stays in the menu, unchecked,
            // and the item template hides it through IsVisible, as it does the fixed items.
            foreach (var curve in Plt.LineCurves)
            {
                var capt = curve.Name;
                if (!string.IsNullOrWhiteSpace(curve.Unit))
                    capt += ", " + curve.Unit;
                BigValueItems.Add(new BigValueItem()
                {
                    IsCurve = true,
                    Name = curve.Name,
                    Color = SystemColorToSolidBrushConverter.ColorToColor(curve.LineColor),
                    Caption = capt
                });
            }

            // The copy happens before the power item is appended, so VisibleBigValueItems holds
            // only the fixed and curve items.
            foreach (var item in BigValueItems)
            {
                VisibleBigValueItems.Add(item);
            }

            BigValueItems.Add(PowerBigValueItem);

            foreach (var item in BigValueItems)
            {
                // Until this loop runs, curve items have no Registration, and IsVisible reports
                // them as hidden.
                item.Registration = Registration;
            }
        }


        private void ConnectPSU()
        {
            // With no current registrator, nothing is subscribed, and the power texts stay "--"
            // until OnRegistratorConnected calls this again.
            PSUController c = Registrator.Current?.PSUController;
            if (c != null)
                c.PropertyChanged += PSU_PropertyChanged;
        }

        private void PSU_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the controller refreshes all three power fields together from
            // the sender.
            var c = sender as PSUController;
            PowerUText = c.CurrentU.ToString();
            PowerIText = c.CurrentI.ToString();
            PowerOn = c.IsPowerOn;
        }

        private string _PowerUText = "--";
        public string PowerUText
        {
            get => _PowerUText;
            set
            {
                _PowerUText = value;
                OnPropertyChanged("PowerUText");
            }
        }

        private string _PowerIText = "--";
        public string PowerIText
        {
            get => _PowerIText;
            set
            {
                _PowerIText = value;
                OnPropertyChanged("PowerIText");
            }
        }

        private bool _PowerOn = false;
        public bool PowerOn
        {
            get => _PowerOn;
            set
            {
                _PowerOn = value;
                // PowerUColor and PowerIColor are computed from PowerOn, so their notifications
                // are raised here for bindings to re-read them.
                OnPropertyChanged();
                OnPropertyChanged("PowerUColor");
                OnPropertyChanged("PowerIColor");
            }
        }

        public string PowerUColor
        {
            get
            {
                // Returned as color names; when the power is off, both readings are gray.
                if (PowerOn)
                    return "DarkGreen";
                return "Gray";
            }
        }

        public string PowerIColor
        {
            get
            {
                if (PowerOn)
                    return "DarkRed";
                return "Gray";
            }
        }
        #region Реакция на события

        public void OnRegistratorConnected()
        {
            // Subscribes to the current controller, then rebuilds the items, which also resets
            // every value to "--".
            ConnectPSU();
            OrderControls();
        }

        public void OnRegistratorDisconnected()
        {
            // Only the power texts and the depth-related values are reset; Time, LastMM, Tense,
            // RecInterval and the curve values keep their last text, and PowerOn is not changed.
            PowerUText = PowerIText = "--";
            SetValue("Depth", "--");
            SetValue("Speed", "--");
            SetValue("Nabeg", "--");
            SetValue("LowDepth", "--");
        }

        public void OnData(object sender, RawDataReceivedEventArgs e)
        {
            // Data arriving before the window has loaded is dropped, not buffered.
            if (!IsLoaded)
                return;
            // The side glyph depends on the sign of Speed: a positive value picks the first
            // string, and zero or a negative value picks the second.
            string wingValue = e.RegData.Speed > 0 ? "\uF0EA" : "\uF0E9";
            SetValue("Depth", e.RegData.Depth_M.ToString("0.00"), wingValue: wingValue);
            // Negative speed shows green; zero and positive speed show dark slate gray.
            SetColor("Depth", e.RegData.Speed < 0 ? Colors.Green : Colors.DarkSlateGray);
            // Lower-point depth adds the planshet's current device length: a depth of 1234.5 and a
            // length of 10.25 give "1244.75".
            SetValue("LowDepth", ((decimal)e.RegData.Depth_M + Registration.Planshet.CurrentDeviceLength).ToString("0.00"));

            SetValue("Speed", Math.Abs(e.RegData.RoundedSpeed).ToString());
            // LastMMDepth is divided by 100 as a decimal, with no fixed format: 123456 shows as
            // "1234.56".
            SetValue("LastMM", (((decimal)e.RegData.LastMMDepth) / 100).ToString());
            SetValue("Nabeg", e.RegData.Nabeg.ToString());

            // Shows the value Tense holds from the last CurvesByDepthCalculated, with one decimal;
            // before any such call it shows "0.0".
            SetValue("Tense", Tense.ToString("0.0"));
        }


        public void CurvesByDepthCalculated(object sender, NewDataAtDepthEventArgs e)
        {
            double val;
            // Default channel name. A non-blank configured TenseResultChannel replaces it, trimmed
            // and lowercased, so " K_Tense " becomes "k_tense".
            string tenseProcName = "k_tense";
            if (Reg3Config.Instance.TenseResultChannel.Trim().Length > 0)
                tenseProcName = Reg3Config.Instance.TenseResultChannel.Trim().ToLower();

            // Search order is the curve "Tense", then the curve "Натяжение", then the raw channel;
            // if none is present, Tense keeps its previous value.
            if (e.Record.CurvesData.TryGetValue("Tense", out val))
                Tense = val;
            else if (e.Record.CurvesData.TryGetValue("Натяжение", out val))
                Tense = val;
            else if (e.Record.Chanels.TryGetValue(tenseProcName, out val))
                Tense = val;


            foreach (var item in BigValueItems.Where(i => i.IsCurve))
            {
                LineCurve cur = Plt.LineCurves.FirstOrDefault(lc => lc.Name == item.Name);
                // A curve item updates only when its curve still exists in the planshet and this
                // record carries data for it.
                if (cur != null && e.Record.CurvesData.ContainsKey(item.Name))
                {
                    var txt = cur.GetTableValueText(e.Record);
                    // Not-a-number texts, compared case-insensitively, are skipped, so the item
                    // keeps its previous reading.
                    if (txt.ToLower() != "nan" && txt.ToLower() != "не\u00a0число")
                        SetValue(item.Name, txt, true);
                }
            }
        }
        #endregion

        private void TitleBar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove works only while the left button is held down, hence the state check.
            if (e.ButtonState == System.Windows.Input.MouseButtonState.Pressed)
                DragMove();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //задвигаем за дальний правый край экрана
            Left = SystemParameters.WorkArea.Width - Width;

            // Created here rather than in the constructor, so the clock starts once the window is
            // shown; DispatcherTimer ticks on the UI thread, so Timer_Tick can update bound items
            // directly.
            Timer = new System.Windows.Threading.DispatcherTimer()
            {
                Interval = new TimeSpan(0, 0, 1),
                IsEnabled = true
            };
            Timer.Tick += Timer_Tick;

        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Local time in the current culture's long time format.
            SetValue("Time", DateTime.Now.ToLongTimeString());
        }

        private void CurveMenuItem_Checked(object sender, RoutedEventArgs e)
        {
            // Checking or unchecking rebuilds all items, which resets their values to "--".
            OrderControls();
        }

        private void CurveMenuItem_Unchecked(object sender, RoutedEventArgs e)
        {
            OrderControls();
        }
    }

    /// <summary>
    /// Bindable state for one displayed reading; its visibility lives outside the item, in the
    /// curve's ShowInWindow or in a bool setting.
    /// </summary>
    public class BigValueItem : INotifyPropertyChanged
    {
        public IRegistration Registration { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Guards against overlapping flashes: a second Flash call during the 200 ms pulse returns
        /// at once instead of queueing.
        /// </summary>
        bool IsFlashingNow;
        public async Task Flash()
        {
            if (IsFlashingNow)
                return;
            IsFlashingNow = true;
            // The original color is captured and restored after one 200 ms red pulse, so a color
            // set during the pulse is overwritten by the restore.
            var col = Color;
            for (int i = 0; i < 1; i++)
            {
                Color = Colors.Red;
                await Task.Delay(200);
                Color = col;
            }
            IsFlashingNow = false;
        }

        public bool IsCurve { get; set; }

        public string Name { get; set; }

        public string OnOffPropName { get; set; }

        public string Caption { get; set; }

        /// <summary>
        /// Starts as "--", so a fresh item shows a placeholder until data arrives.
        /// </summary>
        private string _Value = "--";
        public string Value
        {
            get => _Value;
            set
            {
                _Value = value;
                OnPropertyChanged("Value");
            }
        }

        private string _WingValue = "";
        public string WingValue
        {
            get => _WingValue;
            set
            {
                _WingValue = value;
                OnPropertyChanged("WingValue");
            }
        }


        private Color _Color;
        public Color Color
        {
            get => _Color;
            set
            {
                _Color = value;
                OnPropertyChanged("Color");
            }
        }

        /// <summary>
        /// Not backed by a field: the getter reads and the setter writes external state, so a
        /// change notification comes only from this setter.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                if (IsCurve)
                {
                    // A null Registration and a missing curve with this Name both read as hidden.
                    var cur = Registration?.Planshet.LineCurves.FirstOrDefault(lc => lc.Name == this.Name);
                    return (cur != null && cur.ShowInWindow);
                }
                else //завязываемся на конкретное имя свойства настроек в Reg3Config.BigDepthSettings
                {
                    var settings = Reg3Config.Instance.BigDepthSettings;
                    // Looks for a bool property of BigDepthSettings whose name equals
                    // OnOffPropName; if no such bool property exists, the item reads as hidden.
                    foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(settings))
                    {
                        if (pd.PropertyType == typeof(bool))
                        {
                            if (pd.Name == OnOffPropName)
                                return (bool)pd.GetValue(settings);
                        }
                    }
                    return false;
                }
            }
            set
            {
                if (IsCurve)
                {
                    var cur = Registration?.Planshet.LineCurves.FirstOrDefault(lc => lc.Name == this.Name);
                    if (cur != null)
                        cur.ShowInWindow = value;
                }
                else //завязываемся на конкретное имя свойства настроек в Reg3Config.BigDepthSettings
                {
                    var settings = Reg3Config.Instance.BigDepthSettings;
                    foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(settings))
                    {
                        if (pd.PropertyType == typeof(bool))
                        {
                            // Writes only the matching bool property; if none matches, the value
                            // is dropped.
                            if (pd.Name == OnOffPropName)
                                pd.SetValue(settings, value);
                        }
                    }
                }
                OnPropertyChanged("IsVisible");
            }
        }
    }
}
