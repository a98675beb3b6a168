using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Brideno.Standard;

namespace Brideno.Registration
{
    /// <summary>
    /// Представляет собой методику одного исследоания в целом.
    /// Состоит из набора методик детекций, плюс некоторые структуры общие для всей методики
    ///  типа Лунок на планшете.
    /// </summary>
    public class Research: XmlSerrializedObject, IItemsCollection
    {
        /// <summary>
        /// Текущее исследование, загруженное сейчас в прибор
        /// </summary>
        static public Research CurrentResearch = new Research();

        #region Общие поля и свойства

        public event EventHandler<EventArgs> StateChanged;

        public void AddInterval(IntervalInfo info)
        {
            // Only the first method that is not completed and accepts this plate by name receives
            // the interval. Later matching methods get nothing, and if none matches, the interval
            // is dropped.
            var method = Methods.FirstOrDefault(a => !a.Complited &&
               a.PlanshAvalible(info.Planshet.Name));
            if (method != null)
                method.AddInterval(info);
            // This fires on every call, even when no method took the interval. The null check lets
            // it run with no subscribers.
            if (StateChanged != null)
                StateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Информация о неподвижных структурах, 
        /// по которой рачсчитываются обсолютные координаты, 
        /// определенные координатами относительно структур
        /// </summary>
        private WellInfo _WellInfo = new WellInfo();
        public WellInfo WellInfo
        {
            get { return _WellInfo; }
            set { _WellInfo = value; }
        }

        /// <summary>
        /// Какая нужна дополнитеьная информация
        /// </summary>
        private List<string> _NecessaryInfo = new List<string>();

        public List<string> NecessaryInfo
        {
            get { return _NecessaryInfo; }
            set { _NecessaryInfo = value; }
        }

        /// <summary>
        /// Список методик
        /// Каждая методика содержит список реакций
        /// </summary>
        private List<ResearchMethod> _Methods = new List<ResearchMethod>();
        public List<ResearchMethod> Methods
        {
            get { return _Methods; }
            set { _Methods = value; }
        }

        private ResearchMethod _CurrentMethod;
        /// <summary>
        /// Метод, по которому сейчас идет считывание
        /// </summary>
        public ResearchMethod CurrentMethod
        {
            get { return _CurrentMethod; }
            set { _CurrentMethod = value; }
        }

        /// <summary>
        /// Метод, по которому сейчас идет считывание
        /// </summary>
        public void SetCurrentMethod(Planshet plt)
        {
            // The loop does not stop on a match, so when several methods list the plate, the last
            // one wins. If none lists it, CurrentMethod keeps its previous value.
            foreach (var method in Methods)
                foreach (var planshName in method.Template.AvaliblePlanshets)
                {
                    // Names are compared case-insensitively through ToLower, which uses the
                    // current culture.
                    if (planshName.ToLower() == plt.Name.ToLower())
                        CurrentMethod = method;
                }
        }

        #endregion


        #region Переопределение базового класса
        [Browsable(false)]
        public override string FileFilter => "";
        public override string DefaultDir => "";
        public override XmlSerrializedObject CreateNew()
        {
            return new Research();
        }
        [Browsable(false)]
        public override string EditorCaption => "";
        #endregion

        #region Реализация IItemsCollection

        public bool DataTypeSupported(Type type)
        {
            return false;
        }

        /// <summary>
        /// This returns the live Methods list, so edits made through the collection change this
        /// research directly.
        /// </summary>
        public IList GetList()
        {
            return Methods;
        }
        /// <summary>
        /// This returns this same instance rather than a copy, so changes made through the clone
        /// affect this research.
        /// </summary>
        public IItemsCollection Clone()
        {
            return this;
        }
        public object NewItem()
        {
            return NewItemUICommand.NewResearchMethod;
        }

        /// <summary>
        /// XmlIgnore keeps the fixed collection name out of the serialized XML.
        /// </summary>
        [XmlIgnore]
        public string CollectionName { get => "Analysis Methods"; }
        public void SomePropertyChanged()
        {
        }

        public object GetItem(string name)
        {
            return null;
        }

        #endregion
    }
}
