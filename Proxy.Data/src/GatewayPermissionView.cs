/*
 * Holds three Int32 limits as an Entity Framework complex type, serializable by
 * DataContractSerializer and by binary serialization. CreateGatewayPermissionView sets every
 * property through its setter. Each setter runs the Changing hook, ReportPropertyChanging,
 * SetValidValue, ReportPropertyChanged and the Changed hook, in that order.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName = "Proxy.Data.Model", Name = "GatewayPermissionView")]
    [Serializable()]
    [DataContractAttribute(IsReference = true)]
    public partial class GatewayPermissionView : ComplexObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new GatewayPermissionView object.
        /// </summary>
        /// <param name="dataMaxAccess">Initial value of the DataMaxAccess property.</param>
        /// <param name="settingMaxAccess">Initial value of the SettingMaxAccess property.</param>
        /// <param name="operationMaxAccess">Initial value of the OperationMaxAccess property.</param>
        public static GatewayPermissionView CreateGatewayPermissionView(global::System.Int32 dataMaxAccess, global::System.Int32 settingMaxAccess, global::System.Int32 operationMaxAccess)
        {
            // Starts from the implicit constructor. All three properties are then set, so a
            // factory-built instance has no default values left.
            GatewayPermissionView gatewayPermissionView = new GatewayPermissionView();
            // The three int parameters share a type and are positional. Swapping dataMaxAccess,
            // settingMaxAccess and operationMaxAccess compiles and is stored silently.
            gatewayPermissionView.DataMaxAccess = dataMaxAccess;
            gatewayPermissionView.SettingMaxAccess = settingMaxAccess;
            gatewayPermissionView.OperationMaxAccess = operationMaxAccess;
            return gatewayPermissionView;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// DataMaxAccess is a non-nullable Int32. An instance made with new holds 0 until it is
        /// set.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 DataMaxAccess
        {
            get
            {
                return _DataMaxAccess;
            }
            // The hook and ReportPropertyChanging run before the field changes, and both Changed
            // steps run after it.
            set
            {
                OnDataMaxAccessChanging(value);
                ReportPropertyChanging("DataMaxAccess");
                // SetValidValue returns the int unchanged, so no range is enforced here, and
                // negative values are stored.
                _DataMaxAccess = StructuralObject.SetValidValue(value, "DataMaxAccess");
                ReportPropertyChanged("DataMaxAccess");
                OnDataMaxAccessChanged();
            }
        }
        /// <summary>
        /// Backing field for DataMaxAccess, written directly by binary serialization.
        /// </summary>
        private global::System.Int32 _DataMaxAccess;
        partial void OnDataMaxAccessChanging(global::System.Int32 value);
        partial void OnDataMaxAccessChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 SettingMaxAccess
        {
            get
            {
                return _SettingMaxAccess;
            }
            set
            {
                OnSettingMaxAccessChanging(value);
                ReportPropertyChanging("SettingMaxAccess");
                // SettingMaxAccess uses the same pass-through validation as DataMaxAccess.
                _SettingMaxAccess = StructuralObject.SetValidValue(value, "SettingMaxAccess");
                ReportPropertyChanged("SettingMaxAccess");
                OnSettingMaxAccessChanged();
            }
        }
        private global::System.Int32 _SettingMaxAccess;
        partial void OnSettingMaxAccessChanging(global::System.Int32 value);
        partial void OnSettingMaxAccessChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 OperationMaxAccess
        {
            get
            {
                return _OperationMaxAccess;
            }
            set
            {
                OnOperationMaxAccessChanging(value);
                ReportPropertyChanging("OperationMaxAccess");
                // OperationMaxAccess is stored as given. No ordering or relation among the three
                // limits is checked.
                _OperationMaxAccess = StructuralObject.SetValidValue(value, "OperationMaxAccess");
                ReportPropertyChanged("OperationMaxAccess");
                OnOperationMaxAccessChanged();
            }
        }
        private global::System.Int32 _OperationMaxAccess;
        partial void OnOperationMaxAccessChanging(global::System.Int32 value);
        partial void OnOperationMaxAccessChanged();
        #endregion
    
    
    }
}
