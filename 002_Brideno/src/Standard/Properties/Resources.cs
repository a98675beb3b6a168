/*
 * Exposes localized strings from an embedded resource set as static read-only properties. A
 * ResourceManager is created on first use and then reused, and the Culture value is kept in a
 * shared static field. Each string property gets its key by passing a fixed integer to
 * uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF. It then asks the ResourceManager for that
 * key under the culture held in that field, so setting Culture changes the result of every later
 * lookup.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Brideno.Standard.Properties
{
	/// <summary>
	/// Only static members hold state. The internal constructor creates an empty instance that none
	/// of the members shown here need.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	internal class Resources
	{
		/// <summary>
		/// Cache for the manager. It stays null until the ResourceManager getter first runs, and
		/// that getter is the only code shown that assigns it.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;

		/// <summary>
		/// Culture passed to every GetString call. While it is null, ResourceManager uses the
		/// current thread's UI culture.
		/// </summary>
		private static global::System.Globalization.CultureInfo resourceCulture;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Resources()
		{
		}

		/// <summary>
		/// Every string property reads through this getter, so the first string read also creates
		/// the manager.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// The instance is built on the first call. Later calls skip this branch and return
				// the same cached manager.
				if (resourceMan == null)
				{
					// The manager reads resources embedded in the assembly that declares this
					// class, under this base name. If no resources with that name exist, the first
					// GetString call throws MissingManifestResourceException.
					resourceMan = new global::System.Resources.ResourceManager("A2UnmMek5Pc11T5BSp.LW8rqFLeug92e8DaMT", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// Reads and writes the shared resourceCulture field directly, with no check. Assigning
		/// null restores the UI-culture fallback.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return resourceCulture;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				resourceCulture = value;
			}
		}

		/// <summary>
		/// Each string property follows the same pattern: it turns a fixed number into a key, then
		/// looks that key up for the chosen culture. If the key is missing from every culture's
		/// resources, GetString returns null instead of throwing.
		/// </summary>
		internal static string ComPort
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32262), resourceCulture);
			}
		}

		/// <summary>
		/// Uses the next number after ComPort's 32262. The keys of the properties shown rise in
		/// order, from 32262 to 32782.
		/// </summary>
		internal static string DataExchange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32280), resourceCulture);
			}
		}

		internal static string FileNameMask
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32308), resourceCulture);
			}
		}

		internal static string GraphicsHQ
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32336), resourceCulture);
			}
		}

		internal static string ImDataCount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32360), resourceCulture);
			}
		}

		internal static string ImDepthSpeed
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32386), resourceCulture);
			}
		}

		internal static string ImFrameInterval
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32414), resourceCulture);
			}
		}

		internal static string Imitator
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32448), resourceCulture);
			}
		}

		internal static string ImMaxVal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32468), resourceCulture);
			}
		}

		internal static string ImMinVal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32488), resourceCulture);
			}
		}

		internal static string ImRules
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32508), resourceCulture);
			}
		}

		/// <summary>
		/// The number given here is 32526, 18 above ImRules' 32508, so each property resolves its
		/// own separate key.
		/// </summary>
		internal static string ImRulesDescription
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32526), resourceCulture);
			}
		}

		internal static string Language
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32566), resourceCulture);
			}
		}

		internal static string LanguageDescription
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32586), resourceCulture);
			}
		}

		internal static string LasEncoding
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32628), resourceCulture);
			}
		}

		internal static string ReceiveDataInterval
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32654), resourceCulture);
			}
		}

		internal static string Registration
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32696), resourceCulture);
			}
		}

		/// <summary>
		/// No caching at this level, so every read of this or any sibling property repeats the key
		/// computation and the resource lookup.
		/// </summary>
		internal static string RegType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32724), resourceCulture);
			}
		}

		internal static string Resolution
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32742), resourceCulture);
			}
		}

		internal static string SkIn1M
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32766), resourceCulture);
			}
		}

		internal static string Step
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// This key comes from 610, which lies outside the rising 32262 to 32782 sequence
				// the other properties use.
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(610), resourceCulture);
			}
		}

		internal static string View
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Last of the string accessors. Like the others, it reflects any change to Culture
				// made before the call.
				return ResourceManager.GetString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(32782), resourceCulture);
			}
		}
	}
}
