/*
 * Defines one tracked Entity Framework entity, PrxTriggerRule, and two complex types, AccountView
 * and ActiveClientByIdView, all mapped into the Proxy.Data.Model namespace. The entity is keyed by
 * a Guid RuleId. The complex types have no key and derive from ComplexObject, so they carry values
 * rather than identity, and their change reports go to whatever object holds them. Each type has a
 * static Create method that assigns only the non-nullable members. Every setter follows the same
 * sequence: report changing, validate through StructuralObject.SetValidValue, store, report
 * changed. The factories leave the nullable members AccountType, MachineName and Port at null.
 */
namespace Proxy.Data
{
    #region Contexts
    
    using System;
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    
    #endregion
    
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="Proxy.Data.Model", Name="PrxTriggerRule")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class PrxTriggerRule : EntityObject
    {
        /// <summary>
        /// Requires the five non-nullable columns. Assignments run in the order written, so a null
        /// actionName is caught only by the last setter, after RuleId, IsEnabled, GatewayCollection
        /// and EventFlags are already set on an object the caller never receives.
        /// </summary>
        public static PrxTriggerRule CreatePrxTriggerRule(global::System.Guid ruleId, global::System.Boolean isEnabled, global::System.Int32 gatewayCollection, global::System.Int32 eventFlags, global::System.String actionName)
        {
            return new PrxTriggerRule
            {
                RuleId = ruleId,
                IsEnabled = isEnabled,
                GatewayCollection = gatewayCollection,
                EventFlags = eventFlags,
                ActionName = actionName,
            };
        }
    
        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid RuleId 
        { 
            get
            {
                // Plain field read; no notification or validation happens on get.
                return _RuleId;
            }
            set
            {
                // Key guard: an equal Guid skips both notifications, so setting the key to its
                // current value is a no-op. This is the only guarded setter in PrxTriggerRule;
                // every other member reports a change on each assignment.
                if (_RuleId != value)
                {
                    ReportPropertyChanging("RuleId");
                    // Value-type overload: a Guid cannot be null, so the value comes back
                    // unchanged.
                    _RuleId = StructuralObject.SetValidValue(value, "RuleId");
                    ReportPropertyChanged("RuleId");
                }
            }
        }
        /// <summary>
        /// Backing field for the key; writes that bypass RuleId skip the change tracker.
        /// </summary>
        private global::System.Guid _RuleId;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsEnabled 
        { 
            get
            {
                return _IsEnabled;
            }
            set
            {
                // Changing is reported before the store so a tracking context can capture the old
                // flag; Changed, reported after it, marks the column modified.
                ReportPropertyChanging("IsEnabled");
                // A Boolean has no null state, so validation cannot fail here; only the
                // notifications around it matter.
                _IsEnabled = StructuralObject.SetValidValue(value, "IsEnabled");
                ReportPropertyChanged("IsEnabled");
            }
        }
        private global::System.Boolean _IsEnabled;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 GatewayCollection 
        { 
            get
            {
                return _GatewayCollection;
            }
            set
            {
                ReportPropertyChanging("GatewayCollection");
                // Kept verbatim as an Int32: this class has no range or allowed-value check.
                _GatewayCollection = StructuralObject.SetValidValue(value, "GatewayCollection");
                ReportPropertyChanged("GatewayCollection");
            }
        }
        private global::System.Int32 _GatewayCollection;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 EventFlags 
        { 
            get
            {
                return _EventFlags;
            }
            set
            {
                ReportPropertyChanging("EventFlags");
                // Like GatewayCollection, stored exactly as given; what individual values mean is
                // decided by the code that reads the rule.
                _EventFlags = StructuralObject.SetValidValue(value, "EventFlags");
                ReportPropertyChanged("EventFlags");
            }
        }
        private global::System.Int32 _EventFlags;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ActionName 
        { 
            get
            {
                return _ActionName;
            }
            set
            {
                ReportPropertyChanging("ActionName");
                // Non-nullable string: a null throws after ReportPropertyChanging, leaving
                // _ActionName at its previous value and skipping ReportPropertyChanged.
                _ActionName = StructuralObject.SetValidValue(value, false, "ActionName");
                ReportPropertyChanged("ActionName");
            }
        }
        private global::System.String _ActionName;

        #endregion

    
    }
    
    #endregion

    #region Complex Types
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="AccountView")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class AccountView : ComplexObject
    {
        /// <summary>
        /// Builds an AccountView from its three non-nullable members; AccountType is not a
        /// parameter and stays null. A null accountSid throws after AccountId is set, and a null
        /// accountFullName throws after both. The instance is held by no entity until a caller
        /// assigns it.
        /// </summary>
        public static AccountView CreateAccountView(global::System.Int32 accountId, global::System.String accountSid, global::System.String accountFullName)
        {
            return new AccountView
            {
                AccountId = accountId,
                AccountSid = accountSid,
                AccountFullName = accountFullName,
            };
        }
    
        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 AccountId
        {
            get
            {
                // Complex-type getters behave like the entity getters: the field is returned with
                // no side effects.
                return _AccountId;
            }
            set
            {
                // No equality guard here: complex types have no key, so every assignment reports a
                // change. As a ComplexObject, the report goes to the object that holds this
                // instance, if there is one.
                ReportPropertyChanging("AccountId");
                _AccountId = StructuralObject.SetValidValue(value, "AccountId");
                ReportPropertyChanged("AccountId");
            }
        }
        /// <summary>
        /// Stays 0 until assigned; the factory always assigns it.
        /// </summary>
        private global::System.Int32 _AccountId;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AccountSid
        {
            get
            {
                return _AccountSid;
            }
            set
            {
                ReportPropertyChanging("AccountSid");
                // Non-nullable string; a null throws and leaves _AccountSid unchanged.
                _AccountSid = StructuralObject.SetValidValue(value, false, "AccountSid");
                ReportPropertyChanged("AccountSid");
            }
        }
        private global::System.String _AccountSid;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AccountFullName
        {
            get
            {
                return _AccountFullName;
            }
            set
            {
                ReportPropertyChanging("AccountFullName");
                // Also non-nullable, so AccountSid and AccountFullName both reject null, and a
                // view without a name cannot be built through the setters.
                _AccountFullName = StructuralObject.SetValidValue(value, false, "AccountFullName");
                ReportPropertyChanged("AccountFullName");
            }
        }
        private global::System.String _AccountFullName;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String AccountType
        {
            get
            {
                return _AccountType;
            }
            set
            {
                ReportPropertyChanging("AccountType");
                // true permits null, matching IsNullable=true on this property; it is the only
                // member of AccountView that may hold null.
                _AccountType = StructuralObject.SetValidValue(value, true, "AccountType");
                ReportPropertyChanged("AccountType");
            }
        }
        /// <summary>
        /// Stays null for instances made by CreateAccountView.
        /// </summary>
        private global::System.String _AccountType;

        #endregion

    
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="ActiveClientByIdView")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class ActiveClientByIdView : ComplexObject
    {
        /// <summary>
        /// Takes the sixteen non-nullable members in the order they are declared; MachineName and
        /// Port are omitted and remain null. Nine of the arguments are strings that are checked for
        /// null as they are assigned, and the first null one throws and ends the initializer. For
        /// example, a null clientKey leaves Id, GatewayId, ProcessId and ApplicationName set and
        /// throws before EncryptionDescription is reached.
        /// </summary>
        public static ActiveClientByIdView CreateActiveClientByIdView(global::System.Guid id, global::System.Guid gatewayId, global::System.Guid processId, global::System.String applicationName, global::System.String clientKey, global::System.String encryptionDescription, global::System.String clientUser, global::System.String ipAddress, global::System.String authenticatedUser, global::System.String authenticationMethod, global::System.String protocol, global::System.Boolean isEncrypted, global::System.DateTime startTime, global::System.Int32 identityId, global::System.String ipAddressSortable, global::System.Int32 userCategory)
        {
            return new ActiveClientByIdView
            {
                Id = id,
                GatewayId = gatewayId,
                ProcessId = processId,
                ApplicationName = applicationName,
                ClientKey = clientKey,
                EncryptionDescription = encryptionDescription,
                ClientUser = clientUser,
                IpAddress = ipAddress,
                AuthenticatedUser = authenticatedUser,
                AuthenticationMethod = authenticationMethod,
                Protocol = protocol,
                IsEncrypted = isEncrypted,
                StartTime = startTime,
                IdentityId = identityId,
                IpAddressSortable = ipAddressSortable,
                UserCategory = userCategory,
            };
        }
    
        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid Id
        {
            get
            {
                // Returned as stored; getters in this type never validate.
                return _Id;
            }
            set
            {
                ReportPropertyChanging("Id");
                // Id is declared with EntityKeyProperty=false: a complex type carries no identity,
                // so two instances may hold the same Id, and the setter does not compare before
                // reporting.
                _Id = StructuralObject.SetValidValue(value, "Id");
                ReportPropertyChanged("Id");
            }
        }
        private global::System.Guid _Id;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid GatewayId
        {
            get
            {
                return _GatewayId;
            }
            set
            {
                ReportPropertyChanging("GatewayId");
                // Value-type overload: there is nothing to reject, and the Guid is returned
                // unchanged.
                _GatewayId = StructuralObject.SetValidValue(value, "GatewayId");
                ReportPropertyChanged("GatewayId");
            }
        }
        private global::System.Guid _GatewayId;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid ProcessId
        {
            get
            {
                return _ProcessId;
            }
            set
            {
                ReportPropertyChanging("ProcessId");
                // Reported to the owning object like every setter here; ProcessId, GatewayId and
                // Id are independent, and none is derived from another.
                _ProcessId = StructuralObject.SetValidValue(value, "ProcessId");
                ReportPropertyChanged("ProcessId");
            }
        }
        private global::System.Guid _ProcessId;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ApplicationName
        {
            get
            {
                return _ApplicationName;
            }
            set
            {
                ReportPropertyChanging("ApplicationName");
                // From here on, every string member except MachineName passes false: null throws
                // and the field keeps its earlier value.
                _ApplicationName = StructuralObject.SetValidValue(value, false, "ApplicationName");
                ReportPropertyChanged("ApplicationName");
            }
        }
        private global::System.String _ApplicationName;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ClientKey
        {
            get
            {
                return _ClientKey;
            }
            set
            {
                ReportPropertyChanging("ClientKey");
                // Held only as text; nothing beyond the null test checks format or length.
                _ClientKey = StructuralObject.SetValidValue(value, false, "ClientKey");
                ReportPropertyChanged("ClientKey");
            }
        }
        private global::System.String _ClientKey;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String EncryptionDescription
        {
            get
            {
                return _EncryptionDescription;
            }
            set
            {
                ReportPropertyChanging("EncryptionDescription");
                // Required even when IsEncrypted is false, since the column is non-nullable and
                // the factory demands both.
                _EncryptionDescription = StructuralObject.SetValidValue(value, false, "EncryptionDescription");
                ReportPropertyChanged("EncryptionDescription");
            }
        }
        private global::System.String _EncryptionDescription;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ClientUser
        {
            get
            {
                return _ClientUser;
            }
            set
            {
                ReportPropertyChanging("ClientUser");
                // ClientUser and AuthenticatedUser are stored separately; setting one leaves the
                // other untouched.
                _ClientUser = StructuralObject.SetValidValue(value, false, "ClientUser");
                ReportPropertyChanged("ClientUser");
            }
        }
        private global::System.String _ClientUser;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String IpAddress
        {
            get
            {
                return _IpAddress;
            }
            set
            {
                ReportPropertyChanging("IpAddress");
                // IpAddress and IpAddressSortable are two independent strings; nothing in this
                // class derives one from the other, so a change to one does not reach the other.
                _IpAddress = StructuralObject.SetValidValue(value, false, "IpAddress");
                ReportPropertyChanged("IpAddress");
            }
        }
        private global::System.String _IpAddress;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String MachineName
        {
            get
            {
                return _MachineName;
            }
            set
            {
                ReportPropertyChanging("MachineName");
                // Nullable string: true lets null through, and the factory never sets it, so it
                // stays null unless assigned.
                _MachineName = StructuralObject.SetValidValue(value, true, "MachineName");
                ReportPropertyChanged("MachineName");
            }
        }
        private global::System.String _MachineName;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AuthenticatedUser
        {
            get
            {
                return _AuthenticatedUser;
            }
            set
            {
                ReportPropertyChanging("AuthenticatedUser");
                _AuthenticatedUser = StructuralObject.SetValidValue(value, false, "AuthenticatedUser");
                ReportPropertyChanged("AuthenticatedUser");
            }
        }
        private global::System.String _AuthenticatedUser;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AuthenticationMethod
        {
            get
            {
                return _AuthenticationMethod;
            }
            set
            {
                ReportPropertyChanging("AuthenticationMethod");
                // Checked only for null, like the other required strings.
                _AuthenticationMethod = StructuralObject.SetValidValue(value, false, "AuthenticationMethod");
                ReportPropertyChanged("AuthenticationMethod");
            }
        }
        private global::System.String _AuthenticationMethod;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Protocol
        {
            get
            {
                return _Protocol;
            }
            set
            {
                ReportPropertyChanging("Protocol");
                // Protocol is text, separate from the nullable Port below; neither setter looks at
                // the other.
                _Protocol = StructuralObject.SetValidValue(value, false, "Protocol");
                ReportPropertyChanged("Protocol");
            }
        }
        private global::System.String _Protocol;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> Port
        {
            get
            {
                return _Port;
            }
            set
            {
                ReportPropertyChanging("Port");
                // Nullable<int> overload: null and any integer are accepted with no port range
                // check, so negative values or values above 65535 are stored as given.
                _Port = StructuralObject.SetValidValue(value, "Port");
                ReportPropertyChanged("Port");
            }
        }
        private Nullable<global::System.Int32> _Port;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsEncrypted
        {
            get
            {
                return _IsEncrypted;
            }
            set
            {
                ReportPropertyChanging("IsEncrypted");
                // A Boolean cannot be null, so only the notifications matter; in code it is not
                // tied to EncryptionDescription.
                _IsEncrypted = StructuralObject.SetValidValue(value, "IsEncrypted");
                ReportPropertyChanged("IsEncrypted");
            }
        }
        private global::System.Boolean _IsEncrypted;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime StartTime
        {
            get
            {
                return _StartTime;
            }
            set
            {
                ReportPropertyChanging("StartTime");
                // DateTime is a value type and passes through unchecked; an instance made without
                // the factory holds DateTime.MinValue until this is set.
                _StartTime = StructuralObject.SetValidValue(value, "StartTime");
                ReportPropertyChanged("StartTime");
            }
        }
        private global::System.DateTime _StartTime;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 IdentityId
        {
            get
            {
                return _IdentityId;
            }
            set
            {
                ReportPropertyChanging("IdentityId");
                // Int32 kept verbatim; nothing checks it against the Guid ids above.
                _IdentityId = StructuralObject.SetValidValue(value, "IdentityId");
                ReportPropertyChanged("IdentityId");
            }
        }
        private global::System.Int32 _IdentityId;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String IpAddressSortable
        {
            get
            {
                return _IpAddressSortable;
            }
            set
            {
                ReportPropertyChanging("IpAddressSortable");
                // Non-nullable like IpAddress; both must be non-null for the factory to succeed.
                _IpAddressSortable = StructuralObject.SetValidValue(value, false, "IpAddressSortable");
                ReportPropertyChanged("IpAddressSortable");
            }
        }
        private global::System.String _IpAddressSortable;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 UserCategory
        {
            get
            {
                return _UserCategory;
            }
            set
            {
                ReportPropertyChanging("UserCategory");
                // Last member: a plain Int32 stored without range checks; no set of allowed
                // categories is defined here.
                _UserCategory = StructuralObject.SetValidValue(value, "UserCategory");
                ReportPropertyChanged("UserCategory");
            }
        }
        private global::System.Int32 _UserCategory;

        #endregion

    
    }
    
    #endregion

}
