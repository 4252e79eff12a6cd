using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data {
    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="Proxy.Data.Model", Name="PrxActiveMaster")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class PrxActiveMaster : EntityObject {
        #region Factory Method
        /// <summary>
        /// Create a new PrxActiveMaster object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="gatewayId">Initial value of the GatewayId property.</param>
        /// <param name="processId">Initial value of the ProcessId property.</param>
        /// <param name="applicationName">Initial value of the ApplicationName property.</param>
        /// <param name="masterId">Initial value of the MasterId property.</param>
        /// <param name="hostKey">Initial value of the HostKey property.</param>
        /// <param name="masterKey">Initial value of the MasterKey property.</param>
        /// <param name="encryptionDescription">Initial value of the EncryptionDescription property.</param>
        /// <param name="masterUser">Initial value of the MasterUser property.</param>
        /// <param name="ipAddress">Initial value of the IpAddress property.</param>
        /// <param name="authenticatedUser">Initial value of the AuthenticatedUser property.</param>
        /// <param name="protocol">Initial value of the Protocol property.</param>
        /// <param name="isEncrypted">Initial value of the IsEncrypted property.</param>
        /// <param name="hasInputControl">Initial value of the HasInputControl property.</param>
        /// <param name="enumService">Initial value of the EnumService property.</param>
        /// <param name="startTime">Initial value of the StartTime property.</param>
        /// <param name="identityId">Initial value of the IdentityId property.</param>
        /// <param name="ipAddressSortable">Initial value of the IpAddressSortable property.</param>
        public static PrxActiveMaster CreatePrxActiveMaster(global::System.Guid id, global::System.Guid gatewayId, global::System.Guid processId, global::System.String applicationName, global::System.Int64 masterId, global::System.String hostKey, global::System.String masterKey, global::System.String encryptionDescription, global::System.String masterUser, global::System.String ipAddress, global::System.String authenticatedUser, global::System.String protocol, global::System.Boolean isEncrypted, global::System.Boolean hasInputControl, global::System.Byte enumService, global::System.DateTime startTime, global::System.Int32 identityId, global::System.String ipAddressSortable) {
            PrxActiveMaster prxActiveMaster = new PrxActiveMaster();
            prxActiveMaster.Id = id;
            prxActiveMaster.GatewayId = gatewayId;
            prxActiveMaster.ProcessId = processId;
            prxActiveMaster.ApplicationName = applicationName;
            prxActiveMaster.MasterId = masterId;
            prxActiveMaster.HostKey = hostKey;
            prxActiveMaster.MasterKey = masterKey;
            prxActiveMaster.EncryptionDescription = encryptionDescription;
            prxActiveMaster.MasterUser = masterUser;
            prxActiveMaster.IpAddress = ipAddress;
            prxActiveMaster.AuthenticatedUser = authenticatedUser;
            prxActiveMaster.Protocol = protocol;
            prxActiveMaster.IsEncrypted = isEncrypted;
            prxActiveMaster.HasInputControl = hasInputControl;
            prxActiveMaster.EnumService = enumService;
            prxActiveMaster.StartTime = startTime;
            prxActiveMaster.IdentityId = identityId;
            prxActiveMaster.IpAddressSortable = ipAddressSortable;
            return prxActiveMaster;
        }
        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid Id {
            get {
                return _Id;
            }
            set {
                if (_Id != value) {
                    OnIdChanging(value);
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value, "Id");
                    ReportPropertyChanged("Id");
                    OnIdChanged();
                }
            }
        }
        private global::System.Guid _Id;
        partial void OnIdChanging(global::System.Guid value);
        partial void OnIdChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid GatewayId {
            get {
                return _GatewayId;
            }
            set {
                OnGatewayIdChanging(value);
                ReportPropertyChanging("GatewayId");
                _GatewayId = StructuralObject.SetValidValue(value, "GatewayId");
                ReportPropertyChanged("GatewayId");
                OnGatewayIdChanged();
            }
        }
        private global::System.Guid _GatewayId;
        partial void OnGatewayIdChanging(global::System.Guid value);
        partial void OnGatewayIdChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid ProcessId {
            get {
                return _ProcessId;
            }
            set {
                OnProcessIdChanging(value);
                ReportPropertyChanging("ProcessId");
                _ProcessId = StructuralObject.SetValidValue(value, "ProcessId");
                ReportPropertyChanged("ProcessId");
                OnProcessIdChanged();
            }
        }
        private global::System.Guid _ProcessId;
        partial void OnProcessIdChanging(global::System.Guid value);
        partial void OnProcessIdChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ApplicationName {
            get {
                return _ApplicationName;
            }
            set {
                OnApplicationNameChanging(value);
                ReportPropertyChanging("ApplicationName");
                _ApplicationName = StructuralObject.SetValidValue(value, false, "ApplicationName");
                ReportPropertyChanged("ApplicationName");
                OnApplicationNameChanged();
            }
        }
        private global::System.String _ApplicationName;
        partial void OnApplicationNameChanging(global::System.String value);
        partial void OnApplicationNameChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 MasterId {
            get {
                return _MasterId;
            }
            set {
                OnMasterIdChanging(value);
                ReportPropertyChanging("MasterId");
                _MasterId = StructuralObject.SetValidValue(value, "MasterId");
                ReportPropertyChanged("MasterId");
                OnMasterIdChanged();
            }
        }
        private global::System.Int64 _MasterId;
        partial void OnMasterIdChanging(global::System.Int64 value);
        partial void OnMasterIdChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String HostKey {
            get {
                return _HostKey;
            }
            set {
                OnHostKeyChanging(value);
                ReportPropertyChanging("HostKey");
                _HostKey = StructuralObject.SetValidValue(value, false, "HostKey");
                ReportPropertyChanged("HostKey");
                OnHostKeyChanged();
            }
        }
        private global::System.String _HostKey;
        partial void OnHostKeyChanging(global::System.String value);
        partial void OnHostKeyChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String MasterKey {
            get {
                return _MasterKey;
            }
            set {
                OnMasterKeyChanging(value);
                ReportPropertyChanging("MasterKey");
                _MasterKey = StructuralObject.SetValidValue(value, false, "MasterKey");
                ReportPropertyChanged("MasterKey");
                OnMasterKeyChanged();
            }
        }
        private global::System.String _MasterKey;
        partial void OnMasterKeyChanging(global::System.String value);
        partial void OnMasterKeyChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String EncryptionDescription {
            get {
                return _EncryptionDescription;
            }
            set {
                OnEncryptionDescriptionChanging(value);
                ReportPropertyChanging("EncryptionDescription");
                _EncryptionDescription = StructuralObject.SetValidValue(value, false, "EncryptionDescription");
                ReportPropertyChanged("EncryptionDescription");
                OnEncryptionDescriptionChanged();
            }
        }
        private global::System.String _EncryptionDescription;
        partial void OnEncryptionDescriptionChanging(global::System.String value);
        partial void OnEncryptionDescriptionChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String MasterUser {
            get {
                return _MasterUser;
            }
            set {
                OnMasterUserChanging(value);
                ReportPropertyChanging("MasterUser");
                _MasterUser = StructuralObject.SetValidValue(value, false, "MasterUser");
                ReportPropertyChanged("MasterUser");
                OnMasterUserChanged();
            }
        }
        private global::System.String _MasterUser;
        partial void OnMasterUserChanging(global::System.String value);
        partial void OnMasterUserChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String IpAddress {
            get {
                return _IpAddress;
            }
            set {
                OnIpAddressChanging(value);
                ReportPropertyChanging("IpAddress");
                _IpAddress = StructuralObject.SetValidValue(value, false, "IpAddress");
                ReportPropertyChanged("IpAddress");
                OnIpAddressChanged();
            }
        }
        private global::System.String _IpAddress;
        partial void OnIpAddressChanging(global::System.String value);
        partial void OnIpAddressChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String MachineName {
            get {
                return _MachineName;
            }
            set {
                OnMachineNameChanging(value);
                ReportPropertyChanging("MachineName");
                _MachineName = StructuralObject.SetValidValue(value, true, "MachineName");
                ReportPropertyChanged("MachineName");
                OnMachineNameChanged();
            }
        }
        private global::System.String _MachineName;
        partial void OnMachineNameChanging(global::System.String value);
        partial void OnMachineNameChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AuthenticatedUser {
            get {
                return _AuthenticatedUser;
            }
            set {
                OnAuthenticatedUserChanging(value);
                ReportPropertyChanging("AuthenticatedUser");
                _AuthenticatedUser = StructuralObject.SetValidValue(value, false, "AuthenticatedUser");
                ReportPropertyChanged("AuthenticatedUser");
                OnAuthenticatedUserChanged();
            }
        }
        private global::System.String _AuthenticatedUser;
        partial void OnAuthenticatedUserChanging(global::System.String value);
        partial void OnAuthenticatedUserChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Protocol {
            get {
                return _Protocol;
            }
            set {
                OnProtocolChanging(value);
                ReportPropertyChanging("Protocol");
                _Protocol = StructuralObject.SetValidValue(value, false, "Protocol");
                ReportPropertyChanged("Protocol");
                OnProtocolChanged();
            }
        }
        private global::System.String _Protocol;
        partial void OnProtocolChanging(global::System.String value);
        partial void OnProtocolChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> Port {
            get {
                return _Port;
            }
            set {
                OnPortChanging(value);
                ReportPropertyChanging("Port");
                _Port = StructuralObject.SetValidValue(value, "Port");
                ReportPropertyChanged("Port");
                OnPortChanged();
            }
        }
        private Nullable<global::System.Int32> _Port;
        partial void OnPortChanging(Nullable<global::System.Int32> value);
        partial void OnPortChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsEncrypted {
            get {
                return _IsEncrypted;
            }
            set {
                OnIsEncryptedChanging(value);
                ReportPropertyChanging("IsEncrypted");
                _IsEncrypted = StructuralObject.SetValidValue(value, "IsEncrypted");
                ReportPropertyChanged("IsEncrypted");
                OnIsEncryptedChanged();
            }
        }
        private global::System.Boolean _IsEncrypted;
        partial void OnIsEncryptedChanging(global::System.Boolean value);
        partial void OnIsEncryptedChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean HasInputControl {
            get {
                return _HasInputControl;
            }
            set {
                OnHasInputControlChanging(value);
                ReportPropertyChanging("HasInputControl");
                _HasInputControl = StructuralObject.SetValidValue(value, "HasInputControl");
                ReportPropertyChanged("HasInputControl");
                OnHasInputControlChanged();
            }
        }
        private global::System.Boolean _HasInputControl;
        partial void OnHasInputControlChanging(global::System.Boolean value);
        partial void OnHasInputControlChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte EnumService {
            get {
                return _EnumService;
            }
            set {
                OnEnumServiceChanging(value);
                ReportPropertyChanging("EnumService");
                _EnumService = StructuralObject.SetValidValue(value, "EnumService");
                ReportPropertyChanged("EnumService");
                OnEnumServiceChanged();
            }
        }
        private global::System.Byte _EnumService;
        partial void OnEnumServiceChanging(global::System.Byte value);
        partial void OnEnumServiceChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime StartTime {
            get {
                return _StartTime;
            }
            set {
                OnStartTimeChanging(value);
                ReportPropertyChanging("StartTime");
                _StartTime = StructuralObject.SetValidValue(value, "StartTime");
                ReportPropertyChanged("StartTime");
                OnStartTimeChanged();
            }
        }
        private global::System.DateTime _StartTime;
        partial void OnStartTimeChanging(global::System.DateTime value);
        partial void OnStartTimeChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> UserCategory {
            get {
                return _UserCategory;
            }
            set {
                OnUserCategoryChanging(value);
                ReportPropertyChanging("UserCategory");
                _UserCategory = StructuralObject.SetValidValue(value, "UserCategory");
                ReportPropertyChanged("UserCategory");
                OnUserCategoryChanged();
            }
        }
        private Nullable<global::System.Int32> _UserCategory;
        partial void OnUserCategoryChanging(Nullable<global::System.Int32> value);
        partial void OnUserCategoryChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String SessionKey {
            get {
                return _SessionKey;
            }
            set {
                OnSessionKeyChanging(value);
                ReportPropertyChanging("SessionKey");
                _SessionKey = StructuralObject.SetValidValue(value, true, "SessionKey");
                ReportPropertyChanged("SessionKey");
                OnSessionKeyChanged();
            }
        }
        private global::System.String _SessionKey;
        partial void OnSessionKeyChanging(global::System.String value);
        partial void OnSessionKeyChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String AuthPackageName {
            get {
                return _AuthPackageName;
            }
            set {
                OnAuthPackageNameChanging(value);
                ReportPropertyChanging("AuthPackageName");
                _AuthPackageName = StructuralObject.SetValidValue(value, true, "AuthPackageName");
                ReportPropertyChanged("AuthPackageName");
                OnAuthPackageNameChanged();
            }
        }
        private global::System.String _AuthPackageName;
        partial void OnAuthPackageNameChanging(global::System.String value);
        partial void OnAuthPackageNameChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 IdentityId {
            get {
                return _IdentityId;
            }
            set {
                OnIdentityIdChanging(value);
                ReportPropertyChanging("IdentityId");
                _IdentityId = StructuralObject.SetValidValue(value, "IdentityId");
                ReportPropertyChanged("IdentityId");
                OnIdentityIdChanged();
            }
        }
        private global::System.Int32 _IdentityId;
        partial void OnIdentityIdChanging(global::System.Int32 value);
        partial void OnIdentityIdChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String IpAddressSortable {
            get {
                return _IpAddressSortable;
            }
            set {
                OnIpAddressSortableChanging(value);
                ReportPropertyChanging("IpAddressSortable");
                _IpAddressSortable = StructuralObject.SetValidValue(value, false, "IpAddressSortable");
                ReportPropertyChanged("IpAddressSortable");
                OnIpAddressSortableChanged();
            }
        }
        private global::System.String _IpAddressSortable;
        partial void OnIpAddressSortableChanging(global::System.String value);
        partial void OnIpAddressSortableChanged();
        #endregion

    
    }

    #endregion

    
}
