/*
 * Builds the main window from saved user settings and saves them again on close. The constructor
 * upgrades settings when flagged, restores the window placement, binds the view model and the
 * options grid, and seeds the view model's JW language code from the Language option. From then
 * on, the settings PropertyChanged handler keeps that code in step whenever the language changes.
 * On closing, the view model is told first, then the normal-state bounds and the window state are
 * written back and the options saved.
 */
using System.ComponentModel;
using System.Windows;
using BibleTextImageCreator.Models;
using BibleTextImageCreator.Properties;
using BibleTextImageCreator.Settings;

namespace BibleTextImageCreator
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        private readonly MainViewModel _viewModel = new MainViewModel();

        public MainWindow()
        {
            InitializeComponent();

            if (Properties.Settings.Default.SettingsUpgradeRequired)
            {
                // Takes over the settings of the previous version once.
                Properties.Settings.Default.Upgrade();
                // Cleared and saved straight away, so the next start skips the upgrade.
                Properties.Settings.Default.SettingsUpgradeRequired = false;
                Properties.Settings.Default.Save();
            }
            Options.Instance.SetDefaultValues();
            RestorePlacement();

            DataContext = _viewModel;
            OptionsGrid.SelectedObject = Options.Instance;
            // GetJwCode returns null for a name not in its list, so the view model can receive
            // null here; the handler below only covers later changes.
            _viewModel.JwLanguageCode = LanguagesSource.GetJwCode(Options.Instance.Language);
            // The options page writes Properties.Settings.Default, which announces each change.
            Properties.Settings.Default.PropertyChanged += Settings_PropertyChanged;
        }

        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every other setting change is ignored.
            if (e.PropertyName == nameof(Properties.Settings.Language))
                _viewModel.JwLanguageCode = LanguagesSource.GetJwCode(Options.Instance.Language);
        }

        /// <summary>
        /// A size of 0 means no placement was saved yet.
        /// </summary>
        private void RestorePlacement()
        {
            if (Properties.Settings.Default.WindowWidth > 0 && Properties.Settings.Default.WindowHeight > 0)
            {
                WindowStartupLocation = WindowStartupLocation.Manual;
                Left = Properties.Settings.Default.WindowLeft;
                Top = Properties.Settings.Default.WindowTop;
                Width = Properties.Settings.Default.WindowWidth;
                Height = Properties.Settings.Default.WindowHeight;
            }
            // A saved Minimized state is not restored, so the window keeps its default state
            // instead of opening minimized.
            if (Properties.Settings.Default.WindowState != WindowState.Minimized)
                WindowState = Properties.Settings.Default.WindowState;
        }

        private void MainWindow_OnClosing(object sender, CancelEventArgs e)
        {
            _viewModel.Closing();

            // When maximized or minimized, Left/Top/Width/Height don't give the normal bounds, so
            // RestoreBounds is used; a maximized window stores its pre-maximize rectangle plus
            // Maximized, and the next start places that rectangle and then maximizes.
            var bounds = WindowState == WindowState.Normal ? new Rect(Left, Top, Width, Height) : RestoreBounds;
            Properties.Settings.Default.WindowLeft = bounds.Left;
            Properties.Settings.Default.WindowTop = bounds.Top;
            Properties.Settings.Default.WindowWidth = bounds.Width;
            Properties.Settings.Default.WindowHeight = bounds.Height;
            // Minimized is stored as is; RestorePlacement skips it.
            Properties.Settings.Default.WindowState = WindowState;
            Options.Instance.Save();
        }
    }
}
