using System;
using System.Collections.Generic;

namespace Microsoft.Azure.ActiveDirectory.GraphClient.Internal
{
    ///<summary>
    ///There are no comments for TenantDetail in the schema.
    ///</summary>
    [System.Data.Services.Common.DataServiceKeyAttribute("objectId")]
    public class TenantDetail : DirectoryObject
    {
        ///<summary>
        /// Create a new TenantDetail.
        ///</summary>
        public TenantDetail() 
              : base(new Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail(dontCreateProxy: true))
        {
            // The public TenantDetail is created without a proxy, then bound back to this instance
            // so both see the same state.
            _proxy.SetProxy(this);
        }

        /// <summary>
        /// Used when the wrapper creates this object, so it does not make another wrapper.
        /// </summary>
        internal TenantDetail(bool dontCreateProxy) : base(dontCreateProxy) { }

        /// <summary>
        /// Initializes a new TenantDetail.
        /// </summary>
        /// <param name="proxy">The proxy that will service our interface implementation.</param>
        protected TenantDetail(Microsoft.Azure.ActiveDirectory.GraphClient.Extensions.GraphObject proxy) : base(proxy) { }

        ///<summary>
        /// There are no comments for Property assignedPlans in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.AssignedPlan> assignedPlans
        {
            // Complex-type list: a new TranslatingComplexTypeList on each get, over the wrapper's
            // AssignedPlans.
            get { return new TranslatingComplexTypeList<Microsoft.Azure.ActiveDirectory.GraphClient.AssignedPlan, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.AssignedPlan>(((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).AssignedPlans); }
        }
        
        ///<summary>
        /// There are no comments for Property city in the schema.
        ///</summary>
        public string city
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).City; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).City = value; }
        }
        
        ///<summary>
        /// There are no comments for Property companyLastDirSyncTime in the schema.
        ///</summary>
        public Nullable<System.DateTime> companyLastDirSyncTime
        {
            // Null when the value was never set or not returned.
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).CompanyLastDirSyncTime; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).CompanyLastDirSyncTime = value; }
        }
        
        ///<summary>
        /// There are no comments for Property country in the schema.
        ///</summary>
        public string country
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).Country; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).Country = value; }
        }
        
        ///<summary>
        /// There are no comments for Property countryLetterCode in the schema.
        ///</summary>
        public string countryLetterCode
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).CountryLetterCode; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).CountryLetterCode = value; }
        }
        
        ///<summary>
        /// There are no comments for Property dirSyncEnabled in the schema.
        ///</summary>
        public Nullable<bool> dirSyncEnabled
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).DirSyncEnabled; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).DirSyncEnabled = value; }
        }
        
        ///<summary>
        /// There are no comments for Property displayName in the schema.
        ///</summary>
        public string displayName
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).DisplayName; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).DisplayName = value; }
        }
        
        ///<summary>
        /// There are no comments for Property marketingNotificationEmails in the schema.
        ///</summary>
        public System.Collections.Generic.IList<System.String> marketingNotificationEmails
        {
            // The string lists on this class have no setter and are shared with the wrapper;
            // change them in place.
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).MarketingNotificationEmails; }
        }
        
        ///<summary>
        /// There are no comments for Property postalCode in the schema.
        ///</summary>
        public string postalCode
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).PostalCode; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).PostalCode = value; }
        }
        
        ///<summary>
        /// There are no comments for Property preferredLanguage in the schema.
        ///</summary>
        public string preferredLanguage
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).PreferredLanguage; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).PreferredLanguage = value; }
        }
        
        ///<summary>
        /// There are no comments for Property provisionedPlans in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.ProvisionedPlan> provisionedPlans
        {
            // Same pattern as assignedPlans, but with ProvisionedPlan items.
            get { return new TranslatingComplexTypeList<Microsoft.Azure.ActiveDirectory.GraphClient.ProvisionedPlan, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.ProvisionedPlan>(((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).ProvisionedPlans); }
        }
        
        ///<summary>
        /// There are no comments for Property provisioningErrors in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.ProvisioningError> provisioningErrors
        {
            get { return new TranslatingComplexTypeList<Microsoft.Azure.ActiveDirectory.GraphClient.ProvisioningError, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.ProvisioningError>(((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).ProvisioningErrors); }
        }
        
        ///<summary>
        /// There are no comments for Property securityComplianceNotificationMails in the schema.
        ///</summary>
        public System.Collections.Generic.IList<System.String> securityComplianceNotificationMails
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).SecurityComplianceNotificationMails; }
        }
        
        ///<summary>
        /// There are no comments for Property securityComplianceNotificationPhones in the schema.
        ///</summary>
        public System.Collections.Generic.IList<System.String> securityComplianceNotificationPhones
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).SecurityComplianceNotificationPhones; }
        }
        
        ///<summary>
        /// There are no comments for Property state in the schema.
        ///</summary>
        public string state
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).State; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).State = value; }
        }
        
        ///<summary>
        /// There are no comments for Property street in the schema.
        ///</summary>
        public string street
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).Street; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).Street = value; }
        }
        
        ///<summary>
        /// There are no comments for Property technicalNotificationMails in the schema.
        ///</summary>
        public System.Collections.Generic.IList<System.String> technicalNotificationMails
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).TechnicalNotificationMails; }
        }
        
        ///<summary>
        /// There are no comments for Property telephoneNumber in the schema.
        ///</summary>
        public string telephoneNumber
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).TelephoneNumber; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).TelephoneNumber = value; }
        }
        
        ///<summary>
        /// There are no comments for Property verifiedDomains in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.VerifiedDomain> verifiedDomains
        {
            // Each get builds a new translating view over the wrapper's VerifiedDomains.
            get { return new TranslatingComplexTypeList<Microsoft.Azure.ActiveDirectory.GraphClient.VerifiedDomain, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.VerifiedDomain>(((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).VerifiedDomains); }
        }
        
        ///<summary>
        /// There are no comments for Property trustedCAsForPasswordlessAuth in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.TrustedCAsForPasswordlessAuth> trustedCAsForPasswordlessAuth
        {
            // Entity list, unlike the complex-type lists above, so it uses TranslatingEntityList.
            get { return new TranslatingEntityList<Microsoft.Azure.ActiveDirectory.GraphClient.TrustedCAsForPasswordlessAuth, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.TrustedCAsForPasswordlessAuth>(((Microsoft.Azure.ActiveDirectory.GraphClient.TenantDetail)_proxy).TrustedCAsForPasswordlessAuth); }
        }
        
    }
}
