/*
 * Holds the settings for the density calculation (source power, calculation method and reference
 * density), labelled for display in a property grid and saved and loaded as XML through the base
 * class. CreateNew supplies a blank instance of this type to that base class. Power starts at 1,
 * while Method and DensityValue keep their type defaults until a saved file replaces them.
 */
using Brideno;
using LorneLioDlt;
using System.ComponentModel;

namespace Brideno.Plugins
{
	public class DLT_Params : Brideno.XmlSerrializedObject
	{
		private double power;

		[GDisplayName("Мощность источника")]
		[Description("Мощность источника, при котором ведется каротаж, данные нормируются с учетом этого параметра")]
		[TypeConverter(typeof(NormDoubleConverter))]
		public double Power
		{
			get => power;
			set { power = value; }
		}

		private DensityLogToolCalcMethod method;
		[GDisplayName("Метод")]
		[TypeConverter(typeof(EnumTypeConverter))]
		public DensityLogToolCalcMethod Method
		{
			get => method;
			set { method = value; }
		}

		private double densityValue;
		[GDisplayName("Опорное значение плотности")]
		[Description("Используется только для метода с опорной кривой")]
		[TypeConverter(typeof(NormDoubleConverter))]
		public double DensityValue
		{
			get => densityValue;
			set { densityValue = value; }
		}

        public override XmlSerrializedObject CreateNew()
        {
            return new DLT_Params();
        }

        public DLT_Params()
		{
			power = 1;
		}
	}
}
