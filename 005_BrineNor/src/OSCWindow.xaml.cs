/*
 * Shows an oscilloscope trace from a registrator and lets the user pick the channel and edit gains
 * and thresholds. OnDataReceived passes raw samples to SetData, which converts them to volts,
 * redraws the curve, publishes min, max, average and spread strings, and refreshes the cursor
 * readouts. Gain and threshold edits are sent as RegCommands through Registrator and may switch
 * the displayed channel. Commands from other senders only resync the gain and threshold control.
 * Edits are ignored until Window_Loaded has chosen a starting channel and set _Loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Brideno;
using Brideno.Chart;
using RalnoRia;
using SkiaSharp;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BrineNor
{
    public partial class OSCWindow : Window, INotifyPropertyChanged
    {
      


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Callers in this class pass the property name explicitly, because the bound values are
        /// plain auto-properties whose setters raise nothing.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        

        #region Events

        public event EventHandler<RegCmdEventArgs> RegCommandSent;

        #endregion Events

        #region Fields     

        /// <summary>
        /// Channel confirmed by V3.SetOscMode; 0 means no confirmed channel.
        /// </summary>
        private int _SelectedChannel = 0;

        public int MksPerPoint { get; set; } = 1;

        private int SelectedChannel
        {
            get { return _SelectedChannel; }
            // All three button properties are raised because the change may unbold one button and
            // bold another.
            set
            {
                _SelectedChannel = value;
                OnPropertyChanged("Btn1Width");
                OnPropertyChanged("Btn2Width");
                OnPropertyChanged("Btn3Width");
            }

        }

        /// <summary>
        /// Channel last requested, whether or not the registrator accepted it;
        /// IntegerUpDown_ValueChanged reapplies it.
        /// </summary>
        private int _CurrentChNum = 1;
        

        private int CurrentChNum
        {
            get { return _CurrentChNum; }
            set
            {
                _CurrentChNum = value;
                OnPropertyChanged("Btn1Width");
                OnPropertyChanged("Btn2Width");
                OnPropertyChanged("Btn3Width");
            }

        }

        /// <summary>
        /// Returns a font-weight name, so for example SelectedChannel 2 gives Btn2Width "Bold" and
        /// "Regular" for buttons 1 and 3.
        /// </summary>
        public string GetBtnWidth(int num)
        {
            if (num == SelectedChannel)
                return "Bold";
            else
                return "Regular";
        }

        public string Btn1Width => GetBtnWidth(1);
        public string Btn2Width => GetBtnWidth(2);
        public string Btn3Width => GetBtnWidth(3);

        /// <summary>
        /// Cursor most recently reported as moved by the chart; the arrow keys nudge this one.
        /// </summary>
        ChartCursor CursorToMove = null;

        /// <summary>
        /// Placed by Ctrl+click.
        /// </summary>
        ChartCursor Cursor1 = new ChartCursor()
        {
            ClickModiferKey = ChartCursorModiferKey.Ctrl,
            Name = "Cursor1",
            SetOnClick = true,
            Color = SKColors.Green,
        };


        /// <summary>
        /// Placed by Shift+click.
        /// </summary>
        ChartCursor Cursor2 = new ChartCursor()
        {
            ClickModiferKey = ChartCursorModiferKey.Shift,
            Name = "Cursor2",
            SetOnClick = true,
            Color = SKColors.Red,
        };

        int DataPointOffset = 50;

        SolidColorBrush Ex1Brush = new SolidColorBrush(Colors.Green);
        SolidColorBrush Ex2Brush = new SolidColorBrush(Colors.LightGreen);

        /// <summary>
        /// Incremented once per frame; its parity picks the brush, so the indicator alternates
        /// colours on each received frame.
        /// </summary>
        private int ExchangeTick;

        private int DataSize = 1024;
        private bool _Loaded;

        /// <summary>
        /// Starts with 1024 points and is replaced by SetData whenever a frame has a different
        /// length.
        /// </summary>
        ChartCurve2D DataCurve = new ChartCurve2D("Data", 1024, SKColors.Blue, 2);

        /// <summary>
        /// Kept from the last frame so GetCursorVal can read the voltage under a cursor.
        /// </summary>
        private List<double> XPoints = new List<double>();

        private List<double> YPoints = new List<double>();

        #endregion Fields   

        System.Windows.Media.Animation.DoubleAnimation АontSizeAnimation = new System.Windows.Media.Animation.DoubleAnimation
        {
            From = 16,
            To = 20,
            Duration = TimeSpan.FromSeconds(0.3),
            AutoReverse = true,
        };

        #region Constructors 

        /// <summary>
        /// The constructor dereferences v3, so it must be non-null here. The fixed Y scale of -5 to
        /// 5 matches the ±5 V scaling in SetData.
        /// </summary>
        public OSCWindow(VulcanRegistrator v3)
        {
            InitializeComponent();

            Registrator.GlobalRegComand += OnGlobalRegCmd;
            DataChart.AddCurve(DataCurve);
            
            DataChart.ChartCursors.Add(Cursor1);
            DataChart.ChartCursors.Add(Cursor2);
            // This threshold cursor is not set by clicking; only UpdatePorogTrackbar moves it, by
            // its name.
            DataChart.ChartCursors.Add(new ChartCursor() { Name = "PorogCursor", Color = SKColors.Red, IsVertical = true });
            DataChart.CursorPositionChanged += DataChart_CursorPositionChanged;

            DataChart.YScale.Auto = false;
            DataChart.YScale.Max = 5;
            DataChart.YScale.Min = -5;

            // Full-scale ADC value that SetData maps to 5 V; it must be set before the first frame
            // arrives.
            AcpConst = v3.MaxAcValue;

            V3 = v3;
            GainsPorogsControl.SetGainsPorogs(v3.CurrentGain, v3.CurrentPorog);

            // Bindings in the XAML resolve against this window's own string properties.
            this.DataContext = this;
        }


        /// <summary>
        /// The command payload is [control number, value]. Sending with this as sender lets
        /// OnGlobalRegCmd skip the echo of its own command.
        /// </summary>
        public void GainsPorogsControl_PorogGainChanged(object sender, PorogGainChangedEventArgs e)
        {
            if (!_Loaded)
                return;

            RegCommand cmd;
            if (e.Type == PorogGainChangedType.Gain)
                cmd = new RegCommand(RegCommandType.Gain, new decimal[] { e.Num, (decimal)e.Value });
            else
                cmd = new RegCommand(RegCommandType.Porog, new decimal[] { e.Num, (decimal)e.Value });
            Registrator.SendRegComand(cmd, this);

            // в случае порогов переделываем в простой номер канала - первый или второй
            int newSelected = 0;
            if(e.Type == PorogGainChangedType.Porog)
            {
                // Thresholds come in pairs per channel: Num 1 and 2 give channel 1, 3 and 4 give
                // 2, 5 and 6 give 3; for example, (4 + 1) / 2 = 2.
                newSelected = (e.Num + 1) / 2;
                UpdatePorogTrackbar(e.Num, e.Value);
            }    
            
            if(e.Type == PorogGainChangedType.Gain)
            {
                // Gain numbers already equal channel numbers.
                newSelected = e.Num;
            }

            // 0 means no channel mapping, and an unchanged channel causes no new SetOscMode call.
            if (newSelected != SelectedChannel && newSelected != 0)
                SetOSCChannel(newSelected);

        }

        private void UpdatePorogTrackbar(int trackbarNumber, double val)
        {
            if(trackbarNumber % 2 == 0)
            {
                // Отображение порогов на основном графике идет только на положительных значениях
                val = -val;
            }

           DataChart.SetCursorPosition(val, "PorogCursor");
        }

        private void DataChart_CursorPositionChanged(object sender, ChartCursorPositionChangedEventArgs e)
        {
            CursorToMove = e.Cursor;
            UpdateCursors();
        }

        /// <summary>
        /// Вызывается при любой глобальной регистрации - меняет значения порогов и усилений, если 
        /// они поменялись где-то в другом месте
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGlobalRegCmd(object sender, RegCmdEventArgs e)
        {
            VulcanRegistrator v3 = Registrator.Current as VulcanRegistrator;
            // Runs only when the current registrator is a VulcanRegistrator and the command came
            // from elsewhere. Start, Porog and Gain reload the control from the device's current
            // values; other command types are ignored.
            if (sender != this && v3 != null)
            {
                switch (e.Command.CommandType)
                {
                    case RegCommandType.Start:
                    case RegCommandType.Porog:
                    case RegCommandType.Gain:
                        GainsPorogsControl.SetGainsPorogs(v3.CurrentGain, v3.CurrentPorog);
                        break;
                }
            }
        }

        #endregion Constructors

        /// <summary>
        /// While true, SetData drops whole frames, so the trace, statistics and blinking indicator
        /// all freeze.
        /// </summary>
        public bool IsSuspended
        {
            get; set;
        }


        #region Properties
        private double AcpConst
        {
            get; set;
        }

        #endregion Properties     

        private void IndicatorTick()
        {
            ExchangeIndicatorEllipse.Fill = ExchangeTick++ % 2 == 0 ? Ex1Brush : Ex2Brush;
        }

        public string MinValue { get; set; }
        public string MaxValue { get; set; }
        public string AvgValue { get; set; }
        public string MinMaxValue { get; set; }
        public string Cur1Value { get; set; }
        public string Cur2Value { get; set; }
        public string DeltaValue { get; set; }

        public VulcanRegistrator V3 { get;  }

        /// <summary>
        /// Called for each received frame.
        /// </summary>
        public void SetData(ushort[] data)
        {
            if (IsSuspended)
                return;

            IndicatorTick();


            // ClearCurves removes every curve, after which the replacement curve is added with the
            // new size.
            DataSize = data.Length;

            if (DataCurve.Size != DataSize)
            {
                DataChart.ClearCurves();
                DataCurve = new ChartCurve2D("Data", DataSize, SKColors.Blue, 2);
                DataChart.AddCurve(DataCurve);
            }

            Double minVal = Double.MaxValue;
            Double maxVal = Double.MinValue;
            Double avgVal = 0;
            XPoints = new List<double>();
            YPoints = new List<double>();
            // X is in microseconds; for example, with MksPerPoint 2, sample 10 is plotted at x =
            // 20.
            for (int i = 0; i < DataSize; i++)
            {
                double x = i * MksPerPoint;
                // The cast to Int16 reads each ushort as signed, so 65535 becomes -1. Dividing by
                // AcpConst and multiplying by 5 scales it; for example, AcpConst 2048 and raw 1024
                // give 2.5 V.
                double y = (Int16)data[i] / AcpConst * 5.0;
                XPoints.Add(x);
                YPoints.Add(y);

                if (y > maxVal)
                    maxVal = y;

                if (y < minVal)
                    minVal = y;

                avgVal += y;
            }

            DataCurve.SetData(XPoints.ToArray(), YPoints.ToArray()); 
            // With an empty frame the average is 0/0 (NaN), and min and max keep their starting
            // extremes.
            avgVal /= DataSize;

            MinValue = minVal.ToString("0.00");
            OnPropertyChanged("MinValue");
            MaxValue = maxVal.ToString("0.00");
            OnPropertyChanged("MaxValue");
            AvgValue = avgVal.ToString("0.00");
            OnPropertyChanged("AvgValue");
            // This is the sum of absolute values; for example, max 3 and min -2 give 5.
            var diff = Math.Abs(maxVal) + Math.Abs(minVal);
            MinMaxValue = diff.ToString("0.00");
            OnPropertyChanged("MinMaxValue");

            UpdateCursors();
        }

        /// <summary>
        /// Rounds the cursor position to whole microseconds; an unset cursor reads 0.
        /// </summary>
        int GetCursorMks(ChartCursor cur)
        {
            if (cur.Position.HasValue)
                return (int)Math.Round(cur.Position.Value);
            else
                return 0;
        }

        /// <summary>
        /// Converts microseconds to a sample index; for example, position 37 with MksPerPoint 4
        /// gives 9.25, which rounds to 9. Returns NaN when the cursor is unset or outside the last
        /// frame.
        /// </summary>
        double GetCursorVal(ChartCursor cur)
        {
            if (cur.Position.HasValue)
            {
                var point = (int)Math.Round(cur.Position.Value / MksPerPoint);
                if (point >= 0 && point < YPoints.Count)
                    return YPoints[point];
            }
            return double.NaN;
        }

        /// <summary>
        /// Unset cursors show "--". The delta uses the rounded positions, so it never goes
        /// negative.
        /// </summary>
        private void UpdateCursors()
        {
            var val1 = GetCursorVal(Cursor1);
            var val2 = GetCursorVal(Cursor2);
            var pos1 = GetCursorMks(Cursor1);
            var pos2 = GetCursorMks(Cursor2);

            var pos1str = "[" + pos1.ToString() + " мкс] " + val1.ToString("0.00") + " В";
            var pos2str = "[" + pos2.ToString() + " мкс] " + val2.ToString("0.00") + " В";

            Cur1Value = Cursor1.Position.HasValue ? pos1str : "--";
            OnPropertyChanged("Cur1Value");
            Cur2Value = Cursor2.Position.HasValue ? pos2str : "--";
            OnPropertyChanged("Cur2Value");
            if (Cursor1.Position.HasValue && Cursor2.Position.HasValue)
            {
                var deltaMks = Math.Max(pos1, pos2) - Math.Min(pos1, pos2);
                DeltaValue = deltaMks.ToString() + " мкс";
            }
            else
                DeltaValue = "--";
            OnPropertyChanged("DeltaValue");
        }

        /// <summary>
        /// CurrentChNum always takes the request, but SelectedChannel, and so the bold button,
        /// changes only when SetOscMode returns true. With no V3, nothing is confirmed.
        /// </summary>
        public void SetOSCChannel(int num)
        {
            var valid = false;
            if (V3 != null)
            {
                valid = V3.SetOscMode(num, MksPerPoint);                    
            }
            CurrentChNum = num;

            if (valid)
                SelectedChannel = num;
        }

        public void OnDataReceived(object sender, DataReceiveEventArgs e)
        {
            // Only the DataB buffer of the received data is plotted.
            SetData(e.Data.DataB);
        }

        private void ScalePlusButtonClick(object sender, RoutedEventArgs e)
        {
            DataChart.YScalePlus();
        }

        private void ScaleMinusButtonClick(object sender, RoutedEventArgs e)
        {
            DataChart.YScaleMinus();
        }

        private void ScaleAutoButtonClick(object sender, RoutedEventArgs e)
        {
            DataChart.ScaleAuto();
        }

        private void IntegerUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Reapplies the current channel with the current MksPerPoint so the device sampling
            // interval follows the value.
            V3.SetOscMode(CurrentChNum, MksPerPoint);
        }

        private void ChSelectButtonClick(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            if(btn != null)
            {
                int channel = 0;
                // Channel numbers come from the button Tag; a missing or non-numeric Tag is
                // ignored.
                if(Int32.TryParse(btn.Tag?.ToString(), out channel))
                {
                    SetOSCChannel(channel);
                }
            }
     
        }

        /// <summary>
        /// Chooses the first of channels 1 to 3 whose threshold pair (indices 0-1, 2-3 or 4-5) has
        /// a value other than 0 or 5. For example, thresholds {0, 5, 0, 2.5, ...} select channel 2.
        /// _Loaded is set last, so gain and threshold changes are ignored until then.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (V3 != null)
            {
                for (int i = 1; i <= 3; i++)
                {
                    int p = 0;
                    switch (i)
                    {
                        case 1:
                            p = 1;
                            break;
                        case 2:
                            p = 3;
                            break;
                        case 3:
                            p = 5;
                            break;
                    }

                    var porog1 = (decimal)V3.CurrentPorog[p - 1];
                    var porog2 = (decimal)V3.CurrentPorog[p];

                    if ((porog1 != 0 && porog1 != 5) || (porog2 != 0 && porog2 != 5))
                    {
                        SetOSCChannel(i);
                        break;
                    }
                }
            }

            _Loaded = true;
        }

        /// <summary>
        /// Left and Right move the last-moved cursor by one chart unit (1 µs), then the readouts
        /// are recomputed here directly.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            int dir = 0;
            if (e.Key == Key.Left)
                dir = -1;
            if (e.Key == Key.Right)
                dir = 1;

            if(dir != 0 && CursorToMove != null)
            {
                if (CursorToMove.Position != null)
                {
                    DataChart.SetCursorPosition(CursorToMove.Position.Value + dir, CursorToMove.Name);
                    UpdateCursors();
                }
            }
        }
    }
}
