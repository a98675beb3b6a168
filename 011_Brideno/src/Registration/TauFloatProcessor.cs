/*
 * Picks a step value for VariableTau1 from its history. When LAS hold is 0 and the spot detector
 * is off, VariableTau1 is zeroed and the method stops. Otherwise GlobalObjects.VariableTau1Monitor
 * is asked for a result, and certain results are remapped into 12 to 15 before being stored in
 * data.tek_Parameters.VariableTau1Step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Registration
{
	public class TauFloatProcessor
	{
		public void Process(RegistredData data, PriborConfig cfg)
		{
			if (data.CurrentBasicParameters.ParameterByNumber(1) != null && data.CurrentBasicParameters.ParameterByNumber(1).LASHold == 0 &&
				data.CurrentBasicParameters.ParameterByNumber(145) != null &&  !data.CurrentBasicParameters.ParameterByNumber(145).SpotDetectorOn)
			{
				data.tek_Parameters.VariableTau1 = 0;
				return;
			}

			// With fewer than 20 samples the call returns early and leaves VariableTau1Step
			// unchanged.
			if (data.VariableTau1History.Count < 20)
				return;
			
			double tauThreshold = Convert.ToDouble(data.CurrentBasicParameters.ParameterByNumber(19).ActualValue);
			double currentTau = Convert.ToDouble(data.CurrentBasicParameters.ParameterByNumber(2).ActualValue);
			double currentTauV = Convert.ToDouble(data.CurrentBasicParameters.ParameterByNumber(5).ActualValue);
			
			Dictionary<string, List<double>> dict = new Dictionary<string, List<double>>();
			dict.Add("VariableTau1", data.VariableTau1History);

			int res;

			// A threshold of 100, or a tau below the threshold, uses the monitor's one-argument
			// call. Otherwise 15 is passed as the extra argument.
			if(tauThreshold == 100 || currentTau < tauThreshold)
				res = GlobalObjects.VariableTau1Monitor.ProcessData2(dict);
			else
				res = GlobalObjects.VariableTau1Monitor.ProcessData2(dict, 15);

			// The filter is seeded once with the current tau, and later calls leave the stored
			// value as it is.
			if (!GlobalObjects.RegistredData.VariableTau1EulerFilter.ContainsKey("ActualValue"))
				GlobalObjects.RegistredData.VariableTau1EulerFilter.Add("ActualValue", currentTau);

			var prevStep = Convert.ToInt32(data.CurrentBasicParameters.ParameterByNumber(16).ActualValue);
			
			// Only when the result differs from parameter 16 are 1000, 100, 50 and 25 mapped to
			// 15, 14, 13 and 12. For example, 50 with parameter 16 at 13 becomes 13, and any other
			// result is stored as returned.
			if(prevStep != res)
			{
				if(res == 1000)
					res = 15;
				else if(res == 100)
					res = 14;
				else if(res == 50)
					res = 13;
				else if(res == 25)
					res = 12;
			}

			data.tek_Parameters.VariableTau1Step = res;
		}
	}
}
