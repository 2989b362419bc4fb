/*
 * Polls for removable drives and assigns each one to a RemovableMediaCtrl from a pool of button
 * and label pairs. Setting Active to true arms a one-shot timer that first fires after 10 ms.
 * After each scan the timer rearms itself every 2000 ms while Active stays true; setting Active to
 * false lets the current cycle finish without rearming. Scans run on a thread-pool thread, and the
 * controls marshal their UI changes onto the dispatcher.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace SoundBox2014
{
    internal class RemovableMediaCtrls
    {
        private readonly List<RemovableMediaCtrl> _ctrls;
        private readonly System.Timers.Timer _timer;
        private bool _active;

        private readonly FrameworkElement _parent;
        private readonly ListBox _listBox;


        public RemovableMediaCtrls(FrameworkElement parent, ListBox lbRecordings)
        {
            _parent = parent;
            _listBox = lbRecordings;

            _ctrls = new List<RemovableMediaCtrl>();            

            // With AutoReset false, each tick has to call Start again, so one scan never overlaps
            // another.
            _timer = new System.Timers.Timer { Interval = 10.0, Enabled = false, AutoReset = false };
            _timer.Elapsed += Timer_Elapsed;
        }


        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {                
                _active = value;

                if (value)
                    _timer.Start();
            }
        }


        public void Add(Button b, Label lbl, Toaster toaster)
        {
            RemovableMediaCtrl ctrl = new RemovableMediaCtrl(_parent, b, lbl, _listBox, toaster);

            // Hidden until a drive is attached to this control.
            b.Visibility = Visibility.Hidden;

            _ctrls.Add(ctrl);
        }


        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            ScanRemovableDrives();

            if (_active)
            {
                _timer.Interval = 2000;
                _timer.Start();
            }
        }


        private IEnumerable<DriveInfo> GetRemovableDrives()
        {
            return DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Removable).ToList();
        }


        private RemovableMediaCtrl[] GetAllUnattached()
        {
            return _ctrls.Where(c => c.IsAttached == false).ToArray();
        }


        private void ScanRemovableDrives()
        {
            List<string> driveNames = GetRemovableDrives().Select(d => d.Name).ToList();

            // detach attached drives which are not present
            foreach (RemovableMediaCtrl ctrl in _ctrls)
            {
                // An unattached control's DriveName is empty or null and never in the list, so
                // each scan detaches it again, which only re-hides it.
                if (driveNames.Contains(ctrl.DriveName) == false)
                    ctrl.DetachDrive();
                else
                    driveNames.Remove(ctrl.DriveName);  // left for added drives
            }

            // attach added drives
            foreach (string dr in driveNames)
            {
                // If neither preference below matches, the drive takes any free control, even one
                // that last held another drive. With no free control, the drive waits for a later
                // scan.
                bool attached = false;

                // Recomputed for every drive because the previous drive may have taken a control.
                RemovableMediaCtrl[] unattachedCtrl = this.GetAllUnattached();

                foreach (RemovableMediaCtrl ctrl in unattachedCtrl)
                {
                    // First choice is the control that last showed this drive, so a reinserted
                    // drive returns to the same button.
                    if (ctrl.PrevDriveName == dr)
                    {
                        ctrl.AttachDrive(dr);
                        attached = true;
                        break;
                    }
                }

                if (attached == false)
                {
                    foreach (RemovableMediaCtrl ctrl in unattachedCtrl)
                    {
                        // Second choice is a control that has never held a drive. This leaves used
                        // controls free for their own drives to return.
                        if (string.IsNullOrWhiteSpace(ctrl.PrevDriveName))
                        {
                            ctrl.AttachDrive(dr);
                            attached = true;
                            break;
                        }
                    }
                }

                // if none of the above...
                if (attached == false && unattachedCtrl.Length > 0)
                    unattachedCtrl[0].AttachDrive(dr);
            }
        }
    }
}
