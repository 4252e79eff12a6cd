/*
 * Holds a gateway id, a setting name and a setting value as an Entity Framework complex type,
 * serializable by DataContractSerializer and by binary serialization. Every property is nullable,
 * so no factory is needed: new GatewaySettingResult() yields all nulls. Each setter runs the
 * Changing hook, ReportPropertyChanging, SetValidValue, ReportPropertyChanged and the Changed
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
    [EdmComplexTypeAttribute(NamespaceName = "Proxy.Data.Model", Name = "GatewaySettingResult")]
    [Serializable()]
    [DataContractAttribute(IsReference = true)]
    public partial class GatewaySettingResult : ComplexObject
    {
        #region Primitive Properties
    
        /// <summary>
        /// GatewayId is a Nullable&lt;Guid&gt;, and IsNullable=true agrees with that type, so null
        /// means no id was set.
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
                // The nullable overload accepts null, so clearing GatewayId is a normal assignment
                // and still raises both notifications.
                _GatewayId = StructuralObject.SetValidValue(value, "GatewayId");
                ReportPropertyChanged("GatewayId");
                OnGatewayIdChanged();
            }
        }
        private Nullable<global::System.Guid> _GatewayId;
        partial void OnGatewayIdChanging(Nullable<global::System.Guid> value);
        partial void OnGatewayIdChanged();
    
        /// <summary>
        /// SettingName is a nullable string. Unlike the required strings in the other view types,
        /// it may be null.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String SettingName
        {
            get
            {
                return _SettingName;
            }
            set
            {
                OnSettingNameChanging(value);
                ReportPropertyChanging("SettingName");
                // The true flag skips the null check, so null, empty and any other text are all
                // stored.
                _SettingName = StructuralObject.SetValidValue(value, true, "SettingName");
                ReportPropertyChanged("SettingName");
                OnSettingNameChanged();
            }
        }
        private global::System.String _SettingName;
        partial void OnSettingNameChanging(global::System.String value);
        partial void OnSettingNameChanged();
    
        /// <summary>
        /// SettingValue is a nullable string kept as raw text. No parsing or typing happens here.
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
                // With isNullable true, SetValidValue stores null without throwing.
                _SettingValue = StructuralObject.SetValidValue(value, true, "SettingValue");
                ReportPropertyChanged("SettingValue");
                OnSettingValueChanged();
            }
        }
        /// <summary>
        /// Backing field for SettingValue, serialized directly by binary serialization.
        /// </summary>
        private global::System.String _SettingValue;
        partial void OnSettingValueChanging(global::System.String value);
        partial void OnSettingValueChanged();

        #endregion
    
    
    }
}
