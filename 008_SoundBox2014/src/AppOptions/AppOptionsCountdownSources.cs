using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using SoundBox2014.Properties;

namespace SoundBox2014.AppOptions
{
    /// <summary>
    /// Drop-down source for the countdown length choices; the property grid shows these strings as
    /// they stand, so any property using it stores and compares the localized text, not a number.
    /// </summary>
    class CountdownMinsItems : IItemsSource
    {

        /// <summary>
        /// Return values for the drop down list
        /// </summary>
        /// <returns>A list of strings</returns>
        public Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection GetValues()
        {
            Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection itemCollection =
                        new Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection();

            // Add Items to the ComboBox
            itemCollection.Add(Resources.COUNTDOWN_1_MIN);
            itemCollection.Add(Resources.COUNTDOWN_2_MINS);
            itemCollection.Add(Resources.COUNTDOWN_3_MINS);
            itemCollection.Add(Resources.COUNTDOWN_4_MINS);
            itemCollection.Add(Resources.COUNTDOWN_5_MINS);

            return itemCollection;
        }
    }

    /// <summary>
    /// Drop-down source for the countdown size choices, offered smallest to largest.
    /// </summary>
    class CountdownSizeSource : IItemsSource
    {

        /// <summary>
        /// Return values for the drop down list
        /// </summary>
        /// <returns>A list of strings</returns>
        public Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection GetValues()
        {
            Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection itemCollection =
                        new Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection();

            // Add Items to the ComboBox
            itemCollection.Add(Resources.COUNTDOWN_SMALL);
            itemCollection.Add(Resources.COUNTDOWN_MEDIUM);
            itemCollection.Add(Resources.COUNTDOWN_LARGE);

            return itemCollection;
        }
    }

    /// <summary>
    /// Drop-down source for the countdown colour theme choices.
    /// </summary>
    class CountdownThemeSource : IItemsSource
    {

        /// <summary>
        /// Return values for the drop down list
        /// </summary>
        /// <returns>A list of strings</returns>
        public Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection GetValues()
        {
            Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection itemCollection =
                        new Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection();

            // Add Items to the ComboBox
            itemCollection.Add(Resources.COUNTDOWN_THEME_SOFT);
            itemCollection.Add(Resources.COUNTDOWN_THEME_WARM);
            itemCollection.Add(Resources.COUNTDOWN_THEME_BRIGHT);

            return itemCollection;
        }
    }

    /// <summary>
    /// Drop-down source for where the countdown sits on screen; centre comes first, then the eight
    /// edge and corner positions in reading order.
    /// </summary>
    class CountdownPosSource : IItemsSource
    {
        /// <summary>
        /// Return values for the drop down list
        /// </summary>
        /// <returns>A list of strings</returns>
        public Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection GetValues()
        {
            Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection itemCollection =
                        new Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection();

            // Add Items to the ComboBox
            itemCollection.Add(Resources.POS_CENTRE);
            itemCollection.Add(Resources.POS_TOP_LEFT);
            itemCollection.Add(Resources.POS_TOP);
            itemCollection.Add(Resources.POS_TOP_RIGHT);
            itemCollection.Add(Resources.POS_LEFT);
            itemCollection.Add(Resources.POS_RIGHT);
            itemCollection.Add(Resources.POS_BOTTOM_LEFT);
            itemCollection.Add(Resources.POS_BOTTOM);
            itemCollection.Add(Resources.POS_BOTTOM_RIGHT);

            return itemCollection;
        }
    }
}
