// Stands in for AxInterop.WMPLib's AxWindowsMediaPlayer, the Windows Forms host of the Windows
// Media Player ActiveX (not served). There is no player engine behind it: it keeps the settings,
// and every media it is given fails to open, raising MediaError with an error item, the path the
// caller takes when Windows Media Player cannot play a file.
using System;
using System.Windows.Forms;
using WMPLib;

namespace AxWMPLib
{
    public class _WMPOCXEvents_OpenStateChangeEvent
    {
        public _WMPOCXEvents_OpenStateChangeEvent(int newState)
        {
            this.newState = newState;
        }

        public int newState;
    }

    public class _WMPOCXEvents_PlayStateChangeEvent
    {
        public _WMPOCXEvents_PlayStateChangeEvent(int newState)
        {
            this.newState = newState;
        }

        public int newState;
    }

    public class _WMPOCXEvents_MediaErrorEvent
    {
        public _WMPOCXEvents_MediaErrorEvent(object pMediaObject)
        {
            this.pMediaObject = pMediaObject;
        }

        public object pMediaObject;
    }

    public delegate void _WMPOCXEvents_OpenStateChangeEventHandler(object sender, _WMPOCXEvents_OpenStateChangeEvent e);
    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);
    public delegate void _WMPOCXEvents_MediaErrorEventHandler(object sender, _WMPOCXEvents_MediaErrorEvent e);

    public class AxWindowsMediaPlayer : Control
    {
        private string _url = string.Empty;

        public event _WMPOCXEvents_OpenStateChangeEventHandler OpenStateChange;
        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;
        public event _WMPOCXEvents_MediaErrorEventHandler MediaError;
        public event EventHandler ErrorEvent;

        public IWMPSettings settings { get; } = new IWMPSettings();
        public IWMPControls Ctlcontrols { get; } = new IWMPControls();
        public IWMPError Error { get; } = new IWMPError();
        public IWMPMedia currentMedia { get; private set; }
        public bool enableContextMenu { get; set; } = true;
        public string uiMode { get; set; } = "full";
        public bool stretchToFit { get; set; }

        public string URL
        {
            get => _url;
            set
            {
                close();
                _url = value ?? string.Empty;
                if (_url.Length == 0)
                {
                    return;
                }

                currentMedia = new IWMPMedia(_url);
                OpenStateChange?.Invoke(this, new _WMPOCXEvents_OpenStateChangeEvent((int)WMPOpenState.wmposMediaOpening));
                Error.clearErrorQueue();
                // For every non-empty URL this stub queues an error and raises MediaError after
                // only the opening state. The real control opens the file and, with autoStart on,
                // plays it. It raises MediaError only when the media really cannot be played.
                Error.Add("Windows Media Player is not available here: " + _url + " cannot be opened");
                MediaError?.Invoke(this, new _WMPOCXEvents_MediaErrorEvent(currentMedia));
            }
        }

        public void close()
        {
            Ctlcontrols.stop();
            currentMedia = null;
            PlayStateChange?.Invoke(this, new _WMPOCXEvents_PlayStateChangeEvent((int)WMPPlayState.wmppsStopped));
        }
    }
}
