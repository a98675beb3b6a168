/*
 * Groups registration samples by depth and averages each group into one step record, then writes
 * those steps to a LAS file. AddData buffers samples while the depth in centimetres stays the
 * same. A change of depth triggers CalcStep, which trims the buffer, averages it, computes
 * channels and curves, and appends the step. Save calls CalcStep first, so the last buffered step
 * is included.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno
{
	public class HrzStationSaver
	{
		Planshet planshet;
		PriborConfig config;
		int skipCount = 10;
		List<RegistredData> registred_data;
		int saved_depth;
		List<OneStepRecord> steps = new List<OneStepRecord>();

		public Planshet Planshet { get => planshet; set => planshet = value; }
		public PriborConfig PriborConfig { get => config; set => config = value; }

		public void Save(string file, IntervalInfo info)
		{
			LASReader las = new LASReader();

			// разбор данных последнего шага, если остались
			CalcStep();

			if (steps.Count > 1)
			{
				// The depth range is set only when there are at least two steps. DestIndex is
				// divided by 100, the same scaling used for the DEPTH column in metres.
				las.StartDepth = steps[0].DestIndex / 100.0;
				las.EndDepth = steps[steps.Count - 1].DestIndex / 100.0;
			}
			// In LAS, a step of 0 marks uneven depth spacing.
			las.Step = 0;
			LasUtils.ApplyInterval(las, info);
			las.ApplyStartEndTime(info.StartDateTime, info.EndDateTime);

			las.LasParams.CurvesInfo.Clear();
			las.LasParams.CurvesInfo.Add(new LasInfo("DEPTH", "M", "", "глубина измерения"));
			las.LasParams.CurvesInfo.Add(new LasInfo("TIME", "", "", "время измерения"));

			var lines = Planshet.LineCurves.Where(l => l.SaveCurveToLas).ToArray();
			for (int i = 0; i < lines.Length; i++)
				las.LasParams.CurvesInfo.Add(new LasInfo(lines[i].Mnemonic, lines[i].Unit, "", lines[i].Name));

			//Формируем массив данных
			foreach (var s in steps)
			{
				// Each row holds DEPTH, TIME, then one value per selected curve, in the same order
				// as the curve headers added above. A curve missing from a step gets the LAS null
				// value.
				var cline = new float[lines.Length + 2];
				cline[0] = s.DestIndex / 100f;
				cline[1] = LASReader.GetTimeValue(s.Time, LasTimeFormat.Standart);
				for (int i = 0; i < lines.Length; i++)
				{
					float lv = (float)las.Null;
					if (s.CurvesData.ContainsKey(lines[i].Name))
						lv = (float)s.CurvesData[lines[i].Name];
					cline[i + 2] = lv;
				}
				las.DataArray.Add(cline);
			}

			// Close is called only when Show returned true. It sits in finally so that a failed
			// write still closes the progress display.
			bool show_progress = Progress.Show("Формируется LAS файл из данных Стационарная скважина...", false);
			try
			{
				las.WriteLAS(file);
			}
			finally
			{
				if (show_progress)
				{
					Progress.Close();
				}
			}
		}

		public HrzStationSaver(Planshet plt, PriborConfig cfg)
		{
			Planshet = plt;
			PriborConfig = cfg;
		}

		public int SkipCount
		{
			get => skipCount; set
			{
				if (skipCount != value)
				{
					skipCount = value;
				}
			}
		}

		/// <summary>
		/// A step is kept only when the buffer holds more than SkipCount*6 samples. With SkipCount
		/// 10, 61 samples lose 10 from each end and 41 are averaged. The buffer is always discarded
		/// afterwards, so a short step is dropped.
		/// </summary>
		void CalcStep()
		{
			// разбор данных за прошлый шаг, если был
			if (registred_data != null && registred_data.Count > (SkipCount * 6))
			{
				for (int i = 0; i < SkipCount; i++)
				{
					if (registred_data.Count > 0)
						registred_data.RemoveAt(0);
					if (registred_data.Count > 0)
						registred_data.RemoveAt(registred_data.Count - 1);
				}

				//-------- Усредняем ---------------
				OneStepRecord ost = new OneStepRecord(saved_depth);
				// Усредняем сигнал за ТЕКУЩИЙ ШАГ
				foreach (RegistredData data in registred_data)
				{
					ost.AddData(data);
				}

				// Расчитываем кривые прибора
				ost.CalculateChanels(PriborConfig, planshet);
				ost.CalculateCurves(Planshet);

				// Получили готовый шаг
				steps.Add(ost);
			}

			// регистрированные данные испорчены
			registred_data = null;
		}


		public void AddData(RegistredData data)
		{
			// первая запись
			if (registred_data == null)
			{
				saved_depth = data.DepthCM;
				registred_data = new List<RegistredData>();
			}

			// перешли на новый шаг
			if (data.DepthCM != saved_depth)
			{
				// расчет предыдущего
				CalcStep();
				return;
			}
			registred_data.Add(data);
		}
	}
}
