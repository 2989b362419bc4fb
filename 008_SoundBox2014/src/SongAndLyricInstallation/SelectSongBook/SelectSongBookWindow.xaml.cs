/*
 * Code-behind for a dialog in which the user picks a song book; its DataContext must be a
 * SelectSongBookWindowViewModel, which each handler casts to. Clicking OK and double-clicking the
 * list both submit, and a submit stores the chosen index in the options and closes the dialog with
 * a true result.
 */
using SoundBox2014.AppOptions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using SoundBox2014.SongAndLyricInstallation.Models;

namespace SoundBox2014.SongAndLyricInstallation.SelectSongBook
{
    /// <summary>
    /// Interaction logic for SelectSongBookWindow.xaml
    /// </summary>
    public partial class SelectSongBookWindow : Window
    {

        public SelectSongBookWindow()
        {
            InitializeComponent();
        }

        public SongTypeInstalled GetSongTypeSelected()
        {
            SelectSongBookWindowViewModel vm = (SelectSongBookWindowViewModel)DataContext;
            // Reads the chosen song type by position, so SelectedIndex must point into Items.
            return vm.Items[vm.SelectedIndex].SongType;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            Submit();
        }

        private void Submit()
        {
            SelectSongBookWindowViewModel vm = (SelectSongBookWindowViewModel)DataContext;

            // With nothing selected, the dialog stays open and nothing is stored.
            if (vm.CanSubmit)
            {
                ApplicationOptions.Instance.LyricsGeneral.CurrentSongBookIndex = vm.SelectedIndex;

                DialogResult = true;
            }
        }

        private void SelectSongBookWin_Loaded(object sender, RoutedEventArgs e)
        {
            LB.Focus();
        }

        private void LB_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Submit();
        }
    }
}
