/*
 * A dialog where the user enters title and speaker tags for a recording. The constructor fills a
 * label with the file's name, or with a resource text when no file name is given. The Tags
 * property converts between the two text boxes and a RecordingMp3Tags object. The OK button closes
 * the dialog with a true result.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System;

namespace SoundBox2014.MP3Tags
{
    /// <summary>
    /// Interaction logic for TagForm.xaml
    /// </summary>
    public partial class TagForm : Window
    {
        public RecordingMp3Tags Tags
        {
            get
            {
                // When both trimmed boxes are empty, the returned tags object keeps its default
                // null Title and Speaker instead of empty strings.
                if (string.IsNullOrEmpty(TbTitle.Text.Trim()) && string.IsNullOrEmpty(TbSpeaker.Text.Trim()))
                    return new RecordingMp3Tags();

                return new RecordingMp3Tags()
                {
                    Title = TbTitle.Text.Trim(),
                    Speaker = TbSpeaker.Text.Trim()
                };
            }

            set
            {
                if (value == null) {
                    TbTitle.Text = string.Empty;
                    TbSpeaker.Text = string.Empty;
                    return;
                }

                // A title equal to the file's name without extension is shown as blank. For
                // example, path C:\rec\Talk1.mp3 with title "Talk1" leaves the title box empty.
                // This relies on _filePath, which the constructor sets.
                var shortFileName = string.IsNullOrEmpty(_filePath)
                    ? string.Empty
                    : Path.GetFileNameWithoutExtension(_filePath);
                TbTitle.Text = shortFileName.Equals(value.Title) ? string.Empty : value.Title;

                TbSpeaker.Text = value.Speaker;
            }
        }

        private readonly string _filePath;

        public TagForm(string fileName)
        {
            InitializeComponent();
            _filePath = fileName;
            var shortFileName = string.IsNullOrEmpty(fileName) ? Properties.Resources.NEXT_RECORDING : Path.GetFileNameWithoutExtension(fileName);
            LblFileName.Content = string.Format(Properties.Resources.TAGS_FOR, shortFileName);
            // It displays the filename of the file the user has just recorded.
            TbTitle.Focus();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e) {
            // Setting DialogResult to true closes a window opened with ShowDialog and makes that
            // call return true.
            DialogResult = true;
        }
    }
}
