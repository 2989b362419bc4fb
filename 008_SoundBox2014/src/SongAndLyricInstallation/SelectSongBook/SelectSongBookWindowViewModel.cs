/*
 * View model for the song book dialog: it builds a fixed list of song books and preselects the one
 * chosen last time, read from the application options. SelectedIndex drives CanSubmit, which the
 * window checks before accepting a choice.
 */
using System.Collections.ObjectModel;

namespace SoundBox2014.SongAndLyricInstallation.SelectSongBook
{
    using Resources = SoundBox2014.Properties.Resources;
    using System;
    using System.Runtime.CompilerServices;
    using System.ComponentModel;
    using JetBrains.Annotations;
    using SoundBox2014.AppOptions;
    using SoundBox2014.SongAndLyricInstallation.Models;

    class SelectSongBookWindowViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// No selection is reported as -1, so any index of zero or more allows a submit.
        /// </summary>
        public bool CanSubmit => SelectedIndex > -1;

        private ObservableCollection<SongBookItem> _items;
        public ObservableCollection<SongBookItem> Items
        {
            get
            {
                return _items;
            }
            set
            {
                if (_items != value)
                {
                    _items = value;
                    OnPropertyChanged();
                }
            }
        }

        private int _selectedIndex;
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;
                    OnPropertyChanged(nameof(SelectedIndex));
                    // CanSubmit is derived from SelectedIndex and has no setter, so its change is
                    // announced here.
                    OnPropertyChanged(nameof(CanSubmit));
                }
            }
        }

        public SelectSongBookWindowViewModel()
        {
            // Assigned to the field rather than the property, so no PropertyChanged is raised
            // during construction.
            _items = new ObservableCollection<SongBookItem>();

            AddItems();

            // Default index is the same as last time.
            int index = SoundBox2014.AppOptions.ApplicationOptions.Instance.LyricsGeneral.CurrentSongBookIndex;

            // Clamps a stored index past the end to the last item: a stored 5 with two items
            // becomes 1. Only the upper bound is checked.
            if (index >= Items.Count)
            {
                index = Items.Count - 1;
            }

            SelectedIndex = index;
        }

        private void AddItems()
        {
            // Item order defines the index kept in the options: 0 selects the old song book and 1
            // the 2017 one.
            _items.Add(new SongBookItem
            {
                Name = AppendSpaces(Resources.SONG_BOOK_OLD),
                SongType = SongTypeInstalled.Old
            });

            _items.Add(new SongBookItem
            {
                Name = AppendSpaces(Resources.SONG_BOOK_NEW_TITLE),
                SongType = SongTypeInstalled.New2017
            });
        }

        /// <summary>
        /// Append 64 spaces to the end of a string.
        /// </summary>
        private string AppendSpaces(string s)
        {
            return s + new String(' ', 64);
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
