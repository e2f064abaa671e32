/*
 * Holds one user's value for a named custom property, with an id, the login it belongs to and the
 * property type.
 */
using System;

namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedCustomUserProperty
    {
        public SharedCustomUserProperty() { }

        public SharedCustomUserProperty(
            int id,
            string name,
            string login, 
            SharedCustomPropertyType type,
            string value)
        {
            Id = id;
            Name = name;
            Login = login;
            Type = type;
            Value = value;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Login { get; set; }

        public SharedCustomPropertyType Type { get; set; }

        public string Value { get; set; }
        /// <summary>
        /// Set by neither constructor, so it is null unless assigned.
        /// </summary>
        public SharedCustomProperty CustomProperty { get; set; }
    }
}
