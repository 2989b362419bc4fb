using System.Windows;

namespace SoundBox2014 {
	/// <summary>
	/// Asks the question in TbMessage; ShowDialog gives true for Yes. No, Esc and closing the
	/// window give false.
	/// </summary>
	public partial class ConfirmBox : Window {
		public ConfirmBox() {
			// CenterOwner relies on Owner, which callers set before showing.
			this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			this.InitializeComponent();
		}

		private void btnYes_Click(object sender, RoutedEventArgs e) {
			this.DialogResult = true;
		}
	}
}
