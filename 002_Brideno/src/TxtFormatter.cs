/*
 * Writes an object's marked properties out as plain text lines. ObjectToTxt reads each property
 * that carries TxtFormatterAttribute and turns its value into text through ObjToStr. For an item
 * collection it calls itself on each element, so nested objects come out as bracketed blocks.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;

namespace Brideno {
	public class TxtFormatter {
		/// <summary>
		/// Joins string arrays with no separator ({"a","b"} gives "ab") and lists curve constants
		/// one "Name:Value" per CRLF-ended line. Anything else uses ToString, and null or empty
		/// input yields an empty string.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static string ObjToStr(Object a) {
			if (a is String[]) {
				string[] sa = (a as String[]);
				if (sa.Length == 0) return "";
				return sa.Aggregate((sum, next) => sum = sum + next);
			} else if (a is Brideno.Registration.CurveConstants) {
				List<Registration.Constant> l = (a as Registration.CurveConstants).Collection;
				if (l.Count > 0)
					return l.Select(cnt => cnt.Name + ":" + cnt.Value.ToString() + "\r\n").Aggregate((sum, next) => sum = sum + next);
				else return "";
			} else {
				if (a != null) return a.ToString();
				return "";
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string ObjectToTxt(object o) {
			StringBuilder sb = new StringBuilder();
			o.GetType();
			foreach (PropertyDescriptor aprop in TypeDescriptor.GetProperties(o)) {
				TxtFormatterAttribute tattr = aprop.Attributes[typeof(TxtFormatterAttribute)] as TxtFormatterAttribute;
				if (tattr == null) continue;
				string s = aprop.Name;
				// The attribute's Name, when set, replaces the property name as the label.
				if (tattr.Name != null) s = tattr.Name;
				Object val = aprop.GetValue(o);
				if (val is IItemsCollection) {
					// A collection marked DoNotExpandCollection falls through and is written as a
					// single line by ObjToStr.
					if (tattr.DoNotExpandCollection == false) {
						IItemsCollection ic = val as IItemsCollection;
						sb.AppendLine("[" + s);
						int n = 0;
						foreach (var i in ic.GetList()) {
							// The counter is raised before use, so elements are labelled
							// ListElement1, ListElement2 and so on.
							sb.AppendLine("[" + "ListElement" + (++n).ToString());
							sb.AppendLine(ObjectToTxt(i));
						}
						sb.AppendLine("" + s);
						sb.AppendLine();
						continue;
					}
				}
				string strval = ObjToStr(val);
				// Properties whose text is empty or only whitespace are left out entirely.
				if (strval != null && strval.Trim().Length > 0) {
					sb.Append(s + " = " + strval);
					sb.AppendLine();
				}
			}
			return sb.ToString();
		}
	}
}
