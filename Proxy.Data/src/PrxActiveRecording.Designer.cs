using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data {
    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="Proxy.Data.Model", Name="PrxActiveRecording")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class PrxActiveRecording : EntityObject {
        #region Factory Method
        /// <summary>
        /// Create a new PrxActiveRecording object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="gatewayId">Initial value of the GatewayId property.</param>
        /// <param name="processId">Initial value of the ProcessId property.</param>
        /// <param name="hostKey">Initial value of the HostKey property.</param>
        /// <param name="workstationId">Initial value of the WorkstationId property.</param>
        /// <param name="workstationUser">Initial value of the WorkstationUser property.</param>
        /// <param name="sessionBased">Initial value of the SessionBased property.</param>
        /// <param name="recordingFile">Initial value of the RecordingFile property.</param>
        /// <param name="startTime">Initial value of the StartTime property.</param>
        /// <param name="relativeStopTime">Initial value of the RelativeStopTime property.</param>
        /// <param name="recordingStatus">Initial value of the RecordingStatus property.</param>
        /// <param name="startedBy">Initial value of the StartedBy property.</param>
        /// <param name="identityId">Initial value of the IdentityId property.</param>
        public static PrxActiveRecording CreatePrxActiveRecording(global::System.Guid id, global::System.Guid gatewayId, global::System.Guid processId, global::System.String hostKey, global::System.Guid workstationId, global::System.String workstationUser, global::System.Boolean sessionBased, global::System.String recordingFile, global::System.DateTime startTime, global::System.Decimal relativeStopTime, global::System.Int32 recordingStatus, global::System.String startedBy, global::System.Int32 identityId) {
            PrxActiveRecording prxActiveRecording = new PrxActiveRecording();
            prxActiveRecording.Id = id;
            prxActiveRecording.GatewayId = gatewayId;
            prxActiveRecording.ProcessId = processId;
            prxActiveRecording.HostKey = hostKey;
            prxActiveRecording.WorkstationId = workstationId;
            prxActiveRecording.WorkstationUser = workstationUser;
            prxActiveRecording.SessionBased = sessionBased;
            prxActiveRecording.RecordingFile = recordingFile;
            prxActiveRecording.StartTime = startTime;
            prxActiveRecording.RelativeStopTime = relativeStopTime;
            prxActiveRecording.RecordingStatus = recordingStatus;
            prxActiveRecording.StartedBy = startedBy;
            prxActiveRecording.IdentityId = identityId;
            return prxActiveRecording;
        }
        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid Id {
            get {
                return _Id;
            }
            set {
                if (_Id != value) {
                    OnIdChanging(value);
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value, "Id");
                    ReportPropertyChanged("Id");
                    OnIdChanged();
                }
            }
        }
        private global::System.Guid _Id;
        partial void OnIdChanging(global::System.Guid value);
        partial void OnIdChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid GatewayId {
            get {
                return _GatewayId;
            }
            set {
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
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid ProcessId {
            get {
                return _ProcessId;
            }
            set {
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
        public global::System.String HostKey {
            get {
                return _HostKey;
            }
            set {
                OnHostKeyChanging(value);
                ReportPropertyChanging("HostKey");
                _HostKey = StructuralObject.SetValidValue(value, false, "HostKey");
                ReportPropertyChanged("HostKey");
                OnHostKeyChanged();
            }
        }
        private global::System.String _HostKey;
        partial void OnHostKeyChanging(global::System.String value);
        partial void OnHostKeyChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid WorkstationId {
            get {
                return _WorkstationId;
            }
            set {
                OnWorkstationIdChanging(value);
                ReportPropertyChanging("WorkstationId");
                _WorkstationId = StructuralObject.SetValidValue(value, "WorkstationId");
                ReportPropertyChanged("WorkstationId");
                OnWorkstationIdChanged();
            }
        }
        private global::System.Guid _WorkstationId;
        partial void OnWorkstationIdChanging(global::System.Guid value);
        partial void OnWorkstationIdChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String WorkstationUser {
            get {
                return _WorkstationUser;
            }
            set {
                OnWorkstationUserChanging(value);
                ReportPropertyChanging("WorkstationUser");
                _WorkstationUser = StructuralObject.SetValidValue(value, false, "WorkstationUser");
                ReportPropertyChanged("WorkstationUser");
                OnWorkstationUserChanged();
            }
        }
        private global::System.String _WorkstationUser;
        partial void OnWorkstationUserChanging(global::System.String value);
        partial void OnWorkstationUserChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> SessionKey {
            get {
                return _SessionKey;
            }
            set {
                OnSessionKeyChanging(value);
                ReportPropertyChanging("SessionKey");
                _SessionKey = StructuralObject.SetValidValue(value, "SessionKey");
                ReportPropertyChanged("SessionKey");
                OnSessionKeyChanged();
            }
        }
        private Nullable<global::System.Guid> _SessionKey;
        partial void OnSessionKeyChanging(Nullable<global::System.Guid> value);
        partial void OnSessionKeyChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean SessionBased {
            get {
                return _SessionBased;
            }
            set {
                OnSessionBasedChanging(value);
                ReportPropertyChanging("SessionBased");
                _SessionBased = StructuralObject.SetValidValue(value, "SessionBased");
                ReportPropertyChanged("SessionBased");
                OnSessionBasedChanged();
            }
        }
        private global::System.Boolean _SessionBased;
        partial void OnSessionBasedChanging(global::System.Boolean value);
        partial void OnSessionBasedChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String RecordingFile {
            get {
                return _RecordingFile;
            }
            set {
                OnRecordingFileChanging(value);
                ReportPropertyChanging("RecordingFile");
                _RecordingFile = StructuralObject.SetValidValue(value, false, "RecordingFile");
                ReportPropertyChanged("RecordingFile");
                OnRecordingFileChanged();
            }
        }
        private global::System.String _RecordingFile;
        partial void OnRecordingFileChanging(global::System.String value);
        partial void OnRecordingFileChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime StartTime {
            get {
                return _StartTime;
            }
            set {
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
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Decimal RelativeStopTime {
            get {
                return _RelativeStopTime;
            }
            set {
                OnRelativeStopTimeChanging(value);
                ReportPropertyChanging("RelativeStopTime");
                _RelativeStopTime = StructuralObject.SetValidValue(value, "RelativeStopTime");
                ReportPropertyChanged("RelativeStopTime");
                OnRelativeStopTimeChanged();
            }
        }
        private global::System.Decimal _RelativeStopTime;
        partial void OnRelativeStopTimeChanging(global::System.Decimal value);
        partial void OnRelativeStopTimeChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 RecordingStatus {
            get {
                return _RecordingStatus;
            }
            set {
                OnRecordingStatusChanging(value);
                ReportPropertyChanging("RecordingStatus");
                _RecordingStatus = StructuralObject.SetValidValue(value, "RecordingStatus");
                ReportPropertyChanged("RecordingStatus");
                OnRecordingStatusChanged();
            }
        }
        private global::System.Int32 _RecordingStatus;
        partial void OnRecordingStatusChanging(global::System.Int32 value);
        partial void OnRecordingStatusChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String StartedBy {
            get {
                return _StartedBy;
            }
            set {
                OnStartedByChanging(value);
                ReportPropertyChanging("StartedBy");
                _StartedBy = StructuralObject.SetValidValue(value, false, "StartedBy");
                ReportPropertyChanged("StartedBy");
                OnStartedByChanged();
            }
        }
        private global::System.String _StartedBy;
        partial void OnStartedByChanging(global::System.String value);
        partial void OnStartedByChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ClientIpAddress {
            get {
                return _ClientIpAddress;
            }
            set {
                OnClientIpAddressChanging(value);
                ReportPropertyChanging("ClientIpAddress");
                _ClientIpAddress = StructuralObject.SetValidValue(value, true, "ClientIpAddress");
                ReportPropertyChanged("ClientIpAddress");
                OnClientIpAddressChanged();
            }
        }
        private global::System.String _ClientIpAddress;
        partial void OnClientIpAddressChanging(global::System.String value);
        partial void OnClientIpAddressChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ApplicationName {
            get {
                return _ApplicationName;
            }
            set {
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
        public global::System.String ExtensionTag {
            get {
                return _ExtensionTag;
            }
            set {
                OnExtensionTagChanging(value);
                ReportPropertyChanging("ExtensionTag");
                _ExtensionTag = StructuralObject.SetValidValue(value, true, "ExtensionTag");
                ReportPropertyChanged("ExtensionTag");
                OnExtensionTagChanged();
            }
        }
        private global::System.String _ExtensionTag;
        partial void OnExtensionTagChanging(global::System.String value);
        partial void OnExtensionTagChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 IdentityId {
            get {
                return _IdentityId;
            }
            set {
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
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ClientIpAddressSortable {
            get {
                return _ClientIpAddressSortable;
            }
            set {
                OnClientIpAddressSortableChanging(value);
                ReportPropertyChanging("ClientIpAddressSortable");
                _ClientIpAddressSortable = StructuralObject.SetValidValue(value, true, "ClientIpAddressSortable");
                ReportPropertyChanged("ClientIpAddressSortable");
                OnClientIpAddressSortableChanged();
            }
        }
        private global::System.String _ClientIpAddressSortable;
        partial void OnClientIpAddressSortableChanging(global::System.String value);
        partial void OnClientIpAddressSortableChanged();
        #endregion

    
    }

    #endregion

    
}
