using System;
using ElbeRix.Framework;

namespace ElbeRix.Flow.Communication.DC.Administration
{
	/// <summary>
	/// Represents a shared custom property.
	/// </summary>
	public class SharedCustomProperty
	{
		/// <summary>
		/// Needed for deserialization.
		/// </summary>
		public SharedCustomProperty()
		{
		}

		/// <summary>
		/// Sets every field, so a property is complete when created.
		/// </summary>
		public SharedCustomProperty(string name, SharedCustomPropertyType type, string columns, SharedCustomPropertyScope scope, string value)
		{
			Name = name;
			Type = type;
			Columns = columns;
			Scope = scope;
			Value = value;
		}

		/// <summary>
		/// Gets or sets the name of the property.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the type of the property.
		/// </summary>
		public SharedCustomPropertyType Type { get; set; }

		/// <summary>
		/// Gets or sets the columns of the property.
		/// </summary>
		public string Columns { get; set; }

		/// <summary>
		/// Gets or sets the scope of the property.
		/// </summary>
		public SharedCustomPropertyScope Scope { get; set; }

		/// <summary>
		/// Gets or sets the value of the property.
		/// </summary>
		public string Value { get; set; }
	}
}
