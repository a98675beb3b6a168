using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Brideno
{
#if REPEATS
    public class ObjectCompare
    {
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static List<ObjectsDiffItem> Compare (object o1, object o2) {
			var ddi = new List<ObjectsDiffItem> ();
			compare (ddi, o1, o2, "");

			// An empty list means no differences were found.
			return ddi;
		}

		/// <summary>
		/// Compare Items Collections
		/// </summary>
		/// <param name="ddi"></param>
		/// <param name="oa"></param>
		/// <param name="oc"></param>
		/// <param name="pname"></param>
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void compare_items_collections (List<ObjectsDiffItem> ddi, object oa, object oc, object pname) {

			var a = ((IItemsCollection)oa).GetList ();
			var b = ((IItemsCollection)oc).GetList ();

			// Named matching is used if the first item of either list implements IHasName.
			// Otherwise items are matched by position.
			if (((a.Count> 0 && a [0] is IHasName) || (b.Count> 0 && b [0] is IHasName))) {
                for (int x = 0; x < a.Count; x++) {
					var item =  a [x] as IHasName;
					var i2 = ((IItemsCollection)oc).GetItem (item.Name) as IHasName;
					if (i2 == null)
						ddi.Add (new ObjectsDiffItem ((string)pname, $"В коллекции {item.Name} отсутствует"));
					else {
						compare (ddi, item, i2, $"{pname}->{item.Name}");
						// Order is compared by each item's index in its own list, so one insertion
						// can flag every item after it.
						if (a.IndexOf (item) != b.IndexOf (i2)) {
							ddi.Add (new ObjectsDiffItem ((string)pname, $"В коллекции {item.Name} различный порядок"));
						}
					}
				}

				// This second pass only reports names found in the second list but missing from
				// the first. The message goes in the third argument, the second object's side.
				for (int x = 0; x < b.Count; x++) {
					var item = b [x] as IHasName;
					var i2 = ((IItemsCollection)oa).GetItem (item.Name) as IHasName;
					if (i2 == null)
						ddi.Add (new ObjectsDiffItem ((string)pname, "", $"В коллекции {item.Name} отсутствует"));
				}

			} else {

                if (a.Count == b.Count) {
					for (int x = 0; x < a.Count; x++) {
						// Unnamed lists of equal length are compared item by item. The path shows
						// the first item's ToString inside brackets.
						compare (ddi, a [x], b [x], string.Format ("{0}[{1}]", pname, a [x]));
					}
				} else {
					// Lists of different length give one entry and their items are not compared.
					ddi.Add (new ObjectsDiffItem ((string)pname, "Имеют разное количество элементов"));
				}
			}
		}


		/// <summary>
		/// Get string representing value of owner descriptor object
		/// </summary>
		/// <param name="o"></param>
		/// <param name="pp"></param>
		/// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetString (object o, PropertyDescriptor pp = null) {
			// Null becomes "NULL" so a missing value still shows as text in the report.
			if (o == null)
				return "NULL";
			if (pp != null)            
				return pp.Converter.ConvertToString (o);
			else return o.ToString ();
		}


		/// <summary>
		/// Compare descriptor objects
		/// </summary>
		/// <param name="ddi"></param>
		/// <param name="a"></param>
		/// <param name="c"></param>
		/// <param name="pname"></param>
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void compare (List<ObjectsDiffItem> ddi, object a, object c, object pname)
        {
			var props = TypeDescriptor.GetProperties (a);

			// Types are checked before any property is read, so objects of different types give
			// one entry for the path and nothing beneath it.
			if (a.GetType () != c.GetType ()) {
				ddi.Add (new ObjectsDiffItem ((string)pname, "Типы объектов разные"));
				return;
			}

			// cycle by descriptor properties
			foreach (PropertyDescriptor pp in props.Cast<PropertyDescriptor> ()) {
				string sname = (string)pname;
				if (sname.Length > 0)
					sname += "->";
				sname += pp.DisplayName;

				var oa = pp.GetValue (a);
				var oc = pp.GetValue (c);

				// Both values null counts as equal and adds nothing.
				if (oa != null || oc != null) {
					string stra = GetString (oa, pp);
					string strb = GetString (oc, pp);

					// Only one side is null. It shows as "NULL" against the other side's converted
					// text.
					if (oa == null || oc == null) {
						ddi.Add (new ObjectsDiffItem (sname, stra, strb));
					} else {
                        // Order of checks matters: item collections first, then arrays, then
                        // nested classes from the Brideno module, and plain string comparison
                        // last. A collection class would otherwise be walked as an ordinary
                        // object.
                        if (pp.PropertyType.GetInterfaces ().Count (i => i == typeof (IItemsCollection)) > 0) {
							// compare items collections
							compare_items_collections (ddi, (IItemsCollection)oa, (IItemsCollection)oc, sname);
						} else if (pp.PropertyType.IsSubclassOf (typeof (Array))) {
							// compare arrays
							Array x1 = oa as Array;
							Array x2 = oc as Array;
							if (x1.Length != x2.Length)
								ddi.Add (new ObjectsDiffItem (sname, "Имеют разное количество элементов"));
							else {
								for (int x = 0; x < x1.Length; x++) {
									// Array elements are compared by ToString, not by the property
									// converter, so elements with equal text count as equal.
									if (GetString (x1.GetValue (x)) != GetString (x2.GetValue (x))) {
										ddi.Add (new ObjectsDiffItem (sname, GetString (x1.GetValue (x)), GetString (x2.GetValue (x))));
									}
								}
							}
						} else if (pp.PropertyType.IsClass && pp.PropertyType.Module.ToString ().Contains ("Brideno")) {
							//recursive compare to two objects
							compare (ddi, oa, oc, sname);
						} else {
                            //simple string compare
                            if (stra != strb)
								ddi.Add (new ObjectsDiffItem (sname, stra, strb));
						}
					}
				}
			}

		}


	}


    public class StopWatchReporter
    {
		Stopwatch sw;

		/// <summary>
		/// Итоговый отчет - в какой операции, сколько ушло времени
		/// </summary>
		public string Report { get { return sb.ToString (); } }

		StringBuilder sb;
		string lastLogName;

		/// <summary>
		/// Конструктор. Управляет указанным отсечем времени
		/// </summary>
		public StopWatchReporter () {
			sw = new Stopwatch ();
			sb = new StringBuilder ();
			lastLogName = "";
		}

		long lastTime = 0;

		/// <summary>
		/// Сохраняет время начала действия
		/// </summary>
		/// <param name="action">Текст действия</param>
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Start (string action) {
			sw.Start ();
			lastLogName = action;
		}

		/// <summary>
		/// Сохраняет время окончания действия
		/// </summary>
		/// <param name="nextAction">Текст следующего действия</param>
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Stop (string nextAction) {
			// Ends the current step and starts the next one at once, so no time is left between
			// steps.
			Stop ();
			Start (nextAction);
		}

		/// <summary>
		/// Сохраняет время окончания действия
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Stop () {
			long ms;
			sw.Stop ();
			ms = sw.ElapsedMilliseconds;

			// The stopwatch is never reset, so ElapsedMilliseconds keeps growing across all steps.
			// The step time is the difference from the previous total. For example, stops at 120
			// and 300 give rows of 120/120 and 180/300.
			lastTime = ms - lastTime;
			// Each row holds the action name, step milliseconds and running total, right-aligned
			// in columns 40, 15 and 15 wide.
			sb.AppendLine (string.Format ("{0,40} {1,15} {2,15}", lastLogName, lastTime, ms));
			lastTime = ms;
		}


	}

#endif
    public class PasswordEditor :  System.Drawing.Design.UITypeEditor
    {
		// Displays a UI for editing the property value
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			var res = (string)value;
			string password = "BLA";

			var fGetStr = new Registration.GetStringDlg();
			fGetStr.Text = password;
			fGetStr.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			// Only OK replaces the value. Any other result returns the value unchanged.
			if (fGetStr.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				res = fGetStr.Selected;

			}

			return res;
		}

		// Indicates whether the UITypeEditor provides a form-based (modal) dialog, drop down dialog, or no UI outside of the properties window.
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal makes the property grid show a button that calls EditValue.
			return System.Drawing.Design.UITypeEditorEditStyle.Modal;
		}


	}
}
