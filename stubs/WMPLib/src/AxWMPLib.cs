// Stand-in for the Windows Media Player control's AxHost wrapper (AxWMPLib, generated from WMPLib
// on Windows, not served): the members and events 050's AudioVideoPlayer uses. Each member forwards
// to the control's interface and throws InvalidActiveXStateException while no control is attached;
// the forwarder re-raises the control's callbacks as the wrapper's events. Under Mono no ActiveX
// control can be created, so it never attaches here.
using System;
using System.Windows.Forms;
using WMPLib;

namespace AxWMPLib
{
    public class AxWindowsMediaPlayer : AxHost
    {
        private IWMPPlayer4 ocx;
        private AxWindowsMediaPlayerEventMulticaster eventMulticaster;
        private ConnectionPointCookie cookie;

        public AxWindowsMediaPlayer() : base("6bf52a52-394a-11d3-b153-00c04f79faa6")
        {
        }

        public event _WMPOCXEvents_OpenStateChangeEventHandler OpenStateChange;
        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;
        public event _WMPOCXEvents_PositionChangeEventHandler PositionChange;
        public event EventHandler ErrorEvent;

        /// <summary>
        /// Only read-only properties are here. The library's wrapper also has settable ones such as
        /// URL, uiMode and enableContextMenu, and methods such as close, none of which this stub
        /// has.
        /// </summary>
        public virtual WMPOpenState openState { get { return Control("openState").openState; } }
        public virtual WMPPlayState playState { get { return Control("playState").playState; } }
        public virtual string status { get { return Control("status").status; } }
        public virtual IWMPSettings settings { get { return Control("settings").settings; } }
        public virtual IWMPControls Ctlcontrols { get { return Control("Ctlcontrols").controls; } }
        public virtual IWMPMedia currentMedia { get { return Control("currentMedia").currentMedia; } }
        public virtual IWMPMediaCollection mediaCollection { get { return Control("mediaCollection").mediaCollection; } }
        public virtual IWMPPlaylist currentPlaylist { get { return Control("currentPlaylist").currentPlaylist; } }
        public virtual IWMPError Error { get { return Control("Error").Error; } }

        IWMPPlayer4 Control(string member)
        {
            if (ocx == null)
                throw new InvalidActiveXStateException(member, ActiveXInvokeKind.PropertyGet);
            return ocx;
        }

        protected override void CreateSink()
        {
            try
            {
                eventMulticaster = new AxWindowsMediaPlayerEventMulticaster(this);
                cookie = new ConnectionPointCookie(ocx, eventMulticaster, typeof(_WMPOCXEvents));
            }
            catch (Exception)
            {
            }
        }

        protected override void DetachSink()
        {
            try
            {
                cookie.Disconnect();
            }
            catch (Exception)
            {
            }
        }

        protected override void AttachInterfaces()
        {
            try
            {
                ocx = (IWMPPlayer4)GetOcx();
            }
            catch (Exception)
            {
            }
        }

        internal void RaiseOnOpenStateChange(object sender, _WMPOCXEvents_OpenStateChangeEvent e)
        {
            OpenStateChange?.Invoke(sender, e);
        }

        internal void RaiseOnPlayStateChange(object sender, _WMPOCXEvents_PlayStateChangeEvent e)
        {
            PlayStateChange?.Invoke(sender, e);
        }

        internal void RaiseOnPositionChange(object sender, _WMPOCXEvents_PositionChangeEvent e)
        {
            PositionChange?.Invoke(sender, e);
        }

        internal void RaiseOnErrorEvent(object sender, EventArgs e)
        {
            ErrorEvent?.Invoke(sender, e);
        }
    }

    public class _WMPOCXEvents_OpenStateChangeEvent
    {
        public int newState;

        public _WMPOCXEvents_OpenStateChangeEvent(int newState)
        {
            this.newState = newState;
        }
    }

    public class _WMPOCXEvents_PlayStateChangeEvent
    {
        public int newState;

        public _WMPOCXEvents_PlayStateChangeEvent(int newState)
        {
            this.newState = newState;
        }
    }

    public class _WMPOCXEvents_PositionChangeEvent
    {
        public double oldPosition;
        public double newPosition;

        public _WMPOCXEvents_PositionChangeEvent(double oldPosition, double newPosition)
        {
            this.oldPosition = oldPosition;
            this.newPosition = newPosition;
        }
    }

    public delegate void _WMPOCXEvents_OpenStateChangeEventHandler(object sender, _WMPOCXEvents_OpenStateChangeEvent e);
    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);
    public delegate void _WMPOCXEvents_PositionChangeEventHandler(object sender, _WMPOCXEvents_PositionChangeEvent e);

    public class AxWindowsMediaPlayerEventMulticaster : _WMPOCXEvents
    {
        private AxWindowsMediaPlayer parent;

        public AxWindowsMediaPlayerEventMulticaster(AxWindowsMediaPlayer parent)
        {
            this.parent = parent;
        }

        public virtual void OpenStateChange(int NewState)
        {
            parent.RaiseOnOpenStateChange(parent, new _WMPOCXEvents_OpenStateChangeEvent(NewState));
        }

        public virtual void PlayStateChange(int NewState)
        {
            parent.RaiseOnPlayStateChange(parent, new _WMPOCXEvents_PlayStateChangeEvent(NewState));
        }

        public virtual void PositionChange(double oldPosition, double newPosition)
        {
            parent.RaiseOnPositionChange(parent, new _WMPOCXEvents_PositionChangeEvent(oldPosition, newPosition));
        }

        public virtual void Error()
        {
            parent.RaiseOnErrorEvent(parent, EventArgs.Empty);
        }
    }
}
