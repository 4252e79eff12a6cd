/*
 * Shows the wizard's summary of an existing installation as three fixed component rows followed by
 * two database lines. Each row keeps the last info object it was given, plus a combo box for the
 * operation. Setting a component's info refills its row and re-selects the info's chosen
 * operation, while the request properties read and write that combo box. The database setters each
 * store one field and redraw both lines from all four fields, so they can arrive in any order.
 * Every UI change is routed through OnUIThread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// One row per component (gateway, Web Console, Identity Manager): where and which version is
    /// installed, the version in this package, warnings, and the operation chosen among the allowed
    /// ones. Below: the farm database and its schema version beside the bundle's. Setters may be
    /// called from any thread.
    /// </summary>
    public class ExistingInstallationSummaryView : WizardViewBaseUserControl, IExistingInstallationSummaryView
    {
        /// <summary>
        /// Info starts as an empty object, so the component getters never return null before a
        /// setter runs. Control positions are relative to the row's group box.
        /// </summary>
        private class ComponentRow
        {
            public EISVComponentInfo2 Info = new EISVComponentInfo2();
            public Label Details = new Label { Location = new Point(10, 18), Size = new Size(360, 34) };
            public Label Warnings = new Label { Location = new Point(10, 52), Size = new Size(540, 28), ForeColor = Color.DarkRed };
            public ComboBox Operation = new ComboBox { Location = new Point(380, 22), Size = new Size(160, 21), DropDownStyle = ComboBoxStyle.DropDownList };
        }

        private ComponentRow gws = new ComponentRow();
        private ComponentRow wc = new ComponentRow();
        private ComponentRow pim = new ComponentRow();
        private Label databaseDisplay = new Label { Location = new Point(8, 282), Size = new Size(560, 20) };
        private Label schemaDisplay = new Label { Location = new Point(8, 304), Size = new Size(560, 20) };
        /// <summary>
        /// These start empty and the schema versions at zero, so ShowDatabase can format the lines
        /// before every value has arrived.
        /// </summary>
        private string sqlServerInstance = "", sqlDatabase = "";
        private int dbSchemaVersion, bundleSchemaVersion;

        public ExistingInstallationSummaryView()
        {
            AddRow(gws, "Gateway Server", 0);
            AddRow(wc, "Web Console", 1);
            AddRow(pim, "Identity Manager", 2);
            Controls.Add(databaseDisplay);
            Controls.Add(schemaDisplay);
        }

        /// <summary>
        /// The setter stores and displays the info on the UI thread; the getter returns the stored
        /// object directly.
        /// </summary>
        public EISVComponentInfo2 GWSComponent { get { return gws.Info; } set { Show(gws, value); } }
        public EISVComponentInfo2 WCComponent { get { return wc.Info; } set { Show(wc, value); } }
        public EISVComponentInfo2 PIMComponent { get { return pim.Info; } set { Show(pim, value); } }

        /// <summary>
        /// Reading returns the combo box's current selection directly, without marshalling to the
        /// UI thread.
        /// </summary>
        public UserRequestState GWSLocalInstallRequested { get { return Selected(gws); } set { Select(gws, value); } }
        public UserRequestState WCLocalInstallRequested { get { return Selected(wc); } set { Select(wc, value); } }
        public UserRequestState PIMLocalInstallRequested { get { return Selected(pim); } set { Select(pim, value); } }

        /// <summary>
        /// Write-only: any one of the four values redraws both database lines.
        /// </summary>
        public int DBDatabaseSchemaVersion { set { dbSchemaVersion = value; ShowDatabase(); } }
        public int BundleDatabaseSchemaVersion { set { bundleSchemaVersion = value; ShowDatabase(); } }
        public string SQLServerInstance { set { sqlServerInstance = value; ShowDatabase(); } }
        public string SQLDatabase { set { sqlDatabase = value; ShowDatabase(); } }

        private void AddRow(ComponentRow Row, string Name, int Index)
        {
            // Rows are stacked 92 pixels apart, at y 4, 96 and 188, each 88 pixels high, so the
            // third ends at 276, just above the database line at 282.
            GroupBox box = new GroupBox { Text = Name, Location = new Point(8, 4 + Index * 92), Size = new Size(560, 88) };
            box.Controls.AddRange(new Control[] { Row.Details, Row.Warnings, Row.Operation });
            Controls.Add(box);
        }

        private void Show(ComponentRow Row, EISVComponentInfo2 Info)
        {
            this.OnUIThread(() =>
            {
                Row.Info = Info;
                Row.Details.Text = string.Format("Installed: {0} {1}\r\nIn this package: {2}", Info.InstalledLocation, Info.InstalledVersion, Info.PackageVersion);
                Row.Warnings.Text = string.Join("\r\n", Info.Warnings);
                // The list is rebuilt from the allowed operations only, which is what lets Select
                // reject anything else.
                Row.Operation.Items.Clear();
                foreach (UserRequestState operation in Info.AllowedOperations)
                {
                    Row.Operation.Items.Add(operation);
                }
                // If the chosen operation isn't allowed, nothing stays selected because the items
                // were just cleared, and Selected then reports LeaveAlone.
                Select(Row, Info.SelectedOperation);
            });
        }

        /// <summary>
        /// An operation that isn't allowed leaves the choice as it is.
        /// </summary>
        private void Select(ComponentRow Row, UserRequestState Operation)
        {
            this.OnUIThread(() =>
            {
                // Contains compares boxed enum values by value, so an equal operation matches the
                // item added earlier.
                if (Row.Operation.Items.Contains(Operation))
                {
                    Row.Operation.SelectedItem = Operation;
                }
            });
        }

        private UserRequestState Selected(ComponentRow Row)
        {
            object selected = Row.Operation.SelectedItem;
            // With no selection this returns LeaveAlone; the items are only ever UserRequestState
            // values, so the cast holds.
            return selected == null ? UserRequestState.LeaveAlone : (UserRequestState)selected;
        }

        private void ShowDatabase()
        {
            this.OnUIThread(() =>
            {
                databaseDisplay.Text = string.Format("Database: {0} on {1}", sqlDatabase, sqlServerInstance);
                schemaDisplay.Text = string.Format("Database schema version: {0} (this package's: {1})", dbSchemaVersion, bundleSchemaVersion);
            });
        }
    }
}
