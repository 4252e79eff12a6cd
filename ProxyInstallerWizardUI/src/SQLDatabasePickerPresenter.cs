/*
 * Presenter for the dialog that lists the databases on the server already chosen in the model. The
 * constructor hooks the view's cancel and selection events and immediately starts a background
 * task that fetches database names. A continuation then either shows the collected error text or
 * hands the list to the view, and it clears the busy flag in both cases. Choosing an item writes
 * it to model.Sql.SqlDatabaseName and raises RequestClose; cancelling only raises RequestClose.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace ProxyInstallerWizardUI
{
    public class SQLDatabasePickerPresenter
    {
        Task loadTask;
        CancellationTokenSource loadTaskCancelTokenSource;

        private IGWSystemInstallationModel model;
        private IPickerView view;

        public event EventHandler RequestClose;
        /// <summary>
        /// Starts as an empty list and is replaced wholesale by Load, so the view receives an empty
        /// list if the load never assigns it.
        /// </summary>
        private List<string> ServerList { get; set; }

        public SQLDatabasePickerPresenter(IPickerView View, INotificationView NotificationView, IGWSystemInstallationModel Model)
        {
            model = Model;
            view = View;

            view.RequestCancel += View_RequestCancel;
            view.RequestSelectionComplete += View_RequestSelectionComplete;

            ServerList = new List<string>();
            StartLoad();
        }

        public string PageName
        {
            get
            {
                // The title includes the current server, so a server "HOST\INST" gives "SQL
                // Database Picker (HOST\INST)".
                return string.Format("SQL Database Picker ({0})", model.Sql.SqlServerAndInstance);
            }
        }
        public string PageDescription
        {
            get
            {
                return "";
            }
        }

        private void View_RequestSelectionComplete(object sender, EventArgs e)
        {
            model.Sql.SqlDatabaseName = view.SelectedItem;
            NotifyRequestClose();
        }

        private void View_RequestCancel(object sender, EventArgs e)
        {
            NotifyRequestClose();
        }

        private void StartLoad()
        {
            // The busy flag is set here on the caller's thread and cleared only by the
            // continuation.
            view.UIBusy = true;
            loadTaskCancelTokenSource = new CancellationTokenSource();
            loadTask = new Task(() => Load(), loadTaskCancelTokenSource.Token);

            // Registered before Start, so it always sees the finished task; no scheduler is given,
            // so it runs off the UI thread and the view's members must handle that.
            loadTask.ContinueWith((task) =>
            {
                if (task.IsFaulted)
                {
                    string msg = "Exception: ";
                    if (task.Exception != null)
                    {
                        // Each inner exception adds its message and a "\n"; one failure "Timeout"
                        // yields "Exception: Timeout\n".
                        foreach (Exception ex in task.Exception.InnerExceptions)
                        {
                            msg = msg + ex.Message + "\n";
                        }
                    }
                    else
                    {
                        msg += "<unknown>";
                    }

                    view.ShowErrorMessage(msg);
                }
                else
                {
                    // Also reached when the task ends canceled, since only IsFaulted is checked,
                    // leaving ServerList as the initial empty list.
                    view.ItemList = ServerList;
                }

                view.UIBusy = false;

            });

            loadTask.Start();
        }

        private void Load()
        {
            // Runs on the task's thread and replaces the list reference with the helper's result
            // for the model's current server.
            ServerList = ProxyDbHelper.Util.FindAvailableDatabases(model.Sql.SqlServerAndInstance);
        }

        private void NotifyRequestClose()
        {
            EventHandler handler = RequestClose;
            if (handler != null) { handler(this, new EventArgs()); }
        }
    }
}
