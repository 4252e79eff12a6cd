/*
 * Puts one adapter between the WiX Burn BootstrapperApplication and the wizard UI. It exposes the
 * host's engine events, engine calls and command-line data through IBootstrapperWrapper,
 * IBootstrapperEngineWrapper and IBootstrapperCommandWrapper. The constructor subscribes to the
 * real application's events, and each handler re-raises the same sender and args on this object's
 * matching event through PassThroughHandler, so consumers see the engine's callbacks unchanged.
 * Engine and Command both return this same object, whose engine methods and command properties
 * forward to realBootstrapperApplication.Engine and realBootstrapperApplication.Command. Package
 * properties are read from BootstrapperApplicationData.xml beside the assembly once, at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using ProxyInstallerWizardUI;
using ErrorEventArgs = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs;

namespace ProxyGWSBundleBootstrap
{
    /// <summary>
    /// One object implements all three wrapper interfaces, so a consumer holding the
    /// IBootstrapperWrapper reaches the engine and command views through the same instance and
    /// shares its event subscriptions and PackageProperties.
    /// </summary>
    class BootstrapperWrapper : IBootstrapperWrapper, IBootstrapperEngineWrapper, IBootstrapperCommandWrapper
    {
        /// <summary>
        /// The host application whose Engine, Command and events every member of this class
        /// forwards to or listens on; it is set once, in the constructor.
        /// </summary>
        BootstrapperApplication realBootstrapperApplication;

        /// <summary>
        /// Subscription happens here, so the live BootstrapperApplication must be handed in before
        /// its engine raises the events that matter; anything raised before this runs is not
        /// re-raised. Package data is loaded last, after every subscription is in place.
        /// </summary>
        public BootstrapperWrapper(BootstrapperApplication RealBootstrapperApplication)
        {
            this.realBootstrapperApplication = RealBootstrapperApplication;

            // Each subscription pairs an engine event with the handler of the same name below.
            // Forwarding a new event needs a line here, a matching public event and a handler;
            // without the subscription, wrapper subscribers never hear it.
            this.realBootstrapperApplication.DetectComplete += new EventHandler<DetectCompleteEventArgs>(this.RealBootstrapperApplication_DetectComplete);
            this.realBootstrapperApplication.DetectPackageBegin += new EventHandler<DetectPackageBeginEventArgs>(this.RealBootstrapperApplication_DetectPackageBegin);
            this.realBootstrapperApplication.DetectRelatedMsiPackage += new EventHandler<DetectRelatedMsiPackageEventArgs>(this.RealBootstrapperApplication_DetectRelatedMsiPackage);
            this.realBootstrapperApplication.DetectPackageComplete += new EventHandler<DetectPackageCompleteEventArgs>(this.RealBootstrapperApplication_DetectPackageComplete);
            this.realBootstrapperApplication.DetectRelatedBundle += new EventHandler<DetectRelatedBundleEventArgs>(this.RealBootstrapperApplication_DetectRelatedBundle);
            this.realBootstrapperApplication.DetectForwardCompatibleBundle += new EventHandler<DetectForwardCompatibleBundleEventArgs>(this.RealBootstrapperApplication_DetectForwardCompatibleBundle);
            this.realBootstrapperApplication.DetectPriorBundle += new EventHandler<DetectPriorBundleEventArgs>(this.RealBootstrapperApplication_DetectPriorBundle);
            // Error is forwarded like the detect events; a subscriber on the wrapper receives the
            // engine's own ErrorEventArgs object.
            this.realBootstrapperApplication.Error += new EventHandler<ErrorEventArgs>(this.RealBootstrapperApplication_Error);
            this.realBootstrapperApplication.ExecuteMsiMessage += new EventHandler<ExecuteMsiMessageEventArgs>(this.RealBootstrapperApplication_ExecuteMsiMessage);
            this.realBootstrapperApplication.ExecuteBegin += new EventHandler<ExecuteBeginEventArgs>(this.RealBootstrapperApplication_ExecuteBegin);
            this.realBootstrapperApplication.PlanComplete += new EventHandler<PlanCompleteEventArgs>(this.RealBootstrapperApplication_PlanComplete); 
            this.realBootstrapperApplication.PlanPackageBegin += new EventHandler<PlanPackageBeginEventArgs>(this.RealBootstrapperApplication_PlanPackageBegin);
            this.realBootstrapperApplication.PlanPackageComplete += new EventHandler<PlanPackageCompleteEventArgs>(this.RealBootstrapperApplication_PlanPackageComplete);
            this.realBootstrapperApplication.PlanRelatedBundle += new EventHandler<PlanRelatedBundleEventArgs>(this.RealBootstrapperApplication_PlanRelatedBundle);
            this.realBootstrapperApplication.Progress += new EventHandler<ProgressEventArgs>(this.RealBootstrapperApplication_Progress);
            this.realBootstrapperApplication.ExecuteProgress += new EventHandler<ExecuteProgressEventArgs>(this.RealBootstrapperApplication_ExecuteProgress);
            this.realBootstrapperApplication.ApplyBegin += new EventHandler<ApplyBeginEventArgs>(this.RealBootstrapperApplication_ApplyBegin);
            this.realBootstrapperApplication.ApplyComplete += new EventHandler<ApplyCompleteEventArgs>(this.RealBootstrapperApplication_ApplyComplete);
            this.realBootstrapperApplication.ResolveSource += new EventHandler<ResolveSourceEventArgs>(this.RealBootstrapperApplication_ResolveSource);
            this.realBootstrapperApplication.CacheAcquireBegin += new EventHandler<CacheAcquireBeginEventArgs>(this.RealBootstrapperApplication_CacheAcquireBegin);
            this.realBootstrapperApplication.CacheAcquireProgress += new EventHandler<CacheAcquireProgressEventArgs>(this.RealBootstrapperApplication_CacheAcquireProgress);
            this.realBootstrapperApplication.CacheAcquireComplete += new EventHandler<CacheAcquireCompleteEventArgs>(this.RealBootstrapperApplication_CacheAcquireComplete);
            this.realBootstrapperApplication.ExecutePackageComplete += new EventHandler<ExecutePackageCompleteEventArgs>(this.RealBootstrapperApplication_ExecutePackageComplete);
            this.realBootstrapperApplication.CacheVerifyComplete += new EventHandler<CacheVerifyCompleteEventArgs>(this.RealBootstrapperApplication_CacheVerifyComplete);
            this.realBootstrapperApplication.CachePackageComplete += new EventHandler<CachePackageCompleteEventArgs>(this.RealBootstrapperApplication_CachePackageComplete);
            // Shutdown is forwarded like the rest. ProxyBootstrapperApp listens on the wrapper's
            // Shutdown and sets e.Result there, and that value reaches the engine's own args
            // because the same object is passed on.
            this.realBootstrapperApplication.Shutdown += new EventHandler<ShutdownEventArgs>(this.RealBootstrapperApplication_Shutdown);

            // Runs after the subscriptions, so PackageProperties is filled before the constructor
            // returns and any consumer built from this instance can read it.
            LoadBootstrapperApplicationData();
        }

        /// <summary>
        /// Returns this instance viewed as IBootstrapperEngineWrapper; there is no separate engine
        /// object to create or release.
        /// </summary>
        public IBootstrapperEngineWrapper Engine
        {
            get { return this; }
        }

        /// <summary>
        /// Returns this instance viewed as IBootstrapperCommandWrapper, so command data is read
        /// live from the host on each property access.
        /// </summary>
        public IBootstrapperCommandWrapper Command
        {
            get { return this; }
        }

        /// <summary>
        /// The public events mirror the BootstrapperApplication events one to one. When a wrapper
        /// event has no subscriber, PassThroughHandler runs nothing and the engine's args go back
        /// untouched.
        /// </summary>
        public event EventHandler<DetectCompleteEventArgs> DetectComplete;

        public event EventHandler<DetectPackageBeginEventArgs> DetectPackageBegin;

        public event EventHandler<DetectPackageCompleteEventArgs> DetectPackageComplete;

        public event EventHandler<DetectRelatedMsiPackageEventArgs> DetectRelatedMsiPackage;

        public event EventHandler<DetectForwardCompatibleBundleEventArgs> DetectForwardCompatibleBundle;

        public event EventHandler<DetectPriorBundleEventArgs> DetectPriorBundle;
       
        public event EventHandler<ErrorEventArgs> Error;
       
        public event EventHandler<ExecuteMsiMessageEventArgs> ExecuteMsiMessage;
       
        public event EventHandler<PlanCompleteEventArgs> PlanComplete;
        
        public event EventHandler<PlanPackageBeginEventArgs> PlanPackageBegin;
        
        public event EventHandler<PlanPackageCompleteEventArgs> PlanPackageComplete;
        
        public event EventHandler<ProgressEventArgs> Progress;
       
        public event EventHandler<ExecuteBeginEventArgs> ExecuteBegin;
        
        public event EventHandler<ExecuteProgressEventArgs> ExecuteProgress;
        
        public event EventHandler<ExecutePackageCompleteEventArgs> ExecutePackageComplete;
        
        public event EventHandler<ApplyBeginEventArgs> ApplyBegin;
        
        public event EventHandler<ApplyCompleteEventArgs> ApplyComplete;
        
        public event EventHandler<DetectRelatedBundleEventArgs> DetectRelatedBundle;
        
        public event EventHandler<PlanRelatedBundleEventArgs> PlanRelatedBundle;
              
        public event EventHandler<ResolveSourceEventArgs> ResolveSource;
       
        public event EventHandler<CacheAcquireBeginEventArgs> CacheAcquireBegin;
        
        public event EventHandler<CacheAcquireProgressEventArgs> CacheAcquireProgress;
        
        public event EventHandler<CacheVerifyCompleteEventArgs> CacheVerifyComplete;
       
        public event EventHandler<CacheAcquireCompleteEventArgs> CacheAcquireComplete;

        public event EventHandler<CachePackageCompleteEventArgs> CachePackageComplete;
        
        public event EventHandler<ShutdownEventArgs> Shutdown;
      
        /// <summary>
        /// Each handler below re-raises on the wrapper's event of the same name, passing the
        /// original sender rather than the wrapper and the same args object. Subscribers therefore
        /// see exactly what the real application's event carried.
        /// </summary>
        void RealBootstrapperApplication_Progress(object sender, ProgressEventArgs e)
        {
            {
                PassThroughHandler<ProgressEventArgs>(this.Progress, sender, e);
            }
        }

        void RealBootstrapperApplication_PlanPackageBegin(object sender, PlanPackageBeginEventArgs e)
        {
            {
                PassThroughHandler<PlanPackageBeginEventArgs>(this.PlanPackageBegin, sender, e);
            }
        }

        void RealBootstrapperApplication_PlanPackageComplete(object sender, PlanPackageCompleteEventArgs e)
        {
            {
                PassThroughHandler<PlanPackageCompleteEventArgs>(this.PlanPackageComplete, sender, e);
            }
        }

        void RealBootstrapperApplication_PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            {
                PassThroughHandler<PlanCompleteEventArgs>(this.PlanComplete, sender, e);
            }
        }

        void RealBootstrapperApplication_ExecuteMsiMessage(object sender, ExecuteMsiMessageEventArgs e)
        {
            {
                PassThroughHandler<ExecuteMsiMessageEventArgs>(this.ExecuteMsiMessage, sender, e);
            }
        }

        /// <summary>
        /// Error args are handed on as they are, so a Result that a wrapper subscriber sets is the
        /// one the engine's own event args carry back.
        /// </summary>
        void RealBootstrapperApplication_Error(object sender, ErrorEventArgs e)
        {
            {
                PassThroughHandler<ErrorEventArgs>(this.Error, sender, e);
            }
        }

        void RealBootstrapperApplication_DetectPackageBegin(object sender, DetectPackageBeginEventArgs e)
        {
            {
                PassThroughHandler<DetectPackageBeginEventArgs>(this.DetectPackageBegin, sender, e);
            }
        }

        void RealBootstrapperApplication_DetectRelatedMsiPackage(object sender, DetectRelatedMsiPackageEventArgs e)
        {
            {
                PassThroughHandler<DetectRelatedMsiPackageEventArgs>(this.DetectRelatedMsiPackage, sender, e);
            }
        }

        void RealBootstrapperApplication_DetectPackageComplete(object sender, DetectPackageCompleteEventArgs e)
        {
            {
                PassThroughHandler<DetectPackageCompleteEventArgs>(this.DetectPackageComplete, sender, e);
            }
        }

        /// <summary>
        /// DetectComplete is forwarded without inspecting its status, so wrapper subscribers must
        /// check it themselves.
        /// </summary>
        void RealBootstrapperApplication_DetectComplete(object sender, DetectCompleteEventArgs e)
        {
            {
                PassThroughHandler<DetectCompleteEventArgs>(this.DetectComplete, sender, e);
            }
        }

        void RealBootstrapperApplication_ExecuteProgress(object sender, ExecuteProgressEventArgs e)
        {
            {
                PassThroughHandler<ExecuteProgressEventArgs>(this.ExecuteProgress, sender, e);
            }
        }

        void RealBootstrapperApplication_ExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e)
        {
            {
                PassThroughHandler<ExecutePackageCompleteEventArgs>(this.ExecutePackageComplete, sender, e);
            }
        }

        void RealBootstrapperApplication_ExecuteBegin(object sender, ExecuteBeginEventArgs e)
        {
            {
                PassThroughHandler<ExecuteBeginEventArgs>(this.ExecuteBegin, sender, e);
            }
        }

        void RealBootstrapperApplication_ApplyBegin(object sender, ApplyBeginEventArgs e)
        {
            {
                PassThroughHandler<ApplyBeginEventArgs>(this.ApplyBegin, sender, e);
            }
        }

        /// <summary>
        /// ApplyComplete args pass straight through; nothing here records the outcome.
        /// </summary>
        void RealBootstrapperApplication_ApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            {
                PassThroughHandler<ApplyCompleteEventArgs>(this.ApplyComplete, sender, e);
            }
        }

        void RealBootstrapperApplication_PlanRelatedBundle(object sender, PlanRelatedBundleEventArgs e)
        {
            {
                PassThroughHandler<PlanRelatedBundleEventArgs>(this.PlanRelatedBundle, sender, e);
            }
        }

        void RealBootstrapperApplication_DetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            {
                PassThroughHandler<DetectRelatedBundleEventArgs>(this.DetectRelatedBundle, sender, e);
            }
        }

        void RealBootstrapperApplication_DetectPriorBundle(object sender, DetectPriorBundleEventArgs e)
        {
            {
                PassThroughHandler<DetectPriorBundleEventArgs>(this.DetectPriorBundle, sender, e);
            }
        }

        void RealBootstrapperApplication_DetectForwardCompatibleBundle(object sender, DetectForwardCompatibleBundleEventArgs e)
        {
            {
                PassThroughHandler<DetectForwardCompatibleBundleEventArgs>(this.DetectForwardCompatibleBundle, sender, e);
            }
        }

        /// <summary>
        /// ResolveSource args reach wrapper subscribers unchanged. A subscriber can answer by
        /// calling SetLocalSource below, which forwards to the engine.
        /// </summary>
        void RealBootstrapperApplication_ResolveSource(object sender, ResolveSourceEventArgs e)
        {
            {
                PassThroughHandler<ResolveSourceEventArgs>(this.ResolveSource, sender, e);
            }
        }

        void RealBootstrapperApplication_CacheAcquireComplete(object sender, CacheAcquireCompleteEventArgs e)
        {
            {
                PassThroughHandler<CacheAcquireCompleteEventArgs>(this.CacheAcquireComplete, sender, e);
            }
        }

        void RealBootstrapperApplication_CacheAcquireProgress(object sender, CacheAcquireProgressEventArgs e)
        {
            {
                PassThroughHandler<CacheAcquireProgressEventArgs>(this.CacheAcquireProgress, sender, e);
            }
        }

        void RealBootstrapperApplication_CacheAcquireBegin(object sender, CacheAcquireBeginEventArgs e)
        {
            {
                PassThroughHandler<CacheAcquireBeginEventArgs>(this.CacheAcquireBegin, sender, e);
            }
        }

        void RealBootstrapperApplication_CacheVerifyComplete(object sender, CacheVerifyCompleteEventArgs e)
        {
            {
                PassThroughHandler<CacheVerifyCompleteEventArgs>(this.CacheVerifyComplete, sender, e);
            }
        }

        void RealBootstrapperApplication_CachePackageComplete(object sender, CachePackageCompleteEventArgs e)
        {
            {
                PassThroughHandler<CachePackageCompleteEventArgs>(this.CachePackageComplete, sender, e);
            }
        }

        /// <summary>
        /// Forwards the engine's Shutdown to the wrapper's Shutdown event, where
        /// ProxyBootstrapperApp adjusts the result.
        /// </summary>
        void RealBootstrapperApplication_Shutdown(object sender, ShutdownEventArgs e)
        {
            {
                PassThroughHandler<ShutdownEventArgs>(this.Shutdown, sender, e);
            }
        }
        
        /// <summary>
        /// Shared by every handler above. The delegate is read from the event field when the caller
        /// passes it, so the null test and the call use the same snapshot. With no subscribers
        /// nothing runs. Otherwise handlers run synchronously on the thread that raised the
        /// original event, and an exception from one propagates back out through the real
        /// application's event.
        /// </summary>
        static void PassThroughHandler<T>(EventHandler<T> ev, object sender, T e)
        {
            {
                EventHandler<T> handler = ev;
                if (handler != null)
                {
                    handler(sender, e);
                }
            }
        }
        
        #region IBootstrapperEngineWrapper

        /// <summary>
        /// Reads a Burn string variable by name directly from the engine's StringVariables, with no
        /// caching here; callers unsure whether the variable exists can check
        /// ContainsStringVariable first.
        /// </summary>
        public string GetStringVariable(string Name)
        {
            return this.realBootstrapperApplication.Engine.StringVariables[Name];
        }

        /// <summary>
        /// Writes go straight into the engine's StringVariables, so a later GetStringVariable for
        /// the same name returns the value the engine now holds.
        /// </summary>
        public void SetStringVariable(string Name, string Value)
        {
            this.realBootstrapperApplication.Engine.StringVariables[Name] = Value;
        }

        public bool ContainsStringVariable(string Name)
        {
            return this.realBootstrapperApplication.Engine.StringVariables.Contains(Name);
        }

        /// <summary>
        /// Apply, Detect and Plan only hand the request to the engine. Progress and completion come
        /// back through the events forwarded above, such as ApplyComplete, DetectComplete and
        /// PlanComplete.
        /// </summary>
        public void Apply(IntPtr WindowHandle)
        {
            this.realBootstrapperApplication.Engine.Apply(WindowHandle);
        }

        public void Detect()
        {
            this.realBootstrapperApplication.Engine.Detect();
        }

        /// <summary>
        /// Takes the LaunchAction to plan for; the Action property below exposes the one the bundle
        /// was launched with.
        /// </summary>
        public void Plan(LaunchAction Action)
        {
            this.realBootstrapperApplication.Engine.Plan(Action);
        }

        /// <summary>
        /// Passes the package or container id, the payload id and the local path to the engine
        /// unchanged.
        /// </summary>
        public void SetLocalSource(string PackageOrContainerId, string PayloadId, string Path)
        {
            this.realBootstrapperApplication.Engine.SetLocalSource(PackageOrContainerId, PayloadId, Path);
        }

        /// <summary>
        /// Answers false for every TestFeature, so no feature is skipped when it is checked through
        /// this wrapper.
        /// </summary>
        public bool SkipFeatureWhenTesting(TestFeature feature)
        {
            return false;
        }

        #endregion

        #region IBootstrapperCommandWrapper

        /// <summary>
        /// The command properties read the real application's Command on each access and keep
        /// nothing locally.
        /// </summary>
        public LaunchAction Action
        {
            get
            {
                return realBootstrapperApplication.Command.Action;
            }
        }

        public Display Display
        {
            get
            {
                return realBootstrapperApplication.Command.Display;
            }
        }

        public Restart Restart
        {
            get
            {
                return realBootstrapperApplication.Command.Restart;
            }
        }

        public string LayoutDirectory
        {
            get
            {
                return realBootstrapperApplication.Command.LayoutDirectory;
            }
        }

        public ResumeType Resume
        {
            get
            {
                return realBootstrapperApplication.Command.Resume;
            }
        }

        public IntPtr SplashScreen
        {
            get
            {
                return realBootstrapperApplication.Command.SplashScreen;
            }
        }
        public RelationType Relation
        {
            get
            {
                return realBootstrapperApplication.Command.Relation;
            }
        }

        public bool Passthrough
        {
            get
            {
                return realBootstrapperApplication.Command.Passthrough;
            }
        }

        /// <summary>
        /// Returns whatever the engine's command reports as the bundle's arguments; nothing is
        /// filtered or parsed here.
        /// </summary>
        public string[] GetCommandLineArgs()
        {
            return realBootstrapperApplication.Command.GetCommandLineArgs();
        }

        #endregion

        /// <summary>
        /// Resolves the XML file in the directory of the assembly that contains this class, not the
        /// process working directory. For example, an assembly at dir\X.dll reads
        /// dir\BootstrapperApplicationData.xml. The parser's WixPackages list is then kept as
        /// PackageProperties.
        /// </summary>
        private void LoadBootstrapperApplicationData()
        {
            var parser = new BADParser(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "BootstrapperApplicationData.xml"));
            this.PackageProperties = parser.WixPackages;
        }

        /// <summary>
        /// Assigned during construction by LoadBootstrapperApplicationData, or by derived classes
        /// through the protected setter. It holds the list object that WixPackages returned.
        /// </summary>
        public List<WixPackageProperties> PackageProperties { get; protected set; }
    }
}
