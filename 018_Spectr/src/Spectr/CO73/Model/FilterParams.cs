/*
 * Holds a filter kind and builds a matching Fir2D each time Type is set. Fir gives a default 3 by
 * 3 flat filter, and None gives a 1 by 1 flat kernel that copies samples through. The field
 * initializer does not call OnTypeChanged, so Filter stays null until Type is assigned.
 */
using System;
using Spectr.Model;

namespace Spectr.CO73.Model
{
	public class FilterParams
	{
		public enum FilterType
		{
			None,
			Fir,
		}

		public FilterType Type
		{
			get => _type;
			set
			{
				_type = value;
				OnTypeChanged();
			}
		}

		public IModifier Filter { get; set; }

		private void OnTypeChanged()
		{
			switch (_type)
			{
				case FilterType.Fir:
					{
						Fir2D fir = new Fir2D("Fir0");
						Filter = fir;
					}
					break;
				default:
					{
						Fir2D fir = new Fir2D("Fir0") {WidthX = 1, WidthY = 1, FirPreset = Fir2D.FirType.Плоский};
						Filter = fir;
					}
					break;
			}
		}

		private FilterType _type=FilterType.Fir;
	}
}
