using System.Collections.Generic;
using System.Windows.Input;

namespace SoundBox2014
{
    /// <summary>
    /// Select a congregation name
    /// </summary>
    public partial class SelectCong
    {
        // Selected congregation - only valid if dialog result is true
        private string _congName;

        /// <summary>
        /// Name of selected congregation. Valid only if the dialog result is true.
        /// </summary>
        public string CongName
        {
            get { return _congName; }
        }

        /// <summary>
        /// Initialize new instance
        /// </summary>
        public SelectCong()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set List of items to present to user
        /// </summary>
        /// <param name="congNames">List of items</param>
        public void SetCongNames(IEnumerable<string> congNames)
        {
            // Items are appended, so calling this twice lists both sets, duplicates included.
            foreach (var item in congNames)
                LbCongs.Items.Add(item);

            // Focus list box so it highlights first item and user can navigate with keyboard
            if (LbCongs.Items.Count > 0)
                LbCongs.Focus();

        }
        #region Private Functions
        /// <summary>
        /// Finish dialog response as accepted for current selection
        /// </summary>
        private void ChooseCurrentCong()
        {
            // SelectedIndex is -1 when nothing is selected, as when the list is empty or a click
            // lands on blank space, so the dialog stays open and _congName keeps its previous
            // value.
            if (LbCongs.SelectedIndex > -1)
            {
                _congName = (string)LbCongs.SelectedValue;
                // Setting DialogResult closes the window and makes ShowDialog return true, so
                // _congName must be assigned before this line.
                DialogResult = true;
            }
        }
        #endregion
        #region Side Effect Functions
        private void lbCongs_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ChooseCurrentCong();
        }

        private void lbCongs_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    ChooseCurrentCong();
                    break;
                case Key.Escape:
                    // Setting it to false closes the window as cancelled and leaves CongName
                    // unchanged.
                    DialogResult = false;
                    break;
            }
        }
        #endregion


    }
}
