/*
 * Keeps a list of OneGisGoal items that is stored as XML under the application folder and exposed
 * through IItemsCollection. CurrentGisGoals loads the file on its first read, or starts empty if
 * the file is absent, and caches the result. Assigning it replaces the cached instance and saves
 * it to the file at once.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Brideno.Controls.Registration
{
    public class GisGoals : XmlSerrializedObject, IItemsCollection
    {
        public GisGoals()
        {
            Collection = new List<OneGisGoal>();
        }

        public List<OneGisGoal> Collection { get; set; }

        public override XmlSerrializedObject CreateNew() => new GisGoals();

        public static string File_Name { get { return RegPaths.App + "OneGisGoals.xml"; } }

        static GisGoals _CurrentGisGoals = null;
        /// <summary>
        /// After the first read, later changes to the file are not picked up until a new value is
        /// assigned here.
        /// </summary>
        public static GisGoals CurrentGisGoals
        {
            get
            {
                if (_CurrentGisGoals == null)
                {
                    if (File.Exists(File_Name))
                    {
                        _CurrentGisGoals = FromFile<GisGoals>(File_Name);
                    }
                    else
                    {
                        _CurrentGisGoals = new GisGoals();
                    }
                    return _CurrentGisGoals;
                }
                else
                {
                    return _CurrentGisGoals;
                }
            }
            set
            {
                _CurrentGisGoals = value;
                _CurrentGisGoals.Save(File_Name);
            }
        }


        public bool DataTypeSupported(System.Type type)
        {
            return false;
        }

        /// <summary>
        /// Returns the live Collection, not a copy, so edits made through this list change this
        /// object.
        /// </summary>
        public IList GetList()
        {
            return Collection;
        }

        public IItemsCollection Clone()
        {
            return this.CloneXml() as IItemsCollection;
        }

        public object NewItem()
        {
            return new OneGisGoal();
        }

        public string CollectionName
        {
            get { return "Список целей ГИС"; }
        }

        public void SomePropertyChanged()
        {
        }

        public object GetItem(string name)
        {
            return null;
        }

    }
}
