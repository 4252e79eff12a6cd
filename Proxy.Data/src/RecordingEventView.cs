/*
 * Holds one row of the model's RecordingEventView complex type as an Entity Framework
 * ComplexObject, so query results can be materialized into it and it can pass through both binary
 * and data-contract serialization. Each public property wraps a private backing field. Every
 * setter does the same three steps in order: report the change, pass the value through
 * StructuralObject.SetValidValue, then report that it changed. CreateRecordingEventView fills the
 * eight properties marked IsNullable=false through those same setters, so it applies the same null
 * checks. The seven optional strings are left null for the caller to assign afterwards.
 */
using Proxy.Entity;
using System;

namespace Proxy.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="RecordingEventView")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class RecordingEventView : global::System.Data.Objects.DataClasses.ComplexObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new RecordingEventView object.
        /// </summary>
        /// <param name="recordingId">Initial value of RecordingId.</param>
        /// <param name="recordingDetailId">Initial value of RecordingDetailId.</param>
        /// <param name="recordingFile">Initial value of RecordingFile.</param>
        /// <param name="fileExtension">Initial value of FileExtension.</param>
        /// <param name="hostIpAddress">Initial value of HostIpAddress.</param>
        /// <param name="eventId">Initial value of EventId.</param>
        /// <param name="auditTime">Initial value of AuditTime.</param>
        /// <param name="totalCount">Initial value of TotalCount.</param>
        public static RecordingEventView CreateRecordingEventView(global::System.Int64 recordingId, global::System.Int64 recordingDetailId, global::System.String recordingFile, global::System.String fileExtension, global::System.String hostIpAddress, global::System.Int32 eventId, global::System.DateTime auditTime, global::System.Int32 totalCount)
        {
            // The factory assigns through the public setters rather than the fields, so each
            // required string is checked for null and change notifications fire on the new object.
            // recordingId and recordingDetailId are both Int64, and the three string parameters
            // share one type, so swapping positional arguments still compiles and stores the wrong
            // values.
            RecordingEventView recordingEventView = new RecordingEventView();
            recordingEventView.RecordingId = recordingId;
            recordingEventView.RecordingDetailId = recordingDetailId;
            // If recordingFile is null, the setter throws here after RecordingId and
            // RecordingDetailId were already set. The partly built object is dropped and nothing
            // is returned. An empty string passes, because only null is rejected.
            recordingEventView.RecordingFile = recordingFile;
            recordingEventView.FileExtension = fileExtension;
            recordingEventView.HostIpAddress = hostIpAddress;
            recordingEventView.EventId = eventId;
            recordingEventView.AuditTime = auditTime;
            // The optional members, StationName through SessionId, are not parameters, so they
            // stay null until the caller assigns them after this returns.
            recordingEventView.TotalCount = totalCount;
            return recordingEventView;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int64 RecordingId
        {
            get
            {
                // Getters return the backing field directly, with no notification or validation,
                // so a read never throws.
                return _RecordingId;
            }
            set
            {
                // The changing notice is raised before the field is touched, so a handler that
                // reads RecordingId at this point still sees the old value. The string is the
                // property name handed to listeners.
                ReportPropertyChanging("RecordingId");
                // For an Int64 there is no null to reject, and the value comes back as is; any
                // Int64, including zero and negatives, is stored.
                _RecordingId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "RecordingId");
                // Raised only after the field has been written, so a handler reading RecordingId
                // now sees the new value.
                ReportPropertyChanged("RecordingId");
            }
        }
        /// <summary>
        /// Defaults to 0 until the factory or the setter assigns it; as a field of a [Serializable]
        /// type it is what binary serialization writes.
        /// </summary>
        private global::System.Int64 _RecordingId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int64 RecordingDetailId
        {
            get
            {
                return _RecordingDetailId;
            }
            set
            {
                ReportPropertyChanging("RecordingDetailId");
                // Same pass-through as RecordingId; the two are separate Int64 values, and nothing
                // in this class relates one to the other.
                _RecordingDetailId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "RecordingDetailId");
                ReportPropertyChanged("RecordingDetailId");
            }
        }
        private global::System.Int64 _RecordingDetailId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String RecordingFile
        {
            get
            {
                return _RecordingFile;
            }
            set
            {
                // With isNullable false, SetValidValue throws a ConstraintException on null.
                // Because PropertyChanging was already raised on the line above, a rejected null
                // leaves listeners with a changing notice, no changed notice, and _RecordingFile
                // unchanged.
                ReportPropertyChanging("RecordingFile");
                _RecordingFile = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "RecordingFile");
                ReportPropertyChanged("RecordingFile");
            }
        }
        private global::System.String _RecordingFile;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String FileExtension
        {
            get
            {
                return _FileExtension;
            }
            set
            {
                ReportPropertyChanging("FileExtension");
                // Same required-string rule as RecordingFile: null throws, and any non-null
                // string, including an empty one, is stored as given with no trimming or format
                // check.
                _FileExtension = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "FileExtension");
                ReportPropertyChanged("FileExtension");
            }
        }
        private global::System.String _FileExtension;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String StationName
        {
            get
            {
                return _StationName;
            }
            set
            {
                ReportPropertyChanging("StationName");
                // Passing true lets null through, matching IsNullable=true on this property's
                // attribute; the flag here and the attribute flag have to agree for the object to
                // follow the model's nullability.
                _StationName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "StationName");
                ReportPropertyChanged("StationName");
            }
        }
        private global::System.String _StationName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String MachineName
        {
            get
            {
                return _MachineName;
            }
            set
            {
                ReportPropertyChanging("MachineName");
                // Optional like StationName; null and empty strings are both stored exactly as
                // given.
                _MachineName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "MachineName");
                ReportPropertyChanged("MachineName");
            }
        }
        private global::System.String _MachineName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String Protocol
        {
            get
            {
                return _Protocol;
            }
            set
            {
                ReportPropertyChanging("Protocol");
                _Protocol = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "Protocol");
                ReportPropertyChanged("Protocol");
            }
        }
        private global::System.String _Protocol;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String HostIpAddress
        {
            get
            {
                return _HostIpAddress;
            }
            set
            {
                ReportPropertyChanging("HostIpAddress");
                // Required, even though ClientAddress below is optional. The text is stored
                // without any address parsing, so any non-null string is accepted.
                _HostIpAddress = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "HostIpAddress");
                ReportPropertyChanged("HostIpAddress");
            }
        }
        private global::System.String _HostIpAddress;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String ClientAddress
        {
            get
            {
                return _ClientAddress;
            }
            set
            {
                ReportPropertyChanging("ClientAddress");
                // Optional, unlike HostIpAddress, so a view can carry a host address with no
                // client address at all.
                _ClientAddress = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "ClientAddress");
                ReportPropertyChanged("ClientAddress");
            }
        }
        private global::System.String _ClientAddress;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String ClientUser
        {
            get
            {
                return _ClientUser;
            }
            set
            {
                ReportPropertyChanging("ClientUser");
                // ClientUser and ClientUserAuthority are independent optional strings; setting one
                // neither requires nor clears the other.
                _ClientUser = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "ClientUser");
                ReportPropertyChanged("ClientUser");
            }
        }
        private global::System.String _ClientUser;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String ClientUserAuthority
        {
            get
            {
                return _ClientUserAuthority;
            }
            set
            {
                ReportPropertyChanging("ClientUserAuthority");
                _ClientUserAuthority = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "ClientUserAuthority");
                ReportPropertyChanged("ClientUserAuthority");
            }
        }
        private global::System.String _ClientUserAuthority;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 EventId
        {
            get
            {
                return _EventId;
            }
            set
            {
                ReportPropertyChanging("EventId");
                // Required Int32 that the factory always supplies; a view built with the
                // parameterless constructor holds 0 here until it is set.
                _EventId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "EventId");
                ReportPropertyChanged("EventId");
            }
        }
        private global::System.Int32 _EventId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.DateTime AuditTime
        {
            get
            {
                return _AuditTime;
            }
            set
            {
                ReportPropertyChanging("AuditTime");
                // DateTime is a value type, so the required check cannot fail; an AuditTime that
                // was never set reads as DateTime.MinValue, not null.
                _AuditTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "AuditTime");
                ReportPropertyChanged("AuditTime");
            }
        }
        private global::System.DateTime _AuditTime;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String SessionId
        {
            get
            {
                return _SessionId;
            }
            set
            {
                ReportPropertyChanging("SessionId");
                // Optional and not a factory parameter, so it is null on a freshly created view.
                _SessionId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "SessionId");
                ReportPropertyChanged("SessionId");
            }
        }
        private global::System.String _SessionId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 TotalCount
        {
            get
            {
                return _TotalCount;
            }
            set
            {
                ReportPropertyChanging("TotalCount");
                // Stored as given, like the other Int32 members; nothing in this class computes it
                // or checks it against other rows.
                _TotalCount = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "TotalCount");
                ReportPropertyChanged("TotalCount");
            }
        }
        private global::System.Int32 _TotalCount;

        #endregion

    }
}
