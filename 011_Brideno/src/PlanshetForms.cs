/*
 * Keeps a list of PlanshetForm entries for one Planshet and persists them in a file named after
 * that Planshet with a ".formset" suffix. Load returns the file's contents if the file exists, or
 * an empty set if it does not. Forms are captured from or applied to a Planshet by name, and each
 * lookup takes the first form whose name matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Brideno
{
    public class PlanshetForms : XmlSerrializedObject
    {
        private List<PlanshetForm> _Forms;

        public List<PlanshetForm> Forms
        {
            get { return _Forms; }
            set { _Forms = value; }
        }

        public PlanshetForms()
        {
            _Forms = new List<PlanshetForm>();
        }

        /// <summary>
        /// For example, a FileName of "a" gives "a.formset".
        /// </summary>
        public static string GetFileName(Registration.Planshet plt)
        {
            return plt.FileName + ".formset";
        }

        /// <summary>
        /// Supplies an empty instance of this type to the base class.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            return new PlanshetForms();
        }

        
        /// <summary>
        /// This acts only when a form whose name equals the Planshet's CurrentForm exists: that
        /// form is refreshed from the Planshet and the whole set is written out, and otherwise
        /// nothing is saved.
        /// </summary>
        public void SaveCurrentForm(Registration.Planshet plt)
        {
            var PltForm = Forms.FirstOrDefault(a => a.Name == plt.CurrentForm);
            if (PltForm != null)
            {
                PltForm.SavePltState(plt);
                Save(plt);
            }
        }

        /// <summary>
        /// The name is not checked for duplicates and nothing is saved here, so the caller must
        /// call Save, and a repeated name stays hidden behind the earlier form in lookups.
        /// </summary>
        public void AddNewForm(string name, Registration.Planshet plt)
        {
            PlanshetForm PltForm;
            PltForm = new PlanshetForm { Name = name };
            PltForm.SavePltState(plt);
            Forms.Add(PltForm);
        }

        public void ApplyForm(string name, Registration.Planshet plt)
        {
            PlanshetForm Form = Forms.FirstOrDefault(a => a.Name == name);
            // An unknown name is ignored without error.
            if (Form != null)
            {
                Form.Apply(plt);
            }
        }

        public static PlanshetForms Load(Registration.Planshet plt)
        {
            String FileName = GetFileName(plt);
            // A missing file yields an empty set rather than an error.
            return File.Exists(FileName) ? XmlSerrializedObject.FromFile<PlanshetForms>(FileName) : new PlanshetForms();
        }

        public void Save(Registration.Planshet plt)
        {
            // This uses the same file name that Load reads from.
            Save(GetFileName(plt));
        }
    }
}
