/*
 * Lists the certificates that CertificateUtils finds for the proposed FQDN in a grouped,
 * owner-drawn list view and preselects one. On Next it stores the chosen certificate in
 * GlobalState._proposedConfiguration and moves to URLConfirmationPage. LoadCertificates fetches
 * and sorts the certificates and picks an index, then UpdateUI rebuilds the items in that same
 * order, so list item i is AvailableCertificates[i], with "None" placeholders added after all
 * certificates. selectedCertificateThumbprint keeps the user's choice across Refresh and across
 * running the certificate wizard, so a reload selects the same certificate again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using PrxCertificateLib;

namespace ServerConfigCheck.Pages
{
    public class CertificateSelectionPage : System.Windows.Forms.UserControl, IWizardPageInterface
    {
        /// <summary>
        /// These must equal the Name values the designer gives the ListViewGroups, because
        /// Groups[string] looks groups up by Name.
        /// </summary>
        private const string otherGroup = "otherCertificatesGroup";
        private const string matchingGroup = "matchingCertificatesGroup";
        private const string invalidGroup = "invalidCertificatesGroup";


        /// <summary>
        /// A marker object placed on "None" placeholder items; SelectedCertificateIndex compares by
        /// reference to refuse them as a selection.
        /// </summary>
        private object nullItemTag;
        /// <summary>
        /// Set only by SaveSelectedThumbprint and null until then, so on a first load no
        /// certificate matches exactly and the FQDN or first-other rule chooses.
        /// </summary>
        private string selectedCertificateThumbprint;
        /// <summary>
        /// Kept in the same order as the first items of the list view, so a list index can index
        /// this list directly.
        /// </summary>
        private List<CertificateInfo> AvailableCertificates;

        private System.Windows.Forms.Button refreshButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button generateButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView availableCertificatesEntry;

        protected IWizardPageParentInterface _parent;
        private System.Windows.Forms.ColumnHeader certsIssuedToColumn;
        private System.Windows.Forms.ColumnHeader certsIssuedByColumn;
        private System.Windows.Forms.ColumnHeader certsFriendlyNameColumn;
        private System.Windows.Forms.ColumnHeader certsExpirationColumn;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.ColumnHeader certsValidityColumn;
        private ProxyHelperManaged.SystemIcon systemIconInformation;
        private ProxyHelperManaged.SystemIcon systemIconError;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The getter returns the first selected list index, or -1 when nothing or a placeholder is
        /// selected, and it also overwrites selectedIndex. For example, with three certificates,
        /// clicking the "None" row at index 3 gives -1. The setter ignores values outside the item
        /// range, so -1 selects nothing.
        /// </summary>
        private int SelectedCertificateIndex
        {
            get
            {
                selectedIndex = -1;
                if (availableCertificatesEntry.SelectedIndices.Count > 0)
                {
                    int index = availableCertificatesEntry.SelectedIndices[0];

                    if (availableCertificatesEntry.Items[index].Tag != nullItemTag)
                    {
                        selectedIndex = index;
                    }
                    else
                    {
                        selectedIndex = -1;
                    }
                }
                return selectedIndex;
            }
            set
            {
                if (value >= 0 && value < availableCertificatesEntry.Items.Count)
                {
                    availableCertificatesEntry.Items[value].Selected = true;
                    availableCertificatesEntry.Focus();
                }
            }
        }
        /// <summary>
        /// The index chosen by LoadCertificates; UpdateUI applies it after rebuilding the items.
        /// </summary>
        private int selectedIndex;

        public CertificateSelectionPage()
        {
            // One marker per page instance, created before any item can be tagged with it.
            nullItemTag = new object();

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // OwnerDraw routes drawing through these handlers; headers fall back to default
            // drawing, so only certificate cells in the first column are drawn differently.
            availableCertificatesEntry.DrawSubItem += AvailableCertificatesEntry_DrawSubItem;
            availableCertificatesEntry.DrawColumnHeader += AvailableCertificatesEntry_DrawColumnHeader;
            availableCertificatesEntry.OwnerDraw = true;

            // Small system icons for usable and unusable certificates. They hold native resources,
            // so they are released with the handle and recreated with it.
            systemIconInformation = new ProxyHelperManaged.SystemIcon(79, (uint)ProxyHelperManaged.SystemIcon.SystemIconSize.Small);
            systemIconError = new ProxyHelperManaged.SystemIcon(80, (uint)ProxyHelperManaged.SystemIcon.SystemIconSize.Small);
        }

        /// <summary>
        /// The icons are disposed and nulled here, and OnHandleCreated creates them again only when
        /// they are null, so the first handle does not duplicate the ones the constructor made.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (systemIconInformation != null)
            {
                systemIconInformation.Dispose();
                systemIconInformation = null;
            }
            if (systemIconError != null)
            {
                systemIconError.Dispose();
                systemIconError = null;
            }

            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Recreates the icons released by an earlier handle destruction.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            if (systemIconInformation == null)
                systemIconInformation = new ProxyHelperManaged.SystemIcon(79, (uint)ProxyHelperManaged.SystemIcon.SystemIconSize.Small);
            if (systemIconError == null)
                systemIconError = new ProxyHelperManaged.SystemIcon(80, (uint)ProxyHelperManaged.SystemIcon.SystemIconSize.Small);
        }



        /// <summary>
        /// Only the first column of a real certificate row is custom drawn: the "v"/"x" text is
        /// replaced by the information icon when CanBeUsed is true and the error icon otherwise.
        /// Placeholder rows have nullItemTag, which the cast turns into null, so their "None" text
        /// draws normally.
        /// </summary>
        private void AvailableCertificatesEntry_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            CertificateInfo sub = e.Item.Tag as CertificateInfo;

            if (sub != null && e.ColumnIndex == 0)
            {
                e.DrawDefault = false;
                e.DrawBackground();

                // A square the height of the row at the cell's left edge; for example, a 17-pixel
                // row gives a 17x17 icon.
                var imageRect = new System.Drawing.Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Height, e.Bounds.Height);

                e.Graphics.DrawIcon(sub.CanBeUsed ? systemIconInformation.Icon : systemIconError.Icon, imageRect);
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        private void AvailableCertificatesEntry_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        #region IWizardPageInterface Members

        /// <summary>
        /// The parent must be stored before any button handler runs, because each of them navigates
        /// through _parent.
        /// </summary>
        public void OnWizardPageLoad(IWizardPageParentInterface parent)
        {
            _parent = parent;
            LoadCertificates();
        }

        public void OnWizardPageBackButton()
        {
            _parent.LoadWizardPage(new PortSelectionPage());
        }

        /// <summary>
        /// If validation throws, MainForm shows the message and this page stays. Otherwise the
        /// index is read again and the certificate at that index becomes the proposed selection.
        /// </summary>
        public void OnWizardPageNextButton()
        {
            ValidateCertificateSelection();
            GlobalState._proposedConfiguration.newCertificateSelection = AvailableCertificates[SelectedCertificateIndex];
            _parent.LoadWizardPage(new URLConfirmationPage());
        }

        public void OnWizardPageCancelButton()
        {
            _parent.LoadWizardPage(new CurrentConfigurationPage());
        }

        #endregion

        /// <summary>
        /// Chooses which certificate to preselect, in this priority order: the one whose thumbprint
        /// matches the saved selection, then the first certificate (in sort order) that matches the
        /// FQDN, then the first certificate not taken by either earlier rule. With no certificates
        /// all three stay -1 and nothing is selected. CanBeUsed plays no part in this choice;
        /// ValidateCertificateSelection checks it on Next.
        /// </summary>
        public void LoadCertificates()
        {
            int bestMatchIndex = -1;
            int bestFQDNIndex = -1;
            int bestOtherIndex = -1;

            CertificateUtils certUtils = new CertificateUtils();
            List<CertificateInfo> certList = certUtils.FindMatchingCertificates(GlobalState._proposedConfiguration.fqdn);

            // sort in descending order, to get the most recently issued certificate first
            certList.Sort((CertificateInfo a, CertificateInfo b) => {  return (b.ExpirationDate.CompareTo(a.ExpirationDate)); });

            //capture certlist so we can navigate the items in the UI
            AvailableCertificates = certList;

            // Example without a saved thumbprint: in sorted [A (no FQDN), B (FQDN), C (FQDN)], A
            // becomes other=0, B becomes fqdn=1, and C matches neither branch because other is
            // already set, so index 1 is chosen.
            for (int ii = 0; ii < certList.Count; ii++)
            {
                Proxy.Log.LogManager.SymeVio.WriteInfo("Found certificate: #{0} - Thumbprint: {1}, Common Name: {2}, Friendly Name: {3}, Not Before: {4}, Expiration date: {5}, Issuer: {6}, Valid: {7}, Can Be Used: {8}, Has Private Key: {9}, Validation Status: {10}",
                                                      ii,
                                                      certList[ii].Thumbprint,
                                                      certList[ii].CommonName,
                                                      certList[ii].FriendlyName,
                                                      certList[ii].NotBefore,
                                                      certList[ii].ExpirationDate,
                                                      certList[ii].Issuer,
                                                      certList[ii].Valid,
                                                      certList[ii].CanBeUsed,
                                                      certList[ii].HasPrivateKey,
                                                      certList[ii].ValidationStatus);

                // The comparison ignores case, so thumbprints that differ only in hex letter case
                // still match.
                if (String.Equals(certList[ii].Thumbprint, selectedCertificateThumbprint, StringComparison.OrdinalIgnoreCase))
                {
                    bestMatchIndex = ii;
                }
                else if (certList[ii].MatchingFQDN && (bestFQDNIndex == -1))
                {
                    bestFQDNIndex = ii;
                }
                else if (bestOtherIndex == -1)
                {
                    bestOtherIndex = ii;
                }
            }

            Proxy.Log.LogManager.SymeVio.WriteInfo("Certificate best match info: Exact: {0}, Best FQDN: {1}, Other: {2}",
                                                  bestMatchIndex,
                                                  bestFQDNIndex,
                                                  bestOtherIndex);

            // Exact match beats FQDN match, and FQDN match beats the fallback.
            selectedIndex = -1;
            if (bestMatchIndex != -1)
            {
                selectedIndex = bestMatchIndex;
            }
            else if (bestFQDNIndex != -1)
            {
                selectedIndex = bestFQDNIndex;
            }
            else
            {
                selectedIndex = bestOtherIndex;
            }
            // The items present here are from the previous load, or there are none on a first
            // load. UpdateUI clears them, so the selection that lasts is the one it applies from
            // selectedIndex.
            SelectedCertificateIndex = selectedIndex;
            UpdateUI();
        }

        /// <summary>
        /// Rebuilds every item from AvailableCertificates. Each certificate goes into exactly one
        /// group: into invalid when it cannot be used, and otherwise into matching or other
        /// depending on MatchingFQDN. The subitem order (validity marker, common name, expiration,
        /// friendly name, issuer) follows the designer's column order.
        /// </summary>
        private void UpdateUI()
        {
            availableCertificatesEntry.Groups[otherGroup].Items.Clear();
            availableCertificatesEntry.Groups[matchingGroup].Items.Clear();
            availableCertificatesEntry.Groups[invalidGroup].Items.Clear();
            availableCertificatesEntry.Items.Clear();

            foreach (CertificateInfo cert in AvailableCertificates)
            {
                String[] certificateInfo = { cert.Valid ? "v" : "x", cert.CommonName, cert.ExpirationDate.ToString(), cert.FriendlyName, cert.Issuer };
                System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(certificateInfo);
                item.Tag = cert;
                // The validation status appears as a hover tooltip because ShowItemToolTips is on.
                item.ToolTipText = cert.ValidationStatus;
                availableCertificatesEntry.Items.Add(item);

                string group = invalidGroup;

                if (cert.CanBeUsed)
                {
                    group = cert.MatchingFQDN ? matchingGroup : otherGroup;
                }

                availableCertificatesEntry.Groups[group].Items.Add(item);
            }

            // Reselecting here, before placeholders are added, means the index always points to a
            // certificate row.
            if (selectedIndex >= 0 && selectedIndex < AvailableCertificates.Count)
            {
                availableCertificatesEntry.Items[selectedIndex].Selected = true;
                availableCertificatesEntry.Focus();
            }

            // The header is rewritten on each load so it shows the current FQDN, replacing the
            // designer's "Matching".
            availableCertificatesEntry.Groups[matchingGroup].Header = "Certificates for " + GlobalState._proposedConfiguration.fqdn;

            // Placeholders are added after all certificates so that certificate indices stay
            // aligned with AvailableCertificates, and each carries nullItemTag so it can never be
            // taken as a certificate.
            if (availableCertificatesEntry.Groups[matchingGroup].Items.Count == 0)
            {
                System.Windows.Forms.ListViewItem item = availableCertificatesEntry.Items.Add("None");
                item.Tag = nullItemTag;
                item.Font = new System.Drawing.Font(item.Font, System.Drawing.FontStyle.Italic);
                availableCertificatesEntry.Groups[matchingGroup].Items.Add(item);
            }
            if (availableCertificatesEntry.Groups[otherGroup].Items.Count == 0)
            {
                System.Windows.Forms.ListViewItem item = availableCertificatesEntry.Items.Add("None");
                item.Tag = nullItemTag;
                item.Font = new System.Drawing.Font(item.Font, System.Drawing.FontStyle.Italic);
                availableCertificatesEntry.Groups[otherGroup].Items.Add(item);
            }
            if (availableCertificatesEntry.Groups[invalidGroup].Items.Count == 0)
            {
                System.Windows.Forms.ListViewItem item = availableCertificatesEntry.Items.Add("None");
                item.Tag = nullItemTag;
                item.Font = new System.Drawing.Font(item.Font, System.Drawing.FontStyle.Italic);
                availableCertificatesEntry.Groups[invalidGroup].Items.Add(item);
            }
        }

        /// <summary>
        /// The checks run in order and throw a message for the first one that fails: a certificate
        /// is selected (this also saves its thumbprint), its name matches the FQDN, and it can be
        /// used. For an unusable certificate the message lists only the validation errors.
        /// </summary>
        private void ValidateCertificateSelection()
        {
            if (!SaveSelectedThumbprint())
            {
                throw new Exception("A certificate must be selected to continue.");
            }

            if (!AvailableCertificates[SelectedCertificateIndex].MatchingFQDN)
            {
                throw new Exception("Selected certificate common name must match the fully qualified domain name (FQDN) specified.");
            }

            if (!AvailableCertificates[SelectedCertificateIndex].CanBeUsed)
            {
                throw new Exception(String.Format("Selected certificate cannot be used because:\n\n{0}", AvailableCertificates[SelectedCertificateIndex].ValidationStatusOnlyErrors));
            }
        }

        /// <summary>
        /// When nothing is selected, the previously saved thumbprint is kept and false is returned,
        /// so a refresh with no selection still reselects the earlier choice.
        /// </summary>
        private bool SaveSelectedThumbprint()
        {
            if (SelectedCertificateIndex >= 0)
            {
                selectedCertificateThumbprint = AvailableCertificates[SelectedCertificateIndex].Thumbprint;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The current choice is saved first so the exact-thumbprint rule in LoadCertificates
        /// selects it again after reloading.
        /// </summary>
        private void refreshButton_Click(object sender, System.EventArgs e)
        {
            SaveSelectedThumbprint();
            LoadCertificates();
        }

        /// <summary>
        /// Starts the wizard executable located in this assembly's directory with the FQDN as its
        /// argument and blocks the UI thread until it exits. A nonzero exit code is reported, but
        /// the list still reloads. A failure to launch is rethrown with the path, shown by the
        /// outer catch, and the reload is skipped.
        /// </summary>
        private void generateButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                string s = String.Empty;

                System.Diagnostics.Process p = null;
                try
                {
                    s = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), @"ServerCertificateWizard.exe");
                    p = System.Diagnostics.Process.Start(s, GlobalState._proposedConfiguration.fqdn);
                    p.WaitForExit();

                    if (p.ExitCode != 0)
                    {
                        MessageBox.Show(String.Format("Error while attempting to launch the certificate wizard at {0}: {1}", s, p.ExitCode), "Error");
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(String.Format("Error while attempting to launch the certificate wizard at {0}: {1}", s, ex.Message));
                }

                SaveSelectedThumbprint();
                LoadCertificates();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
                return;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                {
                    components.Dispose();
                }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertificateSelectionPage));
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Matching", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Other Certificates", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup3 = new System.Windows.Forms.ListViewGroup("Certificates Which Cannot Be Used", System.Windows.Forms.HorizontalAlignment.Left);
            this.refreshButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.generateButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.availableCertificatesEntry = new System.Windows.Forms.ListView();
            this.certsIssuedToColumn = new System.Windows.Forms.ColumnHeader();
            this.certsIssuedByColumn = new System.Windows.Forms.ColumnHeader();
            this.certsFriendlyNameColumn = new System.Windows.Forms.ColumnHeader();
            this.certsExpirationColumn = new System.Windows.Forms.ColumnHeader();
            this.lblHeader = new System.Windows.Forms.Label();
            this.certsValidityColumn = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // refreshButton
            // 
            this.refreshButton.Location = new System.Drawing.Point(18, 280);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size(70, 22);
            this.refreshButton.TabIndex = 9;
            this.refreshButton.Text = "Refresh";
            this.refreshButton.UseVisualStyleBackColor = true;
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(15, 311);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(499, 30);
            this.label2.TabIndex = 8;
            this.label2.Text = resources.GetString("label2.Text");
            // 
            // generateButton
            // 
            this.generateButton.Location = new System.Drawing.Point(18, 344);
            this.generateButton.Name = "generateButton";
            this.generateButton.Size = new System.Drawing.Size(150, 22);
            this.generateButton.TabIndex = 7;
            this.generateButton.Text = "Launch Wizard";
            this.generateButton.UseVisualStyleBackColor = true;
            this.generateButton.Click += new System.EventHandler(this.generateButton_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(15, 50);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(500, 48);
            this.label1.TabIndex = 6;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // availableCertificatesEntry
            // 
            this.availableCertificatesEntry.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.certsValidityColumn,
            this.certsIssuedToColumn,
            this.certsExpirationColumn,
            this.certsFriendlyNameColumn,
            this.certsIssuedByColumn});
            this.availableCertificatesEntry.FullRowSelect = true;
            listViewGroup1.Header = "Matching";
            listViewGroup1.Name = "matchingCertificatesGroup";
            listViewGroup2.Header = "Other Certificates";
            listViewGroup2.Name = "otherCertificatesGroup";
            listViewGroup3.Header = "Certificates Which Cannot Be Used";
            listViewGroup3.Name = "invalidCertificatesGroup";
            this.availableCertificatesEntry.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2,
            listViewGroup3});
            this.availableCertificatesEntry.HideSelection = false;
            this.availableCertificatesEntry.Location = new System.Drawing.Point(18, 101);
            this.availableCertificatesEntry.MultiSelect = false;
            this.availableCertificatesEntry.Name = "availableCertificatesEntry";
            this.availableCertificatesEntry.ShowItemToolTips = true;
            this.availableCertificatesEntry.Size = new System.Drawing.Size(499, 173);
            this.availableCertificatesEntry.TabIndex = 5;
            this.availableCertificatesEntry.UseCompatibleStateImageBehavior = false;
            this.availableCertificatesEntry.View = System.Windows.Forms.View.Details;
            // 
            // certsIssuedToColumn
            // 
            this.certsIssuedToColumn.Text = "Issued To";
            this.certsIssuedToColumn.Width = 176;
            // 
            // certsIssuedByColumn
            // 
            this.certsIssuedByColumn.Text = "Issued By";
            this.certsIssuedByColumn.Width = 300;
            // 
            // certsFriendlyNameColumn
            // 
            this.certsFriendlyNameColumn.Text = "Friendly Name";
            this.certsFriendlyNameColumn.Width = 150;
            // 
            // certsExpirationColumn
            // 
            this.certsExpirationColumn.Text = "Expiration";
            this.certsExpirationColumn.Width = 80;
            // 
            // lblHeader
            // 
            this.lblHeader.AutoSize = true;
            this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeader.Location = new System.Drawing.Point(15, 15);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(149, 13);
            this.lblHeader.TabIndex = 10;
            this.lblHeader.Text = "SSL Certificate Selection";
            // 
            // certsValidityColumn
            // 
            this.certsValidityColumn.Text = "";
            this.certsValidityColumn.Width = 20;
            // 
            // CertificateSelectionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.refreshButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.generateButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.availableCertificatesEntry);
            this.Name = "CertificateSelectionPage";
            this.Size = new System.Drawing.Size(540, 380);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
