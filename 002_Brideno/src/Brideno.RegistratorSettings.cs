/*
 * Holds the data types used when working with the recorder devices: an exception for device
 * errors, current and voltage pairs, the user's per-device settings and depth parameters.
 * UserDeviceSettings is serialized through its XmlSerrializedObject base and keeps the Vulkan
 * thresholds and gains, with a snapshot of them per driver file that is saved and later copied
 * back into the live arrays. VulcanRegistratorBase holds the gain and threshold arrays in use,
 * sized by the same constants as the settings, and leaves the limits and the power supply relay to
 * derived recorders. Most setters return early when the value is unchanged.
 */
using System;
using System.IO.Ports;
using System.Security;
using System.ComponentModel;
using MongoDB.Bson;
namespace Brideno
{
	/// <summary>
	/// Для ошибок и проблем в процессе работы с прибором.
	/// </summary>
	public class RegistratorException : Exception
	{
		public RegistratorException(String message) : base(message)
		{
		}
		
		/// <summary>
		/// Keeps the caught exception as InnerException so the original error and its stack stay
		/// reachable from the device error.
		/// </summary>
		public RegistratorException(string auxMessage, System.Exception inner) : base(auxMessage, inner)
        {
        }
	}
	
	/// <summary>
	/// Integer current and voltage pair; the setters only store the value and do nothing else, so
	/// the unchanged-value check has no visible effect.
	/// </summary>
	public class RegUI
	{
		private int i_;
		private int u_;

		public RegUI(int i, int u)
		{
			i_ = i;
			u_ = u;
		}

		public int I {
			get { return i_; }
			set {
				if (i_ == value) return;
				i_ = value;
			}
		}

		public int U{
			get { return u_; }
			set {
				if (u_ == value) return;
				u_ = value;
			}
		}
	}

    /// <summary>
    /// Decimal current and voltage pair; UserDeviceSettings holds one instance for each of three
    /// devices.
    /// </summary>
    public class UIState
    {
        private decimal u_;
        private decimal i_;

        public decimal U
        {
            get { return u_; }
            set
            {
                if (u_ == value)
                    return;
                u_ = value;

            }
        }

        public decimal I
        {
            get { return i_; }
            set
            {
                if (i_ == value)
                    return;
                i_ = value;
            }
        }
    }


    /// <summary>
    /// Its constructor creates the three UIState objects, so they are not null on a new instance,
    /// but the setters accept null.
    /// </summary>
    public class UserDeviceSettings : XmlSerrializedObject
    {
        private UIState aktorState_ = null;
        private UIState gekatState_ = null;
        private UIState kronosState_ = null;

        private int V3_ACPower_LastI_ = 0;
        private V6CableMode v6CableMode_ = new V6CableMode();
        private int vulkanU_, vulkanI_, rele_;
        public const int PorogLength = 6;
        public const int GainLength = 3;
        /// <summary>
        /// These arrays keep their size through the Porogs and Gains setters, and
        /// RestoreGainPorogsDrvState copies into them in place rather than replacing them.
        /// </summary>
        private float[] porogs_ = new float[PorogLength];
        private float[] gains_ = new float[GainLength];

        /// <summary>
        /// The starting index is 8 until GektorGainCode is set.
        /// </summary>
        private byte gektorGain_ = 8; // индеск коэффициента усиления пришедшего сигнала в прибор Гектор



        public UserDeviceSettings()
        {
            aktorState_ = new UIState();
            gekatState_ = new UIState();
            kronosState_ = new UIState();
        }

        /// <summary>
        /// The DataB channels marked as favourite in the device test window.
        /// </summary>
        [Browsable(false)]
        public System.Collections.Generic.List<int> FavoriteDataBChannels { get; set; } = new System.Collections.Generic.List<int>();

        public UIState AktorState
        {
            get { return aktorState_; }
            set
            {
                if (aktorState_ == value) return;
                aktorState_ = value;
            }
        }


        public UIState GekatState
        {
            get { return gekatState_; }
            set
            {
                if (gekatState_ == value) return;
                gekatState_ = value;
            }
        }

        public UIState KronosState
        {
            get { return kronosState_; }
            set
            {
                if (kronosState_ == value) return;
                kronosState_ = value;
            }
        }

        [Limiter(Min = 0, Max = 300), 
            GlobalizedCategoryAttribute("Vulkan"), 
            TypeConverter(typeof(LimitedInt32Converter)),  
            PropertyOrderAttribute(10)]
        public int VulkanU
        {
            get { return vulkanU_; }
            set
            {
                // Only 1 to 299 is stored; 0, 300 or any value outside that range is dropped
                // without error and the previous voltage stays.
                if ((value <= 0) || (value >= 300)) return;
                if (vulkanU_ == value) return;
                vulkanU_ = value;
            }
        }


        [GlobalizedCategoryAttribute("Vulkan"), TypeConverter(typeof(LimitedInt32Converter)), PropertyOrderAttribute(20)]
        public int VulkanI
        {
            get { return vulkanI_; }
            set
            {
                // Only 1 to 999 is stored; other values are ignored without error.
                if ((value <= 0) || (value >= 1000)) return;
                if (vulkanI_ == value) return;
                vulkanI_ = value;
            }
        }

        [GlobalizedCategoryAttribute("Vulkan"), TypeConverter(typeof(ReleTypeConverter)), PropertyOrderAttribute(30)]
        public int Rele
        {
            get { return rele_; }
            set
            {
                if (rele_ == value) return;
                rele_ = value;
            }
        }

        [GlobalizedCategoryAttribute("Vulkan"), TypeConverter(typeof(PorogsGainsArrayConvertor)), PropertyOrderAttribute(60)]
        public float[] Porogs
        {
            get { return porogs_; }
            set
            {
                // A null array throws NullReferenceException here; a wrong length throws
                // ArgumentException whose message ends with the required count, e.g. 6. The array
                // is stored by reference, so later changes by the caller show through Porogs.
                if ((value.Length != PorogLength))
                    throw new ArgumentException(CL.CodedString("BridenoAllDevicesAPP7458632" /* Массив должен содержать */) +
                                                PorogLength.ToString());


                porogs_ = value;
            }
        }

        [GlobalizedCategoryAttribute("Vulkan"), TypeConverter(typeof(PorogsGainsArrayConvertor)), PropertyOrderAttribute(70)]
        public float[] Gains
        {
            get { return gains_; }
            set
            {
                // Same rule as Porogs with a length of 3; the caller's array becomes the stored
                // one, without a copy.
                if (value.Length != GainLength)
                    throw new ArgumentException(CL.CodedString("BridenoAllDevicesAPP7458632" /* Массив должен содержать */) +
                                                GainLength.ToString());
                gains_ = value;
            }
        }

        /// <summary>
        /// индеск коэффициента усиления пришедшего сигнала в прибор Гектор 
        /// (для формирования корректной волновой картины для прибора Гектор)
        /// </summary>
        public byte GektorGainCode
        {
            get { return gektorGain_; }
            set
            {
                if (gektorGain_ == value) return;
                gektorGain_ = value;
            }
        }

        /// <summary>
        /// FileFilter, DefaultDir and EditorCaption all return empty strings.
        /// </summary>
        public override string FileFilter
        {
            get
            {
                return "";
            }
        }

        public override string DefaultDir
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Returns an instance with constructor defaults, not a copy of this one.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            return new UserDeviceSettings();
        }

        public override string EditorCaption
        {
            get { return ""; }
        }


        private float? v7_gain_ = null;


        /// <summary>
        /// Null means no gain has been stored.
        /// </summary>
        public float? V7Gain
        {
            get { return v7_gain_; } set { v7_gain_ = value; }
        }

        public int V3_ACPower_LastI
        {
            get { return V3_ACPower_LastI_; }
            set
            {
                if (V3_ACPower_LastI_ == value)
                    return;
                V3_ACPower_LastI_ = value;
            }
        }

        public V6CableMode V6CableMode
        {
            get { return v6CableMode_; }
            set
            {
                if (v6CableMode_ == value) return;
                v6CableMode_ = value;
            }
        }

        /// <summary>
        /// Gains and thresholds kept per driver B file, since loading a driver zeroes them in the device.
        /// </summary>
        [Browsable(false)]
        public GainPorogStates GainPorogStates { get; set; } = new GainPorogStates();

        /// <summary>
        /// Clones both arrays so later edits to Porogs or Gains do not change the stored snapshot
        /// for this driver. The file is written only when FileName is set; otherwise the snapshot
        /// stays in memory.
        /// </summary>
        public void SaveGainPorogsDrvState(string drv)
        {
            GainPorogStates.SetState(drv, (float[])Porogs.Clone(), (float[])Gains.Clone());
            if (!string.IsNullOrEmpty(FileName))
                Save(FileName);
        }

        public GainPorogState LoadStatesFromXml(string drv) => GainPorogStates.GetState(drv);

        /// <summary>
        /// Puts the values saved for the driver back into Porogs and Gains; nothing changes when none were saved.
        /// </summary>
        public void RestoreGainPorogsDrvState(string drv)
        {
            // A null state means nothing was saved for this driver, and the current values are
            // left as they are.
            GainPorogState st = LoadStatesFromXml(drv);
            if (st == null)
                return;
            // CopyTo writes into the existing arrays, so any code holding the Porogs or Gains
            // reference sees the restored values. A stored array longer than the target would make
            // CopyTo throw; snapshots taken by SaveGainPorogsDrvState have the same lengths.
            st.Porogs.CopyTo(Porogs, 0);
            st.Gains.CopyTo(Gains, 0);
        }
    }
	

	/// <summary>
	/// Gain and threshold arrays start at zero with the settings lengths, 3 and 6; derived
	/// recorders give the voltage and current limits and the relay handling.
	/// </summary>
	public abstract class VulcanRegistratorBase : Registrator
    {
        private float[] currentGain_ = new float[UserDeviceSettings.GainLength];

        public float[] CurrentGain
        {
            get { return currentGain_; }
            set
            {
                // The check compares references, not contents, so assigning a different array with
                // equal values still replaces it.
                if (currentGain_ == value) return;
                currentGain_ = value;
            }
        }

        private float[] currentPorog_ = new float[UserDeviceSettings.PorogLength];

        public float[] CurrentPorog
        {
            get { return currentPorog_; }
            set
            {
                if (currentPorog_ == value) return;
                currentPorog_ = value;
            }
        }
        public abstract int MaxVoltage { get; }

        public abstract int MaxI { get; }

        public abstract bool VoltageAutoControlWorking { get; }

        public abstract string CurrentGetReleStr { get; }

        /// <summary>
        /// Each derived recorder reads the relay setting of its current configuration. Whether
        /// switching is possible is left to it, through CanSwitchSupplyRele.
        /// </summary>
        public abstract System.Threading.Tasks.Task SwitchPowerSupplyMode();

        /// <summary>
        /// Lets a derived recorder report whether the relay can be switched at all.
        /// </summary>
        public abstract bool CanSwitchSupplyRele();

        public abstract string GetSupplyModeName();

        public abstract string GetSupplyReleSwitchCommandName();
   
        public abstract bool IsExternalPower();
	}


	/// <summary>
	/// Public fields with matching read-only properties; CmBetweenMm is the only property with a
	/// setter.
	/// </summary>
	[Serializable]
	public struct DepthStruct : IDepthStruct
	{
		public float cm_in_sk;

		public float CmInSk
		{
			get { return cm_in_sk; }
		}


		public int mm_win; // смещение начала окна относительно первой отраженной волны в мм
		

		public int MMWin
		{
			get { return mm_win; }
		}
		
		public int cm_between_mm; // шаг отсчетов глубины в мм
		
		public int CmBetweenMm
		{
			get { return cm_between_mm; }
			// DepthStruct is a value type, so setting this on a copy returned from a property or a
			// collection changes only that copy.
			set {
				if (cm_between_mm == value) return;
				cm_between_mm = value;
			}
		}

		public int mode; // 1: последний отсчет глубины фиксирует дно, что полезно при исследовании скважин, заполненных жидкостью; 0: без ограничений
		
		public int Mode
		{
			get { return mode; }
		}

//0: горизонтальная активация;
//1: отсчет глубины в сторону поверхности
		
		public int reverse;
		
		public int Reverse
		{
			get { return reverse; }
		}

		public int cm; //глубина в сантиметрах
		
		public int CM
		{
			get { return cm; }
		}
		
		public int ddiff;//необходимо для юстировки прибора и активировать глубину (если равно нулю, то глубину не пересчитывается в см/мкс)
		
		public int DDiff
		{
			get { return ddiff; }
		}

		public int depth0;
		
		public int Depth0
		{
			get { return depth0; }
		}
		
		public int mm; //бесконечность
		
		public int MM
		{
			get { return mm; }
		}
	}
}
