/*
 * Three wizard pages for a server configuration tool, each hosted by a parent that implements
 * IWizardPageParentInterface. Each page receives the parent in OnWizardPageLoad, sets up the Back,
 * Next and Cancel buttons there, and moves on by passing a new page instance to LoadWizardPage.
 * CurrentConfigurationPage lists GlobalState._currentConfiguration in a two-column list and shows
 * either an OK or an error message, depending on whether explanation text exists.
 * ExecuteChangesPage runs a list of change requests on a background task. It then recycles
 * application pools and restarts the gateway service as GlobalState._proposedConfiguration
 * requires, passing progress text back to the UI thread. NoChangesPage ends the wizard and offers
 * only Back and Exit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Proxy.OnDemandMgr.Helper;
using Proxy.Log;
using System.ServiceProcess;
using System.Threading;

namespace ServerConfigCheck.Pages
{
  /// <summary>
  /// Read-only summary page that opens the wizard; it never changes configuration, it only shows
  /// the values held in GlobalState._currentConfiguration.
  /// </summary>
  public class CurrentConfigurationPage : UserControl, IWizardPageInterface
  {
    // Wizard Page Parent (for callbacks & request data)
    //
    protected IWizardPageParentInterface _parent = null;

    private IContainer components = null;
    private Label lblTitle;
    private ListView listVw;
    private ColumnHeader chdr1;
    private ColumnHeader chdr2;
    private Button btnExplain;
    private Label label1;
    private Label txtStatusError;
    private Label txtStatusOK;

    // Constructor
    //
    public CurrentConfigurationPage()
    {
      InitializeComponent();
    }

    // Utility functions
    //
    // --- GetInstallString ---
    // type 0 = gws; 1 = wc; 2 = pim
    //
    private String GetInstallString(bool bInstalled, int componentType)
    {
      if (bInstalled)
      {
        return "installed (version: " + GlobalState._currentConfiguration.GetComponentVersion(componentType) + ")";
      }
      else
      {
        return "not on this server";
      }
    }

    #region IWizardPageInterface Members

    // Called when this page is first loaded and ready to be used
    public void OnWizardPageLoad(IWizardPageParentInterface parent)
    {
      // The Next and Cancel handlers use the stored parent, so the host must call this method
      // before either button can be handled.
      _parent = parent;

      _parent.ConfigureBackButton(false, null);
      _parent.ConfigureCancelButton(true, "Exit");

      ListViewItem lvi = null;
      // Clearing removes the placeholder "Name/Value" row added in InitializeComponent, along with
      // any rows from an earlier load, so reloading the page does not duplicate entries.
      listVw.Items.Clear();
      listVw.Items.Add(lvi = new ListViewItem("SQL Server Instance"));
      lvi.SubItems.Add(GlobalState._currentConfiguration.SQLDatabaseInstance);
      listVw.Items.Add(lvi = new ListViewItem("SQL Server Database"));
      lvi.SubItems.Add(GlobalState._currentConfiguration.SQLDatabaseDatabase);
      listVw.Items.Add(lvi = new ListViewItem("Identity Manager"));
      lvi.SubItems.Add(GetInstallString(GlobalState._currentConfiguration.bIsPIMInstalled, 2));
      listVw.Items.Add(lvi = new ListViewItem("Web Console"));
      lvi.SubItems.Add(GetInstallString(GlobalState._currentConfiguration.bIsWCInstalled, 1));
      listVw.Items.Add(lvi = new ListViewItem("Gateway Server"));
      lvi.SubItems.Add(GetInstallString(GlobalState._currentConfiguration.bIsGWSInstalled, 0));
      listVw.Items.Add(lvi = new ListViewItem("Identity Manager URL"));
      lvi.SubItems.Add(GlobalState._currentConfiguration.urlPIM);
      listVw.Items.Add(lvi = new ListViewItem("Web Console URL (internal)"));
      lvi.SubItems.Add(GlobalState._currentConfiguration.urlWCinternal);
      listVw.Items.Add(lvi = new ListViewItem("Web Console URL (external)"));
      lvi.SubItems.Add(GlobalState._currentConfiguration.urlWCexternal);
      // A null list also passes this test, because null?.Length gives a null int? and null != 0 is
      // true; only a zero-length string skips the row.
      if (GlobalState._currentConfiguration.trustedDeviceList?.Length != 0)
      {
        listVw.Items.Add(lvi = new ListViewItem("Trusted Device List"));
        lvi.SubItems.Add(GlobalState._currentConfiguration.trustedDeviceList);
      }
      if (GlobalState._currentConfiguration.bIsPIMInstalled || GlobalState._currentConfiguration.bIsWCInstalled)
      {
        listVw.Items.Add(lvi = new ListViewItem("IIS Web Site Name"));
        lvi.SubItems.Add(GlobalState._currentConfiguration.actualWebSite);
        // show all web site bindings
        foreach (IISBindings id in GlobalState._currentConfiguration.webBindings)
        {
          String s;
          // The object cast forces a plain reference null check. A certificate with an empty
          // CommonName is reported as having no SSL certificate. For example, protocol "https",
          // port 443 and CommonName "host" give "HTTPS on 443 with certificate for 'host'
          // (friendly name)".
          if ((object)id.cert != null && id.cert.CommonName.Length > 0)
          {
            s = String.Format("{0} on {1} with certificate for '{2}' ({3})", id.protocol.ToUpper(), id.port, id.cert.CommonName, id.cert.FriendlyName);
          }
          else
          {
            s = String.Format("{0} on {1} with no SSL certificate", id.protocol.ToUpper(), id.port);
          }
          listVw.Items.Add(lvi = new ListViewItem("IIS Web Site Binding"));
          lvi.SubItems.Add(s);
        }
      }
      if (GlobalState._currentConfiguration.bIsGWSInstalled)
      {
        String s;
        // A missing port or the string "-1" both mean SSL is off. Any other value is shown as the
        // port.
        if (GlobalState._currentConfiguration.gwsSSLPort == null || GlobalState._currentConfiguration.gwsSSLPort.CompareTo("-1") == 0)
        {
          s = "SSL protocol not enabled";
        }
        else
        {
          s = String.Format("SSL port {0}", GlobalState._currentConfiguration.gwsSSLPort);
        }
        // The certificate text is appended to the port text. For example, port "443" with no
        // thumbprint gives "SSL port 443; no SSL certificate selected".
        if ((object)GlobalState._currentConfiguration.gwsCertInfo == null || GlobalState._currentConfiguration.gwsCertInfo.Thumbprint.Length == 0) // no cert
        {
          s = s + "; no SSL certificate selected";
        }
        else
        {
          s = String.Format("{0}; SSL certificate '{1}' ({2})",
            s,
            GlobalState._currentConfiguration.gwsCertInfo.Subject,
            GlobalState._currentConfiguration.gwsCertInfo.FriendlyName);
        }
        listVw.Items.Add(lvi = new ListViewItem("Gateway Server Binding"));
        lvi.SubItems.Add(s);
      }
      listVw.Items.Add(lvi = new ListViewItem("Identity Manager Discovery URL"));
      lvi.SubItems.Add(GlobalState._currentConfiguration.pimDiscoveryUrl);
      listVw.Items.Add(lvi = new ListViewItem("Identity Manager Status"));
      // Shows the same value twice, first as its integer and then as its enum name.
      lvi.SubItems.Add(String.Format("HTTP status code {0} = {1}", (int)GlobalState._currentConfiguration.pimDiscovery,
                                                      GlobalState._currentConfiguration.pimDiscovery.ToString()));

      // Leave a message about config status
      if (GlobalState._currentConfiguration.explainConfigDetails == null)
      {
        txtStatusOK.Show();
        txtStatusError.Hide();
        btnExplain.Enabled = false;
        btnExplain.Hide();
      }
      else
      {
        txtStatusError.Show();
        txtStatusOK.Hide();
        btnExplain.Show();
        btnExplain.Enabled = true;
      }
    }

    // Called when the Back button was clicked
    public void OnWizardPageBackButton()
    {
      // N/A on first page
    }

    // Called when the Next button was clicked
    public void OnWizardPageNextButton()
    {
      // Each Next creates a fresh PreferredDNSPage, which starts the reconfiguration pages.
      _parent.LoadWizardPage(new PreferredDNSPage());
    }

    // Called when the Cancel button was clicked
    public void OnWizardPageCancelButton()
    {
      _parent.ExitApplication();
    }
    #endregion

    private void btnExplain_Click(object sender, EventArgs e)
    {
      // Runs only when the button is visible, which OnWizardPageLoad allows only when
      // explainConfigDetails is non-null.
      MessageBox.Show(GlobalState._currentConfiguration.explainConfigDetails, "Explanation of Current Configuration");
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout. txtStatusError and txtStatusOK overlap at (15, 316) because only one of
    /// them is shown at a time.
    /// </summary>
    private void InitializeComponent()
    {
      ListViewItem listViewItem1 = new ListViewItem(new String[] { "Name", "Value" }, -1);
      lblTitle = new Label();
      listVw = new ListView();
      chdr1 = new ColumnHeader();
      chdr2 = new ColumnHeader();
      btnExplain = new Button();
      label1 = new Label();
      txtStatusError = new Label();
      txtStatusOK = new Label();
      this.SuspendLayout();
      //
      // lblTitle
      //
      lblTitle.AutoSize = true;
      lblTitle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
      lblTitle.Location = new Point(15, 15);
      lblTitle.Name = "lblTitle";
      lblTitle.Size = new Size(127, 13);
      lblTitle.TabIndex = 0;
      lblTitle.Text = "Current Configuration";
      //
      // listVw
      //
      listVw.Columns.AddRange(new ColumnHeader[] { chdr1, chdr2 });
      listVw.Items.AddRange(new ListViewItem[] { listViewItem1 });
      listVw.LabelWrap = false;
      listVw.Location = new Point(15, 82);
      listVw.Name = "listVw";
      listVw.Size = new Size(480, 226);
      listVw.TabIndex = 2;
      listVw.UseCompatibleStateImageBehavior = false;
      listVw.View = View.Details;
      //
      // chdr1
      //
      chdr1.Text = "Parameter";
      chdr1.Width = 150;
      //
      // chdr2
      //
      chdr2.Text = "Configuration Value";
      chdr2.Width = 500;
      //
      // btnExplain
      //
      btnExplain.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
      btnExplain.Location = new Point(395, 350);
      btnExplain.Name = "btnExplain";
      btnExplain.Size = new Size(100, 22);
      btnExplain.TabIndex = 4;
      btnExplain.Text = "Explain...";
      btnExplain.UseVisualStyleBackColor = true;
      btnExplain.Click += new EventHandler(btnExplain_Click);
      //
      // label1
      //
      label1.Location = new Point(15, 50);
      label1.Name = "label1";
      label1.Size = new Size(470, 30);
      label1.TabIndex = 5;
      label1.Text = "The current configuration of the system is listed below, along with a message about configuration problems detected, if any.";
      //
      // txtStatusError
      //
      txtStatusError.Location = new Point(15, 316);
      txtStatusError.Name = "txtStatusError";
      txtStatusError.Size = new Size(480, 30);
      txtStatusError.TabIndex = 7;
      txtStatusError.Text = "This configuration appears to have errors.  Click the [Explain...] button to get details, Next to walk through reconfiguring the system, or Exit to close the application.";
      //
      // txtStatusOK
      //
      txtStatusOK.Location = new Point(15, 316);
      txtStatusOK.Name = "txtStatusOK";
      txtStatusOK.Size = new Size(480, 30);
      txtStatusOK.TabIndex = 8;
      txtStatusOK.Text = "This configuration appears to be valid.  Click Exit to close the application, or Next to walk through wizard pages to reconfigure the system.";
      //
      // CurrentConfigurationPage
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(txtStatusOK);
      this.Controls.Add(txtStatusError);
      this.Controls.Add(label1);
      this.Controls.Add(btnExplain);
      this.Controls.Add(listVw);
      this.Controls.Add(lblTitle);
      this.Name = "CurrentConfigurationPage";
      this.Size = new Size(540, 380);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }

  /// <summary>
  /// Applies the requested changes and reports each step in a read-only text box while all wizard
  /// buttons stay disabled.
  /// </summary>
  public class ExecuteChangesPage : UserControl, IWizardPageInterface
  {
    /// <summary>
    /// Holds the list passed to the constructor; the background task walks it once, in order.
    /// </summary>
    private List<ChangeRequest> crList = null;
    private IWizardPageParentInterface _parent = null;

    private IContainer components = null;
    private ProgressBar progressBar;
    private Label lblMessage;
    private Label lblTitle;
    private TextBox txtResults;

    // Constructor
    //
    public ExecuteChangesPage(List<ChangeRequest> changes)
    {
      InitializeComponent();
      crList = changes;
    }

    public void OnWizardPageLoad(IWizardPageParentInterface parent)
    {
      _parent = parent;

      // All three buttons are disabled so the user cannot leave or exit while changes run.
      // OnBackgroundProcessComplete later re-enables only Next and Cancel.
      _parent.ConfigureBackButton(false, null);      
      _parent.ConfigureNextButton(false, null);
      _parent.ConfigureCancelButton(false, null);
      
      // Written on the UI thread before the background task starts, so it is always the first line
      // shown.
      UpdateProgress("Begining configuration ...");

      // Start background thread to do the work of changing the system
      //
      System.Threading.Tasks.Task.Factory.StartNew(this.BackgroundProcess);
    }

    public void OnWizardPageBackButton()
    {
    }

    // Always goes back to the beginning if user clicked Next to reevaluate things
    //
    public void OnWizardPageNextButton()
    {
      _parent.LoadWizardPage(new WelcomePage());
    }

    public void OnWizardPageCancelButton()
    {
      _parent.ExitApplication();
    }

    /// <summary>
    /// Updates the GUI to indicate completion of the changes.
    /// </summary>
    private void OnBackgroundProcessComplete()
    {
      // On the background thread this re-runs itself on the UI thread through a blocking Invoke.
      // It then returns, so the body runs once, on the UI thread.
      if (this.InvokeRequired)
      {
        Invoke(new Action(() => { OnBackgroundProcessComplete(); }));
        return;
      }

      UpdateProgress("Configuration complete!");
      progressBar.Hide();
      lblMessage.Text = "Configuration complete! Click [Next] to reevaluate changes, or Exit to close application.";

      // Back stays disabled; from here the wizard only goes forward to WelcomePage or exits.
      _parent.ConfigureNextButton(true, null);
      _parent.ConfigureCancelButton(true, "Exit");
    }

    /// <summary>
    /// Updates the rich text box with current progress.
    /// </summary>
    /// <param name="msg"></param>
    private void UpdateProgress(String msg)
    {
      // Uses the same marshalling pattern as OnBackgroundProcessComplete, so worker-thread calls
      // block until the UI thread has appended the text.
      if (this.InvokeRequired)
      {
        Invoke(new Action(() => { UpdateProgress(msg); }));
        return;
      }

      // Each message adds a CRLF-terminated line, and the caret is then placed at the end of the
      // text. Every message is also written to the info log.
      txtResults.Text = txtResults.Text + msg + "\r\n";
      txtResults.SelectionLength = 0;
      txtResults.SelectionStart = txtResults.TextLength;
      LogManager.SymeVio.WriteInfo("Progress: " + msg);
    }

    /// <summary>
    /// Manages making the requested changes to the system
    /// </summary>
    private void BackgroundProcess()
    {

      // The outer try/finally makes sure OnBackgroundProcessComplete runs even after an unexpected
      // error, so the buttons are always re-enabled.
      try
      {
        foreach (ChangeRequest cr in crList)
        {
          // Each change has its own try, so a failing change is reported under its description
          // line and the remaining changes still run. For example, if the second of three changes
          // throws, the first and third still execute.
          try
          {
            UpdateProgress(cr.TypeDescription + ": " + cr.ToString());
            cr.ExecuteChange();
          }
          catch (Exception e)
          {
            UpdateProgress("**** Exception occurred on previous change ****");
            UpdateProgress(e.Message + "\r\n");
          }
        }

        ProxyOnDemandMgrHelperClass helper = new ProxyOnDemandMgrHelperClass();

        // Recycle application pools if Identity Manager is installed
        if (GlobalState._proposedConfiguration.bIsPIMInstalled && GlobalState._proposedConfiguration.applicationPoolPIM != null)
        {
          // A pool is recycled only when the proposed configuration marks the component installed
          // and names its pool.
          helper.RecycleApplicationPool(GlobalState._proposedConfiguration.applicationPoolPIM);
          UpdateProgress(String.Format("Identity Manager application pool ({0}) recycled.", GlobalState._proposedConfiguration.applicationPoolPIM));
        }

        // Recycle application pools if Web Console is installed
        if (GlobalState._proposedConfiguration.bIsWCInstalled && GlobalState._proposedConfiguration.applicationPoolWC != null)
        {
          helper.RecycleApplicationPool(GlobalState._proposedConfiguration.applicationPoolWC);
          UpdateProgress(String.Format("Web Console application pool ({0}) recycled.", GlobalState._proposedConfiguration.applicationPoolWC));
          
        }

        // Bounce Gateway Service if installed
        if (GlobalState._proposedConfiguration.bIsGWSInstalled)
        {
          try
          {
            // Bounce Gateway Server
            ServiceController service = new ServiceController("ProxyGatewayService");
            // Stop is requested only when the service is running. The wait for Stopped below
            // happens in every case.
            if (service.Status.Equals(ServiceControllerStatus.Running))
            {
              service.Stop();
            }
            // The deadline is three minutes after this point, checked every 500 ms. Refresh is
            // needed because ServiceController keeps its Status value until refreshed. Start is
            // called whether or not Stopped was reached.
            DateTime mustBeDoneBy = DateTime.Now;

            Thread.Sleep(500);
            service.Refresh();
            while (DateTime.Now < mustBeDoneBy.AddMinutes(3) &&
                      !service.Status.Equals(ServiceControllerStatus.Stopped)) {
              LogManager.SymeVio.WriteInfo("ProxyGatewayService status = {0}, waiting for Stopped", service.Status);
              Thread.Sleep(500);
              service.Refresh();
            }
            service.Start();

            UpdateProgress("Gateway Service restarted.");
          }
          catch (Exception e)
          {
            // Errors while restarting the service go only to the log. The progress box then gets
            // no restart line, and the outer catch is not reached.
            LogManager.SymeVio.WriteError("ExecuteChangesPage: trying to bounce Gateway Server threw execption:");
            LogManager.SymeVio.WriteException(e);
          }
        }

      }
      catch (Exception e)
      {
        // Reached by errors outside the per-change loop, such as from the helper or pool
        // recycling; any pool or service steps after the failure are skipped.
        UpdateProgress("\r\n**** Exception occurred ****");
        UpdateProgress(e.Message);
      }
      finally
      {
        OnBackgroundProcessComplete();
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The progress bar uses Marquee style, so it shows activity without a percentage;
    /// OnBackgroundProcessComplete hides it.
    /// </summary>
    private void InitializeComponent()
    {
      progressBar = new ProgressBar();
      lblMessage = new Label();
      lblTitle = new Label();
      txtResults = new TextBox();
      this.SuspendLayout();
      //
      // progressBar
      //
      progressBar.Location = new Point(15, 84);
      progressBar.Name = "progressBar";
      progressBar.Size = new Size(480, 18);
      progressBar.Style = ProgressBarStyle.Marquee;
      progressBar.TabIndex = 7;
      //
      // lblMessage
      //
      lblMessage.AutoSize = true;
      lblMessage.Location = new Point(15, 47);
      lblMessage.Name = "lblMessage";
      lblMessage.Size = new Size(310, 13);
      lblMessage.TabIndex = 6;
      lblMessage.Text = "Selected changes are being applied to the system ... please wait";
      //
      // lblTitle
      //
      lblTitle.AutoSize = true;
      lblTitle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
      lblTitle.Location = new Point(15, 15);
      lblTitle.Name = "lblTitle";
      lblTitle.Size = new Size(160, 13);
      lblTitle.TabIndex = 5;
      lblTitle.Text = "Making Changes to System";
      //
      // txtResults
      //
      txtResults.Location = new Point(18, 128);
      txtResults.Multiline = true;
      txtResults.Name = "txtResults";
      txtResults.ReadOnly = true;
      txtResults.ScrollBars = ScrollBars.Both;
      txtResults.Size = new Size(480, 233);
      txtResults.TabIndex = 8;
      txtResults.WordWrap = false;
      //
      // ExecuteChangesPage
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(txtResults);
      this.Controls.Add(progressBar);
      this.Controls.Add(lblMessage);
      this.Controls.Add(lblTitle);
      this.Name = "ExecuteChangesPage";
      this.Size = new Size(540, 380);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }

  /// <summary>
  /// Final page shown when the wizard finishes with no changes requested. Back returns to
  /// URLConfirmationPage, and Next stays disabled.
  /// </summary>
  public class NoChangesPage : UserControl, IWizardPageInterface
  {
    protected IWizardPageParentInterface _parent = null;

    private IContainer components = null;
    private Label lblExplanation;
    private Label lblTitle;

    // Constructor
    //
    public NoChangesPage()
    {
      InitializeComponent();
    }


    #region IWizardPageInterface Members

    // Called when this page is first loaded and ready to be used
    public void OnWizardPageLoad(IWizardPageParentInterface parent)
    {
      _parent = parent;

      _parent.ConfigureBackButton(true, null);
      // Next is disabled because this page has no successor, which matches the empty Next handler.
      _parent.ConfigureNextButton(false, null);
      _parent.ConfigureCancelButton(true, "Exit");
    }

    // Called when the Back button was clicked
    public void OnWizardPageBackButton()
    {
      // Back creates a fresh URLConfirmationPage rather than returning to an earlier instance.
      _parent.LoadWizardPage(new URLConfirmationPage());
    }

    // Called when the Next button was clicked
    public void OnWizardPageNextButton()
    {
      // No more pages
    }

    // Called when the Cancel button was clicked
    public void OnWizardPageCancelButton()
    {
      _parent.ExitApplication();
    }
    #endregion

    private void lblTitle_Click(object sender, EventArgs e)
    {

    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      lblExplanation = new Label();
      lblTitle = new Label();
      this.SuspendLayout();
      //
      // lblExplanation
      //
      lblExplanation.Location = new Point(15, 50);
      lblExplanation.Name = "lblExplanation";
      lblExplanation.Size = new Size(470, 35);
      lblExplanation.TabIndex = 3;
      lblExplanation.Text = "The wizard pages have completed, and no changes have been requested.  Click Exit to close the application.";
      //
      // lblTitle
      //
      lblTitle.AutoSize = true;
      lblTitle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
      lblTitle.Location = new Point(15, 15);
      lblTitle.Name = "lblTitle";
      lblTitle.Size = new Size(205, 13);
      lblTitle.TabIndex = 2;
      lblTitle.Text = "No Configuration Changes Pending";
      lblTitle.Click += new EventHandler(lblTitle_Click);
      //
      // NoChangesPage
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(lblExplanation);
      this.Controls.Add(lblTitle);
      this.Name = "NoChangesPage";
      this.Size = new Size(540, 380);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
