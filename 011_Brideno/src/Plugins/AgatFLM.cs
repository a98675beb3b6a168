/*
 * Defines an accumulator settings class, a plugin that holds a list of those accumulators, and a
 * configuration header for a device record. AcumCalc keeps a name, a mask, counts and two flags
 * behind plain properties. Each of its three calculation methods returns 1.0 whatever it is given.
 * Agat10 derives from BasePlugin and overrides the registration start and the per-sample channel
 * hook with empty bodies. AINK4350Header is a PluginConfig whose properties carry GDisplayName
 * captions for device, block, well and operator details, plus a start interval.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net.Sockets;
using Microsoft.Win32;

namespace Brideno.Plugins
{
	public  class AcumCalc
	{
		public double TimeConst;
		double _tempAcum, _pressAcum, _flowAcum, _lastRmnk;
		bool _inEvent;
		string _name;
		int _mask, _maxZeroCount, _tauCount;
		bool _gt, _reset;
		Stat _statLog;
		public bool GrowTime {
			get { return _gt; }
			set { _gt = value; }
		}
		public string Name {
			get { return _name; }
			set { _name = value; }
		}
		public int Mask {
			get { return _mask; }
			set { _mask = value; }
		}
		public int MaxZeroCount {
			get { return _maxZeroCount; }
			set { _maxZeroCount = value; }
		}
		public int TauCount {
			get { return _tauCount; }
			set { _tauCount = value; }
		}
		public bool Reset {
			get { return _reset; }
			set { _reset = value; }
		}
		/// <summary>
		/// Returns the constant 1.0; neither the record nor the newData flag affects the result.
		/// </summary>
		public double CalcTau(RegistredData d, bool newData)
		{
			return 1.0;
		}
		/// <summary>
		/// Both Calc overloads return 1.0 without reading their argument or any stored state.
		/// </summary>
		public double Calc(double val)
		{
			return 1.0;
		}
		public double Calc(RegistredData d)
		{
			return 1.0;
		}
	}
	
	public class Agat10 : BasePlugin
	{
		List<AcumCalc> objects;
		public Agat10()
		{
		}
		/// <summary>
		/// The body is empty and does not call the base StartRegistring, so starting registration
		/// does nothing in this plugin.
		/// </summary>
		public override void StartRegistring()
		{
		}
		/// <summary>
		/// The body is empty and does not call the base hook, so each calculated sample passes
		/// through with no action.
		/// </summary>
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
		}
	}
	public class AINK4350Header : PluginConfig
	{
		int _number;
		int _pipeNumber;
		int _powerBlockNumber;
		string _wellNumber;
		string _rowNumber;
		string _blockNumber;
		string _regionNumber;
		string _zalNumber;
		string _operName;
		int _startTime;
		[GDisplayName("Номер прибора")]
		public int Number
		{
			get { return _number; }
			set { _number = value; }
		}
		[GDisplayName("Номер блока трубки")]
		public int PipeNumber
		{
			get { return _pipeNumber; }
			set { _pipeNumber = value; }
		}
		[GDisplayName("Номер блока питания и управления")]
		public int PowerBlockNumber
		{
			get { return _powerBlockNumber; }
			set { _powerBlockNumber = value; }
		}
		[GDisplayName("Имя скважины ")]
		public string WellNumber
		{
			get { return _wellNumber; }
			set { _wellNumber = value; }
		}
		[GDisplayName("Номер ряда ")]
		public string RowNumber
		{
			get { return _rowNumber; }
			set { _rowNumber = value; }
		}
		[GDisplayName("Номер блока ")]
		public string BlockNumber
		{
			get { return _blockNumber; }
			set { _blockNumber = value; }
		}
		[GDisplayName("Номер участка ")]
		public string RegionNumber
		{
			get { return _regionNumber; }
			set { _regionNumber = value; }
		}
		[GDisplayName("Номер залежи ")]
		public string ZalNumber
		{
			get { return _zalNumber; }
			set { _zalNumber = value; }
		}
		[GDisplayName("Фамилия оператора ")]
		public string OperName
		{
			get { return _operName; }
			set { _operName = value; }
		}
		/// <summary>
		/// The setter stores any int as given; the 0..60 range in the caption is not checked here.
		/// </summary>
		[GDisplayName("Номер начального временного интервала (0..60)")]
		public int StartTime
		{
			get { return _startTime; }
			set { _startTime = value; }
		}
	}
}
