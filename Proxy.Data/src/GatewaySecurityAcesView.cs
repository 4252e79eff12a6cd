/*
 * Carries one account entry with three Int32 mask values as an Entity Framework complex type,
 * serializable by DataContractSerializer and by binary serialization.
 * CreateGatewaySecurityAcesView assigns all nine properties through their setters. Each setter
 * runs the partial Changing hook, ReportPropertyChanging, StructuralObject.SetValidValue into a
 * private field, ReportPropertyChanged, then the partial Changed hook. AccountName, AccountId and
 * AccountAuthority reject null. The numeric properties, including the masks, accept any value of
 * their type.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName = "Proxy.Data.Model", Name = "GatewaySecurityAcesView")]
    [Serializable()]
    [DataContractAttribute(IsReference = true)]
    public partial class GatewaySecurityAcesView : ComplexObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new GatewaySecurityAcesView object.
        /// </summary>
        /// <param name="identityId">Initial value of the IdentityId property.</param>
        /// <param name="accountName">Initial value of the AccountName property.</param>
        /// <param name="accountId">Initial value of the AccountId property.</param>
        /// <param name="accountAuthority">Initial value of the AccountAuthority property.</param>
        /// <param name="accountType">Initial value of the AccountType property.</param>
        /// <param name="dataServicesAccessMask">Initial value of the DataServicesAccessMask property.</param>
        /// <param name="operationsAccessMask">Initial value of the OperationsAccessMask property.</param>
        /// <param name="settingsAccessMask">Initial value of the SettingsAccessMask property.</param>
        /// <param name="totalCount">Initial value of the TotalCount property.</param>
        public static GatewaySecurityAcesView CreateGatewaySecurityAcesView(global::System.Int32 identityId, global::System.String accountName, global::System.String accountId, global::System.String accountAuthority, global::System.Byte accountType, global::System.Int32 dataServicesAccessMask, global::System.Int32 operationsAccessMask, global::System.Int32 settingsAccessMask, global::System.Int32 totalCount)
        {
            // Every property has a factory parameter, so a factory-built instance has no property
            // left at its default.
            GatewaySecurityAcesView gatewaySecurityAcesView = new GatewaySecurityAcesView();
            // Setter-based assignment means a null accountName, accountId or accountAuthority
            // throws before the object is returned.
            gatewaySecurityAcesView.IdentityId = identityId;
            gatewaySecurityAcesView.AccountName = accountName;
            gatewaySecurityAcesView.AccountId = accountId;
            gatewaySecurityAcesView.AccountAuthority = accountAuthority;
            // accountType is a Byte and is stored as passed, without a range check.
            gatewaySecurityAcesView.AccountType = accountType;
            // The three mask parameters are all Int32 and positional. Swapping them compiles and
            // stores the wrong mask silently.
            gatewaySecurityAcesView.DataServicesAccessMask = dataServicesAccessMask;
            gatewaySecurityAcesView.OperationsAccessMask = operationsAccessMask;
            gatewaySecurityAcesView.SettingsAccessMask = settingsAccessMask;
            gatewaySecurityAcesView.TotalCount = totalCount;
            return gatewaySecurityAcesView;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// IdentityId is a non-nullable Int32 with EntityKeyProperty=false, so it is not treated as
        /// a key, and duplicates are not prevented here.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 IdentityId
        {
            get
            {
                return _IdentityId;
            }
            // The Changing hook and ReportPropertyChanging see the old field value. The Changed
            // steps run after the new value is stored.
            set
            {
                OnIdentityIdChanging(value);
                ReportPropertyChanging("IdentityId");
                // SetValidValue returns the int unchanged.
                _IdentityId = StructuralObject.SetValidValue(value, "IdentityId");
                ReportPropertyChanged("IdentityId");
                OnIdentityIdChanged();
            }
        }
        /// <summary>
        /// Backing field for IdentityId. Binary serialization writes it directly.
        /// </summary>
        private global::System.Int32 _IdentityId;
        partial void OnIdentityIdChanging(global::System.Int32 value);
        partial void OnIdentityIdChanged();
    
        /// <summary>
        /// AccountName is a required string, and the factory must receive a non-null value for it.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AccountName
        {
            get
            {
                return _AccountName;
            }
            set
            {
                OnAccountNameChanging(value);
                ReportPropertyChanging("AccountName");
                // A null AccountName throws a ConstraintException here. ReportPropertyChanging has
                // already run, but the field keeps its old value.
                _AccountName = StructuralObject.SetValidValue(value, false, "AccountName");
                ReportPropertyChanged("AccountName");
                OnAccountNameChanged();
            }
        }
        private global::System.String _AccountName;
        partial void OnAccountNameChanging(global::System.String value);
        partial void OnAccountNameChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AccountId
        {
            get
            {
                return _AccountId;
            }
            set
            {
                OnAccountIdChanging(value);
                ReportPropertyChanging("AccountId");
                // AccountId follows the same rule: null is rejected, while an empty string is
                // stored.
                _AccountId = StructuralObject.SetValidValue(value, false, "AccountId");
                ReportPropertyChanged("AccountId");
                OnAccountIdChanged();
            }
        }
        private global::System.String _AccountId;
        partial void OnAccountIdChanging(global::System.String value);
        partial void OnAccountIdChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AccountAuthority
        {
            get
            {
                return _AccountAuthority;
            }
            set
            {
                OnAccountAuthorityChanging(value);
                ReportPropertyChanging("AccountAuthority");
                // AccountAuthority is the third required string, checked only for null.
                _AccountAuthority = StructuralObject.SetValidValue(value, false, "AccountAuthority");
                ReportPropertyChanged("AccountAuthority");
                OnAccountAuthorityChanged();
            }
        }
        private global::System.String _AccountAuthority;
        partial void OnAccountAuthorityChanging(global::System.String value);
        partial void OnAccountAuthorityChanged();
    
        /// <summary>
        /// AccountType is a Byte, so any value from 0 to 255 is accepted.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte AccountType
        {
            get
            {
                return _AccountType;
            }
            set
            {
                OnAccountTypeChanging(value);
                ReportPropertyChanging("AccountType");
                // No set of allowed account types is enforced in this class.
                _AccountType = StructuralObject.SetValidValue(value, "AccountType");
                ReportPropertyChanged("AccountType");
                OnAccountTypeChanged();
            }
        }
        private global::System.Byte _AccountType;
        partial void OnAccountTypeChanging(global::System.Byte value);
        partial void OnAccountTypeChanged();
    
        /// <summary>
        /// DataServicesAccessMask is an Int32 held as a plain number. No bits are interpreted or
        /// combined in this class.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 DataServicesAccessMask
        {
            get
            {
                return _DataServicesAccessMask;
            }
            set
            {
                OnDataServicesAccessMaskChanging(value);
                ReportPropertyChanging("DataServicesAccessMask");
                // Any int passes, including 0 and negative values, so callers must validate mask
                // values themselves.
                _DataServicesAccessMask = StructuralObject.SetValidValue(value, "DataServicesAccessMask");
                ReportPropertyChanged("DataServicesAccessMask");
                OnDataServicesAccessMaskChanged();
            }
        }
        private global::System.Int32 _DataServicesAccessMask;
        partial void OnDataServicesAccessMaskChanging(global::System.Int32 value);
        partial void OnDataServicesAccessMaskChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 OperationsAccessMask
        {
            get
            {
                return _OperationsAccessMask;
            }
            set
            {
                OnOperationsAccessMaskChanging(value);
                ReportPropertyChanging("OperationsAccessMask");
                // OperationsAccessMask uses the same pass-through rule as DataServicesAccessMask.
                _OperationsAccessMask = StructuralObject.SetValidValue(value, "OperationsAccessMask");
                ReportPropertyChanged("OperationsAccessMask");
                OnOperationsAccessMaskChanged();
            }
        }
        private global::System.Int32 _OperationsAccessMask;
        partial void OnOperationsAccessMaskChanging(global::System.Int32 value);
        partial void OnOperationsAccessMaskChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 SettingsAccessMask
        {
            get
            {
                return _SettingsAccessMask;
            }
            set
            {
                OnSettingsAccessMaskChanging(value);
                ReportPropertyChanging("SettingsAccessMask");
                // SettingsAccessMask is stored unchanged. The three masks are independent fields
                // with no cross-check.
                _SettingsAccessMask = StructuralObject.SetValidValue(value, "SettingsAccessMask");
                ReportPropertyChanged("SettingsAccessMask");
                OnSettingsAccessMaskChanged();
            }
        }
        private global::System.Int32 _SettingsAccessMask;
        partial void OnSettingsAccessMaskChanging(global::System.Int32 value);
        partial void OnSettingsAccessMaskChanged();
    
        /// <summary>
        /// TotalCount is a required Int32, set last by the factory.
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
                // Any int, including zero, is stored as given.
                _TotalCount = StructuralObject.SetValidValue(value, "TotalCount");
                ReportPropertyChanged("TotalCount");
                OnTotalCountChanged();
            }
        }
        /// <summary>
        /// Backing field for TotalCount, written directly by binary serialization and through the
        /// property by DataContractSerializer.
        /// </summary>
        private global::System.Int32 _TotalCount;
        partial void OnTotalCountChanging(global::System.Int32 value);
        partial void OnTotalCountChanged();
        #endregion
    
    
    }
}
