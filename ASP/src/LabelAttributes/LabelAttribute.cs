/*
 * Attribute that stores one string given to its constructor and returns it through Value.
 */
using System;

namespace LabelAttributes
{
	internal class LabelAttribute : Attribute
	{
		private string value;

		public LabelAttribute(string value)
		{
			this.value = value;
		}

		public string Value
		{
			get
			{
				return this.value;
			}
		}
	}
}
