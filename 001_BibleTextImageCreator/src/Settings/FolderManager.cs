using System;
using System.IO;

namespace BibleTextImageCreator.Settings
{
	/// <summary>
	/// Folders used by the program.
	/// </summary>
	static class FolderManager
	{
		/// <summary>
		/// The folder images are saved to until the user chooses another: "Bible Texts" under the
		/// user's Pictures folder, created if missing.
		/// </summary>
		public static string GetDefaultDestinationFolder()
		{
			var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "Bible Texts");
			Directory.CreateDirectory(folder);
			return folder;
		}
	}
}
