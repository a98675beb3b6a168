/*
 * Picks a step for VariableTau1 from two series, VariableTau1 and VariableTau2. Each call copies
 * them from data.VariableHistory into private lists, trims those lists and passes them to
 * GlobalObjects.VariableTau1Monitor. The result is remapped into 15 to 20 and written to
 * GlobalObjects.tek_Data, but only for the current device configuration. Clear drops both private
 * lists, and the next Process call creates them again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Registration
{
	public class TauProcessor
	{
		private Dictionary<string, ValueHistory> _internalHistory = new Dictionary<string, ValueHistory>();
		
		public TauProcessor ()
		{
			
		}
		
		public void Clear()
		{
			_internalHistory = new Dictionary<string, ValueHistory>();
		}
		
		public void Process (RegistredData data, PriborConfig cfg)
		{
			// Any exception inside, such as a missing history key, is caught and discarded, so the
			// call ends without writing a step.
			try 
			{
				if(data.CurrentBasicParameters.ParameterByNumber(1).LASHold == 0 &&
				   !data.CurrentBasicParameters.ParameterByNumber(145).SpotDetectorOn)
				{
					data.tek_Parameters.VariableTau1 = 0;
					return;
				}
				
				// Both keys are created together, so the first call after construction or Clear
				// rebuilds them.
				if(_internalHistory.Count == 0)
				{
					_internalHistory.Add("VariableTau1", new ValueHistory());
					_internalHistory.Add("VariableTau2", new ValueHistory());
				}
				
				// AddRange copies the values, so the trimming below does not change
				// data.VariableHistory.
				_internalHistory["VariableTau1"].Clear();
				_internalHistory["VariableTau1"].AddRange(data.VariableHistory["VariableTau1"]);
				_internalHistory["VariableTau2"].Clear();
				_internalHistory["VariableTau2"].AddRange(data.VariableHistory["VariableTau2"]);
				
				// Once there are more than 5 samples, up to the oldest 10 are dropped from both
				// series in step.
				if(_internalHistory["VariableTau1"].Count > 5)
				{
					// For example, 12 samples leave 2 and 8 samples leave none. The loop also
					// stops early if VariableTau2 runs out first.
					for(int i = 0; i < 10 && _internalHistory["VariableTau1"].Count > 0 && _internalHistory["VariableTau2"].Count > 0; i++)
					{
						_internalHistory["VariableTau1"].RemoveAt(0);
						_internalHistory["VariableTau2"].RemoveAt(0);
					}
				}
				
				Dictionary<string, List<double>> dict = new Dictionary<string, List<double>>();
				dict.Add("VariableTau1", _internalHistory["VariableTau1"]);
				dict.Add("VariableTau2", _internalHistory["VariableTau2"]);
				
				int res = 0;
				
				var v1 = Convert.ToDouble(data.CurrentBasicParameters.ParameterByNumber(2).ActualValue);
				var v2 = Convert.ToDouble(data.CurrentBasicParameters.ParameterByNumber(5).ActualValue);
				var tHold = Convert.ToDouble(data.CurrentBasicParameters.ParameterByNumber(19).ActualValue);
				
				// The extra argument is 20 here, used when tau is at or above a threshold other
				// than 100.
				if(tHold == 100 || v1 < tHold)
					res = GlobalObjects.VariableTau1Monitor.ProcessData2(dict);
				else
					res = GlobalObjects.VariableTau1Monitor.ProcessData2(dict, 20);
				
				if (!GlobalObjects.RegistredData.VariableTau1EulerFilter.ContainsKey("ActualValue"))
					GlobalObjects.RegistredData.VariableTau1EulerFilter.Add("ActualValue", v1);
				
				var prevStep = Convert.ToInt32(data.CurrentBasicParameters.ParameterByNumber(16).ActualValue);
				
				// When res differs from parameter 16, 1000, 400, 100, 25 and 4 become 20, 19, 18,
				// 16 and 15, and other values pass through unchanged.
				if(prevStep != res)
				{
					if(res == 1000)
						res = 20;
					else if(res == 400)
						res = 19;
					else if(res == 100)
						res = 18;
					else if(res == 25)
						res = 16;
					else if(res == 4)
						res = 15;
				}
				
				// The step is stored only when cfg compares equal to
				// GlobalObjects.CurrentPriborConfig. Convert.ToInt16 throws for values outside the
				// short range, and the catch below swallows that.
				if(cfg == GlobalObjects.CurrentPriborConfig)
					GlobalObjects.tek_Data.VariableTau1Step = Convert.ToInt16(res);
				
				return;
			} catch(Exception)
			{
			}
		}

		/// <summary>
		/// An empty subclass of List&lt;double&gt;, so its instances can go straight into the
		/// dictionary passed to the monitor.
		/// </summary>
		private class ValueHistory : List<double>
		{
		}
	}
}
