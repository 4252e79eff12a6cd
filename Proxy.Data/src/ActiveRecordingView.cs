/*
 * Holds one row of the ActiveRecordingView complex type from the Entity Framework model
 * Proxy.Data.Model, as a ComplexObject whose scalar properties each wrap a private backing field.
 * A row is built either by the framework from query results or by CreateActiveRecordingView, which
 * fills every non-nullable property through the same public setters. Each setter reports the
 * change to the framework before and after storing a value checked by
 * StructuralObject.SetValidValue, so change tracking on an owning entity, if there is one, sees
 * every write. The class is also marked for binary and data-contract serialization, and each
 * public property is a data member.
 */
namespace Proxy.Data {
    using Proxy.Entity;
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="ActiveRecordingView")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class ActiveRecordingView : ComplexObject {
        
        #region Factory Method
        
        /// <summary>
        /// Create a new ActiveRecordingView object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="gatewayId">Initial value of the GatewayId property.</param>
        /// <param name="hostKey">Initial value of the HostKey property.</param>
        /// <param name="stationName">Initial value of the StationName property.</param>
        /// <param name="hostIpAddress">Initial value of the HostIpAddress property.</param>
        /// <param name="workstationUser">Initial value of the WorkstationUser property.</param>
        /// <param name="startedBy">Initial value of the StartedBy property.</param>
        /// <param name="sessionKey">Initial value of the SessionKey property.</param>
        /// <param name="recordingFile">Initial value of the RecordingFile property.</param>
        /// <param name="startTime">Initial value of the StartTime property.</param>
        /// <param name="relativeStopTime">Initial value of the RelativeStopTime property.</param>
        /// <param name="recordingStatus">Initial value of the RecordingStatus property.</param>
        /// <param name="identityId">Initial value of the IdentityId property.</param>
        /// <param name="totalCount">Initial value of the TotalCount property.</param>
        public static ActiveRecordingView CreateActiveRecordingView(global::System.Guid id, global::System.Guid gatewayId, global::System.String hostKey, global::System.String stationName, global::System.String hostIpAddress, global::System.String workstationUser, global::System.String startedBy, global::System.Guid sessionKey, global::System.String recordingFile, global::System.DateTime startTime, global::System.Decimal relativeStopTime, global::System.Int32 recordingStatus, global::System.Int32 identityId, global::System.Int32 totalCount) {
            // The object is filled through its public setters rather than its fields, so each
            // value passes SetValidValue and raises the change reports. ClientIpAddress,
            // ApplicationName and ExtensionTag are not parameters and stay null on the returned
            // object.
            ActiveRecordingView activeRecordingView = new ActiveRecordingView();
            activeRecordingView.Id = id;
            activeRecordingView.GatewayId = gatewayId;
            // Assignments run in the order written, so a null hostKey makes this setter throw
            // after Id and GatewayId are already set, and no object is returned. The later
            // non-nullable string parameters behave the same way.
            activeRecordingView.HostKey = hostKey;
            activeRecordingView.StationName = stationName;
            activeRecordingView.HostIpAddress = hostIpAddress;
            activeRecordingView.WorkstationUser = workstationUser;
            activeRecordingView.StartedBy = startedBy;
            activeRecordingView.SessionKey = sessionKey;
            activeRecordingView.RecordingFile = recordingFile;
            activeRecordingView.StartTime = startTime;
            activeRecordingView.RelativeStopTime = relativeStopTime;
            activeRecordingView.RecordingStatus = recordingStatus;
            activeRecordingView.IdentityId = identityId;
            // Every parameter maps one to one onto the property of the same name, and no value is
            // computed or checked against another. For example, totalCount is stored as given.
            activeRecordingView.TotalCount = totalCount;
            return activeRecordingView;
        }
        #endregion
        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid Id {
            // Getters return the backing field directly, with no check and no notification. Before
            // any write, the value is the default for the field's type, which is null for the
            // strings.
            get {
                return _Id;
            }
            set {
                // ReportPropertyChanging must run before the field changes and
                // ReportPropertyChanged after it, because the framework pairs the two calls around
                // the write. Every setter in this class keeps that order, and it fires both
                // reports even when the new value equals the old one.
                ReportPropertyChanging("Id");
                // A Guid has no null case to reject, so SetValidValue returns it unchanged. If
                // SetValidValue did throw, the field would keep its old value and
                // ReportPropertyChanged would not run.
                _Id = StructuralObject.SetValidValue(value, "Id");
                ReportPropertyChanged("Id");
            }
        }
        /// <summary>
        /// These are the backing fields for the properties. This class writes each one only inside
        /// its own property's setter, so the change reports always surround a write.
        /// </summary>
        private global::System.Guid _Id;
        private global::System.Guid _GatewayId;
        private global::System.String _HostKey;
        private global::System.String _StationName;
        private global::System.String _HostIpAddress;
        private global::System.String _WorkstationUser;
        /// <summary>
        /// _ClientIpAddress, _ApplicationName and _ExtensionTag back the three nullable string
        /// properties. They are the only fields the factory method leaves unset, so they stay null
        /// on a freshly created object.
        /// </summary>
        private global::System.String _ClientIpAddress;
        private global::System.String _ApplicationName;
        private global::System.String _StartedBy;
        private global::System.Guid _SessionKey;
        private global::System.String _RecordingFile;
        private global::System.DateTime _StartTime;
        /// <summary>
        /// _RelativeStopTime is held as a decimal, not as a DateTime or TimeSpan. Its setter
        /// applies no range or sign check.
        /// </summary>
        private global::System.Decimal _RelativeStopTime;
        private global::System.Int32 _RecordingStatus;
        private global::System.String _ExtensionTag;
        private global::System.Int32 _IdentityId;
        private global::System.Int32 _TotalCount;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid GatewayId {
            get {
                return _GatewayId;
            }
            set {
                ReportPropertyChanging("GatewayId");
                // GatewayId is stored exactly as given. Nothing here checks that it matches any
                // other row.
                _GatewayId = StructuralObject.SetValidValue(value, "GatewayId");
                ReportPropertyChanged("GatewayId");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String HostKey {
            get {
                return _HostKey;
            }
            set {
                ReportPropertyChanging("HostKey");
                // The false argument marks HostKey as non-nullable, matching IsNullable=false on
                // the attribute. SetValidValue throws a ConstraintException for null, but an empty
                // string passes.
                _HostKey = StructuralObject.SetValidValue(value, false, "HostKey");
                ReportPropertyChanged("HostKey");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String StationName {
            get {
                return _StationName;
            }
            set {
                ReportPropertyChanging("StationName");
                // StationName uses the same non-nullable check as HostKey, so null is rejected
                // before the field changes.
                _StationName = StructuralObject.SetValidValue(value, false, "StationName");
                ReportPropertyChanged("StationName");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String HostIpAddress {
            get {
                return _HostIpAddress;
            }
            set {
                ReportPropertyChanging("HostIpAddress");
                // HostIpAddress is stored as given. Only null is rejected, and no address format
                // is checked.
                _HostIpAddress = StructuralObject.SetValidValue(value, false, "HostIpAddress");
                ReportPropertyChanged("HostIpAddress");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String WorkstationUser {
            get {
                return _WorkstationUser;
            }
            set {
                ReportPropertyChanging("WorkstationUser");
                // WorkstationUser is non-nullable, so a null value throws and the previous value
                // is kept.
                _WorkstationUser = StructuralObject.SetValidValue(value, false, "WorkstationUser");
                ReportPropertyChanged("WorkstationUser");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ClientIpAddress {
            get {
                return _ClientIpAddress;
            }
            set {
                ReportPropertyChanging("ClientIpAddress");
                // Passing true lets null through, so ClientIpAddress can be cleared. This flag and
                // IsNullable=true on the attribute agree, and they need to be changed together.
                _ClientIpAddress = StructuralObject.SetValidValue(value, true, "ClientIpAddress");
                ReportPropertyChanged("ClientIpAddress");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ApplicationName {
            get {
                return _ApplicationName;
            }
            set {
                ReportPropertyChanging("ApplicationName");
                // ApplicationName follows the same nullable pattern as ClientIpAddress and stores
                // null without error.
                _ApplicationName = StructuralObject.SetValidValue(value, true, "ApplicationName");
                ReportPropertyChanged("ApplicationName");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String StartedBy {
            get {
                return _StartedBy;
            }
            set {
                ReportPropertyChanging("StartedBy");
                // StartedBy is non-nullable, so null throws here as it does for HostKey.
                _StartedBy = StructuralObject.SetValidValue(value, false, "StartedBy");
                ReportPropertyChanged("StartedBy");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid SessionKey {
            get {
                return _SessionKey;
            }
            set {
                ReportPropertyChanging("SessionKey");
                // SessionKey is stored as given, with no check against other rows or views.
                _SessionKey = StructuralObject.SetValidValue(value, "SessionKey");
                ReportPropertyChanged("SessionKey");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String RecordingFile {
            get {
                return _RecordingFile;
            }
            set {
                ReportPropertyChanging("RecordingFile");
                // RecordingFile is non-nullable, but only null is rejected; the string's content
                // is not validated.
                _RecordingFile = StructuralObject.SetValidValue(value, false, "RecordingFile");
                ReportPropertyChanged("RecordingFile");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime StartTime {
            get {
                return _StartTime;
            }
            set {
                ReportPropertyChanging("StartTime");
                // DateTime values pass through SetValidValue unchanged. No range or Kind check
                // happens in this setter.
                _StartTime = StructuralObject.SetValidValue(value, "StartTime");
                ReportPropertyChanged("StartTime");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Decimal RelativeStopTime {
            get {
                return _RelativeStopTime;
            }
            set {
                ReportPropertyChanging("RelativeStopTime");
                // The decimal is returned unchanged, so any precision, sign or scale the caller
                // supplies is kept in the field.
                _RelativeStopTime = StructuralObject.SetValidValue(value, "RelativeStopTime");
                ReportPropertyChanged("RelativeStopTime");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 RecordingStatus {
            get {
                return _RecordingStatus;
            }
            set {
                ReportPropertyChanging("RecordingStatus");
                // RecordingStatus is a plain Int32, and any value, including zero or a negative
                // number, is accepted without being mapped to a named set.
                _RecordingStatus = StructuralObject.SetValidValue(value, "RecordingStatus");
                ReportPropertyChanged("RecordingStatus");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ExtensionTag {
            get {
                return _ExtensionTag;
            }
            set {
                ReportPropertyChanging("ExtensionTag");
                // ExtensionTag is nullable, like ClientIpAddress. It is also absent from the
                // factory method, so it stays null unless it is set here.
                _ExtensionTag = StructuralObject.SetValidValue(value, true, "ExtensionTag");
                ReportPropertyChanged("ExtensionTag");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 IdentityId {
            get {
                return _IdentityId;
            }
            set {
                ReportPropertyChanging("IdentityId");
                // IdentityId accepts any Int32, and nothing in this class relates it to the other
                // keys.
                _IdentityId = StructuralObject.SetValidValue(value, "IdentityId");
                ReportPropertyChanged("IdentityId");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 TotalCount {
            get {
                return _TotalCount;
            }
            set {
                ReportPropertyChanging("TotalCount");
                // TotalCount is set only through this setter and the factory, like any other
                // column. Nothing in this class computes it or compares it with other rows.
                _TotalCount = StructuralObject.SetValidValue(value, "TotalCount");
                ReportPropertyChanged("TotalCount");
            }
        }
        #endregion

    }
}
