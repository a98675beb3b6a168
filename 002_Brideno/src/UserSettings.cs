/*
 * Keeps string-keyed values in a static dictionary that is read lazily from one file through
 * BinaryFormatter and written back whole after every Set. LoadSettings fills the shared cache on
 * first use. Set and its typed overloads change the cache and call SaveSettings, while Get and the
 * typed getters fall back to null or a caller default. The static constructor fixes the default
 * path and gives the formatter a binder that accepts only a short list of types. SetSettingsFile
 * should be called before the first Get or Set, because a cache that is already loaded is not
 * reloaded from the new path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Brideno
{
	public abstract class UserSettings
	{
		private static string settingsFile;

		private static Dictionary<string, object> settings;

		private static BinaryFormatter formatter;

		/// <summary>
		/// Changing the path does not clear the cache, so the next save writes the values already
		/// loaded from the old file to the new path.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetSettingsFile(string @file)
		{
			settingsFile = @file;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Dictionary<string, object> LoadSettings()
		{
			if (settings != null)
			{
				return settings;
			}
			if (File.Exists(settingsFile))
			{
				try
				{
					// Any failure here other than an I/O error, including a rejected type or a payload
					// that is not a Dictionary<string, object>, falls through and starts an empty cache.
					using (FileStream fileStream = new FileStream(settingsFile, FileMode.Open))
					{
						settings = (formatter.Deserialize(fileStream) as Dictionary<string, object>);
						if (settings != null)
						{
							return settings;
						}
					}
				}
				catch (IOException)
				{
					// The cache stays unset so a later call reads the file again, and nothing is saved meanwhile.
					settings = null;
					return new Dictionary<string, object>();
				}
				catch
				{
				}
			}
			// An empty cache is kept when the file's content could not be read back, so the next
			// Set overwrites that file.
			settings = new Dictionary<string, object>();
			return settings;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void SaveSettings()
		{
			if (settings == null)
			{
				return;
			}
			using (FileStream fileStream = new FileStream(settingsFile, FileMode.Create))
			{
				formatter.Serialize(fileStream, settings);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Set(string key, object value)
		{
			// After an I/O error each LoadSettings call returns a fresh dictionary, so the file is
			// read again on each call and the value set here is dropped.
			if (!LoadSettings().ContainsKey(key))
			{
				LoadSettings().Add(key, value);
				SaveSettings();
			}
			else
			{
				LoadSettings()[key] = value;
				SaveSettings();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static object Get(string key)
		{
			if (!LoadSettings().ContainsKey(key))
			{
				return null;
			}
			return LoadSettings()[key];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Set(string key, bool value)
		{
			Set(key, (object)value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool GetBool(string key, bool def = false)
		{
			object obj = Get(key);
			// A stored value of another type, such as an int under a key read as bool, gives def
			// rather than a conversion.
			if (obj is bool)
			{
				return (bool)obj;
			}
			return def;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Set(string key, string value)
		{
			Set(key, (object)value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetString(string key, string def)
		{
			object obj = Get(key);
			// A stored null also gives def, since null is not a string.
			if (!(obj is string))
			{
				return def;
			}
			return (string)obj;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Set(string key, int value)
		{
			Set(key, (object)value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int GetInt32(string key, int def)
		{
			object obj = Get(key);
			if (obj is int)
			{
				return (int)obj;
			}
			return def;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static UserSettings()
		{
			settingsFile = RegPaths.RegistrationDataPath + ssData.dNlAltMPGF(19710);
			formatter = new BinaryFormatter { Binder = new SettingsBinder() };
			settings = null;
		}

		private sealed class SettingsBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// Passing false makes an unknown name return null instead of throwing, so it ends
				// in the same SerializationException as a type that is not allowed.
				Type type = Type.GetType(typeName + ", " + assemblyName, false);
				if (type != null && IsAllowed(type))
				{
					return type;
				}
				throw new SerializationException("Type not allowed in settings file: " + typeName);
			}

			private static bool IsAllowed(Type type)
			{
				// Arrays are checked by element type, so int[][] recurses twice before reaching
				// int.
				if (type.IsArray)
				{
					return IsAllowed(type.GetElementType());
				}
				// The default string comparer is allowed because a Dictionary serializes its
				// comparer along with its entries.
				return type.IsPrimitive
					|| type == typeof(string)
					|| type == typeof(decimal)
					|| type == typeof(DateTime)
					|| type == typeof(TimeSpan)
					|| type == typeof(Guid)
					|| type == typeof(Dictionary<string, object>)
					|| type == typeof(KeyValuePair<string, object>)
					|| type == EqualityComparer<string>.Default.GetType();
			}
		}
	}
}
