/*
 * Plugins that provide a spectrum accumulation panel created through PluginUIService; the panel is
 * disabled while recording and enabled again when recording stops. The base class limits the panel
 * with min and max arguments and feeds it registrator counter events. The _v2 variant differs only
 * by passing true to Init, and the Kb variant takes its count from one word of each incoming
 * frame.
 */
using System;
using System.Windows;
using Brideno.Registration;

namespace Brideno.Plugins
{
	public class StdSpecAcum_v2 : StdSpecAcum
	{
		protected override IStdSpecSumControl CreateControl()
		{
			var ctrl = PluginUIService.Instance.CreateSpectrsPanel<IStdSpecSumControl>();
			ctrl.Init(PriborConfig, true);
			return ctrl;
		}
	}

	public class StdSpecAcum : BasePlugin
	{
		protected IStdSpecSumControl control;

		public override object GetControl(object param)
		{
			control = CreateControl();

			int min = 1; int max = 300;
			// Missing arguments keep 1 and 300; a present but unparsable one becomes 0 through
			// TryParse.
			if (this.ArgParams.ContainsKey("min"))
				int.TryParse(this.ArgParams["min"], out min);
			if (this.ArgParams.ContainsKey("max"))
				int.TryParse(this.ArgParams["max"], out max);

			control.SetMinMax(min, max);
			// Without a current registrator the panel gets no counter updates.
			if (Registrator.Current != null)
				Registrator.Current.CounterChanged += new EventHandler<EventArgs>(control.OnCounter);
			return control;
		}

		protected virtual IStdSpecSumControl CreateControl()
		{
			var ctrl = PluginUIService.Instance.CreateSpectrsPanel<IStdSpecSumControl>();
			ctrl.Init(PriborConfig, false);
			return ctrl;
		}

		public override void StartRecord()
		{
			if (control != null)
				control.Enabled = false;
		}

		public override void StopRecord()
		{
			if (control != null)
				control.Enabled = true;
		}
	}

	public class StdSpecAcumKb : StdSpecAcum
	{
		/// <summary>
		/// Static, so all StdSpecAcumKb instances share one reference and the last created panel
		/// receives the counts.
		/// </summary>
		private static IStdSpecSumControl control;

		public override void Activate(string argument, Planshet plt, PriborConfig cfg)
		{
			base.Activate(argument, plt, cfg);
			this.ReadArguments();
		}

		private int KbNum { get; set; }

		/// <summary>
		/// Reads "kb=N" from a ';'-separated argument with a case-insensitive key. N is 1-based, so
		/// kb=1 selects word 0, and kb=0 gives -1, which disables the counter; without kb the index
		/// stays 0.
		/// </summary>
		public void ReadArguments()
		{
			var pars = this.Argument.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string p in pars)
			{
				var pp = p.Split(new char[] { '=' });
				if (pp.Length == 2)
				{
					string left = pp[0].ToLower().Trim();
					string right = pp[1].Trim();
					if (left == "kb")
					{
						int tmp;
						if (int.TryParse(right, out tmp))
							KbNum = tmp - 1;
					}
				}
			}
		}

		/// <summary>
		/// The panel is also stored in the base field, so StartRecord and StopRecord toggle it; no
		/// counter event is subscribed.
		/// </summary>
		public override object GetControl(object param)
		{
			var ctrl = PluginUIService.Instance.CreateSpectrsPanel<IStdSpecSumControl>();
			ctrl.Init(PriborConfig, false);
			base.control = control = ctrl;
			return ctrl;
		}

		public override void RegDataReceived(RegData raw)
		{
			// The counter is set before the base handler runs, and indices outside DataB are
			// skipped.
			if (KbNum >= 0 && KbNum < raw.DataB.Length)
				raw.Counter = raw.DataB[KbNum];
			base.RegDataReceived(raw);
			if (control != null)
			{
				if (KbNum >= 0 && KbNum < raw.DataB.Length)
					control.SetCounter(raw.DataB[KbNum]);
			}
		}
	}
}
