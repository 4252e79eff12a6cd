/*
 * Defines a complex type, mapped by EdmComplexType to Proxy.Data.Model.ConcurrentUserDetailView,
 * that holds thirty scalar values as one unit. It is marked both [Serializable] and as a data
 * contract, with IsReference so the data contract serializer keeps object identity. Each property
 * wraps a private backing field, and every setter runs the same five steps: a partial OnXChanging
 * hook, ReportPropertyChanging, a StructuralObject.SetValidValue check, ReportPropertyChanged, and
 * a partial OnXChanged hook. The static factory fills the twenty-four non-nullable properties
 * through those setters, so creation gets the same checks and notifications as later edits. The
 * six nullable properties stay null until a caller sets them.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data
{
    [Serializable]
    [DataContract(IsReference = true)]
    [EdmComplexType(NamespaceName = "Proxy.Data.Model", Name = "ConcurrentUserDetailView")]
    public partial class ConcurrentUserDetailView: ComplexObject
    {
        #region Factory Method
        /// <summary>
        /// エンティティ作成時に必要なすべてのプロパティに、初期値を与えます。
        /// </summary>
        public static ConcurrentUserDetailView CreateConcurrentUserDetailView(global::System.Guid concurrentId, global::System.Guid gatewayId, global::System.String ipAddress, global::System.String authenticatedUser, global::System.Int32 userCategory, global::System.Int32 licenseCount, global::System.DateTime startTime, global::System.String applicationName, global::System.Guid processId, global::System.Guid id, global::System.String appGroup, global::System.Boolean rC, global::System.Boolean cL, global::System.Boolean fT, global::System.Boolean rP, global::System.Boolean aD, global::System.Boolean cH, global::System.Boolean iE, global::System.Boolean iC, global::System.String stationName, global::System.String connectionType, global::System.Int32 totalCount, global::System.Boolean iRP, global::System.Int32 identityId)
        {
            // The object is built with the parameterless constructor, then each argument goes
            // through its public setter rather than its field, so every value is checked by
            // SetValidValue and raises change reports. A null for any of the six string arguments
            // (ipAddress, authenticatedUser, applicationName, appGroup, stationName,
            // connectionType) makes its setter throw, and no instance is returned. For example, a
            // null appGroup throws at the AppGroup assignment after ten properties are already set
            // on the discarded object.
            ConcurrentUserDetailView concurrentUserDetailView = new ConcurrentUserDetailView();
            concurrentUserDetailView.ConcurrentId = concurrentId;
            concurrentUserDetailView.GatewayId = gatewayId;
            concurrentUserDetailView.IpAddress = ipAddress;
            concurrentUserDetailView.AuthenticatedUser = authenticatedUser;
            concurrentUserDetailView.UserCategory = userCategory;
            concurrentUserDetailView.LicenseCount = licenseCount;
            concurrentUserDetailView.StartTime = startTime;
            concurrentUserDetailView.ApplicationName = applicationName;
            concurrentUserDetailView.ProcessId = processId;
            concurrentUserDetailView.Id = id;
            concurrentUserDetailView.AppGroup = appGroup;
            concurrentUserDetailView.RC = rC;
            concurrentUserDetailView.CL = cL;
            concurrentUserDetailView.FT = fT;
            concurrentUserDetailView.RP = rP;
            concurrentUserDetailView.AD = aD;
            concurrentUserDetailView.CH = cH;
            concurrentUserDetailView.IE = iE;
            concurrentUserDetailView.IC = iC;
            concurrentUserDetailView.StationName = stationName;
            concurrentUserDetailView.ConnectionType = connectionType;
            concurrentUserDetailView.TotalCount = totalCount;
            concurrentUserDetailView.IRP = iRP;
            concurrentUserDetailView.IdentityId = identityId;
            // The nullable properties ClientWorkstationId, HostKey, ClientKey,
            // TotalDataServiceCount, TotalInputControlCount and RecStartTime have no parameter
            // here and are still null on return. The new object is not attached to any owner by
            // this method.
            return concurrentUserDetailView;
        }
        #endregion
        #region プリミティブ プロパティ
    
        /// <summary>
        /// IsNullable=false tells Entity Framework that the model property cannot be null.
        /// EntityKeyProperty is false on every property in this class because a complex type has no
        /// key of its own.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Guid ConcurrentId
        {
            get
            {
                return _ConcurrentId;
            }
            set
            {
                // Order matters here. The Changing hook sees the incoming value while the field
                // still holds the old one, and ReportPropertyChanging lets change tracking record
                // the prior state before the overwrite. The Changed report and hook come only
                // after the assignment, so they see the new value. If an implemented Changing hook
                // throws, nothing after it runs and the field keeps its old value.
                OnConcurrentIdChanging(value);
                ReportPropertyChanging("ConcurrentId");
                // A Guid has no null to reject, so SetValidValue returns the value unchanged, and
                // Guid.Empty is stored like any other Guid.
                _ConcurrentId = StructuralObject.SetValidValue(value, "ConcurrentId");
                ReportPropertyChanged("ConcurrentId");
                OnConcurrentIdChanged();
            }
        }
        /// <summary>
        /// This field is read by the getter and written only by the setter. It holds Guid.Empty
        /// until the factory or a caller assigns it.
        /// </summary>
        private global::System.Guid _ConcurrentId;
        /// <summary>
        /// If no other part of this partial class gives these hooks a body, the calls to them in
        /// the setter do nothing, and the setter only reports and assigns.
        /// </summary>
        partial void OnConcurrentIdChanging(global::System.Guid value);
        partial void OnConcurrentIdChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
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
                // The reports name the member by the string "GatewayId". That string has to match
                // the property name exactly, so renaming the property means changing all three
                // literals.
                _GatewayId = StructuralObject.SetValidValue(value, "GatewayId");
                ReportPropertyChanged("GatewayId");
                OnGatewayIdChanged();
            }
        }
        private global::System.Guid _GatewayId;
        partial void OnGatewayIdChanging(global::System.Guid value);
        partial void OnGatewayIdChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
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
                // The false argument marks IpAddress as non-nullable, so SetValidValue throws on
                // null before the field is written. Only null is rejected; an empty string is
                // stored as given.
                _IpAddress = StructuralObject.SetValidValue(value, false, "IpAddress");
                ReportPropertyChanged("IpAddress");
                OnIpAddressChanged();
            }
        }
        private global::System.String _IpAddress;
        partial void OnIpAddressChanging(global::System.String value);
        partial void OnIpAddressChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String AuthenticatedUser
        {
            get
            {
                return _AuthenticatedUser;
            }
            set
            {
                // The Changing hook runs, and receives the value, before the null check below, so
                // an implemented hook can observe a null that the next steps then reject.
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
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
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
                // Any Int32 is accepted, including zero and negative numbers. This setter imposes
                // no range.
                _UserCategory = StructuralObject.SetValidValue(value, "UserCategory");
                ReportPropertyChanged("UserCategory");
                OnUserCategoryChanged();
            }
        }
        private global::System.Int32 _UserCategory;
        partial void OnUserCategoryChanging(global::System.Int32 value);
        partial void OnUserCategoryChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 LicenseCount
        {
            get
            {
                return _LicenseCount;
            }
            set
            {
                OnLicenseCountChanging(value);
                ReportPropertyChanging("LicenseCount");
                // There is no range check on LicenseCount either, so a value such as -1 is stored
                // exactly as passed.
                _LicenseCount = StructuralObject.SetValidValue(value, "LicenseCount");
                ReportPropertyChanged("LicenseCount");
                OnLicenseCountChanged();
            }
        }
        private global::System.Int32 _LicenseCount;
        partial void OnLicenseCountChanging(global::System.Int32 value);
        partial void OnLicenseCountChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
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
                // The DateTime is stored as given. Nothing in this setter converts its Kind or
                // checks it against any other time.
                _StartTime = StructuralObject.SetValidValue(value, "StartTime");
                ReportPropertyChanged("StartTime");
                OnStartTimeChanged();
            }
        }
        /// <summary>
        /// This field holds default(DateTime) until the factory or a caller assigns StartTime.
        /// </summary>
        private global::System.DateTime _StartTime;
        partial void OnStartTimeChanging(global::System.DateTime value);
        partial void OnStartTimeChanged();
    
        /// <summary>
        /// IsNullable=true together with Nullable&lt;Guid&gt; makes ClientWorkstationId one of the
        /// six properties the factory leaves null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.Guid> ClientWorkstationId
        {
            get
            {
                return _ClientWorkstationId;
            }
            set
            {
                OnClientWorkstationIdChanging(value);
                ReportPropertyChanging("ClientWorkstationId");
                // A null value is stored as null. A Guid value, including Guid.Empty, is stored
                // unchanged.
                _ClientWorkstationId = StructuralObject.SetValidValue(value, "ClientWorkstationId");
                ReportPropertyChanged("ClientWorkstationId");
                OnClientWorkstationIdChanged();
            }
        }
        private Nullable<global::System.Guid> _ClientWorkstationId;
        partial void OnClientWorkstationIdChanging(Nullable<global::System.Guid> value);
        partial void OnClientWorkstationIdChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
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
                // This uses the same non-null string rule as IpAddress. A null ApplicationName
                // throws here, and the field keeps its previous value.
                _ApplicationName = StructuralObject.SetValidValue(value, false, "ApplicationName");
                ReportPropertyChanged("ApplicationName");
                OnApplicationNameChanged();
            }
        }
        private global::System.String _ApplicationName;
        partial void OnApplicationNameChanging(global::System.String value);
        partial void OnApplicationNameChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String HostKey
        {
            get
            {
                return _HostKey;
            }
            set
            {
                OnHostKeyChanging(value);
                ReportPropertyChanging("HostKey");
                // The true argument marks HostKey as nullable, so null is stored without an
                // exception, unlike the string properties that pass false.
                _HostKey = StructuralObject.SetValidValue(value, true, "HostKey");
                ReportPropertyChanged("HostKey");
                OnHostKeyChanged();
            }
        }
        private global::System.String _HostKey;
        partial void OnHostKeyChanging(global::System.String value);
        partial void OnHostKeyChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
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
    
        /// <summary>
        /// Id is not an entity key (EntityKeyProperty=false), and nothing here checks that it is
        /// unique or non-empty. It is a plain value like the other Guids.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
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
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String AppGroup
        {
            get
            {
                return _AppGroup;
            }
            set
            {
                OnAppGroupChanging(value);
                ReportPropertyChanging("AppGroup");
                // AppGroup is non-nullable, so a null value throws here. In the factory it is the
                // eleventh assignment, after Id.
                _AppGroup = StructuralObject.SetValidValue(value, false, "AppGroup");
                ReportPropertyChanged("AppGroup");
                OnAppGroupChanged();
            }
        }
        private global::System.String _AppGroup;
        partial void OnAppGroupChanging(global::System.String value);
        partial void OnAppGroupChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean RC
        {
            // RC, CL, FT, RP, AD, CH, IE and IC are eight Boolean properties with identical
            // setters. Each stores true or false as passed and holds false until assigned.
            get
            {
                return _RC;
            }
            set
            {
                OnRCChanging(value);
                ReportPropertyChanging("RC");
                _RC = StructuralObject.SetValidValue(value, "RC");
                ReportPropertyChanged("RC");
                OnRCChanged();
            }
        }
        private global::System.Boolean _RC;
        partial void OnRCChanging(global::System.Boolean value);
        partial void OnRCChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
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
                // The literal "CL" in the reports must stay in step with the property name, as it
                // must for every other property.
                _CL = StructuralObject.SetValidValue(value, "CL");
                ReportPropertyChanged("CL");
                OnCLChanged();
            }
        }
        private global::System.Boolean _CL;
        partial void OnCLChanging(global::System.Boolean value);
        partial void OnCLChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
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
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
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
                // A Boolean can never be null, so SetValidValue cannot fail and RP is always
                // stored as passed.
                _RP = StructuralObject.SetValidValue(value, "RP");
                ReportPropertyChanged("RP");
                OnRPChanged();
            }
        }
        private global::System.Boolean _RP;
        partial void OnRPChanging(global::System.Boolean value);
        partial void OnRPChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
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
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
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
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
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
                // Setting IE to the value it already holds still runs both hooks and both reports.
                // This setter does not compare the new value with the old one.
                _IE = StructuralObject.SetValidValue(value, "IE");
                ReportPropertyChanged("IE");
                OnIEChanged();
            }
        }
        private global::System.Boolean _IE;
        partial void OnIEChanging(global::System.Boolean value);
        partial void OnIEChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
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
                // IC is the last of the eight Boolean values that the factory assigns as a block,
                // between AppGroup and StationName.
                _IC = StructuralObject.SetValidValue(value, "IC");
                ReportPropertyChanged("IC");
                OnICChanged();
            }
        }
        private global::System.Boolean _IC;
        partial void OnICChanging(global::System.Boolean value);
        partial void OnICChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String ClientKey
        {
            get
            {
                return _ClientKey;
            }
            set
            {
                OnClientKeyChanging(value);
                ReportPropertyChanging("ClientKey");
                // ClientKey passes true like HostKey, so null is an allowed value. Empty and null
                // are both stored as given.
                _ClientKey = StructuralObject.SetValidValue(value, true, "ClientKey");
                ReportPropertyChanged("ClientKey");
                OnClientKeyChanged();
            }
        }
        private global::System.String _ClientKey;
        partial void OnClientKeyChanging(global::System.String value);
        partial void OnClientKeyChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String StationName
        {
            get
            {
                return _StationName;
            }
            set
            {
                OnStationNameChanging(value);
                ReportPropertyChanging("StationName");
                // StationName is non-nullable, so a null value throws here and the field keeps its
                // previous value.
                _StationName = StructuralObject.SetValidValue(value, false, "StationName");
                ReportPropertyChanged("StationName");
                OnStationNameChanged();
            }
        }
        private global::System.String _StationName;
        partial void OnStationNameChanging(global::System.String value);
        partial void OnStationNameChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String ConnectionType
        {
            get
            {
                return _ConnectionType;
            }
            set
            {
                OnConnectionTypeChanging(value);
                ReportPropertyChanging("ConnectionType");
                // ConnectionType is the last non-nullable string in this class. Like the others,
                // it rejects null but accepts an empty string.
                _ConnectionType = StructuralObject.SetValidValue(value, false, "ConnectionType");
                ReportPropertyChanged("ConnectionType");
                OnConnectionTypeChanged();
            }
        }
        private global::System.String _ConnectionType;
        partial void OnConnectionTypeChanging(global::System.String value);
        partial void OnConnectionTypeChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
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
                // TotalCount is stored as given. Nothing here relates it to TotalDataServiceCount
                // or TotalInputControlCount, or checks that it is non-negative.
                _TotalCount = StructuralObject.SetValidValue(value, "TotalCount");
                ReportPropertyChanged("TotalCount");
                OnTotalCountChanged();
            }
        }
        private global::System.Int32 _TotalCount;
        partial void OnTotalCountChanging(global::System.Int32 value);
        partial void OnTotalCountChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.Int32> TotalDataServiceCount
        {
            get
            {
                return _TotalDataServiceCount;
            }
            set
            {
                OnTotalDataServiceCountChanging(value);
                ReportPropertyChanging("TotalDataServiceCount");
                // Null here means the value is absent. Zero is a separate stored value, so readers
                // should test HasValue rather than compare with 0.
                _TotalDataServiceCount = StructuralObject.SetValidValue(value, "TotalDataServiceCount");
                ReportPropertyChanged("TotalDataServiceCount");
                OnTotalDataServiceCountChanged();
            }
        }
        private Nullable<global::System.Int32> _TotalDataServiceCount;
        partial void OnTotalDataServiceCountChanging(Nullable<global::System.Int32> value);
        partial void OnTotalDataServiceCountChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.Int32> TotalInputControlCount
        {
            get
            {
                return _TotalInputControlCount;
            }
            set
            {
                OnTotalInputControlCountChanging(value);
                ReportPropertyChanging("TotalInputControlCount");
                // This setter follows the same nullable handling as TotalDataServiceCount: null
                // and any Int32 are both accepted without a range check.
                _TotalInputControlCount = StructuralObject.SetValidValue(value, "TotalInputControlCount");
                ReportPropertyChanged("TotalInputControlCount");
                OnTotalInputControlCountChanged();
            }
        }
        private Nullable<global::System.Int32> _TotalInputControlCount;
        partial void OnTotalInputControlCountChanging(Nullable<global::System.Int32> value);
        partial void OnTotalInputControlCountChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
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
                // IRP is a Boolean that the factory assigns after TotalCount, apart from the RC to
                // IC block, and it holds false until set.
                _IRP = StructuralObject.SetValidValue(value, "IRP");
                ReportPropertyChanged("IRP");
                OnIRPChanged();
            }
        }
        private global::System.Boolean _IRP;
        partial void OnIRPChanging(global::System.Boolean value);
        partial void OnIRPChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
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
                // RecStartTime is the only nullable DateTime in this class. Null is stored as
                // null, and a value is stored with its Kind unchanged.
                _RecStartTime = StructuralObject.SetValidValue(value, "RecStartTime");
                ReportPropertyChanged("RecStartTime");
                OnRecStartTimeChanged();
            }
        }
        private Nullable<global::System.DateTime> _RecStartTime;
        partial void OnRecStartTimeChanging(Nullable<global::System.DateTime> value);
        partial void OnRecStartTimeChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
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
                // IdentityId is the factory's final assignment. Any Int32, including 0, is
                // accepted.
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
