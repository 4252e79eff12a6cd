using System;
using System.IO;
using System.Threading;

using Ionic.Zlib;
using Proxy.Mono.Host.PhServer;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.PrxNetClient.Asf;

namespace Proxy.Mono.Host.PhAgent
{
    /// <summary>
    /// Remote control of this machine's X screen for one viewer ("sRC2", or "rev-cRC2" when the
    /// host connected back). When the viewer starts the graphics medium the screen goes out
    /// (HostScreen), then what changes, about five times a second, until the medium stops. The
    /// viewer's input medium is zlib-compressed records of 11 bytes (type, UInt16 length 8, body):
    /// keyboard (0x11: virtual key, 0x80 when released, UInt16 scan code, 4 bytes 0) and mouse
    /// (0x12: UInt16 MouseControl flags, UInt16 x, UInt16 y, Int16 wheel). They go to the X server
    /// (XInput) while the viewer holds input control, which it is granted when it asks.
    /// </summary>
    public class RemoteControlHostApplication : IHostApplication
    {
        const int UpdateInterval = 200;

        readonly ClientApplication client;
        readonly object sendLock = new object();
        readonly ManualResetEvent sending = new ManualResetEvent(false);
        readonly XInput x;
        readonly HostScreen screen;
        Thread sender;
        volatile bool stopped;
        volatile bool inControl;

        /// <exception cref="InvalidOperationException">The X server can't be opened.</exception>
        public RemoteControlHostApplication(ClientApplication client)
        {
            this.client = client;
            Id = Guid.NewGuid();
            x = new XInput();
            screen = new HostScreen(x.Width, x.Height);
        }

        public event EventHandler<AppIdEventArgs> ApplicationDisconnected;

        public Guid Id { get; private set; }

        public string Application
        {
            get { return client.CurrentConnection.Application; }
        }

        public ClientApplication ClientApplicationInstance
        {
            get { return client; }
        }

        public void Start()
        {
            client.RequestStart += OnRequestStart;
            client.RequestStop += OnRequestStop;
            client.BeginReading += OnBeginReading;
            client.RequestGrantControl += OnRequestGrantControl;
            client.RequestReleaseControl += OnRequestReleaseControl;
            client.RequestCommandSuppress += OnRequestCommandSuppress;
            client.RequestAppOptions += OnRequestAppOptions;
            client.Disconnected += OnDisconnected;
            client.LocalSinkAttached();
        }

        public bool Stop()
        {
            EndSending();
            client.Close(false);
            return true;
        }

        public void SendError(int error)
        {
            client.SendError(error);
        }

        void OnRequestStart(object sender, EventArgs e)
        {
            try
            {
                lock (sendLock)
                {
                    client.SendMediumStartSequence();
                    Send(screen.WriteOpening);
                    if (this.sender == null)
                    {
                        this.sender = new Thread(SendScreen) { IsBackground = true, Name = "RemoteControl screen" };
                        this.sender.Start();
                    }
                }
                sending.Set();
            }
            catch (Exception ex)
            {
                Debug.Log.WriteException(ex);
                client.SendError(ex.HResult);
            }
        }

        void OnRequestStop(object sender, EventArgs e)
        {
            sending.Reset();
            lock (sendLock)
            {
                client.SendMediumStopSequence();
            }
        }

        /// <summary>
        /// Each update is built whole, then written to the medium in one piece.
        /// </summary>
        void Send(Action<Stream> write)
        {
            var update = new MemoryStream();
            write(update);
            client.OutgoingStream.Write(update.GetBuffer(), 0, (int)update.Length);
        }

        void SendScreen()
        {
            try
            {
                while (sending.WaitOne() && !stopped)
                {
                    lock (sendLock)
                    {
                        if (sending.WaitOne(0) && !stopped)
                        {
                            Send(output =>
                            {
                                screen.WriteUpdate(output);
                                screen.WritePointer(output, x.Pointer());
                            });
                        }
                    }
                    Thread.Sleep(UpdateInterval);
                }
            }
            catch (Exception ex)
            {
                if (!stopped)
                {
                    Debug.Log.WriteException(ex);
                    client.SendError(ex.HResult);
                }
            }
        }

        void OnBeginReading(object sender, EventArgs e)
        {
            Stream incoming = client.IncomingStream;
            new Thread(() => ReadInput(incoming)) { IsBackground = true, Name = "RemoteControl input" }.Start();
        }

        void ReadInput(Stream incoming)
        {
            try
            {
                using (var reader = new BinaryReader(new ZlibStream(incoming, CompressionMode.Decompress)))
                {
                    while (!stopped)
                    {
                        byte type = reader.ReadByte();
                        byte[] body = reader.ReadBytes(reader.ReadUInt16());
                        if (!inControl || body.Length < 8)
                        {
                            continue;
                        }
                        if (type == 0x11)
                        {
                            x.Key(body[0], (body[1] & 0x80) != 0);
                        }
                        else if (type == 0x12)
                        {
                            x.Mouse(BitConverter.ToUInt16(body, 0), BitConverter.ToUInt16(body, 2), BitConverter.ToUInt16(body, 4), BitConverter.ToInt16(body, 6));
                        }
                    }
                }
            }
            catch (EndOfStreamException)
            {
                // The medium ended (or started again, on a new stream).
            }
            catch (Exception ex)
            {
                if (!stopped)
                {
                    Debug.Log.WriteException(ex);
                }
            }
        }

        /// <summary>
        /// The viewer holds input control once it asks: SUBCODE_MED_FYI_CONTROLID names it by the
        /// process id it announced (a Guid), and no one (Guid.Empty) when it gives control back.
        /// </summary>
        void OnRequestGrantControl(object sender, MediumControlRequestEventArgs e)
        {
            inControl = true;
            SendControlId(e.Medium, client.CurrentConnection.Peer.ProcessID);
        }

        void OnRequestReleaseControl(object sender, MediumControlRequestEventArgs e)
        {
            inControl = false;
            SendControlId(e.Medium, Guid.Empty);
        }

        void SendControlId(MediumType medium, Guid id)
        {
            client.SendMediumControl(MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_FYI_CONTROLID, medium, AsfWire.Concat(new byte[] { 1 }, id.ToByteArray()));
        }

        /// <summary>
        /// The X server's own keyboard and mouse can't be held off, nor its visual effects
        /// managed: the answer says so (no input suppression, no effects turned off).
        /// </summary>
        void OnRequestCommandSuppress(object sender, MediumControlRequestEventArgs e)
        {
            SendAppOption(NetSessionMgrDef.ApplicationOption.InputSuppression);
        }

        void OnRequestAppOptions(object sender, SystemControlRequestEventArgs e)
        {
            SendAppOption(NetSessionMgrDef.ApplicationOption.EffectsFlags);
        }

        void SendAppOption(NetSessionMgrDef.ApplicationOption option)
        {
            var options = new ASF_FYI_APPOPTIONS();
            options.Add(new APPOPTION((ushort)option, BitConverter.GetBytes(0u)));
            client.SendSystemControl(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_APPOPTIONS, options.BodyBytes());
        }

        void OnDisconnected(object sender, DisconnectedEventArgs e)
        {
            EndSending();
            ApplicationDisconnected?.Invoke(this, new AppIdEventArgs(Id));
        }

        void EndSending()
        {
            stopped = true;
            sending.Set();
            lock (sendLock)
            {
                screen.Dispose();
            }
            x.Dispose();
        }
    }
}
