/*
 * Holds the values of the Entity Framework complex type ActiveClientView from the Proxy.Data.Model
 * conceptual model. As a complex type it has no key of its own and is tracked through the object
 * that contains it. CreateActiveClientView builds an instance by assigning every non-nullable
 * property through its public setter, so the same validation and notifications run as for any
 * later edit. Every setter follows one fixed sequence: an optional partial Changing hook,
 * ReportPropertyChanging, assignment through StructuralObject.SetValidValue,
 * ReportPropertyChanged, then an optional partial Changed hook. The nullable properties are not
 * parameters of the factory and stay null until a caller sets them.
 */
namespace Proxy.Data
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="ActiveClientView")]
    public partial class ActiveClientView : ComplexObject
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new ActiveClientView object.
        /// </summary>
        /// <param name="ipAddress">Initial value of the IpAddress property.</param>
        /// <param name="startTime">Initial value of the StartTime property.</param>
        /// <param name="clientTarget">Initial value of the ClientTarget property.</param>
        /// <param name="rC">Initial value of the RC property.</param>
        /// <param name="cL">Initial value of the CL property.</param>
        /// <param name="fT">Initial value of the FT property.</param>
        /// <param name="rP">Initial value of the RP property.</param>
        /// <param name="aD">Initial value of the AD property.</param>
        /// <param name="cH">Initial value of the CH property.</param>
        /// <param name="iE">Initial value of the IE property.</param>
        /// <param name="iC">Initial value of the IC property.</param>
        /// <param name="processId">Initial value of the ProcessId property.</param>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="userCategory">Initial value of the UserCategory property.</param>
        /// <param name="totalCount">Initial value of the TotalCount property.</param>
        /// <param name="iRP">Initial value of the IRP property.</param>
        /// <param name="identityId">Initial value of the IdentityId property.</param>
        public static ActiveClientView CreateActiveClientView(global::System.String ipAddress, global::System.DateTime startTime, global::System.String clientTarget, global::System.Boolean rC, global::System.Boolean cL, global::System.Boolean fT, global::System.Boolean rP, global::System.Boolean aD, global::System.Boolean cH, global::System.Boolean iE, global::System.Boolean iC, global::System.Guid processId, global::System.Guid id, global::System.Int32 userCategory, global::System.Int32 totalCount, global::System.Boolean iRP, global::System.Int32 identityId)
        {
            // The parameterless constructor leaves every field at its default, so the nullable
            // properties the factory does not take (ClientKey, TargetKey, ClientName,
            // ApplicationName, ClientUser, AuthenticatedUser, AuthenticationMethod, MachineName,
            // Protocol, GatewayId and RecStartTime) start out as null.
            ActiveClientView activeClientView = new ActiveClientView();
            // Assigning through the property rather than the field means a null ipAddress is
            // rejected here by SetValidValue with a ConstraintException, before any later property
            // is set and before anything is returned.
            activeClientView.IpAddress = ipAddress;
            activeClientView.StartTime = startTime;
            // clientTarget is the second required string; a null here throws after IpAddress and
            // StartTime have already been stored on an instance that the caller never receives.
            activeClientView.ClientTarget = clientTarget;
            // The Boolean, Guid and Int32 values from here on cannot be null, so their setters
            // store them as given and add only the change notifications.
            activeClientView.RC = rC;
            activeClientView.CL = cL;
            activeClientView.FT = fT;
            activeClientView.RP = rP;
            activeClientView.AD = aD;
            activeClientView.CH = cH;
            activeClientView.IE = iE;
            activeClientView.IC = iC;
            activeClientView.ProcessId = processId;
            activeClientView.Id = id;
            activeClientView.UserCategory = userCategory;
            activeClientView.TotalCount = totalCount;
            activeClientView.IRP = iRP;
            activeClientView.IdentityId = identityId;
            // Nothing has subscribed to the new instance's change events before it is returned, so
            // the notifications raised by these setters during construction reach no listener.
            return activeClientView;
        }
        #endregion
        #region Primitive Properties
        
        /// <summary>
        /// EntityKeyProperty=false appears on every property because a complex type has no key.
        /// IsNullable=true is matched by the true argument to SetValidValue in the setter, which is
        /// what actually lets null through at assignment time.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ClientKey
        {
            get
            {
                return _ClientKey;
            }
            set
            {
                // The Changing hook runs first and sees the incoming value while _ClientKey still
                // holds the old one, so an implementation can compare the two, or throw to cancel
                // the change before any notification goes out.
                OnClientKeyChanging(value);
                // ReportPropertyChanging has to come before the write so that change tracking on
                // the containing object can capture the original value; writing the field first
                // would lose it.
                ReportPropertyChanging("ClientKey");
                // With isNullable true, SetValidValue checks nothing and returns the string as
                // given, null included.
                _ClientKey = StructuralObject.SetValidValue(value, true, "ClientKey");
                // ReportPropertyChanged comes after the write, so listeners that read ClientKey in
                // response see the new value. The Changed hook runs last of all.
                ReportPropertyChanged("ClientKey");
                OnClientKeyChanged();
            }
        }
        /// <summary>
        /// Backing field. Only the setter above writes it, so every change made through the public
        /// surface passes through validation and notification.
        /// </summary>
        private global::System.String _ClientKey;
        /// <summary>
        /// These partial methods are optional extension points. When no implementing declaration
        /// exists, the calls to them and the evaluation of their arguments are removed, which
        /// leaves only the notifications in the setter.
        /// </summary>
        partial void OnClientKeyChanging(global::System.String value);
        partial void OnClientKeyChanged();
        
        /// <summary>
        /// TargetKey follows the optional-string pattern. A null value is stored as null and is not
        /// converted to an empty string.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String TargetKey
        {
            get
            {
                return _TargetKey;
            }
            set
            {
                OnTargetKeyChanging(value);
                ReportPropertyChanging("TargetKey");
                // The literal passed here and to the report calls must match the modelled property
                // name, because change tracking identifies the changed member by this string.
                _TargetKey = StructuralObject.SetValidValue(value, true, "TargetKey");
                ReportPropertyChanged("TargetKey");
                OnTargetKeyChanged();
            }
        }
        private global::System.String _TargetKey;
        partial void OnTargetKeyChanging(global::System.String value);
        partial void OnTargetKeyChanged();
        
        /// <summary>
        /// ClientName, ApplicationName, ClientUser, AuthenticatedUser, AuthenticationMethod and
        /// MachineName are all optional strings. None of them is a factory parameter, so callers
        /// must assign them after CreateActiveClientView returns.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ClientName
        {
            get
            {
                return _ClientName;
            }
            set
            {
                // The hook gets the proposed value as its only argument. To read the old value it
                // must use _ClientName, which has not changed yet at this point.
                OnClientNameChanging(value);
                ReportPropertyChanging("ClientName");
                _ClientName = StructuralObject.SetValidValue(value, true, "ClientName");
                ReportPropertyChanged("ClientName");
                OnClientNameChanged();
            }
        }
        private global::System.String _ClientName;
        partial void OnClientNameChanging(global::System.String value);
        partial void OnClientNameChanged();
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ApplicationName
        {
            get
            {
                return _ApplicationName;
            }
            set
            {
                // If ReportPropertyChanging throws, for example because the containing object
                // rejects the change, the field below is never written and ApplicationName keeps
                // its old value.
                OnApplicationNameChanging(value);
                ReportPropertyChanging("ApplicationName");
                _ApplicationName = StructuralObject.SetValidValue(value, true, "ApplicationName");
                ReportPropertyChanged("ApplicationName");
                OnApplicationNameChanged();
            }
        }
        private global::System.String _ApplicationName;
        partial void OnApplicationNameChanging(global::System.String value);
        partial void OnApplicationNameChanged();
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ClientUser
        {
            get
            {
                return _ClientUser;
            }
            set
            {
                OnClientUserChanging(value);
                ReportPropertyChanging("ClientUser");
                _ClientUser = StructuralObject.SetValidValue(value, true, "ClientUser");
                ReportPropertyChanged("ClientUser");
                OnClientUserChanged();
            }
        }
        private global::System.String _ClientUser;
        partial void OnClientUserChanging(global::System.String value);
        partial void OnClientUserChanged();
        
        /// <summary>
        /// AuthenticatedUser and ClientUser are separate optional strings. Nothing in this type
        /// keeps them consistent with each other or with AuthenticationMethod.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
                _AuthenticatedUser = StructuralObject.SetValidValue(value, true, "AuthenticatedUser");
                ReportPropertyChanged("AuthenticatedUser");
                OnAuthenticatedUserChanged();
            }
        }
        private global::System.String _AuthenticatedUser;
        partial void OnAuthenticatedUserChanging(global::System.String value);
        partial void OnAuthenticatedUserChanged();
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String AuthenticationMethod
        {
            get
            {
                return _AuthenticationMethod;
            }
            set
            {
                OnAuthenticationMethodChanging(value);
                ReportPropertyChanging("AuthenticationMethod");
                _AuthenticationMethod = StructuralObject.SetValidValue(value, true, "AuthenticationMethod");
                ReportPropertyChanged("AuthenticationMethod");
                OnAuthenticationMethodChanged();
            }
        }
        private global::System.String _AuthenticationMethod;
        partial void OnAuthenticationMethodChanging(global::System.String value);
        partial void OnAuthenticationMethodChanged();
        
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
                OnMachineNameChanging(value);
                ReportPropertyChanging("MachineName");
                // Assigning the same value again still raises both notifications and both hooks,
                // because the setter does not compare the new value with _MachineName.
                _MachineName = StructuralObject.SetValidValue(value, true, "MachineName");
                ReportPropertyChanged("MachineName");
                OnMachineNameChanged();
            }
        }
        private global::System.String _MachineName;
        partial void OnMachineNameChanging(global::System.String value);
        partial void OnMachineNameChanged();
        
        /// <summary>
        /// IsNullable=false in the attribute describes the model. The false argument passed to
        /// SetValidValue in the setter is what enforces it when a value is assigned.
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
                OnIpAddressChanging(value);
                ReportPropertyChanging("IpAddress");
                // A null value throws ConstraintException here, after ReportPropertyChanging has
                // already been raised. _IpAddress keeps its previous value because the assignment
                // never completes, and neither ReportPropertyChanged nor the Changed hook runs.
                _IpAddress = StructuralObject.SetValidValue(value, false, "IpAddress");
                ReportPropertyChanged("IpAddress");
                OnIpAddressChanged();
            }
        }
        private global::System.String _IpAddress;
        partial void OnIpAddressChanging(global::System.String value);
        partial void OnIpAddressChanged();
        
        /// <summary>
        /// Protocol is optional in this type, whereas ActiveHostConnectionView declares its
        /// Protocol non-nullable and requires it in its factory.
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
        /// DateTime cannot be null, so IsNullable=false only restates the type. The factory always
        /// supplies StartTime, and default(DateTime) would be stored unchanged if a caller passed
        /// it.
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
                // This overload takes no nullability flag because a DateTime can never be null.
                // The value is returned and stored as given.
                _StartTime = StructuralObject.SetValidValue(value, "StartTime");
                ReportPropertyChanged("StartTime");
                OnStartTimeChanged();
            }
        }
        private global::System.DateTime _StartTime;
        partial void OnStartTimeChanging(global::System.DateTime value);
        partial void OnStartTimeChanged();
        
        /// <summary>
        /// ClientTarget is the second required string in this type, and a null value is rejected by
        /// the false argument in its setter.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ClientTarget
        {
            get
            {
                return _ClientTarget;
            }
            set
            {
                OnClientTargetChanging(value);
                ReportPropertyChanging("ClientTarget");
                _ClientTarget = StructuralObject.SetValidValue(value, false, "ClientTarget");
                ReportPropertyChanged("ClientTarget");
                OnClientTargetChanged();
            }
        }
        private global::System.String _ClientTarget;
        partial void OnClientTargetChanging(global::System.String value);
        partial void OnClientTargetChanged();
        
        /// <summary>
        /// RC, CL, FT, RP, AD, CH, IE, IC and IRP are non-nullable Booleans that are checked only
        /// by their type. Each reads false until it is assigned, and the factory assigns all of
        /// them.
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
                // For a Boolean, SetValidValue returns its argument unchanged. The call keeps
                // every setter on the same sequence whatever the property's type.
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
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IE
        {
            get
            {
                return _IE;
            }
            set
            {
                OnIEChanging(value);
                ReportPropertyChanging("IE");
                _IE = StructuralObject.SetValidValue(value, "IE");
                ReportPropertyChanged("IE");
                OnIEChanged();
            }
        }
        private global::System.Boolean _IE;
        partial void OnIEChanging(global::System.Boolean value);
        partial void OnIEChanged();
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IC
        {
            get
            {
                return _IC;
            }
            set
            {
                OnICChanging(value);
                ReportPropertyChanging("IC");
                _IC = StructuralObject.SetValidValue(value, "IC");
                ReportPropertyChanged("IC");
                OnICChanged();
            }
        }
        private global::System.Boolean _IC;
        partial void OnICChanging(global::System.Boolean value);
        partial void OnICChanged();
        
        /// <summary>
        /// ProcessId and Id are plain Guids with no nullability or emptiness check, so Guid.Empty
        /// is stored like any other value.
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
        
        /// <summary>
        /// GatewayId is the only Guid in this type that may be null. It is not a factory parameter,
        /// so it stays null until a caller sets it.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> GatewayId
        {
            get
            {
                return _GatewayId;
            }
            set
            {
                OnGatewayIdChanging(value);
                ReportPropertyChanging("GatewayId");
                // The Nullable<Guid> overload passes null through. Clearing GatewayId therefore
                // raises the same notifications as setting it.
                _GatewayId = StructuralObject.SetValidValue(value, "GatewayId");
                ReportPropertyChanged("GatewayId");
                OnGatewayIdChanged();
            }
        }
        private Nullable<global::System.Guid> _GatewayId;
        partial void OnGatewayIdChanging(Nullable<global::System.Guid> value);
        partial void OnGatewayIdChanged();
        
        /// <summary>
        /// UserCategory is stored as a raw Int32 with no range check, so any integer the caller
        /// supplies is kept.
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
                OnUserCategoryChanging(value);
                ReportPropertyChanging("UserCategory");
                _UserCategory = StructuralObject.SetValidValue(value, "UserCategory");
                ReportPropertyChanged("UserCategory");
                OnUserCategoryChanged();
            }
        }
        private global::System.Int32 _UserCategory;
        partial void OnUserCategoryChanging(global::System.Int32 value);
        partial void OnUserCategoryChanged();
        
        /// <summary>
        /// TotalCount is a plain Int32 supplied by the factory. Nothing in this type computes it or
        /// updates it from the other properties.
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
        
        /// <summary>
        /// IRP is assigned after TotalCount in the factory. That order has no effect, because no
        /// setter here reads any other property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IRP
        {
            get
            {
                return _IRP;
            }
            set
            {
                OnIRPChanging(value);
                ReportPropertyChanging("IRP");
                _IRP = StructuralObject.SetValidValue(value, "IRP");
                ReportPropertyChanged("IRP");
                OnIRPChanged();
            }
        }
        private global::System.Boolean _IRP;
        partial void OnIRPChanging(global::System.Boolean value);
        partial void OnIRPChanged();
        
        /// <summary>
        /// RecStartTime is an optional DateTime that stays null until it is set. It is not checked
        /// against StartTime, so any value is accepted, including one earlier than StartTime.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> RecStartTime
        {
            get
            {
                return _RecStartTime;
            }
            set
            {
                OnRecStartTimeChanging(value);
                ReportPropertyChanging("RecStartTime");
                _RecStartTime = StructuralObject.SetValidValue(value, "RecStartTime");
                ReportPropertyChanged("RecStartTime");
                OnRecStartTimeChanged();
            }
        }
        private Nullable<global::System.DateTime> _RecStartTime;
        partial void OnRecStartTimeChanging(Nullable<global::System.DateTime> value);
        partial void OnRecStartTimeChanged();
        
        /// <summary>
        /// IdentityId is required by the factory but has no range check, so 0 and negative values
        /// are stored like any other.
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
        #endregion
        
    }
}
