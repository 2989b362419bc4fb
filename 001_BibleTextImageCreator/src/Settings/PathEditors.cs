using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Win32;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;

namespace BibleTextImageCreator.Settings
{
	/// <summary>
	/// Property grid editor for a path: a text box bound to the property's value and a browse button.
	/// </summary>
	abstract class PathEditor : ITypeEditor
	{
		public FrameworkElement ResolveEditor(PropertyItem propertyItem)
		{
			var textBox = new TextBox();
			textBox.SetBinding(TextBox.TextProperty, new Binding("Value") { Source = propertyItem, Mode = BindingMode.TwoWay });
			var button = new Button { Content = "...", Padding = new Thickness(6, 0, 6, 0) };
			button.Click += (sender, args) =>
			{
				var path = Browse(textBox.Text);
				if (path != null)
				{
					// Written through the property item so the option's setter receives it.
					propertyItem.Value = path;
				}
			};
			DockPanel.SetDock(button, Dock.Right);
			var panel = new DockPanel();
			panel.Children.Add(button);
			panel.Children.Add(textBox);
			return panel;
		}

		/// <summary>
		/// Returns the chosen path, or null when the user cancels.
		/// </summary>
		protected abstract string Browse(string currentPath);
	}

	/// <summary>
	/// Editor of a folder path (the destination folder).
	/// </summary>
	class FolderEditor : PathEditor
	{
		protected override string Browse(string currentPath)
		{
			var dialog = new OpenFolderDialog { InitialDirectory = currentPath };
			return dialog.ShowDialog() == true ? dialog.FolderName : null;
		}
	}

	/// <summary>
	/// Editor of an image file path (the background image).
	/// </summary>
	class FileEditor : PathEditor
	{
		protected override string Browse(string currentPath)
		{
			var dialog = new OpenFileDialog
			{
				FileName = currentPath,
				Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif;*.tif;*.tiff|All files|*.*"
			};
			return dialog.ShowDialog() == true ? dialog.FileName : null;
		}
	}
}
