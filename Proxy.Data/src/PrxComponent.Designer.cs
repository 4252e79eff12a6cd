using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data {
    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="Proxy.Data.Model", Name="PrxComponent")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class PrxComponent : EntityObject {
        #region Factory Method
        /// <summary>
        /// Create a new PrxComponent object.
        /// </summary>
        /// <param name="componentId">Initial value of the ComponentId property.</param>
        /// <param name="componentType">Initial value of the ComponentType property.</param>
        /// <param name="serverName">Initial value of the ServerName property.</param>
        /// <param name="runAs">Initial value of the RunAs property.</param>
        /// <param name="componentVersion">Initial value of the ComponentVersion property.</param>
        /// <param name="installDate">Initial value of the InstallDate property.</param>
        /// <param name="installedBy">Initial value of the InstalledBy property.</param>
        /// <param name="pIMAPIKey">Initial value of the PIMAPIKey property.</param>
        public static PrxComponent CreatePrxComponent(global::System.Guid componentId, global::System.Byte componentType, global::System.String serverName, global::System.String runAs, global::System.String componentVersion, global::System.DateTime installDate, global::System.String installedBy, global::System.String pIMAPIKey) {
            PrxComponent prxComponent = new PrxComponent();
            prxComponent.ComponentId = componentId;
            prxComponent.ComponentType = componentType;
            prxComponent.ServerName = serverName;
            prxComponent.RunAs = runAs;
            prxComponent.ComponentVersion = componentVersion;
            prxComponent.InstallDate = installDate;
            prxComponent.InstalledBy = installedBy;
            prxComponent.PIMAPIKey = pIMAPIKey;
            return prxComponent;
        }
        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid ComponentId {
            get {
                return _ComponentId;
            }
            set {
                if (_ComponentId != value) {
                    OnComponentIdChanging(value);
                    ReportPropertyChanging("ComponentId");
                    _ComponentId = StructuralObject.SetValidValue(value, "ComponentId");
                    ReportPropertyChanged("ComponentId");
                    OnComponentIdChanged();
                }
            }
        }
        private global::System.Guid _ComponentId;
        partial void OnComponentIdChanging(global::System.Guid value);
        partial void OnComponentIdChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte ComponentType {
            get {
                return _ComponentType;
            }
            set {
                if (_ComponentType != value) {
                    OnComponentTypeChanging(value);
                    ReportPropertyChanging("ComponentType");
                    _ComponentType = StructuralObject.SetValidValue(value, "ComponentType");
                    ReportPropertyChanged("ComponentType");
                    OnComponentTypeChanged();
                }
            }
        }
        private global::System.Byte _ComponentType;
        partial void OnComponentTypeChanging(global::System.Byte value);
        partial void OnComponentTypeChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ServerName {
            get {
                return _ServerName;
            }
            set {
                OnServerNameChanging(value);
                ReportPropertyChanging("ServerName");
                _ServerName = StructuralObject.SetValidValue(value, false, "ServerName");
                ReportPropertyChanged("ServerName");
                OnServerNameChanged();
            }
        }
        private global::System.String _ServerName;
        partial void OnServerNameChanging(global::System.String value);
        partial void OnServerNameChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String RunAs {
            get {
                return _RunAs;
            }
            set {
                OnRunAsChanging(value);
                ReportPropertyChanging("RunAs");
                _RunAs = StructuralObject.SetValidValue(value, false, "RunAs");
                ReportPropertyChanged("RunAs");
                OnRunAsChanged();
            }
        }
        private global::System.String _RunAs;
        partial void OnRunAsChanging(global::System.String value);
        partial void OnRunAsChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ComponentVersion {
            get {
                return _ComponentVersion;
            }
            set {
                OnComponentVersionChanging(value);
                ReportPropertyChanging("ComponentVersion");
                _ComponentVersion = StructuralObject.SetValidValue(value, false, "ComponentVersion");
                ReportPropertyChanged("ComponentVersion");
                OnComponentVersionChanged();
            }
        }
        private global::System.String _ComponentVersion;
        partial void OnComponentVersionChanging(global::System.String value);
        partial void OnComponentVersionChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime InstallDate {
            get {
                return _InstallDate;
            }
            set {
                OnInstallDateChanging(value);
                ReportPropertyChanging("InstallDate");
                _InstallDate = StructuralObject.SetValidValue(value, "InstallDate");
                ReportPropertyChanged("InstallDate");
                OnInstallDateChanged();
            }
        }
        private global::System.DateTime _InstallDate;
        partial void OnInstallDateChanging(global::System.DateTime value);
        partial void OnInstallDateChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String InstalledBy {
            get {
                return _InstalledBy;
            }
            set {
                OnInstalledByChanging(value);
                ReportPropertyChanging("InstalledBy");
                _InstalledBy = StructuralObject.SetValidValue(value, false, "InstalledBy");
                ReportPropertyChanged("InstalledBy");
                OnInstalledByChanged();
            }
        }
        private global::System.String _InstalledBy;
        partial void OnInstalledByChanging(global::System.String value);
        partial void OnInstalledByChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String PIMAPIKey {
            get {
                return _PIMAPIKey;
            }
            set {
                OnPIMAPIKeyChanging(value);
                ReportPropertyChanging("PIMAPIKey");
                _PIMAPIKey = StructuralObject.SetValidValue(value, false, "PIMAPIKey");
                ReportPropertyChanged("PIMAPIKey");
                OnPIMAPIKeyChanged();
            }
        }
        private global::System.String _PIMAPIKey;
        partial void OnPIMAPIKeyChanging(global::System.String value);
        partial void OnPIMAPIKeyChanged();
        #endregion

    
    }

    #endregion

    
}
