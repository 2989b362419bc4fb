using System;
using System.Linq;
using System.Windows;
using SoundBox.BibleTexts.Images;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace BibleTextImageCreator.Settings
{
	/// <summary>
	/// The languages offered, by English name, with the JW language code the Bible text is fetched under.
	/// </summary>
	class LanguagesSource : IItemsSource
	{
		private static readonly string[,] _languages =
		{
			{ "English", "E" }, { "Dutch", "O" }, { "French", "F" }, { "German", "X" },
			{ "Italian", "I" }, { "Portuguese", "T" }, { "Russian", "U" }, { "Spanish", "S" }
		};

		public ItemCollection GetValues()
		{
			var items = new ItemCollection();
			for (int i = 0; i < _languages.GetLength(0); i++)
				items.Add(_languages[i, 0]);
			return items;
		}

		/// <summary>
		/// The JW language code of a language name; null for a name not offered.
		/// </summary>
		public static string GetJwCode(string language)
		{
			for (int i = 0; i < _languages.GetLength(0); i++)
				if (_languages[i, 0] == language)
					return _languages[i, 1];
			return null;
		}
	}

	class FlowDirectionSource : IItemsSource
	{
		public ItemCollection GetValues()
		{
			return new ItemCollection { { FlowDirection.LeftToRight, "Left to right" }, { FlowDirection.RightToLeft, "Right to left" } };
		}
	}

	/// <summary>
	/// Opacities from 10 % to 100 % in steps of 10.
	/// </summary>
	class OpacitySource : IItemsSource
	{
		public ItemCollection GetValues()
		{
			var items = new ItemCollection();
			for (int percent = 10; percent <= 100; percent += 10)
				items.Add(percent / 100.0, percent + " %");
			return items;
		}
	}

	class FontStylesSource : IItemsSource
	{
		public ItemCollection GetValues()
		{
			return new ItemCollection { { FontStyles.Normal, "Normal" }, { FontStyles.Italic, "Italic" }, { FontStyles.Oblique, "Oblique" } };
		}
	}

	/// <summary>
	/// Only the weights Options reads back from their stored names.
	/// </summary>
	class FontWeightSource : IItemsSource
	{
		public ItemCollection GetValues()
		{
			return new ItemCollection
			{
				{ FontWeights.Light, "Light" }, { FontWeights.Normal, "Normal" },
				{ FontWeights.SemiBold, "SemiBold" }, { FontWeights.Bold, "Bold" }
			};
		}
	}

	/// <summary>
	/// Left, Center and Right: the alignments Options reads back.
	/// </summary>
	class TextAlignmentSource : IItemsSource
	{
		public ItemCollection GetValues()
		{
			return new ItemCollection { { TextAlignment.Left, "Left" }, { TextAlignment.Center, "Center" }, { TextAlignment.Right, "Right" } };
		}
	}

	class LineSpacingSource : IItemsSource
	{
		public ItemCollection GetValues()
		{
			var items = new ItemCollection();
			foreach (var spacing in Enum.GetValues(typeof(LineSpacing)).Cast<LineSpacing>())
				items.Add(spacing, spacing.ToString());
			return items;
		}
	}

	class TitlePositionSource : IItemsSource
	{
		public ItemCollection GetValues()
		{
			return new ItemCollection { { TitlePosition.Top, "Top" }, { TitlePosition.Bottom, "Bottom" } };
		}
	}
}
