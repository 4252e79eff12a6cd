/*
 * Holds one description, optional value and sort position as an Entity Framework complex type,
 * serializable by DataContractSerializer and by binary serialization. CreateGatewayStatsView sets
 * the two required properties through their setters and leaves SettingValue null. Each setter runs
 * the Changing hook, ReportPropertyChanging, SetValidValue, ReportPropertyChanged and the Changed
 * hook, in that order.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName = "Proxy.Data.Model", Name = "GatewayStatsView")]
    [Serializable()]
    [DataContractAttribute(IsReference = true)]
    public partial class GatewayStatsView : ComplexObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new GatewayStatsView object.
        /// </summary>
        /// <param name="settingDesc">Initial value of the SettingDesc property.</param>
        /// <param name="sortOrder">Initial value of the SortOrder property.</param>
        public static GatewayStatsView CreateGatewayStatsView(global::System.String settingDesc, global::System.Int32 sortOrder)
        {
            // Starts from the implicit constructor. SettingValue has no factory parameter and
            // stays null.
            GatewayStatsView gatewayStatsView = new GatewayStatsView();
            // A null settingDesc throws in the setter, so the factory returns nothing in that
            // case.
            gatewayStatsView.SettingDesc = settingDesc;
            gatewayStatsView.SortOrder = sortOrder;
            return gatewayStatsView;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// SettingDesc is a required string, matching the false flag passed to SetValidValue.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String SettingDesc
        {
            get
            {
                return _SettingDesc;
            }
            set
            {
                OnSettingDescChanging(value);
                ReportPropertyChanging("SettingDesc");
                // Only null is rejected here. An empty description is stored.
                _SettingDesc = StructuralObject.SetValidValue(value, false, "SettingDesc");
                ReportPropertyChanged("SettingDesc");
                OnSettingDescChanged();
            }
        }
        private global::System.String _SettingDesc;
        partial void OnSettingDescChanging(global::System.String value);
        partial void OnSettingDescChanged();
    
        /// <summary>
        /// SettingValue is an optional string, and its text is not parsed or typed.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String SettingValue
        {
            get
            {
                return _SettingValue;
            }
            set
            {
                OnSettingValueChanging(value);
                ReportPropertyChanging("SettingValue");
                // The true flag lets SettingValue be null without an exception.
                _SettingValue = StructuralObject.SetValidValue(value, true, "SettingValue");
                ReportPropertyChanged("SettingValue");
                OnSettingValueChanged();
            }
        }
        private global::System.String _SettingValue;
        partial void OnSettingValueChanging(global::System.String value);
        partial void OnSettingValueChanged();
    
        /// <summary>
        /// SortOrder is a required Int32. Nothing in this class sorts by it or checks for
        /// duplicates.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 SortOrder
        {
            get
            {
                return _SortOrder;
            }
            set
            {
                OnSortOrderChanging(value);
                ReportPropertyChanging("SortOrder");
                // SetValidValue passes the int through, so any order value, including negatives,
                // is stored.
                _SortOrder = StructuralObject.SetValidValue(value, "SortOrder");
                ReportPropertyChanged("SortOrder");
                OnSortOrderChanged();
            }
        }
        private global::System.Int32 _SortOrder;
        partial void OnSortOrderChanging(global::System.Int32 value);
        partial void OnSortOrderChanged();

        #endregion
    
    
    }
}
