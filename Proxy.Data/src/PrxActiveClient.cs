using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data
{
    /// <summary>
    /// The type that EDM will consider an instance of the PrxActiveClient EntityType.
    /// </summary>
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="Proxy.Data.Model", Name="PrxActiveClient")]
    [DataContractAttribute(IsReference=true)]
    public class PrxActiveClient : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new PrxActiveClient object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="gatewayId">Initial value of the GatewayId property.</param>
        /// <param name="processId">Initial value of the ProcessId property.</param>
        /// <param name="applicationName">Initial value of the ApplicationName property.</param>
        /// <param name="clientKey">Initial value of the ClientKey property.</param>
        /// <param name="encryptionDescription">Initial value of the EncryptionDescription property.</param>
        /// <param name="clientUser">Initial value of the ClientUser property.</param>
        /// <param name="ipAddress">Initial value of the IpAddress property.</param>
        /// <param name="authenticatedUser">Initial value of the AuthenticatedUser property.</param>
        /// <param name="authenticationMethod">Initial value of the AuthenticationMethod property.</param>
        /// <param name="protocol">Initial value of the Protocol property.</param>
        /// <param name="isEncrypted">Initial value of the IsEncrypted property.</param>
        /// <param name="startTime">Initial value of the StartTime property.</param>
        /// <param name="identityId">Initial value of the IdentityId property.</param>
        /// <param name="ipAddressSortable">Initial value of the IpAddressSortable property.</param>
        public static PrxActiveClient CreatePrxActiveClient(global::System.Guid id, global::System.Guid gatewayId, global::System.Guid processId, global::System.String applicationName, global::System.String clientKey, global::System.String encryptionDescription, global::System.String clientUser, global::System.String ipAddress, global::System.String authenticatedUser, global::System.String authenticationMethod, global::System.String protocol, global::System.Boolean isEncrypted, global::System.DateTime startTime, global::System.Int32 identityId, global::System.String ipAddressSortable)
        {
            // Every non-nullable property is set here, including the string ones that throw on
            // null; only MachineName and Port are left unset and default to null.
            PrxActiveClient prxActiveClient = new PrxActiveClient();
            // Id is the entity key and must be assigned before the object is added to a context.
            prxActiveClient.Id = id;
            prxActiveClient.GatewayId = gatewayId;
            prxActiveClient.ProcessId = processId;
            prxActiveClient.ApplicationName = applicationName;
            prxActiveClient.ClientKey = clientKey;
            prxActiveClient.EncryptionDescription = encryptionDescription;
            prxActiveClient.ClientUser = clientUser;
            // IpAddress and IpAddressSortable are two separate required columns; this factory does
            // not derive one from the other, so the caller must keep them consistent.
            prxActiveClient.IpAddress = ipAddress;
            prxActiveClient.AuthenticatedUser = authenticatedUser;
            prxActiveClient.AuthenticationMethod = authenticationMethod;
            prxActiveClient.Protocol = protocol;
            prxActiveClient.IsEncrypted = isEncrypted;
            // StartTime is non-nullable; if the caller passes DateTime.MinValue it is stored as
            // is, and some database date types cannot hold it.
            prxActiveClient.StartTime = startTime;
            // IdentityId is a plain integer column here, not a key.
            prxActiveClient.IdentityId = identityId;
            // The last required argument; a null here throws after all earlier properties are
            // already set, and the half-built object is discarded.
            prxActiveClient.IpAddressSortable = ipAddressSortable;
            return prxActiveClient;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Id in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // Key setter: skipping equal values avoids change events, so re-setting the same
                // Guid on a tracked entity is harmless.
                if (_Id != value)
                {
                    this.ReportPropertyChanging("Id");
                    // Guid is a value type, so this validation only passes the value through;
                    // Guid.Empty is accepted.
                    _Id = StructuralObject.SetValidValue(value, "Id");
                    this.ReportPropertyChanged("Id");
                }
            }
        }
        private global::System.Guid _Id;
    
        /// <summary>
        /// There are no comments for GatewayId in the schema.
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
                this.ReportPropertyChanging("GatewayId");
                // No equality check; every assignment marks the property modified for a tracked
                // entity.
                _GatewayId = StructuralObject.SetValidValue(value, "GatewayId");
                this.ReportPropertyChanged("GatewayId");
            }
        }
        private global::System.Guid _GatewayId;
    
        /// <summary>
        /// There are no comments for ProcessId in the schema.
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
                this.ReportPropertyChanging("ProcessId");
                _ProcessId = StructuralObject.SetValidValue(value, "ProcessId");
                this.ReportPropertyChanged("ProcessId");
            }
        }
        private global::System.Guid _ProcessId;
    
        /// <summary>
        /// There are no comments for ApplicationName in the schema.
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
                this.ReportPropertyChanging("ApplicationName");
                // A false argument rejects null; empty strings are still accepted.
                _ApplicationName = StructuralObject.SetValidValue(value, false, "ApplicationName");
                this.ReportPropertyChanged("ApplicationName");
            }
        }
        private global::System.String _ApplicationName;
    
        /// <summary>
        /// There are no comments for ClientKey in the schema.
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
                this.ReportPropertyChanging("ClientKey");
                // Null is rejected for ClientKey; the setter does no format or length check.
                _ClientKey = StructuralObject.SetValidValue(value, false, "ClientKey");
                this.ReportPropertyChanged("ClientKey");
            }
        }
        private global::System.String _ClientKey;
    
        /// <summary>
        /// There are no comments for EncryptionDescription in the schema.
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
                this.ReportPropertyChanging("EncryptionDescription");
                // EncryptionDescription is required even though IsEncrypted is a separate flag, so
                // unencrypted sessions still need a non-null string.
                _EncryptionDescription = StructuralObject.SetValidValue(value, false, "EncryptionDescription");
                this.ReportPropertyChanged("EncryptionDescription");
            }
        }
        private global::System.String _EncryptionDescription;
    
        /// <summary>
        /// There are no comments for ClientUser in the schema.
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
                this.ReportPropertyChanging("ClientUser");
                _ClientUser = StructuralObject.SetValidValue(value, false, "ClientUser");
                this.ReportPropertyChanged("ClientUser");
            }
        }
        private global::System.String _ClientUser;
    
        /// <summary>
        /// There are no comments for IpAddress in the schema.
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
                this.ReportPropertyChanging("IpAddress");
                // Stored as given, with no parsing; ordering by address is meant to use
                // IpAddressSortable.
                _IpAddress = StructuralObject.SetValidValue(value, false, "IpAddress");
                this.ReportPropertyChanged("IpAddress");
            }
        }
        private global::System.String _IpAddress;
    
        /// <summary>
        /// There are no comments for MachineName in the schema.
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
                this.ReportPropertyChanging("MachineName");
                // MachineName is the only nullable string on this entity; the true argument lets
                // null through.
                _MachineName = StructuralObject.SetValidValue(value, true, "MachineName");
                this.ReportPropertyChanged("MachineName");
            }
        }
        private global::System.String _MachineName;
    
        /// <summary>
        /// There are no comments for AuthenticatedUser in the schema.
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
                this.ReportPropertyChanging("AuthenticatedUser");
                // Required, so a session record cannot be saved without a non-null authenticated
                // user string.
                _AuthenticatedUser = StructuralObject.SetValidValue(value, false, "AuthenticatedUser");
                this.ReportPropertyChanged("AuthenticatedUser");
            }
        }
        private global::System.String _AuthenticatedUser;
    
        /// <summary>
        /// There are no comments for AuthenticationMethod in the schema.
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
                this.ReportPropertyChanging("AuthenticationMethod");
                _AuthenticationMethod = StructuralObject.SetValidValue(value, false, "AuthenticationMethod");
                this.ReportPropertyChanged("AuthenticationMethod");
            }
        }
        private global::System.String _AuthenticationMethod;
    
        /// <summary>
        /// There are no comments for Protocol in the schema.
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
                this.ReportPropertyChanging("Protocol");
                _Protocol = StructuralObject.SetValidValue(value, false, "Protocol");
                this.ReportPropertyChanged("Protocol");
            }
        }
        private global::System.String _Protocol;
    
        /// <summary>
        /// There are no comments for Port in the schema.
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
                this.ReportPropertyChanging("Port");
                // Port is nullable and left out of the factory; null is stored as a database NULL.
                _Port = StructuralObject.SetValidValue(value, "Port");
                this.ReportPropertyChanged("Port");
            }
        }
        private Nullable<global::System.Int32> _Port;
    
        /// <summary>
        /// There are no comments for IsEncrypted in the schema.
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
                this.ReportPropertyChanging("IsEncrypted");
                // A bool has no invalid values; the call keeps the tracking pattern.
                _IsEncrypted = StructuralObject.SetValidValue(value, "IsEncrypted");
                this.ReportPropertyChanged("IsEncrypted");
            }
        }
        private global::System.Boolean _IsEncrypted;
    
        /// <summary>
        /// There are no comments for StartTime in the schema.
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
                this.ReportPropertyChanging("StartTime");
                // No time zone conversion is made; the Kind of the DateTime passed in is kept.
                _StartTime = StructuralObject.SetValidValue(value, "StartTime");
                this.ReportPropertyChanged("StartTime");
            }
        }
        private global::System.DateTime _StartTime;
    
        /// <summary>
        /// There are no comments for IdentityId in the schema.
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
                this.ReportPropertyChanging("IdentityId");
                _IdentityId = StructuralObject.SetValidValue(value, "IdentityId");
                this.ReportPropertyChanged("IdentityId");
            }
        }
        private global::System.Int32 _IdentityId;
    
        /// <summary>
        /// There are no comments for IpAddressSortable in the schema.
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
                this.ReportPropertyChanging("IpAddressSortable");
                // Null is rejected; the setter neither computes nor checks this value against
                // IpAddress.
                _IpAddressSortable = StructuralObject.SetValidValue(value, false, "IpAddressSortable");
                this.ReportPropertyChanged("IpAddressSortable");
            }
        }
        private global::System.String _IpAddressSortable;

        #endregion
    }
}
