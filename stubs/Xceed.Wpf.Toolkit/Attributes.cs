// Stands in for the Xceed Extended WPF Toolkit (not served on NuGet): the PropertyGrid attributes
// and item sources that parts 001 and 008 use.
using System;
using System.Collections.Generic;

namespace Xceed.Wpf.Toolkit.PropertyGrid.Attributes
{
	/// <summary>Position of a property within its category (lower first).</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyOrderAttribute : Attribute
	{
		public PropertyOrderAttribute(int order)
		{
			Order = order;
		}

		public int Order { get; private set; }
	}

	/// <summary>Position of a category in the grid; placed on the class whose properties are shown.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class CategoryOrderAttribute : Attribute
	{
		public CategoryOrderAttribute(string categoryName, int order)
		{
			Category = categoryName;
			Order = order;
		}

		public string Category { get; private set; }

		public int Order { get; private set; }
	}

	/// <summary>The property's value is an object whose own properties are edited in a nested group.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class ExpandableObjectAttribute : Attribute
	{
	}

	/// <summary>The property is edited with a drop-down of the values that an IItemsSource of the given type gives.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class ItemsSourceAttribute : Attribute
	{
		public ItemsSourceAttribute(Type type)
		{
			Type = type;
		}

		public Type Type { get; private set; }
	}

	public interface IItemsSource
	{
		ItemCollection GetValues();
	}

	public class Item
	{
		public string DisplayName { get; set; }

		public object Value { get; set; }
	}

	public class ItemCollection : List<Item>
	{
		public void Add(object value)
		{
			Add(value, value.ToString());
		}

		public void Add(object value, string displayName)
		{
			base.Add(new Item { DisplayName = displayName, Value = value });
		}
	}
}
