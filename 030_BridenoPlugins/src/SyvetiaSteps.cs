/*
 * Wraps a list of steps for an editor: the NamedCollectionEditor and ItemsListArrayConvertor
 * attributes attach the editing UI and conversion. The IItemsCollection members create steps
 * (NewItem), expose the backing list (GetList) and find a step by code (GetItem). The list starts
 * empty and is never copied by these members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;


namespace Brideno.Plugins
{
    /// <summary>
    /// Steps definition
    /// </summary>
    [Editor(typeof(NamedCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ItemsListArrayConvertor))]
    public class SyvetiaSteps : IItemsCollection
    {

        private List<SyvetiaStep> steps;
        
        public List<SyvetiaStep> Steps { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => steps;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => steps = value;
        }

        public string CollectionName => "Steps";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IItemsCollection Clone()
        {
            // Returns this same instance, so edits made through the result also change this
            // collection.
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DataTypeSupported(Type type)
        {
            // Reports false for every type passed in.
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetItem(string name)
        {
            // String == is ordinal and case-sensitive, so "Step1" does not match "step1". With
            // duplicate names only the first is found. Returns null when nothing matches.
            return Steps.FirstOrDefault((SyvetiaStep a) => a.Name == name);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList GetList() => Steps;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object NewItem()
        {
            // The new step is not added to Steps; the caller must insert it.
            return new SyvetiaStep();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SomePropertyChanged()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SyvetiaSteps()
        {
            // Starting with an empty list lets GetItem and GetList work before Steps is ever
            // assigned.
            steps = new List<SyvetiaStep>();
            
        }
    }
}
