/*
 * Attribute that keeps a single string from its constructor and exposes it read-only through
 * Value.
 */
using System;

namespace NoteAttributes
{
	internal class NoteAttribute : Attribute
	{
		private string value;

		public NoteAttribute(string sValue)
		{
			this.value = sValue;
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
