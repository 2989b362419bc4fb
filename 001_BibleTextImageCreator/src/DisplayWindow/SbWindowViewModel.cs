/*
 * View model for the display window. It holds the single image being shown and raises
 * PropertyChanged for it only when a different image is assigned.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using BibleTextImageCreator.Annotations;

namespace BibleTextImageCreator.DisplayWindow
{
    internal class SbWindowViewModel : INotifyPropertyChanged
    {
        private ImageSource _image;

        public event PropertyChangedEventHandler PropertyChanged;

        public ImageSource ImageSource
        {
            get { return _image; }
            set
            {
                // Equals is used rather than ==, so assigning the same image again raises no
                // change notification.
                if (!Equals(value, _image))
                {
                    _image = value;
                    OnPropertyChanged();
                }
            }
        }

        [NotifyPropertyChangedInvocator]
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
