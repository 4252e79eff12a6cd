using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data {
    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="Proxy.Data.Model", Name="PrxConfiguration")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class PrxConfiguration : EntityObject {
        #region Factory Method
        /// <summary>
        /// Create a new PrxConfiguration object.
        /// </summary>
        /// <param name="configKey">Initial value of the ConfigKey property.</param>
        /// <param name="configValue">Initial value of the ConfigValue property.</param>
        public static PrxConfiguration CreatePrxConfiguration(global::System.String configKey, global::System.String configValue) {
            PrxConfiguration prxConfiguration = new PrxConfiguration();
            prxConfiguration.ConfigKey = configKey;
            prxConfiguration.ConfigValue = configValue;
            return prxConfiguration;
        }
        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ConfigKey {
            get {
                return _ConfigKey;
            }
            set {
                if (_ConfigKey != value) {
                    OnConfigKeyChanging(value);
                    ReportPropertyChanging("ConfigKey");
                    _ConfigKey = StructuralObject.SetValidValue(value, false, "ConfigKey");
                    ReportPropertyChanged("ConfigKey");
                    OnConfigKeyChanged();
                }
            }
        }
        private global::System.String _ConfigKey;
        partial void OnConfigKeyChanging(global::System.String value);
        partial void OnConfigKeyChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ConfigValue {
            get {
                return _ConfigValue;
            }
            set {
                OnConfigValueChanging(value);
                ReportPropertyChanging("ConfigValue");
                _ConfigValue = StructuralObject.SetValidValue(value, false, "ConfigValue");
                ReportPropertyChanged("ConfigValue");
                OnConfigValueChanged();
            }
        }
        private global::System.String _ConfigValue;
        partial void OnConfigValueChanging(global::System.String value);
        partial void OnConfigValueChanged();
        #endregion

    
    }

    #endregion

    
}
