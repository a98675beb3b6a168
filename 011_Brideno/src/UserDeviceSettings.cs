/*
 * Holds a user's device settings as an XmlSerrializedObject: remembered UI states for three tools,
 * a last current value, the Vulkan voltage, current and relay, six thresholds, three gains and a
 * gain code. The attributes on the Vulkan properties put them in one category, fix their order
 * (10, 20, 30, 60, 70) and name the converters and editors that show and edit them. The overrides
 * give the file filter, the default folder under the base directory, the editor caption and a new
 * instance for CreateNew; none of them reads the stored settings.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Runtime.CompilerServices;

namespace Brideno
{
	public class UserDeviceSettings : XmlSerrializedObject
	{
		private UIState aktorState;

		private UIState gekatState;

		private UIState kronosState;

		private int v3AcPowerLastI;

		private int vulkanU;

		private int vulkanI;

		private int rele;

		/// <summary>
		/// Sizes of the default arrays below; the setters do not check them, so an assigned array
		/// may have another length.
		/// </summary>
		public const int PorogLength = 6;

		public const int GainLength = 3;

		/// <summary>
		/// Each new instance gets its own arrays, starting as six and three zeros.
		/// </summary>
		private float[] porogs = new float[6];

		private float[] gains = new float[3];

		private byte gektorGainCode;

		public UIState AktorState
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return aktorState;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				aktorState = value;
			}
		}

		public UIState GekatState
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return gekatState;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				gekatState = value;
			}
		}

		public UIState KronosState
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return kronosState;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				kronosState = value;
			}
		}

		public int V3_ACPower_LastI
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return v3AcPowerLastI;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				v3AcPowerLastI = value;
			}
		}

		/// <summary>
		/// The setter stores any value; the 0 to 300 bounds are carried only by the Limiter
		/// attribute, and VulkanI has none though it uses the same converter.
		/// </summary>
		[GlobalizedCategory("Vulkan")]
		[Limiter(Max = 300.0, Min = 0.0)]
		[PropertyOrder(10)]
		[TypeConverter(typeof(LimitedInt32Converter))]
		public int VulkanU
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return vulkanU;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				vulkanU = value;
			}
		}

		[PropertyOrder(20)]
		[GlobalizedCategory("Vulkan")]
		[TypeConverter(typeof(LimitedInt32Converter))]
		public int VulkanI
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return vulkanI;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				vulkanI = value;
			}
		}

		[GlobalizedCategory("Vulkan")]
		[PropertyOrder(30)]
		[TypeConverter(typeof(ReleTypeConverter))]
		public int Rele
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return rele;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				rele = value;
			}
		}

		[Editor(typeof(PorogdsGainsCollectionEditor), typeof(UITypeEditor))]
		[GlobalizedCategory("Vulkan")]
		[TypeConverter(typeof(PorogsGainsArrayConvertor))]
		[PropertyOrder(60)]
		public float[] Porogs
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return porogs;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Stores the reference as given, null included, so the caller's array is shared
				// with these settings.
				porogs = value;
			}
		}

		[GlobalizedCategory("Vulkan")]
		[Editor(typeof(PorogdsGainsCollectionEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(PorogsGainsArrayConvertor))]
		[PropertyOrder(70)]
		public float[] Gains
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return gains;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				gains = value;
			}
		}

		public byte GektorGainCode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return gektorGainCode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				gektorGainCode = value;
			}
		}

		public override string FileFilter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Description and pattern are joined by a bar, the form file dialogs take.
				return "Brideno config(*.ecdx)|*.ecdx";
			}
		}

		public override string DefaultDir
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Path.Combine joins the base directory and the folder name with the platform's
				// separator.
				return Path.Combine(GetBaseDirectory(), "userConfigs");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override XmlSerrializedObject CreateNew()
		{
			// Returns a default instance: zero numbers, default UI states and zeroed arrays of six
			// and three.
			return new UserDeviceSettings();
		}

		public override string EditorCaption => Localization.EditUserSettings;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public UserDeviceSettings()
		{
		}
	}
}
