/*
 * Dialog for choosing depth sensor settings, with a view model as its DataContext. The model reads
 * the V6 sensor type from Reg3Config when it is created. When the window loads, it tries to
 * connect to a Talrezo and, if one answers, reads that device's signal source and sensor type. OK
 * applies and saves the selection and sets DialogResult to true; Cancel sets it to false and
 * writes nothing.
 */
using Brideno;
using Brideno.Registrators;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

namespace BrineNor.Windows
{
   public partial class DepthSensorSelectorWindow : Window
   //------------------------------------------------------
   {
      /// <summary>
      /// The property initializer runs before the constructor body, so the config value is already
      /// read when InitializeComponent runs; the model becomes the DataContext afterwards.
      /// </summary>
      private DepthSensorSelectorWindowModel Model { get; set; } = new DepthSensorSelectorWindowModel();


      public DepthSensorSelectorWindow()
      {
         InitializeComponent();

         DataContext = Model;
      }


      private void CancelButton_Click(object sender, RoutedEventArgs e)
      {
         DialogResult = false;
      }


      private void OkButton_Click(object sender, RoutedEventArgs e)
      {
         Model.ApplySelected();

         DialogResult = true;
      }


      /// <summary>
      /// The Talrezo connection attempt runs only after the window has loaded, so the dialog
      /// appears without waiting for the device.
      /// </summary>
      private async void Window_Loaded(object sender, RoutedEventArgs e)
      {
         await Model.OnLoaded();
      }
   }


   /// <summary>
   /// View model for the depth sensor dialog: the V6 sensor type comes from Reg3Config, and the
   /// Talrezo settings apply only while a Talrezo is connected.
   /// </summary>
   public class DepthSensorSelectorWindowModel : INotifyPropertyChanged
   //-------------------------------------------------------------------
   {
      private V6DepthSensorType _DepthSensorType;
      private TalrezoSignalSourceType _SignalSource;
      private TalrezoDepthSensorType _TalrezoSensorType;
      private bool _TalrezoConnected;
      /// <summary>
      /// Stays false until OnLoaded finds a connected Talrezo, and it is set only there.
      /// </summary>
      private bool _CanSelectSensorType;




      public DepthSensorSelectorWindowModel()
      {
         DepthSensorType = Reg3Config.Instance.V6DepthSensorType;
      }


      /// <summary>
      /// The V6 type is always saved; the Talrezo settings are written only if a connection is still
      /// present at OK.
      /// </summary>
      public void ApplySelected()
      {
         Reg3Config.Instance.V6DepthSensorType = DepthSensorType;
         Reg3Config.Save();

         // If TalrezoConnected is false, SignalSource and TalrezoSensorType were never read from
         // the device and still hold their default values.
         if(TalrezoConnected && Talrezo.TalrezoConnected)
         {
            Talrezo.CurrentTalrezo.Settings.SignalSource = SignalSource;
            Talrezo.CurrentTalrezo.Settings.SensorType = TalrezoSensorType;
            // The new values are first set on the current Talrezo's Settings object, and
            // WriteSettings then sends them to the device.
            Talrezo.CurrentTalrezo.WriteSettings();
         }
      }


      #region INotifyPropertyChanged
      public event PropertyChangedEventHandler PropertyChanged;
      protected void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      #endregion


      /// <summary>
      /// After TryConnectAsync returns, the connection is re-checked after at most two 500 ms
      /// waits. For example, a link that comes up 700 ms later causes both waits, and at the 1000
      /// ms check it is seen as connected.
      /// </summary>
      public async Task OnLoaded()
      {
         await Talrezo.TryConnectAsync();

         if(!Talrezo.TalrezoConnected)
         {
            await Task.Delay(500);
         }
         if(!Talrezo.TalrezoConnected)
         {
            await Task.Delay(500);
         }

         TalrezoConnected = Talrezo.TalrezoConnected;

         if(Talrezo.TalrezoConnected)
         {
            SignalSource = Talrezo.CurrentTalrezo.Settings.SignalSource;
            TalrezoSensorType = Talrezo.CurrentTalrezo.Settings.SensorType;
         }

         // The sensor type choice is enabled only when a Talrezo was found at load.
         CanSelectSensorType = TalrezoConnected;
      }


      /// <summary>
      /// Each setter raises PropertyChanged with its own property name through CallerMemberName, so
      /// bound controls refresh.
      /// </summary>
      public V6DepthSensorType DepthSensorType
      {
         get { return _DepthSensorType; }
         set { _DepthSensorType = value; OnPropertyChanged(); }
      }

      public TalrezoSignalSourceType SignalSource
      {
         get { return _SignalSource; }
         set { _SignalSource = value; OnPropertyChanged(); }
      }

      public TalrezoDepthSensorType TalrezoSensorType
      {
         get { return _TalrezoSensorType; }
         set { _TalrezoSensorType = value; OnPropertyChanged(); }
      }

      public bool TalrezoConnected
      {
         get { return _TalrezoConnected; }
         set { _TalrezoConnected = value; OnPropertyChanged(); }
      }

      public bool CanSelectSensorType
      {
         get { return _CanSelectSensorType; }
         set { _CanSelectSensorType = value; OnPropertyChanged(); }
      }
   }
}
