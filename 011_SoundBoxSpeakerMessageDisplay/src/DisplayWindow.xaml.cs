/*
 * A WPF window with no logic beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SoundBoxSpeakerMessage.Display
{
    public partial class DisplayWindow : Window
    {
        public DisplayWindow()
        {
            // Builds the XAML-declared content; named elements are null before this.
            InitializeComponent();
        }
    }
}
