/*
 * Binds one button and label to a removable drive and copies the checked recordings to it.
 * AttachDrive and DetachDrive run on the parent's dispatcher to set the drive name and show or
 * hide the controls. A click disables the button and starts a background task. That task builds
 * the file list on the dispatcher, hands it to a FileCopier, and routes progress and completion
 * back to the label, button and toaster.
 */
using SoundBox2014.AppOptions;
using SoundBox2014.POCO;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace SoundBox2014
{
    internal class RemovableMediaCtrl
    {
        private readonly Button _button;
        private readonly Label _label;

        private string _driveName;
        /// <summary>
        /// Kept when DetachDrive clears _driveName, so the owning collection can give a returning
        /// drive back to the same control.
        /// </summary>
        private string _prevDriveName;

        private readonly FrameworkElement _parent;
        private readonly ListBox _listBox;
        private readonly Toaster _toaster;

        public RemovableMediaCtrl(FrameworkElement parent, Button b, Label lbl, ListBox lbRecordings, Toaster toaster)
        {
            _parent = parent;
            _button = b;
            _label = lbl;

            _listBox = lbRecordings;
            _toaster = toaster;

            _button.Click += FButton_Click;
        }

        private void FButton_Click(object sender, RoutedEventArgs e)
        {
            // Disabled before the copy starts so a second click cannot start an overlapping copy;
            // OnCopyCompleted enables it again.
            _button.IsEnabled = false;
            this.CopyToRemovableMedia();
        }


        private void CopyToRemovableMedia()
        {
            // If the task faults, the continuation passes the inner exception's message to
            // OnCopyCompleted, so the button is re-enabled and a warning toast is shown.
            Task.Run(() =>
            {
                // _driveName is read on the worker thread when the task runs, not at click time.
                FileCopier fileCopier = new FileCopier(_driveName);
                fileCopier.OnProgress = this.OnCopyProgress;
                fileCopier.OnCompleted = this.OnCopyCompleted;

                // The list box belongs to the UI thread, so the file list is built through
                // Dispatcher.Invoke and returned to this worker.
                fileCopier.Copy(_parent.Dispatcher.Invoke(this.GetFilesToCopy), ApplicationOptions.Instance.Recording.CopyToMediaRoot);

            }).ContinueWith(t => this.OnCopyCompleted(_driveName, t.Exception.InnerException.Message),
                            TaskContinuationOptions.OnlyOnFaulted);
        }


        private string[] GetFilesToCopy()
        {
            List<string> lstFiles = new List<string>();

            foreach (CheckedListItem item in _listBox.Items)
            {
                if (item.IsChecked == true)
                {
                    // Missing or locked files are skipped without a message, so the returned array
                    // can be empty.
                    if (this.CanCopyFile(item.FullPath))
                        lstFiles.Add(item.FullPath);
                }
            }

            return lstFiles.ToArray();
        }


        private bool CanCopyFile(string fullPath)
        {
            return File.Exists(fullPath) && !FileCopier.IsFileLocked(fullPath);
        }


        private void OnCopyProgress(string destDrive, string msg)
        {
            _parent.Dispatcher.Invoke(() => _label.Content = msg);
        }


        private void OnCopyCompleted(string destDrive, string errmsg)
        {
            _parent.Dispatcher.Invoke(() =>
            {
                // A null, empty or whitespace-only message counts as success.
                bool hadErrs = !string.IsNullOrWhiteSpace(errmsg);

                _label.Content = hadErrs ? errmsg : Properties.Resources.COMPLETED;
                _button.IsEnabled = true;

                if (hadErrs)
                    _toaster.ShowWarning(Properties.Resources.SOUNDBOX_COPY, errmsg, null);
                else
                    _toaster.ShowSuccess(Properties.Resources.SOUNDBOX_COPY, Properties.Resources.COMPLETED, null);
            });
        }


        public string DriveName { get { return _driveName; } }
        public string PrevDriveName { get { return _prevDriveName; } }
        /// <summary>
        /// DetachDrive sets the name to empty, so this is what the owning collection uses to find
        /// free controls.
        /// </summary>
        public bool IsAttached { get { return !string.IsNullOrWhiteSpace(_driveName); } }


        public void DetachDrive()
        {
            _parent.Dispatcher.Invoke(() =>
            {
                // Only the current name is cleared; the previous name stays for reattachment.
                _driveName = string.Empty;

                _button.Content = string.Empty;
                _button.IsEnabled = false;
                _button.Visibility = Visibility.Hidden;

                _label.Visibility = Visibility.Hidden;
            });
        }


        public void AttachDrive(string driveName)
        {
            _parent.Dispatcher.Invoke(() =>
            {
                _driveName = driveName;
                _prevDriveName = driveName;

                _button.IsEnabled = true;
                _button.Content = driveName;
                _button.Visibility = Visibility.Visible;

                _label.Visibility = Visibility.Visible;
            });
        }
    }
}
