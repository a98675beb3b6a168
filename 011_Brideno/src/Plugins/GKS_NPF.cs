/*
 * Defines a registration plugin derived from BasePlugin that holds spectrum-processing state: a
 * list of float spectra, an energy range, a first-frame flag and frame counter, a max finder and a
 * config, plus one form reference shared by all instances.
 */
using Brideno.Registration;
using System.Collections.Generic;
namespace Brideno.Plugins
{
	public class GKS_NPF : BasePlugin
	{
		/// <summary>
		/// Spectrum length, fixed at 256 bins; as a const it is the same for every instance.
		/// </summary>
		public const int SpectrSize = 256;
		/// <summary>
		/// Static, so one form reference is shared by every instance of the plugin rather than held
		/// per object.
		/// </summary>
		private static GKS_NPF_Form form = null;
		private double lastValue = 0.0;
		private GKS_NPF_MaxFinder maxFinder = null;
		private bool firstFrame = true;
		private int frameCounter = 0;
		private GKS_NPF_Config config;
		private List<float[]> spectra;
		private double rangeStart;
		private double rangeEnd;
		public double dE
		{
			get;
			set;
		}
		public GKS_NPF_MaxFinder FindedMax
		{
			get;
			set;
		}
		public bool Auto
		{
			get;
			set;
		}
		public GKS_NPF()
		{
		}
		public void SaveConfig()
		{
		}
		private string GetConfigFileName()
		{
			return null;
		}
		public GKS_NPF_Config Config
		{
			get;
			set;
		}
		public override void StartRegistring()
		{
		}
		public override void StopRegistring()
		{
		}
		/// <summary>
		/// Always returns true; no instance state affects the result.
		/// </summary>
		public bool IsMT
		{
			get
			{
				return true;
			}
		}
		public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
		{
		}
		private void ProcessData(RegistredData data)
		{
		}
		private double CalculateValue(double start, double end, float[] spectrum)
		{
			return 0.0;
		}
		/// <summary>
		/// Virtual, so a derived plugin can replace the frame test; this default treats every call
		/// as a new frame.
		/// </summary>
		protected virtual bool IsNewFrame(RegistredData data, RegData raw)
		{
			return true;
		}
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
		}
		public void SetGain(decimal gain)
		{
		}
	}
}
