/*
 * Converts between enum members and display strings. stringValueOf gives a member's Description
 * attribute text, or its name when it has none. enumValueOf reverses this by scanning every member
 * of the given type.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Lorvator.Data.Answers
{
	public class EnumUtils
	{
		public static string stringValueOf(Enum value) 
		{
			FieldInfo fi = value.GetType().GetField(value.ToString());

			DescriptionAttribute[] attributes = 
				(DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

			if (attributes.Length > 0)
			{
				return attributes[0].Description;
			}
			else
			{
				return value.ToString();
			}
		}

		/// <summary>
		/// A member that has a Description can only be found by that text, not by its name; a
		/// string that matches no member throws ArgumentException.
		/// </summary>
		public static object enumValueOf(string value, Type enumType)
		{
			string[] names = Enum.GetNames(enumType);
			foreach (string name in names) 
			{
				if (stringValueOf((Enum)Enum.Parse(enumType, name)).Equals(value)) 
				{
					return Enum.Parse(enumType, name);
				}
			}

			throw new ArgumentException("The string is not a description or value of the specified enum.");
		}
	}
}
