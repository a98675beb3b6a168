using System;

namespace Brideno.Plugins
{
	public interface IStdSpecSumControl
	{
		bool Enabled { get; set; }

		void Init(PriborConfig cfg, bool v2);

		void SetMinMax(int min, int max);

		void SetCounter(int c);

		void OnCounter(object sender, EventArgs e);
	}
}
