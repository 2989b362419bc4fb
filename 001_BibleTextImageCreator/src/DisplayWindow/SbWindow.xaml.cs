/*
 * Code-behind for the image display window. When EscToClose is set, Escape closes the window and
 * then raises EscapeClosedEvent so an owner can react to the window closing itself.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace BibleTextImageCreator.DisplayWindow
{
    /// <summary>
    /// Interaction logic for SbWindow.xaml
    /// </summary>
    public partial class SbWindow
    {
        public bool EscToClose { get; set; }
        public event EventHandler EscapeClosedEvent;
 
        public SbWindow()
        {
            InitializeComponent();
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (EscToClose && e.Key == Key.Escape)
            {
                // Close runs before the event, so handlers already see the window closed when they
                // query its state.
                Close();
                OnEscapeClosedEvent();
            }
        }

        protected virtual void OnEscapeClosedEvent()
        {
            EscapeClosedEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
