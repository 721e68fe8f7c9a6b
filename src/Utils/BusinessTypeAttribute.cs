using System;

namespace ObneVia.Utils
{
	/// <summary>
	/// Names a business type in one culture; a member carries one per culture.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class BusinessTypeAttribute : Attribute
	{
		public BusinessTypeAttribute(string name, Culture culture, bool isVisible)
		{
			Name = name;
			Culture = culture;
			IsVisible = isVisible;
		}

		public string Name { get; private set; }

		public Culture Culture { get; private set; }

		public bool IsVisible { get; private set; }
	}
}
