/*
 * Summary page listing the chosen installation parameters and the packages in the plan. Each
 * setter marshals to the UI thread and then rebuilds its list from scratch, so a second assignment
 * replaces the earlier rows instead of adding to them. The parameter list uses standard drawing,
 * with the name column in bold. The package list is owner-drawn: its column headers and cells are
 * painted by the two draw handlers, which the designer wires to the package list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    public partial class InstallationSummaryView : WizardViewBaseUserControl, IInstallationSummaryView
    {
        public InstallationSummaryView()
        {
            InitializeComponent();
        }

        public List<KeyValuePair<string, string>> SummaryParameters { set { SetSummaryParameters(value); } }
        public List<PackagePlanInfo> PackagesToInstall { set { SetPackagesToInstall(value); } }

        private void progressDisplay_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clears the list before enumerating, so a null argument throws only after the old rows
        /// are gone.
        /// </summary>
        private void SetSummaryParameters(List<KeyValuePair<string, string>> Parameters)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => SetSummaryParameters(Parameters)));
                return;
            }

            // removes any existing entries from the ListView
            parametersDisplay.Items.Clear();

            // sets the items in the ListView based on the Parameters List passed by the caller
            foreach (var kvp in Parameters)
            {

                var paramItem = new ListViewItem(kvp.Key);

                // Turning off the item style for subitems lets the bold font below apply to the
                // name column alone while the value keeps its own style.
                paramItem.UseItemStyleForSubItems = false;
                paramItem.Font = new Font(paramItem.Font, FontStyle.Bold);

                var paramItemValue = new ListViewItem.ListViewSubItem(paramItem, kvp.Value);

                paramItem.SubItems.Add(paramItemValue);

                parametersDisplay.Items.Add(paramItem);
            }

        }

        /// <summary>
        /// Builds one row per plan entry with the columns Package, Installed Version and Action, in
        /// the same order as the designer's headers.
        /// </summary>
        private void SetPackagesToInstall(List<PackagePlanInfo> Packages)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => SetPackagesToInstall(Packages)));
                return;
            }

            packageListDisplay.Items.Clear();


            foreach (var bpi in Packages)
            {

                // A null installed version, for example when the package is not yet present, shows
                // an empty cell rather than a formatted version.
                string installedVersionString = "";
                if (bpi.InstalledVersion != null)
                {
                    installedVersionString = BundleUtils.FormatVersionString(bpi.InstalledVersion);
                }

                var listItem = new ListViewItem(

                    new string[]{
                        bpi.Id,
                        installedVersionString,
                        bpi.Action.ToString()
                    }
                );


                packageListDisplay.Items.Add(listItem);
            }
        }

        /// <summary>
        /// Paints one package cell. Alignment comes from the column's TextAlign: Right maps to Far,
        /// Center to Center, and Left keeps the default Near. The text is drawn in black on a
        /// single line, trimmed with an ellipsis when it is wider than the cell.
        /// </summary>
        private void ListViewDrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            ListView lv = (ListView)sender;

            using (StringFormat stringFormat = new StringFormat())
            {
                HorizontalAlignment textAlign = e.Header.TextAlign;

                switch (textAlign)
                {
                    case HorizontalAlignment.Right:
                        stringFormat.Alignment = StringAlignment.Far;
                        break;
                    case HorizontalAlignment.Center:
                        stringFormat.Alignment = StringAlignment.Center;
                        break;
                }

                e.DrawBackground();
                stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                e.Graphics.DrawString(e.SubItem.Text, lv.Font, Brushes.Black, e.Bounds, stringFormat);
            }
        }

        /// <summary>
        /// Paints a package column header in a bold copy of the header font, which is disposed
        /// right after drawing. Unlike the cells, headers get no trimming or no-wrap flags, so long
        /// header text may wrap.
        /// </summary>
        private void ListViewDrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {

            ListView lv = (ListView)sender;


            using (StringFormat stringFormat = new StringFormat())
            {

                HorizontalAlignment textAlign = e.Header.TextAlign;

                switch (textAlign)
                {
                    case HorizontalAlignment.Right:
                        stringFormat.Alignment = StringAlignment.Far;
                        break;
                    case HorizontalAlignment.Center:
                        stringFormat.Alignment = StringAlignment.Center;
                        break;
                }

                e.DrawBackground();
                using (Font headerFont = new Font(e.Font, FontStyle.Bold))
                {
                    e.Graphics.DrawString(e.Header.Text, headerFont, Brushes.Black, e.Bounds, stringFormat);
                }
                
            }
        }

        private void operationDisplay_Click(object sender, EventArgs e)
        {

        }
    }
}
