/*
 * Maps an enum value to a string stored in a marker on its named member, or to the member's name
 * when no such marker is present. Each method turns the value into its name with ToString, finds
 * the field of that name on the enum type by reflection, and reads the first marker of one type on
 * that field. The marker classes in ScanEngine.Attributes declare no AttributeUsage, so the
 * default allows at most one of each per member, and attributes[0] is then the only one. The
 * methods share no state and can be called in any order.
 */
using System;
using System.ComponentModel;

using ScanEngine.Attributes;

namespace ScanEngine.Core
{
    public class EnumUtils
	{
        public static string DBTypeDataTypeValueOf(Enum value)
        {
            // Example: for a member declared as [DBTypeDataType("x")] Foo, ToString gives "Foo",
            // GetField("Foo") finds it and "x" is returned; a value with no single named member,
            // such as a cast of 99 whose ToString is "99", leaves GetField null and the chained
            // call throws.
            DBTypeDataTypeAttribute[] attributes = (DBTypeDataTypeAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DBTypeDataTypeAttribute), false);
            if (attributes.Length > 0)
            {
                return attributes[0].Value;
            }
            else
            {
                return value.ToString();
            }
        }
        public static string DBFileNameValueOf(Enum value)
        {
            DBFileNameAttribute[] attributes = (DBFileNameAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DBFileNameAttribute), false);
            if (attributes.Length > 0)
            {
                return attributes[0].Value;
            }
            else
            {
                return value.ToString();
            }
        }
        /// <summary>
        /// Reads the Value property of the first marker of type T found on the member, whatever
        /// the marker type.
        /// </summary>
        public static string TValueOf<T>(Enum value)
        {
            object[] attributes = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(T), false);
            if (attributes.Length > 0)
            {
                // The marker type must have a readable property named exactly Value whose value
                // casts to string; otherwise GetProperty returns null, as it would for
                // DescriptionAttribute, and this line throws.
                return (string)attributes[0].GetType().GetProperty("Value").GetValue(attributes[0], null);
            }
            else
            {
                return value.ToString();
            }
        }
        public static string DBGeneralValueOf(Enum value)
        {
            DBGeneralAttribute[] attributes = (DBGeneralAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DBGeneralAttribute), false);
            if (attributes.Length > 0)
            {
                return attributes[0].Value;
            }
            else
            {
                return value.ToString();
            }
        }
        public static string DescriptionValueOf(Enum value)
        {
            EnumDescriptionAttribute[] attributes = (EnumDescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(EnumDescriptionAttribute), false);
            if (attributes.Length > 0)
            {
                return attributes[0].Value;
            }
            else
            {
                return value.ToString();
            }
        }
        public static string DescriptionValueOf2(Enum value)
        {
            // Reads the framework's DescriptionAttribute, whose text sits in Description, rather
            // than the ScanEngine marker read by DescriptionValueOf.
            System.ComponentModel.DescriptionAttribute[] attributes = (System.ComponentModel.DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
            if (attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            else
            {
                return value.ToString();
            }
        }
        public static string URLValueOf(Enum value)
        {
            URLAttribute[] attributes = (URLAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(URLAttribute), false);
            if (attributes.Length > 0)
            {
                return attributes[0].Value;
            }
            else
            {
                return value.ToString();
            }
        }
	}
}
