/*
 * Runs a page-by-page wizard: it turns the container's Next, Back and Cancel requests into calls
 * on the current presenter and on virtual hooks that subclasses override to switch pages. Going
 * forward validates and then saves the current page before OnMoveForward; going back only saves,
 * then calls OnMoveBackwards. Each step runs under a busy message, and failures are logged, shown
 * or passed to OnWizardFailure. The model field starts null and must be set by a subclass before
 * any cancel, because the cancel handler writes to it.
 */
using System;
using System.Threading.Tasks;
using Proxy.Log;

namespace ProxyInstallerWizardUI
{
    public class WizardController
    {
        protected IWizardView wizardContainer;
        protected WizardModel model;
        protected IWizardPresenter currentPresenter;
        /// <summary>
        /// From here on, the container's three events hold a reference to this controller.
        /// </summary>
        public WizardController(IWizardView WizardContainer)
        {
            currentPresenter = null;
            model = null;
            // initialize the object with a parent form
            wizardContainer = WizardContainer;
            wizardContainer.RequestBack += new EventHandler(WizardContainer_RequestBack);
            wizardContainer.RequestNext += new EventHandler(WizardContainer_RequestNext);
            wizardContainer.RequestCancel += new EventHandler(WizardContainer_RequestCancel);
        }

        /// <summary>
        /// With no presenter yet, MoveForward skips validation and saving and goes straight to
        /// OnMoveForward.
        /// </summary>
        public void Start()
        {
            MoveForward();
        }

        /// <summary>
        /// Follows the same path as the container's Cancel request; it returns before the async
        /// handler finishes.
        /// </summary>
        public void Cancel()
        {
            WizardContainer_RequestCancel(this, new EventArgs());
        }

        /// <summary>
        /// Because this is async void, callers cannot await it, so every exception has to be caught
        /// inside.
        /// </summary>
        protected async void MoveForward()
        {
            try
            {
                if (currentPresenter != null)
                {
                    try
                    {
                        // The empty busy message covers validation, and the inner finally hides it
                        // whatever Validate does.
                        wizardContainer.NotificationView.ShowBusyMessage("");
                        await currentPresenter.Validate();
                    }
                    catch (FailInstallException exc)
                    {
                        // The wrapped InnerException is what gets logged, shown and reported, and
                        // navigation stops.
                        LogManager.SymeVio.WriteException(exc.InnerException);
                        wizardContainer.NotificationView.ShowError("The installation was interrupted due to an error: {0}", exc.InnerException.Message);
                        OnWizardFailure(exc.InnerException);
                        return;
                    }
                    catch (ValidationSilentFailException)
                    {
                        // We are skipping this page, so don't proceed to MoveForward, but also don't show an error message
                        return;
                    }
                    catch (Exception exc)
                    {
                        // Any other validation error keeps the user on the page with the message
                        // shown, and OnWizardFailure is not called.
                        LogManager.SymeVio.WriteException(exc);
                        wizardContainer.NotificationView.ShowError("{0}", exc.Message);
                        return;
                    }
                    finally
                    {
                        wizardContainer.NotificationView.HideBusyMessage();
                    }

                    // The busy message comes back for SaveState after the inner finally hid it,
                    // and the outer finally hides it again.
                    wizardContainer.NotificationView.ShowBusyMessage("");

                    // Errors from SaveState skip the inner catches and reach the outer ones, which
                    // lead to OnWizardFailure unless the step was cancelled.
                    await currentPresenter.SaveState();
                }

                LogManager.SymeVio.WriteInfo("MoveForward, calling OnMoveForward");
                // Exceptions from OnMoveForward, where subclasses change pages, also reach the
                // outer handlers.
                Task moveForwardTask = OnMoveForward();
                await moveForwardTask;
                if (moveForwardTask.IsFaulted)
                {
                    throw moveForwardTask.Exception.InnerException;
                }
                LogManager.SymeVio.WriteInfo("MoveForward, OnMoveForward done");
            }
            catch (OperationCanceledException)
            {
                // Cancellation ends the step quietly: it is logged, with no dialog and no failure
                // hook.
                LogManager.SymeVio.WriteError("MoveForward, got OperationCanceledException");
            }
            catch (FailInstallException exc)
            {
                LogManager.SymeVio.WriteError("MoveForward, got FailInstallException");
                LogManager.SymeVio.WriteException(exc);
                LogManager.SymeVio.WriteError("MoveForward, calling OnWizardFailure");
                // Unlike the validation-stage handler, this path shows no dialog, and
                // OnWizardFailure gets the inner exception.
                OnWizardFailure(exc.InnerException);
                LogManager.SymeVio.WriteError("MoveForward, returning");
            }
            catch (Exception exc)
            {
                LogManager.SymeVio.WriteError("MoveForward, got Exception: {0}", exc.Message);
                LogManager.SymeVio.WriteException(exc);
                // Any other error counts as a wizard failure, with no dialog shown here.
                OnWizardFailure(exc);
            }
            finally
            {
                wizardContainer.NotificationView.HideBusyMessage();
            }
        }

        /// <summary>
        /// Going back saves the current page without validating it, so a partly filled page keeps
        /// its input; then OnMoveBackwards runs.
        /// </summary>
        protected async void MoveBackwards()
        {
            try
            {
                wizardContainer.NotificationView.ShowBusyMessage("Loading");

                if (currentPresenter != null)
                {
                    await currentPresenter.SaveState();
                }
                await OnMoveBackwards();
            }
            catch (OperationCanceledException)
            {
                LogManager.SymeVio.WriteError("MoveForward, got OperationCanceledException");
            }
            catch (Exception exc)
            {
                LogManager.SymeVio.WriteException(exc);
                // Unlike MoveForward, errors here are both shown and passed to OnWizardFailure; a
                // FailInstallException is passed as it is, not unwrapped.
                wizardContainer.NotificationView.ShowError(exc);
                OnWizardFailure(exc);
            }
            finally
            {
                wizardContainer.NotificationView.HideBusyMessage();
            }
        }

        /// <summary>
        /// The default hooks do nothing, and subclasses override them to change pages or end the
        /// wizard.
        /// </summary>
        public virtual void OnWizardFailure(Exception FailureException)
        {}

        public virtual async Task OnMoveForward()
        {}

        public virtual async Task OnMoveBackwards()
        {}

        /// <summary>
        /// The default cancel hook returns a task that completes once an empty work item has run.
        /// </summary>
        public virtual async Task OnWizardRequestCancel()
        {
            await Task.Factory.StartNew(() => { return; });
        }

        /// <summary>
        /// The cancel flag is set before the hook runs, so OnWizardRequestCancel can read it; if
        /// model is still null, the NullReferenceException is caught below and goes to
        /// OnWizardFailure.
        /// </summary>
        private async void WizardContainer_RequestCancel(object sender, EventArgs e)
        {
            try
            {
                model.WizardWasCanceled = true;
                await OnWizardRequestCancel();
            }
            catch (Exception exc)
            {
                LogManager.SymeVio.WriteException(exc);
                wizardContainer.NotificationView.ShowError(exc);
                OnWizardFailure(exc);
            }
        }

        private void WizardContainer_RequestNext(object sender, EventArgs e)
        {
            // MoveForward returns at its first await, so "returning" can be logged before
            // navigation finishes.
            LogManager.SymeVio.WriteError("RequestNext, calling MoveForward");
            MoveForward();
            LogManager.SymeVio.WriteError("RequestNext, returning");
        }

        private void WizardContainer_RequestBack(object sender, EventArgs e)
        {
            MoveBackwards();
        }

        /// <summary>
        /// Subclasses raise this through NotifyRequestClose to ask the host to close, with an
        /// optional reboot and an exit code.
        /// </summary>
        public event EventHandler<RequestCloseEventArgs> RequestClose;
        protected void NotifyRequestClose(bool ShouldReboot = false, int ErrorCode = 0)
        {
            // Nothing is raised when there are no subscribers; the defaults mean no reboot and
            // code 0.
            if (RequestClose != null)
            {
                RequestClose(this, new RequestCloseEventArgs(ShouldReboot, ErrorCode));
            }
        }
    }
}
