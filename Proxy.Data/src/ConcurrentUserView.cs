/*
 * Defines a complex type, mapped by EdmComplexType to Proxy.Data.Model.ConcurrentUserView, that
 * holds sixteen scalar values as one unit. It is serializable both as [Serializable] and as a
 * reference-preserving data contract. Every property setter calls a partial Changing hook, reports
 * the change, checks the value with StructuralObject.SetValidValue, writes the backing field,
 * reports again and calls a partial Changed hook. The static factory sets the fifteen non-nullable
 * properties through those setters and leaves WorkstationId null.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data
{
    [Serializable]
    [DataContract(IsReference = true)]
    [EdmComplexType(NamespaceName = "Proxy.Data.Model", Name = "ConcurrentUserView")]
    public partial class ConcurrentUserView: ComplexObject
    {
        #region Factory Method
        /// <summary>
        /// エンティティ作成時に必要なすべてのプロパティに、初期値を与えます。
        /// </summary>
        public static ConcurrentUserView CreateConcurrentUserView(global::System.Guid concurrentId, global::System.Guid gatewayId, global::System.String ipAddress, global::System.String authenticatedUser, global::System.Int32 userCategory, global::System.Int32 licenseCount, global::System.DateTime startTime, global::System.Boolean pRP, global::System.Boolean pMC, global::System.Boolean pGW, global::System.Boolean pWC, global::System.Boolean pRC, global::System.Int32 hostCount, global::System.Int32 totalCount, global::System.Int32 identityId)
        {
            // Each argument goes through its setter, so checks and change reports happen during
            // construction. A null for ipAddress or authenticatedUser, the only string arguments,
            // throws, and no object is returned. For example, a null authenticatedUser throws on
            // the fourth assignment, after ConcurrentId, GatewayId and IpAddress are set on the
            // discarded instance.
            ConcurrentUserView concurrentUserView = new ConcurrentUserView();
            concurrentUserView.ConcurrentId = concurrentId;
            concurrentUserView.GatewayId = gatewayId;
            concurrentUserView.IpAddress = ipAddress;
            concurrentUserView.AuthenticatedUser = authenticatedUser;
            concurrentUserView.UserCategory = userCategory;
            concurrentUserView.LicenseCount = licenseCount;
            concurrentUserView.StartTime = startTime;
            concurrentUserView.PRP = pRP;
            concurrentUserView.PMC = pMC;
            concurrentUserView.PGW = pGW;
            concurrentUserView.PWC = pWC;
            concurrentUserView.PRC = pRC;
            concurrentUserView.HostCount = hostCount;
            concurrentUserView.TotalCount = totalCount;
            concurrentUserView.IdentityId = identityId;
            // WorkstationId has no parameter and is still null here. The object is returned
            // without being attached to any owner.
            return concurrentUserView;
        }
        #endregion
        #region プリミティブ プロパティ
    
        /// <summary>
        /// EntityKeyProperty is false for all sixteen properties, since a complex type has no key.
        /// IsNullable=false marks ConcurrentId as required in the model.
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
                // The Changing hook and ReportPropertyChanging both run while the field still
                // holds the old value, and the Changed pair runs after the write. If an
                // implemented Changing hook throws, the field is left as it was.
                OnConcurrentIdChanging(value);
                ReportPropertyChanging("ConcurrentId");
                _ConcurrentId = StructuralObject.SetValidValue(value, "ConcurrentId");
                ReportPropertyChanged("ConcurrentId");
                OnConcurrentIdChanged();
            }
        }
        /// <summary>
        /// This field holds Guid.Empty until assigned. SetValidValue does not reject Guid.Empty.
        /// </summary>
        private global::System.Guid _ConcurrentId;
        /// <summary>
        /// If no other part of this partial class implements these hooks, their calls in the setter
        /// do nothing.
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
                // The string "GatewayId" names the member in both reports and has to match the
                // property name exactly.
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
                // The false argument makes SetValidValue throw on a null IpAddress before the
                // field is written. An empty string is accepted.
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
                OnAuthenticatedUserChanging(value);
                ReportPropertyChanging("AuthenticatedUser");
                // AuthenticatedUser follows the same rule: null is rejected, although the Changing
                // hook has already received it.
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
                // UserCategory and LicenseCount accept any Int32, including zero and negative
                // numbers. There is no range check.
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
                // The DateTime is stored as passed, and this setter does nothing to its Kind.
                _StartTime = StructuralObject.SetValidValue(value, "StartTime");
                ReportPropertyChanged("StartTime");
                OnStartTimeChanged();
            }
        }
        private global::System.DateTime _StartTime;
        partial void OnStartTimeChanging(global::System.DateTime value);
        partial void OnStartTimeChanged();
    
        /// <summary>
        /// WorkstationId is the only nullable property in this class (Nullable&lt;Guid&gt;,
        /// IsNullable=true) and the only one the factory does not set.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.Guid> WorkstationId
        {
            get
            {
                return _WorkstationId;
            }
            set
            {
                OnWorkstationIdChanging(value);
                ReportPropertyChanging("WorkstationId");
                // Null is stored as null, and any Guid value is stored unchanged.
                _WorkstationId = StructuralObject.SetValidValue(value, "WorkstationId");
                ReportPropertyChanged("WorkstationId");
                OnWorkstationIdChanged();
            }
        }
        private Nullable<global::System.Guid> _WorkstationId;
        partial void OnWorkstationIdChanging(Nullable<global::System.Guid> value);
        partial void OnWorkstationIdChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean PRP
        {
            // PRP, PMC, PGW, PWC and PRC are five Boolean properties with identical setters. Each
            // holds false until assigned, and SetValidValue cannot fail for them.
            get
            {
                return _PRP;
            }
            set
            {
                OnPRPChanging(value);
                ReportPropertyChanging("PRP");
                _PRP = StructuralObject.SetValidValue(value, "PRP");
                ReportPropertyChanged("PRP");
                OnPRPChanged();
            }
        }
        private global::System.Boolean _PRP;
        partial void OnPRPChanging(global::System.Boolean value);
        partial void OnPRPChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean PMC
        {
            get
            {
                return _PMC;
            }
            set
            {
                OnPMCChanging(value);
                ReportPropertyChanging("PMC");
                _PMC = StructuralObject.SetValidValue(value, "PMC");
                ReportPropertyChanged("PMC");
                OnPMCChanged();
            }
        }
        private global::System.Boolean _PMC;
        partial void OnPMCChanging(global::System.Boolean value);
        partial void OnPMCChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean PGW
        {
            get
            {
                return _PGW;
            }
            set
            {
                OnPGWChanging(value);
                ReportPropertyChanging("PGW");
                // Assigning the same value again still raises both reports and both hooks, because
                // the setter never compares the new value with the old one.
                _PGW = StructuralObject.SetValidValue(value, "PGW");
                ReportPropertyChanged("PGW");
                OnPGWChanged();
            }
        }
        private global::System.Boolean _PGW;
        partial void OnPGWChanging(global::System.Boolean value);
        partial void OnPGWChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean PWC
        {
            get
            {
                return _PWC;
            }
            set
            {
                OnPWCChanging(value);
                ReportPropertyChanging("PWC");
                _PWC = StructuralObject.SetValidValue(value, "PWC");
                ReportPropertyChanged("PWC");
                OnPWCChanged();
            }
        }
        private global::System.Boolean _PWC;
        partial void OnPWCChanging(global::System.Boolean value);
        partial void OnPWCChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean PRC
        {
            get
            {
                return _PRC;
            }
            set
            {
                OnPRCChanging(value);
                ReportPropertyChanging("PRC");
                // PRC is the last of the five Boolean values, set just before HostCount in the
                // factory.
                _PRC = StructuralObject.SetValidValue(value, "PRC");
                ReportPropertyChanged("PRC");
                OnPRCChanged();
            }
        }
        private global::System.Boolean _PRC;
        partial void OnPRCChanging(global::System.Boolean value);
        partial void OnPRCChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 HostCount
        {
            get
            {
                return _HostCount;
            }
            set
            {
                OnHostCountChanging(value);
                ReportPropertyChanging("HostCount");
                // HostCount is stored as given. Nothing here checks it against TotalCount, for
                // example that it is not larger.
                _HostCount = StructuralObject.SetValidValue(value, "HostCount");
                ReportPropertyChanged("HostCount");
                OnHostCountChanged();
            }
        }
        private global::System.Int32 _HostCount;
        partial void OnHostCountChanging(global::System.Int32 value);
        partial void OnHostCountChanged();
    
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
                // TotalCount accepts any Int32, including 0 and negative values.
                _TotalCount = StructuralObject.SetValidValue(value, "TotalCount");
                ReportPropertyChanged("TotalCount");
                OnTotalCountChanged();
            }
        }
        private global::System.Int32 _TotalCount;
        partial void OnTotalCountChanging(global::System.Int32 value);
        partial void OnTotalCountChanged();
    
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
                // IdentityId is the last argument and the last assignment in the factory. It has
                // no range or uniqueness check here.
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
