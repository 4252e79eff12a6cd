using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Ionic.Zlib;
using Proxy.Mono.Master.CommonMaster;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Utility.PrxConfig;
using ProxyConnectionWindow;
using Session.Tests;
using Xunit;

namespace Viewer.Tests
{
    /// <summary>
    /// The viewer's window (002) run from its start, Program.Main, on a thread of its own, with its
    /// config store in a temporary folder; the host's side served in this process.
    /// </summary>
    [Collection("001's statics")]
    public class WindowTests : IClassFixture<WindowTests.Home>, IDisposable
    {
        public class Home : IDisposable
        {
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "viewer-window-tests-" + Guid.NewGuid());

            public Home()
            {
                // The program's store (proxyviewer/proxyviewer.config under the data folder) with
                // 001's settings at their defaults, as a first run leaves them.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
                Global.Handler = new PrxConfigMacOnDisk("proxyviewer.config", "proxyviewer");
                GeneralSettings.Instance = new GeneralSettings();
            }

            public void Dispose()
            {
                Directory.Delete(Folder, true);
            }
        }

        /// <summary>
        /// The host's side, for now: a frame of one colour at each start of the screen medium;
        /// the keyboard and mouse records it reads (11 bytes each) are kept.
        /// </summary>
        class Host
        {
            public readonly BlockingCollection<byte[]> Input = new BlockingCollection<byte[]>();
            public readonly TaskCompletionSource<bool> Disconnected = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            public Host(Color color, int width, int height)
            {
                ServerMgr.Instance.AddApplication("sRC2");
                ServerMgr.Instance.WatchForNewApplications("sRC2", (id, host) =>
                {
                    host.RequestStart += (s, e) =>
                    {
                        host.SendMediumStartSequence();
                        byte[] frame = ScreenData.Frame(color, width, height);
                        host.OutgoingStream.Write(frame, 0, frame.Length);
                    };
                    host.BeginReading += (s, e) => Task.Run(() => Read(host.IncomingStream));
                    host.Disconnected += (s, e) => Disconnected.TrySetResult(true);
                    host.LocalSinkAttached();
                });
            }

            void Read(Stream incoming)
            {
                var input = new ZlibStream(incoming, CompressionMode.Decompress);
                try
                {
                    while (true)
                    {
                        var record = new byte[11];
                        for (int n = 0, r; n < record.Length; n += r)
                        {
                            if ((r = input.Read(record, n, record.Length - n)) <= 0)
                            {
                                return;
                            }
                        }
                        Input.Add(record);
                    }
                }
                catch (Exception)
                {
                    // The connection ended.
                }
            }

            public byte[] Next(byte kind)
            {
                byte[] record;
                do
                {
                    Assert.True(Input.TryTake(out record, TestSupport.Timeout), "no input came");
                }
                while (record[0] != kind);
                return record;
            }
        }

        Task<int> program;
        MainForm window;

        public WindowTests(Home home)
        {
        }

        /// <summary>
        /// The window closed as its user closes it, and the program ended.
        /// </summary>
        public void Dispose()
        {
            if (window != null && !program.IsCompleted)
            {
                window.BeginInvoke((Action)(() => window.Close()));
                program.Wait(TestSupport.Timeout);
            }
            ServerMgr.Instance.RemoveApplication("sRC2");
        }

        /// <summary>
        /// Program.Main with these arguments, until its window is there.
        /// </summary>
        void Start(params string[] args)
        {
            var ended = new TaskCompletionSource<int>();
            var thread = new Thread(() =>
            {
                try
                {
                    ended.SetResult(Program.Main(args));
                }
                catch (Exception e)
                {
                    ended.SetException(e);
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            program = ended.Task;
            window = Wait(() => Application.OpenForms.OfType<MainForm>().FirstOrDefault(), "the window did not open");
        }

        /// <summary>
        /// Answers the window's login prompt, then waits until it shows the host's screen.
        /// </summary>
        void LogInAndSee(Color color, int width, int height)
        {
            MessageDialog login = Wait(() => window.Alert, "no login prompt");
            OnWindow(() =>
            {
                login.Username.Text = "u";
                login.Password.Text = "p";
                login.Buttons[0].PerformClick();
            });
            Wait(() => window.HostScreen.Size == new Size(width, height) && Shows(color), "the host's screen is not shown");
        }

        bool Shows(Color color)
        {
            return OnWindow(() =>
            {
                using (var shown = new Bitmap(window.ScreenView.Width, window.ScreenView.Height))
                {
                    window.ScreenView.DrawToBitmap(shown, new Rectangle(System.Drawing.Point.Empty, shown.Size));
                    Rectangle image = window.ImageBounds;
                    return window.ScreenView.Visible && TestDisplay.Close(shown.GetPixel(image.X + image.Width / 2, image.Y + image.Height / 2), color);
                }
            });
        }

        T OnWindow<T>(Func<T> action)
        {
            return (T)window.Invoke(action);
        }

        void OnWindow(Action action)
        {
            window.Invoke(action);
        }

        static T Wait<T>(Func<T> value, string failure)
        {
            var watch = Stopwatch.StartNew();
            T result;
            while ((result = value()) == null || result.Equals(false))
            {
                Assert.True(watch.Elapsed < TestSupport.Timeout, failure);
                Thread.Sleep(50);
            }
            return result;
        }

        static void Xdotool(string arguments)
        {
            using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }))
            {
                xdotool.WaitForExit();
            }
        }

        [Fact]
        public void TheWindowOpensFromTheCommandLineAndShowsTheHostsScreen()
        {
            new Host(Color.Green, 320, 200);
            Start("TCP", "127.0.0.1", TestSupport.HostPort.ToString(), "host-w1", "pc-w1");
            LogInAndSee(Color.Green, 320, 200);
            Assert.Equal("pc-w1 - " + BrandInfoManaged.Resource1.ProductName, OnWindow(() => window.Text));
        }

        [Fact]
        public void AKeyTypedInTheWindowReachesTheHost()
        {
            var host = new Host(Color.Blue, 320, 200);
            Start("TCP", "127.0.0.1", TestSupport.HostPort.ToString(), "host-w2", "pc-w2");
            LogInAndSee(Color.Blue, 320, 200);

            // The pointer over the view (the X server's keyboard follows it), and the view focused.
            System.Drawing.Point middle = OnWindow(() =>
            {
                window.Activate();
                window.ScreenView.Focus();
                return window.ScreenView.PointToScreen(new System.Drawing.Point(100, 50));
            });
            Xdotool(string.Format("mousemove {0} {1}", middle.X, middle.Y));
            byte[] move = host.Next(0x12);
            Assert.Equal(100, BitConverter.ToUInt16(move, 5));
            Assert.Equal(50, BitConverter.ToUInt16(move, 7));

            Xdotool("key a");
            byte[] down = host.Next(0x11), up = host.Next(0x11);
            Assert.Equal(new byte[] { 0x41, 0x00, 0x1E, 0x00 }, down.Skip(3).Take(4));
            Assert.Equal(new byte[] { 0x41, 0x80, 0x1E, 0x00 }, up.Skip(3).Take(4));
        }

        [Fact]
        public void FullScreenShowsTheFloatingBarWhoseButtonsFitTheScreenAndDisconnect()
        {
            // Larger than the test display, so fitting shrinks it and 1:1 scrolls it.
            var host = new Host(Color.Red, 2000, 1500);
            Start("TCP", "127.0.0.1", TestSupport.HostPort.ToString(), "host-w3", "pc-w3");
            LogInAndSee(Color.Red, 2000, 1500);

            OnWindow(() => window.rcFullScreen_Click(null, EventArgs.Empty));
            FullScreenFloatingBar bar = OnWindow(() => window.FloatingBar);
            Assert.True(OnWindow(() => bar.Visible && window.FormBorderStyle == FormBorderStyle.None));
            Assert.Equal(Screen.PrimaryScreen.Bounds, OnWindow(() => window.Bounds));
            ToolStrip buttons = OnWindow(() => bar.Controls.OfType<ToolStrip>().Single());

            OnWindow(() => buttons.Items["rcFitWindow"].PerformClick());
            Rectangle fitted = OnWindow(() => window.ImageBounds);
            Size view = OnWindow(() => window.ScreenView.ClientSize);
            Assert.True(fitted.Width < 2000 && (fitted.Width == view.Width || fitted.Height == view.Height), "fitted " + fitted + " in " + view);
            Assert.True(Shows(Color.Red));

            OnWindow(() => buttons.Items["rcFit1to1"].PerformClick());
            Assert.Equal(new Size(2000, 1500), OnWindow(() => window.ScreenView.Size));
            Assert.Equal(new Rectangle(0, 0, 2000, 1500), OnWindow(() => window.ImageBounds));

            OnWindow(() => buttons.Items["rcDisconnect"].PerformClick());
            Assert.True(host.Disconnected.Task.Wait(TestSupport.Timeout), "the host was not disconnected");
            Assert.True(program.Wait(TestSupport.Timeout), "the window did not close");
            Assert.Equal(0, program.Result);
        }

        [Fact]
        public void AHostThatDoesNotAnswerEndsInTheErrorTheWindowShows()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Start("https://console.invalid/rc?gatewayspecifier=127.0.0.1:" + port + "&gatewayprotocol=TCP|" + port +
                "&hostkey=host-w4&hostname=pc-w4&username=u&password=p");
            MessageDialog error = Wait(() => window.Alert, "no error shown");
            Assert.Equal(new[] { "Quit", "Reconnect" }, OnWindow(() => error.Buttons.Select(b => b.Text).ToArray()));
            Assert.Contains("refused", OnWindow(() => error.Message.Text));

            OnWindow(() => error.Buttons[0].PerformClick());
            Assert.True(program.Wait(TestSupport.Timeout), "the window did not close");
        }
    }
}
