namespace SoundBox2014.SongAndLyricInstallation.DownloadSongsPage
{
    using System.ComponentModel;
    using System.Windows;

    /// <summary>
    /// Lets the user choose the song books to download and shows the download's progress; the
    /// work is done by SongInstallationViewModel, the DataContext.
    /// </summary>
    public partial class SongInstallationWindow : Window
    {
        public SongInstallationWindow()
        {
            InitializeComponent();
        }

        private SongInstallationViewModel ViewModel => (SongInstallationViewModel)DataContext;

        /// <summary>
        /// True when the window installed or updated anything.
        /// </summary>
        public bool SomeChangesMade()
        {
            return ViewModel.SomeChangesMade;
        }

        private async void BtnDownload_Click(object sender, RoutedEventArgs e)
        {
            await ViewModel.InstallAsync();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Cancel();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            ViewModel.Cancel();
        }
    }
}
