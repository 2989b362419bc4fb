/*
 * Shows a modal message dialog. ShowMessage sets the owner, title and text, then blocks in
 * ShowDialog until the OK button closes it; ShowError uses the error title from resources.
 */
using System.Windows;
using Label = System.Windows.Controls.Label;

namespace SoundBox2014 {
	/// <summary>
	/// Interaction logic for SimpleMessageBox.xaml
	/// </summary>
	public partial class SimpleMessageBox : Window {
		public SimpleMessageBox() {
			// CenterOwner only takes effect once Owner is set, which ShowMessage does.
			this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			this.InitializeComponent();
		}

		private void btnOK_Click(object sender, RoutedEventArgs e) {
			this.Close();
		}


		/// <summary>
		/// Display the text message.
		/// </summary>
		public static void ShowMessage(Window owner, string title, string msg)
		{
			new SimpleMessageBox { Owner = owner, Title = title, TbMessage = { Text = msg } }.ShowDialog();
		}


		public static void ShowError(Window owner, string msg)
		{
			ShowMessage(owner, Properties.Resources.SOUNDBOX_ERROR, msg);
		}	
	}
}
