/*
 * Two classes whose properties are laid out for a System.ComponentModel property grid.
 * ResearchMethodTemplate holds settings: a list of names, a depth range, a repeat flag, a speed
 * and warnings. ResearchMethod exposes a template plus recorded-interval and recording-state
 * flags. Display labels, type converters and the Browsable and ReadOnly attributes decide how each
 * property appears in the grid and whether it can be edited there. Accessors return fixed values
 * (null, true or zero), setters store nothing, and NoInlining keeps each member a separate call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Brideno.Registration
{

	public class ResearchMethodTemplate
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return null;
		}

		/// <summary>
		/// The getter returns null, so callers that iterate AvaliblePlanshets must check for null
		/// first.
		/// </summary>
		[GDisplayName("Доступные планшеты")]
		public virtual List<string> AvaliblePlanshets
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		/// <summary>
		/// DepthDiapasonTypeConverter turns a DepthDiapason into text for the grid and parses
		/// edited text back.
		/// </summary>
		[TypeConverter(typeof(DepthDiapasonTypeConverter))]
		[GDisplayName("Диапазон глубин")]
		public virtual DepthDiapason DepthDiapason
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		/// <summary>
		/// BooleanTypeConverter supplies the grid's text form of the flag; the getter yields true
		/// whatever value was assigned.
		/// </summary>
		[GDisplayName("Необходим повтор")]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public virtual bool RepeatNeeded
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return true;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		[GDisplayName("Наминальная скорость")]
		public virtual decimal MaxSpeed
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0m;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		/// <summary>
		/// PropertyOrder(30) places Warnings among the other ordered properties when the grid sorts
		/// them.
		/// </summary>
		[GDisplayName("Предупреждения")]
		[PropertyOrder(30)]
		public virtual WarningCollection Warnings
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		private List<string> avaliblePlanshets;

		private DepthDiapason depthDiapason;

		private bool repeatNeeded;

		private decimal maxSpeed;

		private WarningCollection warnings;
	}

	public class ResearchMethod
	{
		/// <summary>
		/// Returns null, so code that formats or concatenates the task string must handle null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetTaskString()
		{
			return null;
		}

		/// <summary>
		/// Returns true for any name, null included, so every lookup counts as available.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool PlanshAvalible(string name)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ResearchMethod()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return null;
		}

		/// <summary>
		/// Browsable(false) keeps FiirstAvaliblePlt and Template out of the grid, so only code
		/// reaches them.
		/// </summary>
		[Browsable(false)]
		public string FiirstAvaliblePlt
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
		}

		[Browsable(false)]
		public ResearchMethodTemplate Template
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		/// <summary>
		/// Both interval checks return true for any d, null included, so one interval reads as both
		/// exceeding and inside the range.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IntervalExeedDiapason(DepthDiapason d)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IntervalInDiapason(DepthDiapason d)
		{
			return true;
		}

		[GDisplayName("Диапазон глубин")]
		public string DepthDiap
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
		}

		[GDisplayName("Максимальная скорость")]
		public virtual decimal MaxSpeed
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0m;
			}
		}

		[TypeConverter(typeof(BooleanTypeConverter))]
		[GDisplayName("Необходим повтор")]
		public virtual bool RepeatNeeded
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The info argument is ignored, and RecordedIntervals does not change after this call.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddInterval(IntervalInfo info)
		{
		}

		[GDisplayName("Записанные интервалы")]
		public List<string> RecordedIntervals
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		/// <summary>
		/// ReadOnly(true) lets the grid show Complited without editing it; the getter always
		/// returns true.
		/// </summary>
		[GDisplayName("Выполнено")]
		[ReadOnly(true)]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public bool Complited
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns null for every record, so callers should read null as no warning text.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string CheckWarnings(OneStepRecord record)
		{
			return null;
		}

		/// <summary>
		/// ReadOnly affects only the grid; code can still call this setter, which stores nothing.
		/// </summary>
		[ReadOnly(true)]
		[GDisplayName("Повтор записан")]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public bool RepeatRecorded
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return true;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		[ReadOnly(true)]
		[GDisplayName("Основная запись сделана")]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public bool MainRecorded
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return true;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		private ResearchMethodTemplate template;

		private List<string> recordedIntervals;

		private bool repeatRecorded;

		private bool mainRecorded;
	}
}
