/*
 * Models a research method as a settings template (tablet files, depth range, repeat requirement,
 * nominal speed, warnings) plus a ResearchMethod that reads those settings through its Template
 * and tracks what has been recorded. AddInterval compares each incoming interval with the template
 * depth range and sets the main and repeat flags. Complited and GetTaskString read those flags.
 * CheckWarnings tests a record's speed against the template limit. DepthDiapasonTypeConverter
 * turns depth ranges into "up - down" text and back for property editing.
 */
namespace Brideno.Registration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using System.IO;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    /// <summary>
    /// Шаблон настроек метода
    /// </summary>
    public class ResearchMethodTemplate
    {
        /// <summary>
        /// Starts empty, so ToString, FiirstAvaliblePlt and PlanshAvalible all handle the no-tablet
        /// case.
        /// </summary>
        List<string> _AvaliblePlanshets = new List<string>();
        /// <summary>
        /// Доступные планшеты
        /// </summary>
        [GDisplayName("Доступные планшеты")]
        public virtual List<string> AvaliblePlanshets
        {
            get { return _AvaliblePlanshets; }
            set { _AvaliblePlanshets = value; }
        }

        DepthDiapason _DepthDiapason = new DepthDiapason();
        /// <summary>
        /// Диапазон глубин
        /// </summary>
        [GDisplayName("Диапазон глубин")]
        [TypeConverter(typeof(DepthDiapasonTypeConverter))]
        public virtual DepthDiapason DepthDiapason
        {
            get { return _DepthDiapason; }
            set { _DepthDiapason = value; }
        }

        /// <summary>
        /// Defaults to true, so a new method needs both a main and a repeat recording before
        /// Complited becomes true.
        /// </summary>
        bool _RepeatNeeded = true;
        /// <summary>
        /// Нужен повтор
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Необходим повтор")]
        public virtual bool RepeatNeeded
        {
            get { return _RepeatNeeded; }
            set { _RepeatNeeded = value; }
        }

        /// <summary>
        /// Only CheckWarnings reads this limit, and it compares absolute values, so the sign of the
        /// stored value has no effect.
        /// </summary>
        decimal _MaxSpeed = 1000;
        /// <summary>
        /// Максимальная скорость
        /// </summary>
        [GDisplayName("Наминальная скорость")]
        public virtual decimal MaxSpeed
        {
            get { return _MaxSpeed; }
            set { _MaxSpeed = value; }
        }

        /// <summary>
        /// Предупреждения
        /// </summary>
        [PropertyOrder(30)]
        [GDisplayName("Предупреждения")]
        public virtual WarningCollection Warnings
        {
            get { return _Warnings; }
            set { _Warnings = value; }
        }
        WarningCollection _Warnings = new WarningCollection();



        /// <summary>
        /// Строковое представление
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The display name comes from the first tablet path only. For example, a first entry
            // of "plt\gk.plt" gives "GK".
            if (AvaliblePlanshets.Count > 0)
            {
                return Path.GetFileNameWithoutExtension(AvaliblePlanshets[0]).ToUpper();
            }

            // With no tablets, this falls back to the default object text, which is the type name.
            return base.ToString();
        }
    }
    /// <summary>
    /// Метод исследования
    /// </summary>
    public class ResearchMethod
    {
        /// <summary>
        /// Первый доступный планшет
        /// </summary>
        [Browsable(false)]
        public string FiirstAvaliblePlt
        {
            get
            {
                // Returns null when the template lists no tablets.
                return Template.AvaliblePlanshets.FirstOrDefault();
            }

        }

        /// <summary>
        /// Строка задания
        /// </summary>
        /// <returns></returns>
        public string GetTaskString()
        {
            string r = "";
            // A completed method returns only its name, without the depth range or any status.
            if (Complited)
            {
                return ToString() + "";
            }
            r = ToString() + "" + Template.DepthDiapason.ToStringM() + "";
            if (!MainRecorded)
            {
                r += "";
            }
            // When no repeat is needed, or it is already recorded, the string stops after the
            // depth range and the main-record check.
            if (!RepeatNeeded || RepeatRecorded)
            {
                return r;
            }
            if (!MainRecorded)
            {
                r += "";
            }
            r += "";
            return r;
        }

        ResearchMethodTemplate _Template = new ResearchMethodTemplate();
        /// <summary>
        /// Template
        /// </summary>
        [Browsable(false)]
        public ResearchMethodTemplate Template { get => _Template; set => _Template = value; }
        /// <summary>
        /// Диапазон глубин
        /// </summary>
        [GDisplayName("Диапазон глубин")]
        public string DepthDiap { get => Template.DepthDiapason.ToStringM(); }
        /// <summary>
        /// Максимальная скорость
        /// </summary>
        [GDisplayName("Максимальная скорость")]
        public virtual decimal MaxSpeed { get => Template.MaxSpeed ; }
        /// <summary>
        /// Необходим повтор
        /// </summary>
        [GDisplayName("Необходим повтор")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public virtual bool RepeatNeeded { get => Template.RepeatNeeded; }

        List<string> _RecordedIntervals = new List<string>();
        /// <summary>
        /// Записанные интервалы
        /// </summary>
        [GDisplayName("Записанные интервалы")]
        public List<string> RecordedIntervals { get => _RecordedIntervals; set => _RecordedIntervals = value; }

        /// <summary>
        /// Выполнено
        /// </summary>
        [GDisplayName("Выполнено")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [ReadOnly(true)]
        public bool Complited
        {
            get
            {
                // With no repeat needed, the result equals MainRecorded. With a repeat needed, it
                // is true only when MainRecorded and RepeatRecorded are both true. For example,
                // main=true and repeat=false with RepeatNeeded=true gives false.
                bool r = !RepeatNeeded;
                if (MainRecorded && r)
                {
                    return MainRecorded;
                }
                else if(r)
                {
                    return MainRecorded;
                }
                else if (MainRecorded)
                {
                    return RepeatRecorded;
                }
                else
                {
                    return false;
                }
            }
        }
        bool _RepeatRecorded;

        /// <summary>
        /// Необходимый повтор записан
        /// </summary>
        [ReadOnly(true)]
        [GDisplayName("Повтор записан")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool RepeatRecorded { get => _RepeatRecorded; set => _RepeatRecorded = value; }

        /// <summary>
        /// Записан основная часть
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [ReadOnly(true)]
        [GDisplayName("Основная запись сделана")]
        public bool MainRecorded {
            // The setter only stores the value. Complited is computed on each read, so it needs no
            // update here.
            get => _MainRecorded; set
            {
                _MainRecorded = value;
            }
        }
        bool _MainRecorded;


        /// <summary>
        /// Доступен планшет
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool PlanshAvalible(string name)
        {
            // Compares file names without extension, ignoring case, so "GK" matches "c:\gk.plt".
            // An empty tablet list makes TrueForAll true and the method return false.
            if (Template.AvaliblePlanshets.TrueForAll(a => Path.GetFileNameWithoutExtension(a).ToLower() != name.ToLower()))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Интервал выходит за диапазон
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public bool IntervalExeedDiapason(DepthDiapason d)
        {
            // True when the interval covers the whole template range. For example, template
            // 100–200 and interval 90–210 gives true. Interval 120–180 gives false.
            if (d.Up <= Template.DepthDiapason.Up && d.Down >= Template.DepthDiapason.Down)
            {
                return true;

            }
            return false;

        }
        /// <summary>
        /// Интервал входит в диапазон
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public bool IntervalInDiapason(DepthDiapason d)
        {
            // Both ends must pass the template's DepthInDiapason check for the interval to count
            // as inside.
            if (Template.DepthDiapason.DepthInDiapason(d.Up) && Template.DepthDiapason.DepthInDiapason(d.Down))
            {
                return true;

            }
            return false;

        }

        /// <summary>
        /// Добавить интервал
        /// </summary>
        /// <param name="info"></param>
        public void AddInterval(IntervalInfo info)
        {

            // The file name is stored before classification, so intervals that set no flag are
            // still listed.
            RecordedIntervals.Add(info.FileName);
            // The order of checks matters. A covering interval counts as the main record the first
            // time and as the repeat once main is set. With template 100–200, the first 90–210
            // sets MainRecorded and the second sets RepeatRecorded.
            if (MainRecorded && IntervalExeedDiapason(info.Diapason))
            {
                RepeatRecorded = true;
                return;
            }
            if (IntervalExeedDiapason(info.Diapason))
            {
                MainRecorded = true;
                return;
            }
            // An interval that lies within the range but does not cover it sets RepeatRecorded.
            // One that is neither covering nor inside changes no flag.
            if (IntervalInDiapason(info.Diapason))
            {
                RepeatRecorded = true;
                return;
            }

        }

        /// <summary>
        /// Проверить предупреждения
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        public string CheckWarnings(OneStepRecord record)
        {
            string r = "";
            // Absolute values let a negative speed trigger the warning too. For example, speed
            // -1200 against MaxSpeed 1000 returns the message.
            if (Math.Abs((decimal)record.Speed) > Math.Abs(Template.MaxSpeed))
            {
                return "Максимальная скорость превышена";
            }
            // An empty string means no warning.
            return r;
        }

        /// <summary>
        /// Строковое представление
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Delegates to the template, so the method shows the upper-cased name of its first
            // tablet.
            return Template.ToString();
        }
    }


	/// <summary>
	/// Converts DepthDiapason values shown in a property grid to and from "up - down" text.
	/// </summary>
	public class DepthDiapasonTypeConverter : TypeConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Reports support for every source type. ConvertFrom still handles only strings itself
			// and passes everything else to the base converter.
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Formats UpM and DownM with the given culture, so the decimal separator follows that
			// culture.
			if (destinationType == typeof(string) && value is DepthDiapason d)
				return d.UpM.ToString(culture) + " - " + d.DownM.ToString(culture);
			return base.ConvertTo(context, culture, value, destinationType);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Two depths in metres, "up - down"; the order does not matter.
			if (value is string s)
			{
				// The separator must be exactly space-hyphen-space. A minus sign on a number, as
				// in "10 - -5", still splits into two parts.
				string[] p = s.Split(new[] { " - " }, StringSplitOptions.RemoveEmptyEntries);
				// Any other part count falls through to the base converter. A part that is not a
				// number makes decimal.Parse throw a FormatException.
				if (p.Length == 2)
					return new DepthDiapason(decimal.Parse(p[0].Trim(), culture), decimal.Parse(p[1].Trim(), culture));
			}
			return base.ConvertFrom(context, culture, value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// Reports support for every destination type. ConvertTo formats only DepthDiapason to
			// string and leaves the rest to the base converter.
			return true;
		}
	}
}
