/*
 * Defines the base for processors of horizontal registration records. A subclass is chosen by name
 * through reflection and initialised with device settings. It is then given each raw record to
 * rewrite in place. Its conditions and ConditionTrue split records into groups by relay. The base
 * hooks accept every frame and do nothing on init or after calculation.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Brideno.HorizProcessors
{
	public abstract class HorizDataProcessor
	{
		public abstract void ProcessData(RegData rd, HorizDeviceSettings s);

		/// <summary>
		/// If the first lookup throws, the error is ignored. Only an error from the second lookup
		/// is rethrown, wrapped with the class name. If neither assembly has the type and nothing
		/// throws, null is returned.
		/// </summary>
		public static HorizDataProcessor Create(string name)
		{
			HorizDataProcessor p = null;
			try
			{
				// The name must match a class in this namespace; lookup is first in this assembly,
				// then in BridenoAssembly.
				string typeName = typeof(HorizDataProcessor).Namespace + "." + name;
				p = (System.Reflection.Assembly.GetAssembly(typeof(HorizDataProcessor)).CreateInstance(typeName) as HorizDataProcessor);
			}
			catch (Exception)
			{
			}
			if (p == null)
			{
				try
				{
					string typeName2 = typeof(HorizDataProcessor).Namespace + "." + name;
					p = (GlobalizedObject.BridenoAssembly.CreateInstance(typeName2) as HorizDataProcessor);
				}
				catch (Exception ex)
				{
					throw new Exception("Не удалось создать экземпляр класса " + name + ": " + ex.Message, ex);
				}
			}
			return p;
		}

		public virtual void SetSN(int sn1, int sn2)
		{
		}

		/// <summary>
		/// With acoustics and two different gains, records are split into two relay groups; for
		/// example, gains 1 and 3 give "реле1" and "реле3". Otherwise the single empty condition is
		/// returned, which ConditionTrue treats as matching every record.
		/// </summary>
		public virtual string[] GetConditions(HrzFileInfo hrz)
		{
			bool hasAcoustics = hrz.Settings.HasAcoustics;
			string[] result;
			if (hasAcoustics)
			{
				if (hrz.Header.Gain1 != hrz.Header.Gain2)
				{
					result = new string[]
					{
						this.RelayCondition(hrz.Header.Gain1),
						this.RelayCondition(hrz.Header.Gain2)
					};
				}
				else
				{
					result = new string[]
					{
						""
					};
				}
			}
			else
			{
				result = new string[]
				{
					""
				};
			}
			return result;
		}

		public virtual bool ConditionTrue(RegData rd, string condition)
		{
			return condition == "" || this.RelayCondition(rd.Rele) == condition;
		}

		private string RelayCondition(int a)
		{
			return "реле" + a.ToString();
		}

		public virtual void Init(HorizDeviceSettings s)
		{
		}

		/// <summary>
		/// Processors that need the frame cycle override this form; the others get Init(s).
		/// </summary>
		public virtual void Init(HorizDeviceSettings s, int frameCicleFromTask)
		{
			Init(s);
		}

		/// <summary>
		/// The whole string is lowercased, pieces without exactly one '=' are dropped, and the
		/// first value of a repeated key wins. For example, " A=1; b=2;c;a=5" gives a→1 and b→2.
		/// </summary>
		public Dictionary<string, string> GetParams(string paramStr)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			if (paramStr != null)
			{
				foreach (string param in from s in paramStr.Trim().ToLower().Split(new char[]
				{
					';'
				})
				where s.Split(new char[]
				{
					'='
				}).Length == 2
				select s)
				{
					string[] dat = param.Split(new char[]
					{
						'='
					});
					string key = dat[0].Trim();
					if (!res.ContainsKey(key))
					{
						res.Add(key.ToLower(), dat[1].Trim());
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Masks the settings' gain byte with AcGainCodeMax; for example, byte 0x2D with a maximum
		/// of 7 gives 5.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual int GetGainCode(byte[] data, HorizDeviceSettings s)
		{
			return data[s.AcGainByte] & s.AcGainCodeMax;
		}

		/// <summary>
		/// By default every record counts as a complete frame; SAP90A waits for its last part
		/// instead.
		/// </summary>
		public virtual bool FrameReady(RegData rd)
		{
			return true;
		}

		public virtual void ChannelsCalculated(RegistredData data, RegData raw)
		{
		}
	}
}
