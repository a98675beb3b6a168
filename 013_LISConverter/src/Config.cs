namespace LISConverter
{
	using System.ComponentModel;

	using Brideno;

	[GlobalizedObject("LISConverter.Properties.Config")]
	public class Config : GlobalizedObject
	{
		public enum DepthDirections { [Description("Вверх")]Up, [Description("Вниз")]Down }

		private DepthDirections _DepthDirection = DepthDirections.Down;
		[TypeConverter(typeof(EnumTypeConverter))]
		public DepthDirections DepthDirection
		{
			get { return _DepthDirection; }
			set { _DepthDirection = value; }
		}
		
		private int _StartWaveMks = 0;
		[GlobalizedCategory("Acoustic")]
		public int StartWaveMks
		{
			get { return _StartWaveMks; }
			set { _StartWaveMks = value; }
		}

		private int _DeltaMks = 1;
		[GlobalizedCategory("Acoustic")]
		public int Delta
		{
			get { return _DeltaMks; }
			set { _DeltaMks = value; }
		}

		private int _CodePage = 866;
		[GlobalizedCategory("LIS")]
		public int CodePage
		{
			get { return _CodePage; }
			set { _CodePage = value; }
		}

		private decimal _DepthStepGDF = 0.1m;
		[GlobalizedCategory("GDF")]
		public decimal DepthStepGDF
		{
			get { return _DepthStepGDF; }
			set { _DepthStepGDF = value; }
		}

		private bool _ArcGDF = true;
		[GlobalizedCategory("GDF")]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public bool ArcGDF
		{
			get { return _ArcGDF; }
			set { _ArcGDF = value; }
		}
		
		public Config()
		{
			PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(this);
		}

		public Config GetClone()
		{
			return this.MemberwiseClone() as Config;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
	internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
	{

		private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.UserScopedSettingAttribute()]
		public Config CFG
		{
			get
			{
				return ((Config)(this["CFG"]));
			}
			set
			{
				this["CFG"] = value;
			}
		}

		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}

		public Settings()
		{
			this.PropertyChanged += new global::System.ComponentModel.PropertyChangedEventHandler(this.SettingChangedEventHandler);
		}

		private void SettingChangedEventHandler(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
		{
			this.Save();
		}

		private void SettingChangingEventHandler(object sender, System.Configuration.SettingChangingEventArgs e)
		{
			this.Save();
		}
		private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e)
		{
		}

		private static Settings instatnce = null;
		public static Settings Instance
		{
			get
			{
				if (instatnce == null)
				{
					instatnce = new Settings();
					if (instatnce.CallUpgrade)
					{
						instatnce.Upgrade();
						instatnce.CallUpgrade = false;
					}
				}
				if (instatnce.CFG == null)
					instatnce.CFG = new Config();

				if (instatnce.Errors == null)
					instatnce.Errors = new System.Collections.ArrayList();

				return instatnce;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool CallUpgrade
		{
			get
			{
				return ((bool)(this["CallUpgrade"]));
			}
			set
			{
				this["CallUpgrade"] = value;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.UserScopedSettingAttribute()]
		public global::System.Collections.ArrayList Errors
		{
			get
			{
				return ((global::System.Collections.ArrayList)(this["Errors"]));
			}
			set
			{
				this["Errors"] = value;
			}
		}
	}
}
