/*
 * Finds the attribute of a given type on the enum member that a value names, and returns the text
 * of its Description attribute, or null when there is none.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace UI.Core.Helpers
{
    public static class EnumExtension
    {
        public static T GetAttributeOfType<T>(this Enum enumVal) where T : System.Attribute
        {
            var type = enumVal.GetType();
            // The member is looked up by the value's name; a value that names no single member,
            // such as combined flags, gives an empty array here.
            var memInfo = type.GetMember(enumVal.ToString());
            var attributes = memInfo[0].GetCustomAttributes(typeof(T), false);
            return (attributes.Length > 0) ? (T)attributes[0] : null;
        }

        public static string GetAttributeOfTypeDescription(this Enum enumVal)
        {
            var attribute = enumVal.GetAttributeOfType<DescriptionAttribute>();
            return attribute != null ? attribute.Description : null;
        }
    }
}
