/*
 * Holds the Dropbox page of the options property grid, mapping a stored day count to and from a
 * fixed set of localized duration labels. The grid shows DropBoxLife as a drop-down filled by
 * DropboxLifeSource. Its setter turns the chosen label into days held in _dropboxLifeDays, while
 * DropBoxLifeDays exposes the same number to Load and Save. Load copies the three grid-backed
 * values from the application settings and Save writes them back, while UseDropbox and the DB
 * properties skip both and read or write the settings directly.
 */
using System;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using System.ComponentModel;
using SoundBox2014.Properties;

namespace SoundBox2014.AppOptions
{
    /// <summary>
    /// Holds Dropbox options values
    /// </summary>
    class AppOptionsDropbox : AppOptionsBase 
    {
        #region Constants
        /// <summary>
        /// Default lifetime, which is also the day count stored for the three-week label and the
        /// upper bound of the three-week band in the DropBoxLife getter, so changing it moves both.
        /// </summary>
        private const int DEF_DROPBOX_LIFE_DAYS = 21; // 3 weeks                
        #endregion

        private int _dropboxLifeDays;

        /// <summary>
        /// Starts at the default so the grid has a value before Load replaces it with the stored
        /// setting.
        /// </summary>
        public AppOptionsDropbox()
        {
            _dropboxLifeDays = DEF_DROPBOX_LIFE_DAYS;
        }

        #region Properties

        [Category]
        [PropertyOrder(2)]
        [LocalizedDisplayName("OPTION_DROPBOX_TOAST")]
        [LocalizedDescription("OPTION_DROPBOX_TOAST_D")]
        public bool ShowDropboxToast
        {
            get;
            set;
        }

        [Category]
        [PropertyOrder(1)]
        [LocalizedDisplayName("OPTION_DROPBOX_DELAY")]
        [LocalizedDescription("OPTION_DROPBOX_DELAY_D")]
        public bool DelayDropboxUpload
        {
            get;
            set;
        }

        /// <summary>
        /// Hidden from the grid; Load and Save use this raw day count, while the grid edits the
        /// same field through DropBoxLife.
        /// </summary>
        [Browsable(false)]
        public int DropBoxLifeDays
        {
            get { return _dropboxLifeDays; }
            set { _dropboxLifeDays = value; }
        }

        [Category]
        [PropertyOrder(0)]
        [LocalizedDisplayName("OPTION_DROPBOX_LIFE")]
        [LocalizedDescription("OPTION_DROPBOX_LIFE_D")]
        [ItemsSource(typeof(DropboxLifeSource))]
        public string DropBoxLife
        {
            // Maps a day count into bands rather than exact matches, so values not written by the
            // setter still get a label. For example, 10 days shows the two-week label, 183 and 200
            // both show six months, and 201 and up show one year. Zero or a negative count shows
            // indefinitely.
            get
            {
                if (_dropboxLifeDays <= 0)
                {
                    return Resources.INDEFINITELY;
                }
                else if (_dropboxLifeDays <= 7)
                {
                    return Resources.ONE_WEEK;
                }
                else if (_dropboxLifeDays <= 14)
                {
                    return Resources.TWO_WEEKS;
                }
                else if (_dropboxLifeDays <= DEF_DROPBOX_LIFE_DAYS)
                {
                    return Resources.THREE_WEEKS;
                }
                else if (_dropboxLifeDays <= 28)
                {
                    return Resources.FOUR_WEEKS;
                }
                else if (_dropboxLifeDays <= 200)
                {
                    return Resources.SIX_MONTHS;
                }
                else
                    return Resources.ONE_YEAR;
            }
            set
            {
                // Compares against the localized resource strings, so only the exact labels from
                // DropboxLifeSource set a duration. Any other string, including the indefinitely
                // label, falls through to 0, and a null value throws on the first Equals. Each
                // stored number lies inside its own getter band (183 is within 29 to 200), so a
                // chosen label reads back unchanged.
                if (value.Equals(Resources.ONE_WEEK))
                {
                    _dropboxLifeDays = 7;
                }
                else if (value.Equals(Resources.TWO_WEEKS))
                {
                    _dropboxLifeDays = 14;
                }
                else if (value.Equals(Resources.THREE_WEEKS))
                {
                    _dropboxLifeDays = DEF_DROPBOX_LIFE_DAYS;

                }
                else if (value.Equals(Resources.FOUR_WEEKS))
                {
                    _dropboxLifeDays = 28;
                }
                else if (value.Equals(Resources.SIX_MONTHS))
                {
                    _dropboxLifeDays = 183;
                }
                else if (value.Equals(Resources.ONE_YEAR))
                {
                    _dropboxLifeDays = 365;
                }
                else
                    _dropboxLifeDays = 0;
            }
        }

        /// <summary>
        /// If set to true, use dropbox.
        /// </summary>
        [Browsable(false)]
        public bool UseDropbox
        {
            // Written to the settings object at once rather than through Save and Load, so a
            // change here is stored even if the dialog's Save is never called.
            get { return Properties.Settings.Default.UseDropBox; }
            set { Properties.Settings.Default.UseDropBox = value; }
        }

        [Browsable(false)]
        public string DropboxDB1
        {
            get { return Properties.Settings.Default.DB1; }
        }

        [Browsable(false)]
        public string DropboxDB2
        {
            get { return Properties.Settings.Default.DB2; }
        }

        [Browsable(false)]
        public string DropboxDB3
        {
            get { return Properties.Settings.Default.DB3; }

            set { Properties.Settings.Default.DB3 = value; }
        }

        [Browsable(false)]
        public string DropboxDB4
        {
            get { return Properties.Settings.Default.DB4; }
            set { Properties.Settings.Default.DB4 = value; }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Only the three grid values are copied, and the day count is saved rather than the label,
        /// so the settings hold a number.
        /// </summary>
        public override void Save()
        {
            Properties.Settings.Default.DelayDropboxUpload = DelayDropboxUpload;
            Properties.Settings.Default.DropboxShowToast = ShowDropboxToast;
            Properties.Settings.Default.DropboxLifeDays = DropBoxLifeDays;
        }

        public override void Load()
        {
            DelayDropboxUpload = Properties.Settings.Default.DelayDropboxUpload;
            ShowDropboxToast = Properties.Settings.Default.DropboxShowToast;
            DropBoxLifeDays = Properties.Settings.Default.DropboxLifeDays;
        }
        #endregion

    }

    /// <summary>
    /// Supplies the DropBoxLife drop-down in display order; each entry must match a branch of the
    /// setter to store anything other than 0.
    /// </summary>
    class DropboxLifeSource : IItemsSource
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
            itemCollection.Add(Resources.ONE_WEEK);
            itemCollection.Add(Resources.TWO_WEEKS);
            itemCollection.Add(Resources.THREE_WEEKS);
            itemCollection.Add(Resources.FOUR_WEEKS);
            itemCollection.Add(Resources.SIX_MONTHS);
            itemCollection.Add(Resources.ONE_YEAR);
            itemCollection.Add(Resources.INDEFINITELY);

            return itemCollection;
        }
    }
}
