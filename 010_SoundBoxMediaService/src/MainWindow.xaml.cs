using System.Windows;

namespace SoundBoxMediaService
{
    /// <summary>
    /// The window App.xaml starts (StartupUri); XAML defines an empty Grid, no named controls.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
