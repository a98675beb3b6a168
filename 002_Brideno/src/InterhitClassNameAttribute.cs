using System;

namespace Brideno
{
    /// <summary>Указывает для класса от какого класса он наследуется.</summary>
    public class InterhitClassNameAttribute : Attribute
    {
        /// <summary>
        /// Holds the type given to the constructor; the setter also lets it be replaced after
        /// construction.
        /// </summary>
        Type _bhase_class;
        /// <summary>Имя класса, от которого наследуется данный класс.</summary>
        public Type BaseClass
        {
            get { return _bhase_class; }
            set { _bhase_class = value; }
        }
        /// <summary>Указывает для класса от какого класса он наследуется.</summary>
        /// <param name="baseClass">Имя класса, от которого наследуется данный класс.</param>
        public InterhitClassNameAttribute(Type baseClass)
        {
            BaseClass = baseClass;
        }
    }
}
