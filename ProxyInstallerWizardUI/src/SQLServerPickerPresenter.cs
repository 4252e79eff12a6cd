/*
 * Presenter for the dialog that lists SQL Server instances found by ProxyDbHelper. Construction
 * hooks the view's cancel and selection events and at once starts a background search. Its
 * continuation shows collected error messages or passes the found list to the view, and it always
 * clears the busy flag. Choosing an item writes it to model.Sql.SqlServerAndInstance before
 * raising RequestClose, while cancelling raises RequestClose without touching the model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using ProxyDbHelper;

namespace ProxyInstallerWizardUI
{
    public class SQLServerPickerPresenter
    {
        Task loadTask;
        CancellationTokenSource loadTaskCancelTokenSource;

        private IGWSystemInstallationModel model;
        private IPickerView view;

        public event EventHandler RequestClose;
        /// <summary>
        /// Empty until LoadServers assigns the search result; an ended task that did not fault
        /// still passes this list to the view.
        /// </summary>
        private List<string> ServerList { get; set; }

        public SQLServerPickerPresenter(IPickerView View, INotificationView NotificationView, IGWSystemInstallationModel Model)
        {
            model = Model;
            view = View;

            view.RequestCancel += View_RequestCancel;
            view.RequestSelectionComplete += View_RequestSelectionComplete;

            ServerList = new List<string>();
            StartLoadServers();
        }

        public string PageName
        {
            get
            {
                return "SQL Server Picker";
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
            // The model is updated before RequestClose, so a listener that reacts to closing
            // already sees the new server.
            model.Sql.SqlServerAndInstance = view.SelectedItem;
            NotifyRequestClose();
        }

        private void View_RequestCancel(object sender, EventArgs e)
        {
            NotifyRequestClose();
        }


        private void StartLoadServers()
        {
            view.UIBusy = true;
            loadTaskCancelTokenSource = new CancellationTokenSource();
            loadTask = new Task(() => LoadServers(), loadTaskCancelTokenSource.Token);

            // The continuation is attached before Start and runs on a pool thread rather than the
            // UI thread.
            loadTask.ContinueWith((task) =>
            {
                if (task.IsFaulted)
                {
                    string msg = "Exception: ";
                    if (task.Exception != null)
                    {
                        // Concatenates every inner exception's message, each ending in "\n", after
                        // the "Exception: " prefix.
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
                    view.ItemList = ServerList;
                }

                // Cleared after either branch, so the view leaves its busy state whether the
                // search failed or succeeded.
                view.UIBusy = false;

            });

            loadTask.Start();
        }

        private void LoadServers()
        {
            ServerList = Util.FindAvailableSQLServers(false);
        }

        private void NotifyRequestClose()
        {
            EventHandler handler = RequestClose;
            if (handler != null) { handler(this, new EventArgs()); }
        }
    }
}
