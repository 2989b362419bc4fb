/*
 * A toggle button whose clicks stop flipping its checked state while the bindable LockToggle
 * dependency property is true; the default is false, so it behaves as a plain toggle.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace SoundBox2014
{
    public class LockableToggleButton : ToggleButton
    {
        public static readonly DependencyProperty LockToggleProperty = DependencyProperty.Register(
            "LockToggle", typeof(bool), typeof(LockableToggleButton), new UIPropertyMetadata(false));

        protected override void OnToggle()
        {
            // Skipping the base call leaves IsChecked unchanged, but code or bindings can still
            // set it directly.
            if (!LockToggle)
            {
                base.OnToggle();
            }
        }

        public bool LockToggle
        {
            get { return (bool)GetValue(LockToggleProperty); }
            set { SetValue(LockToggleProperty, value); }
        }
    }
}
