/*
 * Keeps a property of a Windows Forms control and a property of a source object in step, both
 * looked up by name through TypeDescriptor. The constructor resolves the two property descriptors,
 * hooks value-changed notifications on the side or sides the mode calls for, ties its own disposal
 * to the control's Disposed event and copies the source value into the control once. Each change
 * handler reads one side, converts the value and writes it to the other side. A shared flag stops
 * that write from echoing back.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TalleTro.Ctrl
{
	/// <summary>
	/// Represents a binding between a target and a source property.
	/// </summary>
	sealed class Binding : IDisposable
	{
		/// <summary>
		/// Set by the first Dispose call so that later calls return at once.
		/// </summary>
		bool _disposed;
		readonly Control _target;
		readonly object _source;
		readonly ValueConverter _customConverter;
		readonly PropertyDescriptor _targetPropertyDescriptor, _dataSourcePropertyDescriptor;

		public Binding(Control target, string targetPropertyName, object source, string sourcePropertyName,
			BindingMode mode, ValueConverter customConverter = null)
		{
			_target = target;
			_source = source;
			_customConverter = customConverter;
			// The name lookup ignores case, so "text" finds the Text property.
			_targetPropertyDescriptor = TypeDescriptor.GetProperties(target).Find(targetPropertyName, ignoreCase: true);
			if (_targetPropertyDescriptor == null)
				throw new ArgumentException(string.Format("Can't find target property '{0}'!", targetPropertyName),
					"targetPropertyName");
			if ((mode == BindingMode.TwoWay) || (mode == BindingMode.OneWayToSource))
			{
				// If the property raises no change events, the control's edits are never sent
				// back, even in TwoWay mode, and no error is raised.
				if (_targetPropertyDescriptor.SupportsChangeEvents)
					_targetPropertyDescriptor.AddValueChanged(target, ControlPropertyChanged);
			}
			_dataSourcePropertyDescriptor = TypeDescriptor.GetProperties(source).Find(sourcePropertyName, ignoreCase: true);
			if (_dataSourcePropertyDescriptor == null)
				throw new ArgumentException(string.Format("Can't find source property '{0}'!", sourcePropertyName));
			if ((mode == BindingMode.TwoWay) || (mode == BindingMode.OneWay))
			{
				if (_dataSourcePropertyDescriptor.SupportsChangeEvents)
					_dataSourcePropertyDescriptor.AddValueChanged(source, DataSourcePropertyChanged);
			}
			// Unhooks both handlers when the control is disposed, so callers need not dispose the
			// binding themselves.
			target.Disposed += (sender, args) => Dispose();
			// This first source-to-target copy runs in every mode, OneWayToSource included.
			DataSourcePropertyChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Shared by both handlers. While one of them writes to the other side, the change event
		/// raised by that write is ignored.
		/// </summary>
		bool _handlerActive;
		void DataSourcePropertyChanged(object sender, EventArgs e)
		{
			if (_handlerActive)
				return;
			try
			{
				_handlerActive = true;
				var sourceValue = _dataSourcePropertyDescriptor.GetValue(_source);
				// Conversion is tried in this order: the custom converter, then plain assignment,
				// then the source TypeConverter's ConvertTo, then the target TypeConverter's
				// ConvertFrom. If none of them applies, the target is left unchanged. For example,
				// an int source of 42 bound to a string Text property is not assignable, so
				// Int32Converter.ConvertTo writes "42".
				if (_customConverter != null)
				{
					object converted = _customConverter.Convert(sourceValue, _targetPropertyDescriptor.PropertyType);
					_targetPropertyDescriptor.SetValue(_target, converted);
					return;
				}
				if (_targetPropertyDescriptor.PropertyType.IsAssignableFrom(_dataSourcePropertyDescriptor.PropertyType))
				{
					_targetPropertyDescriptor.SetValue(_target, sourceValue);
					return;
				}
				var converter = _dataSourcePropertyDescriptor.Converter;
				if ((converter != null) && converter.CanConvertTo(_targetPropertyDescriptor.PropertyType))
				{
					_targetPropertyDescriptor.SetValue(_target, converter.ConvertTo(sourceValue,
						_targetPropertyDescriptor.PropertyType));
					return;
				}
				var otherConverter = _targetPropertyDescriptor.Converter;
				if ((otherConverter != null) && otherConverter.CanConvertFrom(_dataSourcePropertyDescriptor.PropertyType))
				{
					_targetPropertyDescriptor.SetValue(_target, otherConverter.ConvertFrom(sourceValue));
					return;
				}
			}
			finally 
			{
				// Reset in finally, so an exception from a getter, converter or setter does not
				// leave the binding blocked for good.
				_handlerActive = false;
			}
		}

		void ControlPropertyChanged(object sender, EventArgs eventArgs)
		{
			if (_handlerActive)
				return;
			try
			{
				_handlerActive = true;
				var targetValue = _targetPropertyDescriptor.GetValue(_target);
				// This mirrors the source-to-target path, using ConvertBack and the reversed roles
				// of the two converters.
				if (_customConverter != null)
				{
					var converted = _customConverter.ConvertBack(targetValue, _dataSourcePropertyDescriptor.PropertyType);
					_dataSourcePropertyDescriptor.SetValue(_source, converted);
					return;
				}
				if (_dataSourcePropertyDescriptor.PropertyType.IsAssignableFrom(_targetPropertyDescriptor.PropertyType))
				{
					_dataSourcePropertyDescriptor.SetValue(_source, targetValue);
					return;
				}
				var converter = _targetPropertyDescriptor.Converter;
				if ((converter != null) && converter.CanConvertTo(_dataSourcePropertyDescriptor.PropertyType))
				{
					// A conversion or setter failure here is dropped, and the source keeps its old
					// value.
					try
					{
						_dataSourcePropertyDescriptor.SetValue(_source, converter.ConvertTo(targetValue,
							_dataSourcePropertyDescriptor.PropertyType));
						return;
					}
					catch (Exception)
					{
						return;
					}
				}
				var otherConverter = _dataSourcePropertyDescriptor.Converter;
				if ((otherConverter != null) && otherConverter.CanConvertFrom(_targetPropertyDescriptor.PropertyType))
				{
					// For example, a string "abc" bound to an int source reaches
					// Int32Converter.ConvertFrom, which throws. The exception is caught, so the
					// source stays as it was.
					try
					{
						_dataSourcePropertyDescriptor.SetValue(_source, otherConverter.ConvertFrom(targetValue));
						return;
					}
					catch (Exception)
					{
						return;
					}
				}
			}
			finally 
			{
				_handlerActive = false;
			}
		}

		public void Dispose()
		{
			if (_disposed)
				return;
			_disposed = true;
			// Unhooks each side that supports change events, whichever ones the mode actually
			// hooked.
			if (_targetPropertyDescriptor.SupportsChangeEvents)
				_targetPropertyDescriptor.RemoveValueChanged(_target, ControlPropertyChanged);
			if (_dataSourcePropertyDescriptor.SupportsChangeEvents)
				_dataSourcePropertyDescriptor.RemoveValueChanged(_source, DataSourcePropertyChanged);
		}

		/// <summary>
		/// TwoWay, OneWay and OneWayToSource differ only in the BindingMode they pass to the
		/// constructor.
		/// </summary>
		public static Binding TwoWay(Control target, string targetPropertyName, object source, string sourcePropertyName, ValueConverter converter = null)
		{
			return new Binding(target, targetPropertyName, source, sourcePropertyName, BindingMode.TwoWay, converter);
		}

		public static Binding OneWay(Control target, string targetPropertyName, object source, string sourcePropertyName, ValueConverter converter = null)
		{
			return new Binding(target, targetPropertyName, source, sourcePropertyName, BindingMode.OneWay, converter);
		}

		public static Binding OneWayToSource(Control target, string targetPropertyName, object source, string sourcePropertyName, ValueConverter converter = null)
		{
			return new Binding(target, targetPropertyName, source, sourcePropertyName, BindingMode.OneWayToSource, converter);
		}
	}
}
