/*
 * Base for models that raise property change notifications and look up their own properties by
 * name through reflection.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ElbeRix.Flow.Communication.DC
{
	public abstract class BindableModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public void InvokePropertyChanged(PropertyChangedEventArgs e)
		{
			PropertyChanged?.Invoke(this, e);
		}

		public PropertyInfo GetPropertyInfo(string propertyName)
		{
			// GetRuntimeProperty searches the actual runtime type, so subclass properties are
			// found; a missing name throws MemberAccessException instead of returning null.
			var pi = GetType().GetRuntimeProperty(propertyName);

			if (pi == null)
				throw new MemberAccessException("Unable to find property " + propertyName + " for type " + GetType().Name);

			return pi;
		}
	}
}
