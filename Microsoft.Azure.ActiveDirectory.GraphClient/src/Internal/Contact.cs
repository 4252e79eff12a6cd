/*
 * Presents a directory contact under the service's camel-case property names. Nearly every read
 * and write is forwarded to a GraphClient.Contact kept in _proxy. The exception is thumbnailPhoto:
 * its stream link lives in a field of this object and is announced through OnPropertyChanged.
 * Collection properties return either the proxy's own list or a translating wrapper around it,
 * depending on whether the element type differs between the two namespaces.
 */
using System;
using System.Data.Services.Client;
using System.Data.Services.Common;
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;

namespace Microsoft.Azure.ActiveDirectory.GraphClient.Internal
{
    /// <summary>
    /// Marks objectId as the entity key for the data services client; no member of that name is
    /// declared in this class.
    /// </summary>
    [DataServiceKey("objectId")]
    public class Contact : DirectoryObject
    {
        /// <summary>
        /// Holds the thumbnailPhoto link locally. Unlike every other value here it is never read
        /// from or written to _proxy, and nothing in this class copies it across.
        /// </summary>
        private DataServiceStreamLink _thumbnailPhoto;
        /// <summary>
        /// Creates a fresh GraphClient.Contact with dontCreateProxy: true as the backing object,
        /// then passes this instance to it through SetProxy. That call has to sit in the body,
        /// since a constructor initializer cannot refer to this.
        /// </summary>
        public Contact() : 
                base(new Microsoft.Azure.ActiveDirectory.GraphClient.Contact(dontCreateProxy: true))
        {
            _proxy.SetProxy(this);
        }
        /// <summary>
        /// Takes an already built backing object instead of creating one. Every accessor casts
        /// _proxy to GraphClient.Contact, so whatever ends up there must be that type or derive
        /// from it; otherwise the first property access throws InvalidCastException.
        /// </summary>
        protected Contact(Microsoft.Azure.ActiveDirectory.GraphClient.Extensions.GraphObject proxy) : 
                base(proxy)
        {
        }
        /// <summary>
        /// CA1720 flags identifiers that contain type names. The service's lowercase name is kept
        /// and the warning suppressed, as is also done for country, department and state.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720", Justification = "This is intentional API that must match the service")]
        public System.String city
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).City; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).City = value; }
        }
        public System.String companyName
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).CompanyName; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).CompanyName = value; }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720", Justification = "This is intentional API that must match the service")]
        public System.String country
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).Country; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).Country = value; }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720", Justification = "This is intentional API that must match the service")]
        public System.String department
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).Department; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).Department = value; }
        }
        /// <summary>
        /// Null passes to and from the proxy unchanged, so callers must handle null as well as true
        /// and false.
        /// </summary>
        public System.Nullable<System.Boolean> dirSyncEnabled
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).DirSyncEnabled; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).DirSyncEnabled = value; }
        }
        public System.String displayName
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).DisplayName; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).DisplayName = value; }
        }
        public System.String facsimileTelephoneNumber
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).FacsimileTelephoneNumber; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).FacsimileTelephoneNumber = value; }
        }
        public System.String givenName
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).GivenName; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).GivenName = value; }
        }
        public System.String jobTitle
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).JobTitle; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).JobTitle = value; }
        }
        public System.Nullable<System.DateTime> lastDirSyncTime
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).LastDirSyncTime; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).LastDirSyncTime = value; }
        }
        public System.String mail
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).Mail; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).Mail = value; }
        }
        public System.String mailNickname
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).MailNickname; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).MailNickname = value; }
        }
        public System.String mobile
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).Mobile; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).Mobile = value; }
        }
        public System.String physicalDeliveryOfficeName
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).PhysicalDeliveryOfficeName; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).PhysicalDeliveryOfficeName = value; }
        }
        public System.String postalCode
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).PostalCode; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).PostalCode = value; }
        }
        public IList<ProvisioningError> provisioningErrors
        {
            // Each read builds a new TranslatingComplexTypeList that pairs
            // GraphClient.ProvisioningError with the internal ProvisioningError over the proxy's
            // list. Two reads therefore return distinct wrapper objects; compare contents, not
            // references.
            get { return new TranslatingComplexTypeList<Microsoft.Azure.ActiveDirectory.GraphClient.ProvisioningError, ProvisioningError>(((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).ProvisioningErrors); }
            set { throw new System.NotImplementedException(); }
        }
        public IList<System.String> proxyAddresses
        {
            // Returned without a wrapper because the element type is string on both sides, so the
            // caller gets the proxy's list object itself.
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).ProxyAddresses; }
            set { throw new System.NotImplementedException(); }
        }
        public System.String sipProxyAddress
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).SipProxyAddress; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).SipProxyAddress = value; }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720", Justification = "This is intentional API that must match the service")]
        public System.String state
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).State; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).State = value; }
        }
        public System.String streetAddress
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).StreetAddress; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).StreetAddress = value; }
        }
        public System.String surname
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).Surname; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).Surname = value; }
        }
        public System.String telephoneNumber
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).TelephoneNumber; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contact) _proxy).TelephoneNumber = value; }
        }
        public DataServiceStreamLink thumbnailPhoto
        {
            // Read straight from the local field, not from _proxy.
            get { return _thumbnailPhoto; }
            set
            {
                // Assigning the link already held raises no notification. For example, setting the
                // same link twice in a row fires OnPropertyChanged only once.
                if (_thumbnailPhoto != value)
                {
                    _thumbnailPhoto = value;
                    // The name passed must stay equal to the property name, or listeners watching
                    // thumbnailPhoto will miss the change.
                    OnPropertyChanged("thumbnailPhoto");
                }
            }
        }
        /// <summary>
        /// Passes the flag unchanged to the base constructor. Unlike the public constructor, it
        /// neither creates a counterpart here nor calls SetProxy.
        /// </summary>
        internal Contact(bool dontCreateProxy) : 
                base(dontCreateProxy)
        {
        }
    }
}
