/*
 * Exposes the WiX bootstrapper application's events, engine, command line and package properties
 * behind one interface.
 */
using System;
using System.Collections.Generic;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace ProxyInstallerWizardUI
{
    public interface IBootstrapperWrapper
    {
        /// <summary>
        /// Detection events, raised after Engine.Detect; DetectComplete ends that phase.
        /// </summary>
        event EventHandler<DetectCompleteEventArgs> DetectComplete;
        event EventHandler<DetectPackageBeginEventArgs> DetectPackageBegin;
        event EventHandler<DetectPackageCompleteEventArgs> DetectPackageComplete;
        event EventHandler<DetectRelatedMsiPackageEventArgs> DetectRelatedMsiPackage;
        event EventHandler<DetectRelatedBundleEventArgs> DetectRelatedBundle;
        event EventHandler<DetectForwardCompatibleBundleEventArgs> DetectForwardCompatibleBundle;
        event EventHandler<DetectPriorBundleEventArgs> DetectPriorBundle;
        event EventHandler<ErrorEventArgs> Error;
        event EventHandler<ProgressEventArgs> Progress;
        /// <summary>
        /// Execute events report per-package progress and results while Apply runs;
        /// ExecuteMsiMessage carries Windows Installer messages.
        /// </summary>
        event EventHandler<ExecuteBeginEventArgs> ExecuteBegin;
        event EventHandler<ExecuteProgressEventArgs> ExecuteProgress;
        event EventHandler<ExecutePackageCompleteEventArgs> ExecutePackageComplete;
        /// <summary>
        /// Plan events follow Engine.Plan; PlanPackageBegin is where a handler can change a
        /// package's requested state.
        /// </summary>
        event EventHandler<PlanCompleteEventArgs> PlanComplete;
        event EventHandler<PlanPackageBeginEventArgs> PlanPackageBegin;
        event EventHandler<PlanPackageCompleteEventArgs> PlanPackageComplete;
        event EventHandler<PlanRelatedBundleEventArgs> PlanRelatedBundle;
        event EventHandler<ExecuteMsiMessageEventArgs> ExecuteMsiMessage;
        /// <summary>
        /// ApplyBegin and ApplyComplete bracket the whole Apply; ResolveSource asks where to find a
        /// missing payload.
        /// </summary>
        event EventHandler<ApplyBeginEventArgs> ApplyBegin;
        event EventHandler<ApplyCompleteEventArgs> ApplyComplete;
        event EventHandler<ResolveSourceEventArgs> ResolveSource;
        /// <summary>
        /// Cache events cover acquiring and verifying payloads before packages execute.
        /// </summary>
        event EventHandler<CacheAcquireBeginEventArgs> CacheAcquireBegin;
        event EventHandler<CacheAcquireProgressEventArgs> CacheAcquireProgress;
        event EventHandler<CacheAcquireCompleteEventArgs> CacheAcquireComplete;
        event EventHandler<CacheVerifyCompleteEventArgs> CacheVerifyComplete;
        event EventHandler<CachePackageCompleteEventArgs> CachePackageComplete;
        event EventHandler<ShutdownEventArgs> Shutdown;
        /// <summary>
        /// Engine and Command wrap the engine calls and the command line; PackageProperties holds
        /// per-package metadata.
        /// </summary>
        IBootstrapperEngineWrapper Engine { get; }
        IBootstrapperCommandWrapper Command { get; }
        List<WixPackageProperties> PackageProperties { get; }
    }
}
