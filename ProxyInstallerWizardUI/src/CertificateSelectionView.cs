using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrxCertificateLib;

using ProxyHelperManaged;

namespace ProxyInstallerWizardUI
{
    public partial class CertificateSelectionView : WizardViewBaseUserControl, ICertificateSelectionView
    {
        /// <summary>
        /// Names looked up in the Groups collection; the designer assigns these same constants as
        /// the group names, so they must stay in step.
        /// </summary>
        private const string otherGroup = "otherCertificatesGroup";
        private const string matchingGroup = "matchingCertificatesGroup";
        private const string invalidGroup = "invalidCertificatesGroup";

        /// <summary>
        /// Index into the listview Items, which equals the index into certificates because
        /// certificates are always added first and in list order.
        /// </summary>
        private int selectedIndex;
        private List<CertificateInfo> certificates;
        private string fqdn;
        private object nullItemTag;
        private SystemIcon systemIconInformation;
        private SystemIcon systemIconError;

        public event EventHandler RequestRefresh;
        public event EventHandler RequestWizard;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CertificateSelectionView( )
        {
            InitializeComponent( );

            UACShieldSupport.AddShieldToButton( generateButton );

            selectedIndex = -1;
            // Compared by reference in ExtractUI to tell a "None" placeholder row from a
            // certificate row.
            nullItemTag = new object( );                      // Unique tag that marks an item in a group when the group is empty
            fqdn = "";

            // Capture listview events so that we can customize the drawing of the certificate status icons
            availableCertificatesEntry.DrawSubItem += new DrawListViewSubItemEventHandler( AvailableCertificatesEntry_DrawSubItem );
            availableCertificatesEntry.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler( AvailableCertificatesEntry_DrawColumnHeader );
            // With OwnerDraw on, both handlers are needed; the header handler only asks for
            // default drawing, so the headers still appear.
            availableCertificatesEntry.OwnerDraw = true;

            // Generate icon name objects
            systemIconInformation = new SystemIcon( 79u, 257u );
            systemIconError = new SystemIcon( 80u, 257u );
        }

        /// <summary>
        /// Catch the control being created
        /// </summary>
        /// <param name="e"></param>
        protected override void OnHandleCreated( EventArgs e )
        {
            base.OnHandleCreated( e );

            // Recreate icons released by an earlier handle destruction
            if( systemIconInformation == null )
                systemIconInformation = new SystemIcon( 79u, 257u );
            if( systemIconError == null )
                systemIconError = new SystemIcon( 80u, 257u );
        }

        /// <summary>
        /// Catch the control being destroyed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnHandleDestroyed( EventArgs e )
        {
            // Dispose icons
            if( systemIconInformation != null )
            {
                systemIconInformation.Dispose( );
                systemIconInformation = null;
            }
            if( systemIconError != null )
            {
                systemIconError.Dispose( );
                systemIconError = null;
            }

            base.OnHandleDestroyed( e );
        }

        /// <summary>
        /// Perform custom drawing of listview items.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AvailableCertificatesEntry_DrawSubItem( object sender, DrawListViewSubItemEventArgs e )
        {
            CertificateInfo info = e.Item.Tag as CertificateInfo;

            // Placeholder rows carry no CertificateInfo and fall through to default drawing. For
            // certificate rows the "v"/"x" text in column 0 is replaced by an icon chosen by
            // CanBeUsed, not by Valid.
            if( ( info != null ) && ( e.ColumnIndex == 0 ) )
            {
                e.DrawDefault = false;
                e.DrawBackground( );

                // A square as wide as the row is tall, at the left edge of the cell.
                Rectangle r = new Rectangle( e.Bounds.X, e.Bounds.Y, e.Bounds.Height, e.Bounds.Height );
                e.Graphics.DrawIcon( info.CanBeUsed ? systemIconInformation.Icon : systemIconError.Icon, r );
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        /// <summary>
        /// Perform custom drawing of column headers.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AvailableCertificatesEntry_DrawColumnHeader( object sender, DrawListViewColumnHeaderEventArgs e )
        {
            e.DrawDefault = true;
        }

        #region ICertificateSelectionView Members

        /// <summary>
        /// Set the FQDN used to identify matching certificates
        /// </summary>
        public string FQDN
        {
            // Rebuilds the list from certificates, so AvailableCertificates must already be
            // assigned before this is set.
            set 
            {
                fqdn = value; 
                UpdateUI();
            }
        }

        /// <summary>
        /// Set the list of available certificates.
        /// </summary>
        public List<CertificateInfo> AvailableCertificates
        {
            // Invoke is synchronous, so the selection is read back from the control before the
            // field is returned.
            get { ExtractUI( ); return certificates; }
            set 
            {
                certificates = value;
                UpdateUI();
            }
        }

        /// <summary>
        /// Record the index of the selected certificate (-1 if none selected).
        /// </summary>
        public int SelectedCertificateIndex
        {
            get { ExtractUI(); return selectedIndex; }
            set 
            { 
                selectedIndex = value;
                UpdateUI(); 
            }
        }

        /// <summary>
        /// Update the contents of the control to match the state data.
        /// </summary>
        private void UpdateUI( )
        {
            // Invoke blocks until the UI thread has run the rebuild.
            if( InvokeRequired )
            {
                // Ensure UI changes run on proper thread
                Invoke( new Action( () =>
                    {
                        UpdateUI( );
                    } ) );
                return;
            }

            // Clear all groups
            availableCertificatesEntry.Groups[ otherGroup ].Items.Clear( );
            availableCertificatesEntry.Groups[ matchingGroup ].Items.Clear( );
            availableCertificatesEntry.Groups[ invalidGroup ].Items.Clear( );
            availableCertificatesEntry.Items.Clear( );

            // Create a list, assign a group, specify key data, then add to the listview
            foreach( CertificateInfo info in certificates )
            {
                ListViewItem item = new ListViewItem( new string[] { 
                        info.Valid ? "v" : "x",
                        info.CommonName, info.ExpirationDate.ToString( ), info.FriendlyName, info.Issuer } );
                item.Tag = info;
                item.ToolTipText = info.ValidationStatus;

                // The item joins the listview before its group, so the Items index of each
                // certificate matches its position in certificates.
                availableCertificatesEntry.Items.Add( item );
                string group = invalidGroup;
                if( info.CanBeUsed )
                {
                    // Any value other than true puts a usable certificate in the other group.
                    if( info.MatchingFQDN == true )
                        group = matchingGroup;
                    else
                        group = otherGroup;
                }
                availableCertificatesEntry.Groups[ group ].Items.Add( item );
            }

            // Select specified item & focus, if specified
            if( ( selectedIndex >= 0 ) && ( selectedIndex < certificates.Count ) )
            {
                availableCertificatesEntry.Items[ selectedIndex ].Selected = true;
                availableCertificatesEntry.Focus( );
            }

            // Set the matching group header to include the selected FQDN
            availableCertificatesEntry.Groups[ matchingGroup ].Header = "Certificates for " + fqdn;

            // Ensure all groups have at least 1 item
            if( availableCertificatesEntry.Groups[ matchingGroup ].Items.Count == 0 )
            {
                // Each empty group gets one italic "None" row. These rows come after all
                // certificate rows, so they never shift certificate indices.
                ListViewItem item = availableCertificatesEntry.Items.Add( "None" );
                item.Tag = nullItemTag;
                item.Font = new Font( item.Font, FontStyle.Italic );
                availableCertificatesEntry.Groups[ matchingGroup ].Items.Add( item );
            }
            if( availableCertificatesEntry.Groups[ otherGroup ].Items.Count == 0 )
            {
                ListViewItem item = availableCertificatesEntry.Items.Add( "None" );
                item.Tag = nullItemTag;
                item.Font = new Font( item.Font, FontStyle.Italic );
                availableCertificatesEntry.Groups[ otherGroup ].Items.Add( item );
            }
            if( availableCertificatesEntry.Groups[ invalidGroup ].Items.Count == 0 )
            {
                ListViewItem item = availableCertificatesEntry.Items.Add( "None" );
                item.Tag = nullItemTag;
                item.Font = new Font( item.Font, FontStyle.Italic );
                availableCertificatesEntry.Groups[ invalidGroup ].Items.Add( item );
            }
        }

        /// <summary>
        /// Update state data to match current control contents, if needed.
        /// </summary>
        private void ExtractUI( )
        {
            if( InvokeRequired )
            {
                // Ensure UI actions run on proper thread
                Invoke( new Action( () =>
                    {
                        ExtractUI( );
                    } ) );
                return;
            }

            // With no selection the previous selectedIndex is kept. MultiSelect is off, so the
            // first selected index is the only one.
            if( availableCertificatesEntry.SelectedIndices.Count > 0 )
            {
                int index = availableCertificatesEntry.SelectedIndices[ 0 ];
                // Selecting a "None" row counts as no selection.
                if( availableCertificatesEntry.Items[ index ].Tag != nullItemTag )
                    selectedIndex = index;
                else
                    selectedIndex = -1;
            }
        }

        /// <summary>
        /// Tell wizard to rebuild the certificate list.
        /// </summary>
        private void NotifyRequestRefresh()
        {
            // Copying the delegate first means a handler removed after the null check cannot cause
            // a null call.
            EventHandler tmp = RequestRefresh;
            if (tmp != null)
                tmp(this, new EventArgs());
        }

        /// <summary>
        /// Tell wizard to run the certificate wizard.
        /// </summary>
        private void NotifyRequestWizard( )
        {
            EventHandler tmp = RequestWizard;
            if( tmp != null )
                tmp( this, new EventArgs( ) );
        }

        /// <summary>
        /// Focus on the control list.
        /// </summary>
        public override void ResetDefaultFocus( )
        {
            availableCertificatesEntry.Focus( );
        }

        /// <summary>
        /// Perform rebuild request.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void refreshButton_Click(object sender, EventArgs e)
        {
            NotifyRequestRefresh();
        }

        /// <summary>
        /// Perform run-wizard request.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void generateButton_Click( object sender, EventArgs e )
        {
            NotifyRequestWizard( );
        }

        #endregion

    }
}
