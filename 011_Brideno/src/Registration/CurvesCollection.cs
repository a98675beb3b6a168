/*
 * Holds a list of curves, creating new entries through the type-selector dialog and building a
 * one-line summary whose format depends on the first curve's type.
 */
namespace Brideno.Registration
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using System.Linq;
	using System.Xml.Serialization;
    using System.ComponentModel;
	using System.Windows.Forms;

	[TypeConverter(typeof(ItemsListArrayConvertor))]
	[ExpandProperties]
	[XmlInclude(typeof(LineCurve))]
	[XmlInclude(typeof(Spectr))]
	[XmlInclude(typeof(Acoustic))]
	public class CurvesCollection : List<Curve>, IItemsCollection
	{
		public bool DataTypeSupported(Type type) { return true; }
		public IList GetList() { return null; }
		public object GetItem(string name) { return null; }
		public IItemsCollection Clone() { return null; }
			
		public void Replace(object oldCurve, object newCurve) {}

		public void SomePropertyChanged( PropertyValueChangedEventArgs e)
		{
		}

		public virtual object NewItem()
		{
			CurveTypeSelectorDlg selDlg = new CurveTypeSelectorDlg();
			// A dialog closed without OK yields null. Index 0 makes a LineCurve and any other
			// index a Spectr.
			if(selDlg.ShowDialog() != DialogResult.OK) return null;
			return selDlg.Index == 0 ? (Curve) new LineCurve() : (Curve) new Spectr();
		}

		public string CollectionName
		{
			get
			{
				Curve curve = this.FirstOrDefault(c => true);
				if(curve == null) return null;

				if(curve is Acoustic) return "Acoustic";
				
				string str;
				
				if(curve is Spectr)
				{
					double[] obtainedParams = ((Spectr)curve).Parameters;

					bool responseTypeFound = false;

					// Elements are cast to Spectr and need at least six parameters. The first one
					// whose sixth value is not NaN supplies the summary; otherwise the last
					// element's values are used.
					foreach(Curve cp in this.Where(c => true))
					{
						obtainedParams = ((Spectr)cp).Parameters;
						if(!Double.IsNaN(obtainedParams[5])) 
						{
							responseTypeFound = true;
							break;
						}
					}
					str = responseTypeFound ? "Freqs/Gains: ": "FrqT/Amps: ";
					// For example, parameters 10, 20, 5 give "FrqT/Amps:  from 10 to 20 5 times".
					// Ref is appended only when the fifth value is not NaN.
					str += " from " + obtainedParams[0].ToString() + " to " + obtainedParams[1].ToString() + " ";
					str += obtainedParams[2].ToString() + " times";
					if (!Double.IsNaN(obtainedParams[4])) 
						str += " Ref "+obtainedParams[3].ToString();
					return str;
				}	

				LineCurve lc = (LineCurve) curve;
				str = "";
				foreach(LineCurve c in this.Where(item => true))
				{
					// Curves sharing the first curve's colour name are skipped, so colours Red,
					// Red, Blue give "Bline Red, Blue". A list of one colour gives an empty
					// string.
					if(c.Color.Name  == curve.Color.Name) continue;
					if (str.Length == 0)
					{
						str = "Bline ";
						str += curve.Color.Name;
					}
					str += ", ";
					str += c.Color.Name;
				}
				return str;
			}
		}
	}
}
