using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Proxy.Mono.Common.PrxClipboard;
using Proxy.Mono.Master.CommonMaster;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.PrxConfig;
using ProxyConnectionWindow;
using Host.Tests;
using Xunit;

namespace Viewer.Tests
{
    /// <summary>
    /// The viewer's window (002) run from its start, Program.Main, on a thread of its own, with its
    /// config store in a temporary folder, against the host agent run as its own process. Each has
    /// an X server of its own: the viewer's window and the keys and pointer moves typed into it
    /// stay apart from the host's screen and from other tests' windows.
    /// </summary>
    [Collection("001's statics")]
    public class WindowTests : IClassFixture<WindowTests.Home>, IDisposable
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

        public class Home : IDisposable
        {
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "viewer-window-tests-" + Guid.NewGuid());
            public readonly Xvfb ViewerScreen = new Xvfb("1024x768x24"), HostScreen = new Xvfb("1280x960x24");
            internal readonly XServer HostX;
            internal readonly HostProcess Host;

            public Home()
            {
                Environment.SetEnvironmentVariable("DISPLAY", HostScreen.Display);
                HostX = new XServer();
                Host = HostProcess.StartAsync(Folder, Timeout).GetAwaiter().GetResult();
                Environment.SetEnvironmentVariable("DISPLAY", ViewerScreen.Display);
                // The program's store (proxyviewer/proxyviewer.config under the data folder) with
                // 001's settings at their defaults, as a first run leaves them.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
                Global.Handler = new PrxConfigMacOnDisk("proxyviewer.config", "proxyviewer");
                GeneralSettings.Instance = new GeneralSettings();
            }

            public void Dispose()
            {
                Host.Dispose();
                HostX.Dispose();
                HostScreen.Dispose();
                ViewerScreen.Dispose();
                Directory.Delete(Folder, true);
            }
        }

        /// <summary>
        /// An X server on a free display.
        /// </summary>
        public sealed class Xvfb : IDisposable
        {
            readonly Process process;
            public readonly string Display;

            public Xvfb(string screen)
            {
                process = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -nolisten tcp -screen 0 " + screen)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                });
                process.ErrorDataReceived += (sender, e) => { };
                process.BeginErrorReadLine();
                Display = ":" + process.StandardOutput.ReadLine();
            }

            public void Dispose()
            {
                process.Kill();
                process.WaitForExit();
                process.Dispose();
            }
        }

        readonly Home home;
        Task<int> program;
        MainForm window;

        public WindowTests(Home home)
        {
            this.home = home;
        }

        /// <summary>
        /// The window closed as its user closes it, and the program ended.
        /// </summary>
        public void Dispose()
        {
            if (window != null && !program.IsCompleted)
            {
                window.BeginInvoke((Action)(() => window.Close()));
                program.Wait(Timeout);
            }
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
        /// Opens the host from the command line's values, answers the window's login prompt,
        /// and waits until the window shows the host's screen with a window of this colour on it.
        /// </summary>
        void OpenAndSee(string hostKey, Color color)
        {
            home.HostX.Window(200, 100, 300, 200, color.ToArgb() & 0xFFFFFF);
            Start("TCP", "127.0.0.1", home.Host.Port.ToString(), hostKey, "pc-" + hostKey);
            MessageDialog login = Wait(() => window.Alert, "no login prompt");
            OnWindow(() =>
            {
                login.Username.Text = "u";
                login.Password.Text = "p";
                login.Buttons[0].PerformClick();
            });
            Wait(() => window.HostScreen.Size == new Size(1280, 960) && Shows(350, 200, color), "the host's screen is not shown");
        }

        /// <summary>
        /// The view shows this colour where it shows the host's pixel x, y.
        /// </summary>
        bool Shows(int x, int y, Color color)
        {
            return OnWindow(() =>
            {
                if (window.ScreenView.Width == 0 || window.ScreenView.Height == 0)
                {
                    return false;
                }
                using (var shown = new Bitmap(window.ScreenView.Width, window.ScreenView.Height))
                {
                    window.ScreenView.DrawToBitmap(shown, new Rectangle(System.Drawing.Point.Empty, shown.Size));
                    Rectangle image = window.ImageBounds;
                    var at = new System.Drawing.Point(image.X + x * image.Width / 1280, image.Y + y * image.Height / 960);
                    // At 1:1 the view takes the host's size once the window has laid it out.
                    return window.ScreenView.Visible && new Rectangle(System.Drawing.Point.Empty, shown.Size).Contains(at) &&
                        TestDisplay.Close(shown.GetPixel(at.X, at.Y), color);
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
                Assert.True(watch.Elapsed < Timeout, failure);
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
            OpenAndSee("host-w1", Color.FromArgb(0x20, 0x80, 0xC0));
            Assert.Equal("pc-host-w1 - " + BrandInfoManaged.Resource1.ProductName, OnWindow(() => window.Text));
        }

        [Fact]
        public void TheMouseAndAKeyTypedInTheWindowReachTheHost()
        {
            OpenAndSee("host-w2", Color.FromArgb(0xE0, 0x40, 0x10));

            // At 1:1 the view's point is the host's; the X server's keyboard follows the pointer.
            System.Drawing.Point over = OnWindow(() =>
            {
                window.ScreenView.Focus();
                return window.ScreenView.PointToScreen(new System.Drawing.Point(123, 45));
            });
            Wait(() =>
            {
                Xdotool(string.Format("mousemove {0} {1} mousemove {2} {3}", over.X + 1, over.Y, over.X, over.Y));
                return home.HostX.Pointer == new System.Drawing.Point(123, 45);
            }, "the host's pointer did not move");

            Xdotool("keydown q");
            Wait(() => home.HostX.IsDown('q'), "Q is not down on the host");
            Xdotool("keyup q");
            Wait(() => !home.HostX.IsDown('q'), "Q is still down on the host");
        }

        [Fact]
        public void AWindowAtTheHostsTopEdgeIsShown()
        {
            // Under Mono, each strip drawn further down once overwrote the view's first rows.
            home.HostX.Window(600, 0, 100, 10, 0xF0D020);
            OpenAndSee("host-w5", Color.FromArgb(0x80, 0x20, 0x60));
            Wait(() => Shows(650, 5, Color.FromArgb(0xF0, 0xD0, 0x20)), "the host's top rows are not shown");
        }

        [Fact]
        public void GetClipboardFromHostPutsTheHostsTextOnThisMachinesClipboard()
        {
            OpenAndSee("host-w6", Color.FromArgb(0x90, 0x30, 0xB0));

            // Another viewer puts its text on the host's clipboard; the host fetches it in the background.
            var other = new ClipboardServicesForWindows();
            other.SendClipboardString("copied on another viewer");
            var link = new ClipboardMessageServer();
            var connected = new TaskCompletionSource<bool>();
            link.ConnectSucceeded += (sender, e) => connected.TrySetResult(true);
            link.ConnectFailed += (sender, e) => connected.TrySetException(e.Exception);
            link.Connect("TCP", home.Host.Port, "cCL", "127.0.0.1", ItemNameType.Name, "", "", "", MediumType.StreamCp, MediumType.StreamPc, 4);
            Assert.True(connected.Task.Wait(Timeout), "the other viewer's clipboard link did not connect");
            Assert.Equal(HRESULT.S_OK, link.PutClipboard(other).Result);

            Wait(() =>
            {
                OnWindow(() => window.clipboardGet_Click(null, EventArgs.Empty));
                Thread.Sleep(500);
                return OnWindow(() => Clipboard.GetText()) == "copied on another viewer";
            }, "the host's text is not on this machine's clipboard");
            link.Disconnect();
        }

        [Fact]
        public void FullScreenShowsTheFloatingBarWhoseButtonsFitTheScreenAndDisconnect()
        {
            // The host's screen is larger than the viewer's: fitting shrinks it, 1:1 scrolls it.
            OpenAndSee("host-w3", Color.FromArgb(0x30, 0xA0, 0x30));

            OnWindow(() => window.rcFullScreen_Click(null, EventArgs.Empty));
            FullScreenFloatingBar bar = OnWindow(() => window.FloatingBar);
            Assert.True(OnWindow(() => bar.Visible && window.FormBorderStyle == FormBorderStyle.None));
            Assert.Equal(new Rectangle(0, 0, 1024, 768), OnWindow(() => window.Bounds));
            ToolStrip buttons = OnWindow(() => bar.Controls.OfType<ToolStrip>().Single());

            OnWindow(() => buttons.Items["rcFitWindow"].PerformClick());
            Assert.Equal(new Rectangle(0, 0, 1024, 768), OnWindow(() => window.ImageBounds));
            Assert.True(Shows(350, 200, Color.FromArgb(0x30, 0xA0, 0x30)));

            OnWindow(() => buttons.Items["rcFit1to1"].PerformClick());
            Assert.Equal(new Size(1280, 960), OnWindow(() => window.ScreenView.Size));
            Assert.Equal(new Rectangle(0, 0, 1280, 960), OnWindow(() => window.ImageBounds));

            OnWindow(() => buttons.Items["rcDisconnect"].PerformClick());
            Assert.True(program.Wait(Timeout), "the window did not close");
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
            Assert.True(program.Wait(Timeout), "the window did not close");
        }
    }
}
