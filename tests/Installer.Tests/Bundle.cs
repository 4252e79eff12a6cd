using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BurnStandIn;
using ProxyInstallerWizardUI;

namespace Installer.Tests
{
    /// <summary>
    /// The server bundle run in this process as the Burn engine stand-in runs it (App.config names
    /// the bootstrapper, as BurnStandIn.exe.config does). The wizard runs on the bootstrapper's own
    /// thread; the test waits for its pages, fills them through their views and presses its
    /// buttons, as a user does, and reads and closes its message boxes.
    /// </summary>
    sealed class Bundle : IDisposable
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(60);
        readonly Task<int> engine;
        RootUIContainer window;

        public Bundle(params string[] Args)
        {
            engine = Task.Run(() => new BurnEngine(AppDomain.CurrentDomain.BaseDirectory).Run(Program.ParseCommandLine(Args)));
            window = Until(() => Application.OpenForms.OfType<RootUIContainer>().FirstOrDefault());
        }

        /// <summary>
        /// The code the bundle ends with.
        /// </summary>
        public int ExitCode
        {
            get
            {
                Assert(engine.Wait(Timeout), "the bundle did not end");
                return engine.Result;
            }
        }

        /// <summary>
        /// The page's name, shown above it.
        /// </summary>
        public string PageName
        {
            get { return OnUI(() => Container().Controls.OfType<Panel>().First(p => p.Dock == DockStyle.Top).Controls[0].Text); }
        }

        /// <summary>
        /// Waits for a page of this type (and name) to be shown and loaded: while a page loads,
        /// the wizard shows its busy window.
        /// </summary>
        public T Page<T>(string Name = null) where T : Control
        {
            return Until(() => OnUI(() =>
            {
                Control page = Container().Controls.OfType<Panel>().First(p => p.Dock == DockStyle.Fill).Controls.Cast<Control>().FirstOrDefault();
                return page is T && (Name == null || PageName == Name) && !Application.OpenForms.OfType<BusyForm>().Any(f => f.Visible) ? (T)page : null;
            }));
        }

        /// <summary>
        /// Does not wait: what the button starts may show a message box before it returns.
        /// </summary>
        public void Press(string Button)
        {
            window.BeginInvoke(new Action(() =>
                Container().Controls.OfType<FlowLayoutPanel>().First().Controls.OfType<Button>().First(b => b.Text.Replace("&", "").Contains(Button)).PerformClick()));
        }

        /// <summary>
        /// Waits for a message box, closes it and returns its text.
        /// </summary>
        public string Message()
        {
            Form box = Until(() => OnUI(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")));
            return OnUI(() =>
            {
                string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                box.DialogResult = DialogResult.OK;
                return text;
            });
        }

        /// <summary>
        /// Runs Test, a static method, in an application domain of its own: Mono's Windows Forms
        /// sends every await's continuation to the first window thread of a domain, and each
        /// bundle has its own. Test reads Argument there.
        /// </summary>
        public static void Isolated(Action Test, string Argument = null)
        {
            AppDomain domain = AppDomain.CreateDomain(Test.Method.Name, null, AppDomain.CurrentDomain.SetupInformation);
            domain.SetData("test", Test.Method.DeclaringType.AssemblyQualifiedName + "|" + Test.Method.Name);
            domain.SetData("argument", Argument);
            domain.DoCallBack(RunTest);
            string failure = (string)domain.GetData("failure");
            if (failure != null)
            {
                throw new Xunit.Sdk.XunitException(failure);
            }
        }

        public static string Argument
        {
            get { return (string)AppDomain.CurrentDomain.GetData("argument"); }
        }

        static void RunTest()
        {
            string[] test = ((string)AppDomain.CurrentDomain.GetData("test")).Split('|');
            try
            {
                Type.GetType(test[0]).GetMethod(test[1], BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                AppDomain.CurrentDomain.SetData("failure", e.InnerException.ToString());
            }
        }

        public TResult OnUI<TResult>(Func<TResult> Action)
        {
            return (TResult)window.Invoke(Action);
        }

        public void Dispose()
        {
            if (!window.IsDisposed)
            {
                window.BeginInvoke(new Action(Application.ExitThread));
            }
        }

        Control Container()
        {
            return window.Controls[0];
        }

        static T Until<T>(Func<T> Found) where T : class
        {
            Stopwatch watch = Stopwatch.StartNew();
            T found;
            while ((found = Found()) == null)
            {
                Assert(watch.Elapsed < Timeout, "timed out waiting for " + typeof(T).Name);
                Thread.Sleep(100);
            }
            return found;
        }

        static void Assert(bool Condition, string Message)
        {
            if (!Condition)
            {
                throw new TimeoutException(Message);
            }
        }
    }
}
