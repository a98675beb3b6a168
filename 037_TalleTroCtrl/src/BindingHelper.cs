/*
 * These extension methods run a callback when an INotifyPropertyChanged source raises
 * PropertyChanged for chosen property names. Each method returns an IDisposable that removes the
 * handler. If a subscriber component is given, its Disposed event triggers the same removal.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace TalleTro.Ctrl
{
	static class BindingHelper
	{
		public static IDisposable AutoCall<T>(this INotifyPropertyChanged source, Action callback,
			Component subscriber = null) where T : Attribute, new()
		{
			// TypeDescriptor keeps only the properties that carry an attribute matching a fresh
			// default instance of T.
			var properties = TypeDescriptor.GetProperties(source, new Attribute[] { new T() })
				.OfType<PropertyDescriptor>().Select(x => x.Name)
				.ToArray();
			return WhenChanged(source, properties, callback, subscriber);
		}

		public static IDisposable WhenChanged(this INotifyPropertyChanged source, string[] properties,
			Action callback, Component subscriber = null)
		{
			PropertyChangedEventHandler handler = (sender, args) =>
			{
				// The name match here is case-sensitive, unlike the single-name overload. A null
				// or empty PropertyName triggers the callback only if the array holds that value.
				if (properties.Contains(args.PropertyName))
					callback();
			};
			source.PropertyChanged += handler;
			var unsubscriber = new DelegateDisposable(() => source.PropertyChanged -= handler);
			if (subscriber != null)
				subscriber.Disposed += (sender, args) => unsubscriber.Dispose();
			return unsubscriber;
		}

		public static IDisposable WhenChanged(this INotifyPropertyChanged source, string property,
			Action callback, Component subscriber = null)
		{
			PropertyChangedEventHandler handler = (sender, args) =>
			{
				// Case is ignored here, and a null PropertyName never matches.
				if (property.Equals(args.PropertyName, StringComparison.OrdinalIgnoreCase))
					callback();
			};
			source.PropertyChanged += handler;
			var unsubscriber = new DelegateDisposable(() => source.PropertyChanged -= handler);
			if (subscriber != null)
				subscriber.Disposed += (sender, args) => unsubscriber.Dispose();
			return unsubscriber;
		}
	}
}
