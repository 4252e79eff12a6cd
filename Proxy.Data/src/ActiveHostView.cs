/*
 * Defines a second Entity Framework complex type, mapped to ActiveHostView in the Proxy.Data.Model
 * conceptual namespace, that holds twenty-six scalar values: twenty-one required and five
 * nullable. Every setter calls the partial Changing hook, ReportPropertyChanging,
 * StructuralObject.SetValidValue, ReportPropertyChanged and the partial Changed hook in that
 * order, and every getter just returns its backing field. The factory fills exactly the twenty-one
 * required properties through their setters, so MasterName, Protocol, IsEncrypted, HasInputControl
 * and UserCategory start as null. Some names match properties of ActiveHostServiceView but differ
 * in nullability, for example Protocol and IsEncrypted.
 */
namespace Proxy.Data
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    [Serializable()]
    [EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="ActiveHostView")]
    [DataContractAttribute(IsReference=true)]
    public partial class ActiveHostView : ComplexObject
    {
        #region Factory Method
        /// <summary>
        /// Create a new ActiveHostView object.
        /// </summary>
        /// <param name="hostkey">Initial value of the Hostkey property.</param>
        /// <param name="masterkey">Initial value of the Masterkey property.</param>
        /// <param name="authenticatedUser">Initial value of the AuthenticatedUser property.</param>
        /// <param name="masterUser">Initial value of the MasterUser property.</param>
        /// <param name="encryptionDescription">Initial value of the EncryptionDescription property.</param>
        /// <param name="rC">Initial value of the RC property.</param>
        /// <param name="cL">Initial value of the CL property.</param>
        /// <param name="fT">Initial value of the FT property.</param>
        /// <param name="rP">Initial value of the RP property.</param>
        /// <param name="aD">Initial value of the AD property.</param>
        /// <param name="cH">Initial value of the CH property.</param>
        /// <param name="hostName">Initial value of the HostName property.</param>
        /// <param name="hostMachineName">Initial value of the HostMachineName property.</param>
        /// <param name="hostIpAddress">Initial value of the HostIpAddress property.</param>
        /// <param name="hostProtocol">Initial value of the HostProtocol property.</param>
        /// <param name="startTime">Initial value of the StartTime property.</param>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="gatewayId">Initial value of the GatewayId property.</param>
        /// <param name="applicationName">Initial value of the ApplicationName property.</param>
        /// <param name="totalCount">Initial value of the TotalCount property.</param>
        /// <param name="ipAddress">Initial value of the IpAddress property.</param>
        public static ActiveHostView CreateActiveHostView(global::System.String hostkey, global::System.String masterkey, global::System.String authenticatedUser, global::System.String masterUser, global::System.String encryptionDescription, global::System.Boolean rC, global::System.Boolean cL, global::System.Boolean fT, global::System.Boolean rP, global::System.Boolean aD, global::System.Boolean cH, global::System.String hostName, global::System.String hostMachineName, global::System.String hostIpAddress, global::System.String hostProtocol, global::System.DateTime startTime, global::System.Guid id, global::System.Guid gatewayId, global::System.String applicationName, global::System.Int32 totalCount, global::System.String ipAddress)
        {
            // The factory assigns its arguments through the setters, so each string argument
            // passes the same null check as a direct assignment, while the Boolean, Guid, DateTime
            // and Int32 arguments cannot be null.
            ActiveHostView activeHostView = new ActiveHostView();
            // The order of assignments decides how far construction gets on bad input. If hostkey
            // is null, the first setter throws a ConstraintException before anything else is set.
            // A null ipAddress fails only at the last assignment, after the other twenty values
            // are already set on an instance that is then discarded.
            activeHostView.Hostkey = hostkey;
            activeHostView.Masterkey = masterkey;
            activeHostView.AuthenticatedUser = authenticatedUser;
            activeHostView.MasterUser = masterUser;
            activeHostView.EncryptionDescription = encryptionDescription;
            activeHostView.RC = rC;
            activeHostView.CL = cL;
            activeHostView.FT = fT;
            activeHostView.RP = rP;
            activeHostView.AD = aD;
            activeHostView.CH = cH;
            activeHostView.HostName = hostName;
            activeHostView.HostMachineName = hostMachineName;
            activeHostView.HostIpAddress = hostIpAddress;
            activeHostView.HostProtocol = hostProtocol;
            activeHostView.StartTime = startTime;
            activeHostView.Id = id;
            activeHostView.GatewayId = gatewayId;
            activeHostView.ApplicationName = applicationName;
            activeHostView.TotalCount = totalCount;
            activeHostView.IpAddress = ipAddress;
            // The returned instance still has null in the five nullable properties that the
            // parameters do not cover.
            return activeHostView;
        }
        #endregion
        #region Primitive Properties
        
        /// <summary>
        /// Every property in this class carries EntityKeyProperty=false, and each setter repeats
        /// its IsNullable flag: strings marked false pass false to SetValidValue, and those marked
        /// true pass true.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Hostkey
        {
            // The getters return the backing field with no check or notice, so reading a property
            // never reaches change tracking.
            get
            {
                return _Hostkey;
            }
            // If SetValidValue throws, OnHostkeyChanging and ReportPropertyChanging have already
            // run, so a listener sees a changing notice with no matching changed notice while
            // _Hostkey keeps its old value.
            set
            {
                OnHostkeyChanging(value);
                ReportPropertyChanging("Hostkey");
                // This rejects null with a ConstraintException that names Hostkey; any non-null
                // string is stored.
                _Hostkey = StructuralObject.SetValidValue(value, false, "Hostkey");
                ReportPropertyChanged("Hostkey");
                OnHostkeyChanged();
            }
        }
        /// <summary>
        /// Null on a fresh instance even though the setter refuses null, so a default-constructed
        /// object returns null from Hostkey until it is assigned.
        /// </summary>
        private global::System.String _Hostkey;
        /// <summary>
        /// This hook receives the incoming value before it is validated, so an implementation can
        /// see a null that the next step will reject.
        /// </summary>
        partial void OnHostkeyChanging(global::System.String value);
        /// <summary>
        /// This hook runs only after the new value is stored and the changed notice is raised, so
        /// reading Hostkey inside it gives the new value.
        /// </summary>
        partial void OnHostkeyChanged();
    
        /// <summary>
        /// Masterkey is a required string handled the same way as Hostkey; the two are separate
        /// fields, and no setter copies one into the other.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Masterkey
        {
            get
            {
                return _Masterkey;
            }
            set
            {
                OnMasterkeyChanging(value);
                ReportPropertyChanging("Masterkey");
                _Masterkey = StructuralObject.SetValidValue(value, false, "Masterkey");
                ReportPropertyChanged("Masterkey");
                OnMasterkeyChanged();
            }
        }
        private global::System.String _Masterkey;
        partial void OnMasterkeyChanging(global::System.String value);
        partial void OnMasterkeyChanged();
    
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
    
        /// <summary>
        /// MasterUser is required, unlike MasterName below; the factory sets it from masterUser,
        /// and a null argument throws.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String MasterUser
        {
            get
            {
                return _MasterUser;
            }
            set
            {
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
    
        /// <summary>
        /// EncryptionDescription is required here, as it is in ActiveHostServiceView.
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
    
        /// <summary>
        /// MasterName is optional: IsNullable=true matches the true passed to SetValidValue below,
        /// and because it is not a factory parameter it stays null unless assigned.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String MasterName
        {
            get
            {
                return _MasterName;
            }
            set
            {
                OnMasterNameChanging(value);
                ReportPropertyChanging("MasterName");
                // Passing true lets SetValidValue accept null, so assigning null clears MasterName
                // and still raises both notices and calls both hooks.
                _MasterName = StructuralObject.SetValidValue(value, true, "MasterName");
                ReportPropertyChanged("MasterName");
                OnMasterNameChanged();
            }
        }
        private global::System.String _MasterName;
        partial void OnMasterNameChanging(global::System.String value);
        partial void OnMasterNameChanged();
    
        /// <summary>
        /// Protocol is a nullable string here, while HostProtocol further down is required and
        /// Protocol in ActiveHostServiceView is required too, so a null here is valid and does not
        /// throw.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Protocol
        {
            get
            {
                return _Protocol;
            }
            set
            {
                OnProtocolChanging(value);
                ReportPropertyChanging("Protocol");
                _Protocol = StructuralObject.SetValidValue(value, true, "Protocol");
                ReportPropertyChanged("Protocol");
                OnProtocolChanged();
            }
        }
        private global::System.String _Protocol;
        partial void OnProtocolChanging(global::System.String value);
        partial void OnProtocolChanged();
    
        /// <summary>
        /// RC, CL, FT, RP, AD and CH are six required Boolean properties with identical setters;
        /// each defaults to false on a fresh instance, and the factory sets all six from its rC
        /// through cH parameters.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean RC
        {
            get
            {
                return _RC;
            }
            set
            {
                OnRCChanging(value);
                ReportPropertyChanging("RC");
                // A Boolean cannot be null, so SetValidValue has nothing to reject and the value
                // goes straight into _RC.
                _RC = StructuralObject.SetValidValue(value, "RC");
                ReportPropertyChanged("RC");
                OnRCChanged();
            }
        }
        private global::System.Boolean _RC;
        partial void OnRCChanging(global::System.Boolean value);
        partial void OnRCChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean CL
        {
            get
            {
                return _CL;
            }
            set
            {
                OnCLChanging(value);
                ReportPropertyChanging("CL");
                _CL = StructuralObject.SetValidValue(value, "CL");
                ReportPropertyChanged("CL");
                OnCLChanged();
            }
        }
        private global::System.Boolean _CL;
        partial void OnCLChanging(global::System.Boolean value);
        partial void OnCLChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean FT
        {
            get
            {
                return _FT;
            }
            set
            {
                OnFTChanging(value);
                ReportPropertyChanging("FT");
                _FT = StructuralObject.SetValidValue(value, "FT");
                ReportPropertyChanged("FT");
                OnFTChanged();
            }
        }
        private global::System.Boolean _FT;
        partial void OnFTChanging(global::System.Boolean value);
        partial void OnFTChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean RP
        {
            get
            {
                return _RP;
            }
            set
            {
                OnRPChanging(value);
                ReportPropertyChanging("RP");
                _RP = StructuralObject.SetValidValue(value, "RP");
                ReportPropertyChanged("RP");
                OnRPChanged();
            }
        }
        private global::System.Boolean _RP;
        partial void OnRPChanging(global::System.Boolean value);
        partial void OnRPChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean AD
        {
            get
            {
                return _AD;
            }
            set
            {
                OnADChanging(value);
                ReportPropertyChanging("AD");
                _AD = StructuralObject.SetValidValue(value, "AD");
                ReportPropertyChanged("AD");
                OnADChanged();
            }
        }
        private global::System.Boolean _AD;
        partial void OnADChanging(global::System.Boolean value);
        partial void OnADChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean CH
        {
            get
            {
                return _CH;
            }
            set
            {
                OnCHChanging(value);
                ReportPropertyChanging("CH");
                _CH = StructuralObject.SetValidValue(value, "CH");
                ReportPropertyChanged("CH");
                OnCHChanged();
            }
        }
        private global::System.Boolean _CH;
        partial void OnCHChanging(global::System.Boolean value);
        partial void OnCHChanged();
    
        /// <summary>
        /// IsEncrypted here is a Nullable&lt;bool&gt; with three possible values, true, false and
        /// null, and the factory leaves it null because it is not among the parameters.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Boolean> IsEncrypted
        {
            get
            {
                return _IsEncrypted;
            }
            set
            {
                // Because OnIsEncryptedChanging receives a Nullable<bool>, any implementation must
                // handle null as well as true and false.
                OnIsEncryptedChanging(value);
                ReportPropertyChanging("IsEncrypted");
                _IsEncrypted = StructuralObject.SetValidValue(value, "IsEncrypted");
                ReportPropertyChanged("IsEncrypted");
                OnIsEncryptedChanged();
            }
        }
        private Nullable<global::System.Boolean> _IsEncrypted;
        partial void OnIsEncryptedChanging(Nullable<global::System.Boolean> value);
        partial void OnIsEncryptedChanged();
    
        /// <summary>
        /// HasInputControl is also a Nullable&lt;bool&gt; that the factory does not set; code that
        /// reads it must handle null, because calling .Value on a null Nullable&lt;bool&gt; throws
        /// InvalidOperationException.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Boolean> HasInputControl
        {
            get
            {
                return _HasInputControl;
            }
            set
            {
                OnHasInputControlChanging(value);
                ReportPropertyChanging("HasInputControl");
                _HasInputControl = StructuralObject.SetValidValue(value, "HasInputControl");
                ReportPropertyChanged("HasInputControl");
                OnHasInputControlChanged();
            }
        }
        private Nullable<global::System.Boolean> _HasInputControl;
        partial void OnHasInputControlChanging(Nullable<global::System.Boolean> value);
        partial void OnHasInputControlChanged();
    
        /// <summary>
        /// HostName, HostMachineName, HostIpAddress and HostProtocol are four required strings set
        /// by the factory, and each setter throws on null.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String HostName
        {
            get
            {
                return _HostName;
            }
            set
            {
                OnHostNameChanging(value);
                ReportPropertyChanging("HostName");
                _HostName = StructuralObject.SetValidValue(value, false, "HostName");
                ReportPropertyChanged("HostName");
                OnHostNameChanged();
            }
        }
        private global::System.String _HostName;
        partial void OnHostNameChanging(global::System.String value);
        partial void OnHostNameChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String HostMachineName
        {
            get
            {
                return _HostMachineName;
            }
            set
            {
                OnHostMachineNameChanging(value);
                ReportPropertyChanging("HostMachineName");
                _HostMachineName = StructuralObject.SetValidValue(value, false, "HostMachineName");
                ReportPropertyChanged("HostMachineName");
                OnHostMachineNameChanged();
            }
        }
        private global::System.String _HostMachineName;
        partial void OnHostMachineNameChanging(global::System.String value);
        partial void OnHostMachineNameChanged();
    
        /// <summary>
        /// HostIpAddress and IpAddress are separate required strings; neither setter reads or
        /// changes the other.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String HostIpAddress
        {
            get
            {
                return _HostIpAddress;
            }
            set
            {
                OnHostIpAddressChanging(value);
                ReportPropertyChanging("HostIpAddress");
                _HostIpAddress = StructuralObject.SetValidValue(value, false, "HostIpAddress");
                ReportPropertyChanged("HostIpAddress");
                OnHostIpAddressChanged();
            }
        }
        private global::System.String _HostIpAddress;
        partial void OnHostIpAddressChanging(global::System.String value);
        partial void OnHostIpAddressChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String HostProtocol
        {
            get
            {
                return _HostProtocol;
            }
            set
            {
                OnHostProtocolChanging(value);
                ReportPropertyChanging("HostProtocol");
                _HostProtocol = StructuralObject.SetValidValue(value, false, "HostProtocol");
                ReportPropertyChanged("HostProtocol");
                OnHostProtocolChanged();
            }
        }
        private global::System.String _HostProtocol;
        partial void OnHostProtocolChanging(global::System.String value);
        partial void OnHostProtocolChanged();
    
        /// <summary>
        /// The factory always assigns startTime, so only instances created with new and never
        /// filled hold DateTime.MinValue here.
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
    
        /// <summary>
        /// UserCategory is a nullable Int32 with no range limit in the setter; any int or null is
        /// stored, and it starts as null because the factory does not take it.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> UserCategory
        {
            get
            {
                return _UserCategory;
            }
            set
            {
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
    
        /// <summary>
        /// Id and GatewayId are required Guids that, like every property here, are not marked as
        /// entity keys, and nothing in this class checks them beyond their type.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid Id
        {
            get
            {
                return _Id;
            }
            set
            {
                OnIdChanging(value);
                ReportPropertyChanging("Id");
                _Id = StructuralObject.SetValidValue(value, "Id");
                ReportPropertyChanged("Id");
                OnIdChanged();
            }
        }
        private global::System.Guid _Id;
        partial void OnIdChanging(global::System.Guid value);
        partial void OnIdChanged();
    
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
    
        /// <summary>
        /// ApplicationName is required: SetValidValue gets false, so null is refused, while any
        /// non-null string of any length is kept.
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
    
        /// <summary>
        /// TotalCount is a required Int32 that the setter stores without a range check, so a
        /// negative value such as -1 is kept as given.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 TotalCount
        {
            get
            {
                return _TotalCount;
            }
            set
            {
                // OnTotalCountChanging gets the new count while _TotalCount still holds the old
                // one, so an implementation can compare the two at this point.
                OnTotalCountChanging(value);
                ReportPropertyChanging("TotalCount");
                _TotalCount = StructuralObject.SetValidValue(value, "TotalCount");
                ReportPropertyChanged("TotalCount");
                OnTotalCountChanged();
            }
        }
        private global::System.Int32 _TotalCount;
        partial void OnTotalCountChanging(global::System.Int32 value);
        partial void OnTotalCountChanged();
    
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
                OnIpAddressChanging(value);
                ReportPropertyChanging("IpAddress");
                _IpAddress = StructuralObject.SetValidValue(value, false, "IpAddress");
                ReportPropertyChanged("IpAddress");
                OnIpAddressChanged();
            }
        }
        /// <summary>
        /// This is the last backing field of the class; binary serialization writes it, while the
        /// data contract serializer reads IpAddress through its DataMember property.
        /// </summary>
        private global::System.String _IpAddress;
        partial void OnIpAddressChanging(global::System.String value);
        partial void OnIpAddressChanged();

        #endregion

    
    }
}
