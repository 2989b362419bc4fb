// Stands in for the Xceed Extended WPF Toolkit (not served on NuGet): a plain PropertyGrid that
// edits the public properties of its SelectedObject, the PropertyItem it hands to custom editors,
// and the ITypeEditor interface.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;

namespace Xceed.Wpf.Toolkit.PropertyGrid.Editors
{
	/// <summary>A custom editor named by [Editor(typeof(X), typeof(X))]; binds its element to the item's Value.</summary>
	public interface ITypeEditor
	{
		FrameworkElement ResolveEditor(PropertyItem propertyItem);
	}
}

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
	/// <summary>One edited property; setting Value writes it back to the object.</summary>
	public class PropertyItem : DependencyObject
	{
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
			"Value", typeof(object), typeof(PropertyItem), new PropertyMetadata(null, OnValueChanged));

		bool _loading;

		internal PropertyItem(object instance, PropertyDescriptor descriptor)
		{
			Instance = instance;
			PropertyDescriptor = descriptor;
			_loading = true;
			Value = descriptor.GetValue(instance);
			_loading = false;
		}

		public object Instance { get; private set; }

		public PropertyDescriptor PropertyDescriptor { get; private set; }

		public string DisplayName { get { return PropertyDescriptor.DisplayName; } }

		public string Description { get { return PropertyDescriptor.Description; } }

		public object Value
		{
			get { return GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var item = (PropertyItem)d;
			if (!item._loading)
				item.PropertyDescriptor.SetValue(item.Instance, e.NewValue);
		}
	}

	/// <summary>
	/// Shows the browsable properties of SelectedObject grouped by category (in CategoryOrder order),
	/// ordered by PropertyOrder, each with its display name (description as tooltip) and an editor.
	/// </summary>
	public class PropertyGrid : UserControl
	{
		public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register(
			"SelectedObject", typeof(object), typeof(PropertyGrid),
			new PropertyMetadata(null, (d, e) => ((PropertyGrid)d).Build()));

		public object SelectedObject
		{
			get { return GetValue(SelectedObjectProperty); }
			set { SetValue(SelectedObjectProperty, value); }
		}

		void Build()
		{
			var panel = new StackPanel();
			if (SelectedObject != null)
				AddProperties(panel, SelectedObject, true);
			Content = new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
		}

		static void AddProperties(Panel panel, object target, bool topLevel)
		{
			var categoryOrder = target.GetType().GetCustomAttributes(typeof(CategoryOrderAttribute), true)
				.Cast<CategoryOrderAttribute>().Where(a => a.Category != null)
				.GroupBy(a => a.Category).ToDictionary(g => g.Key, g => g.First().Order);

			var groups = TypeDescriptor.GetProperties(target).Cast<PropertyDescriptor>()
				.Where(p => p.IsBrowsable)
				.GroupBy(p => p.Category ?? string.Empty)
				.OrderBy(g => categoryOrder.TryGetValue(g.Key, out int order) ? order : int.MaxValue)
				.ThenBy(g => g.Key, StringComparer.CurrentCulture)
				.ToList();

			foreach (var group in groups)
			{
				var rows = new StackPanel();
				foreach (var descriptor in group.OrderBy(p => PropertyOrder(p)).ThenBy(p => p.DisplayName, StringComparer.CurrentCulture))
					rows.Children.Add(CreateRow(target, descriptor));

				if (topLevel)
				{
					panel.Children.Add(new Expander { Header = group.Key, IsExpanded = true, Content = rows });
				}
				else
				{
					if (groups.Count > 1)
						panel.Children.Add(new TextBlock { Text = group.Key, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 4, 0, 2) });
					panel.Children.Add(rows);
				}
			}
		}

		static int PropertyOrder(PropertyDescriptor descriptor)
		{
			var attribute = (PropertyOrderAttribute)descriptor.Attributes[typeof(PropertyOrderAttribute)];
			return attribute == null ? int.MaxValue : attribute.Order;
		}

		static FrameworkElement CreateRow(object target, PropertyDescriptor descriptor)
		{
			if (descriptor.Attributes[typeof(ExpandableObjectAttribute)] != null)
			{
				var children = new StackPanel { Margin = new Thickness(16, 0, 0, 0) };
				object child = descriptor.GetValue(target);
				if (child != null)
					AddProperties(children, child, false);
				return new Expander { Header = descriptor.DisplayName, ToolTip = descriptor.Description, Content = children };
			}

			var item = new PropertyItem(target, descriptor);
			// The description shows only as a tooltip; the Xceed grid also shows the selected
			// property's description in a panel below the list.
			var label = new TextBlock { Text = descriptor.DisplayName, Width = 220, ToolTip = descriptor.Description, TextWrapping = TextWrapping.Wrap };
			var editor = CreateEditor(item);
			editor.ToolTip = descriptor.Description;
			editor.IsEnabled = !descriptor.IsReadOnly;

			var row = new DockPanel { Margin = new Thickness(4, 2, 4, 2) };
			DockPanel.SetDock(label, Dock.Left);
			row.Children.Add(label);
			row.Children.Add(editor);
			return row;
		}

		static FrameworkElement CreateEditor(PropertyItem item)
		{
			var descriptor = item.PropertyDescriptor;
			var valueBinding = new Binding("Value") { Source = item, Mode = BindingMode.TwoWay };

			var editorAttribute = (EditorAttribute)descriptor.Attributes[typeof(EditorAttribute)];
			var editorType = editorAttribute == null ? null : Type.GetType(editorAttribute.EditorTypeName);
			if (editorType != null && typeof(ITypeEditor).IsAssignableFrom(editorType))
				return ((ITypeEditor)Activator.CreateInstance(editorType)).ResolveEditor(item);

			var itemsSource = (ItemsSourceAttribute)descriptor.Attributes[typeof(ItemsSourceAttribute)];
			if (itemsSource != null)
			{
				var items = ((IItemsSource)Activator.CreateInstance(itemsSource.Type)).GetValues();
				var comboBox = new ComboBox { ItemsSource = items, DisplayMemberPath = "DisplayName", SelectedValuePath = "Value" };
				comboBox.SetBinding(Selector.SelectedValueProperty, valueBinding);
				return comboBox;
			}

			if (descriptor.PropertyType.IsEnum)
			{
				var comboBox = new ComboBox { ItemsSource = Enum.GetValues(descriptor.PropertyType) };
				comboBox.SetBinding(Selector.SelectedItemProperty, valueBinding);
				return comboBox;
			}

			if (descriptor.PropertyType == typeof(bool))
			{
				var checkBox = new CheckBox { VerticalAlignment = VerticalAlignment.Center };
				checkBox.SetBinding(ToggleButton.IsCheckedProperty, valueBinding);
				return checkBox;
			}

			// A list of strings is edited one item per line; blank lines are dropped.
			if (descriptor.PropertyType == typeof(List<string>))
			{
				var linesBox = new TextBox { AcceptsReturn = true, MinLines = 2 };
				valueBinding.Converter = new LinesConverter();
				linesBox.SetBinding(TextBox.TextProperty, valueBinding);
				return linesBox;
			}

			// Strings, numbers and whatever else the property's TypeConverter reads from text
			// (colours, font families); text that doesn't parse is not written back.
			var textBox = new TextBox();
			if (descriptor.Converter.CanConvertFrom(typeof(string)))
			{
				valueBinding.Converter = new TextConverter(descriptor.Converter);
				valueBinding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
			}
			else
			{
				valueBinding.Mode = BindingMode.OneWay;
				textBox.IsReadOnly = true;
			}
			textBox.SetBinding(TextBox.TextProperty, valueBinding);
			return textBox;
		}

		class LinesConverter : IValueConverter
		{
			public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
			{
				return value == null ? string.Empty : string.Join(Environment.NewLine, (List<string>)value);
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			{
				return ((string)value).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
			}
		}

		class TextConverter : IValueConverter
		{
			readonly TypeConverter _converter;

			public TextConverter(TypeConverter converter)
			{
				_converter = converter;
			}

			public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
			{
				return value == null ? string.Empty : _converter.ConvertToString(null, CultureInfo.CurrentCulture, value);
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			{
				try
				{
					return _converter.ConvertFromString(null, CultureInfo.CurrentCulture, (string)value);
				}
				catch (Exception)
				{
					return DependencyProperty.UnsetValue;
				}
			}
		}
	}
}
