/*
 * Reflection helpers that convert enum values to and from their names, numbers and Description
 * texts. Members without a Description fall back to their name, so the texts from GetDescriptions
 * are the same ones GetValueFromDescription matches.
 */
using System.ComponentModel;
using System.Reflection;

namespace Melnolix.Domain.Enums
{
    public static class EnumExtensions
    {
        public static List<string> GetNames<T>() where T : Enum
        {
            return Enum.GetNames(typeof(T)).ToList();
        }

        public static T GetValueFromName<T>(string name) where T : Enum
        {
            // Enum.Parse here is case-sensitive and throws ArgumentException for an unknown name.
            return (T)Enum.Parse(typeof(T), name);
        }

        public static string GetDescription(this Enum value)
        {
            if (value == null) return "";
            // GetField returns null for a value that is not a single named member, such as
            // combined flags or an undefined number, and the chained call then throws.
            var attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes != null && attributes.Length > 0) return attributes[0].Description;
            return value.ToString();
        }

        public static string GetEnumDescription(this Enum value)
        {
            var attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? attributes[0].Description : value.ToString();
        }

        public static int GetNumericValueFromName<T>(string name) where T : Enum
        {
            var value = GetValueFromName<T>(name);
            // Convert.ToInt32 throws OverflowException for members outside int range.
            return Convert.ToInt32(value);
        }

        public static List<string> GetDescriptions<T>() where T : Enum
        {
            return Enum.GetValues(typeof(T))
                       .Cast<Enum>()
                       .Select(e => GetEnumDescription(e))
                       .ToList();
        }

        public static T GetValueFromDescription<T>(string description) where T : Enum
        {
            var type = typeof(T);
            // A field with a Description matches only by that text, and one without matches by its
            // name. The first match found is returned.
            foreach (FieldInfo field in type.GetFields())
            {
                if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
                {
                    if (attribute.Description == description)
                    {
                        return (T)field.GetValue(null);
                    }
                }
                else if (field.Name == description)
                {
                    return (T)field.GetValue(null);
                }
            }

            // Reached when nothing matches, for example a text that differs only in case.
            throw new ArgumentException("Not found.", "description");
        }
    }
}
