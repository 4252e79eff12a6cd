using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
namespace Proxy.Data
{
    [EdmComplexTypeAttribute(NamespaceName = "Proxy.Data.Model", Name = "UserSessionView")]
    [Serializable()]
    [DataContractAttribute(IsReference = true)]
    public partial class UserSessionView : ComplexObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new UserSessionView object.
        /// </summary>
        /// <param name="sessionId">Initial value of the SessionId property.</param>
        /// <param name="workstationId">Initial value of the WorkstationId property.</param>
        /// <param name="hostKey">Initial value of the HostKey property.</param>
        /// <param name="stationName">Initial value of the StationName property.</param>
        /// <param name="groupStationName">Initial value of the GroupStationName property.</param>
        /// <param name="ipAddress">Initial value of the IpAddress property.</param>
        /// <param name="workstationUser">Initial value of the WorkstationUser property.</param>
        /// <param name="startedBy">Initial value of the StartedBy property.</param>
        /// <param name="startedByAuthority">Initial value of the StartedByAuthority property.</param>
        /// <param name="startTime">Initial value of the StartTime property.</param>
        /// <param name="recordingFile">Initial value of the RecordingFile property.</param>
        /// <param name="duration">Initial value of the Duration property.</param>
        /// <param name="sizeBytes">Initial value of the SizeBytes property.</param>
        /// <param name="extensionTag">Initial value of the ExtensionTag property.</param>
        /// <param name="fileTypeVersion">Initial value of the FileTypeVersion property.</param>
        /// <param name="machineName">Initial value of the MachineName property.</param>
        /// <param name="maxExtentsHeight">Initial value of the MaxExtentsHeight property.</param>
        /// <param name="maxExtentsWidth">Initial value of the MaxExtentsWidth property.</param>
        /// <param name="displayMode">Initial value of the DisplayMode property.</param>
        /// <param name="sessionMaxAccess">Initial value of the SessionMaxAccess property.</param>
        /// <param name="totalCount">Initial value of the TotalCount property.</param>
        public static UserSessionView CreateUserSessionView(global::System.Guid sessionId, global::System.Guid workstationId, global::System.String hostKey, global::System.String stationName, global::System.String groupStationName, global::System.String ipAddress, global::System.String workstationUser, global::System.String startedBy, global::System.String startedByAuthority, global::System.DateTime startTime, global::System.String recordingFile, global::System.Decimal duration, global::System.Int64 sizeBytes, global::System.String extensionTag, global::System.Int64 fileTypeVersion, global::System.String machineName, global::System.Int32 maxExtentsHeight, global::System.Int32 maxExtentsWidth, global::System.Int32 displayMode, global::System.Int32 sessionMaxAccess, global::System.Int32 totalCount)
        {
            // Every non-nullable property is set here, but Transience and GatewayId are nullable
            // and have no parameter, so they stay null until they are assigned after creation.
            UserSessionView userSessionView = new UserSessionView();
            userSessionView.SessionId = sessionId;
            userSessionView.WorkstationId = workstationId;
            userSessionView.HostKey = hostKey;
            userSessionView.StationName = stationName;
            userSessionView.GroupStationName = groupStationName;
            userSessionView.IpAddress = ipAddress;
            userSessionView.WorkstationUser = workstationUser;
            userSessionView.StartedBy = startedBy;
            userSessionView.StartedByAuthority = startedByAuthority;
            userSessionView.StartTime = startTime;
            userSessionView.RecordingFile = recordingFile;
            userSessionView.Duration = duration;
            userSessionView.SizeBytes = sizeBytes;
            userSessionView.ExtensionTag = extensionTag;
            userSessionView.FileTypeVersion = fileTypeVersion;
            userSessionView.MachineName = machineName;
            userSessionView.MaxExtentsHeight = maxExtentsHeight;
            userSessionView.MaxExtentsWidth = maxExtentsWidth;
            userSessionView.DisplayMode = displayMode;
            userSessionView.SessionMaxAccess = sessionMaxAccess;
            userSessionView.TotalCount = totalCount;
            return userSessionView;
        }

        #endregion

        #region Primitive Properties

    
        /// <summary>
        /// Gets or sets the value of the "SessionId" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid SessionId
        {
            get
            {
                return _SessionId;
            }
            set
            {
                this.ReportPropertyChanging("SessionId");
                // Guid is a value type, so validation cannot reject it, and Guid.Empty is stored
                // as is.
                _SessionId = StructuralObject.SetValidValue(value, "SessionId");
                this.ReportPropertyChanged("SessionId");
            }
        }
        private global::System.Guid _SessionId;
    
        /// <summary>
        /// Gets or sets the value of the "WorkstationId" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid WorkstationId
        {
            get
            {
                return _WorkstationId;
            }
            set
            {
                this.ReportPropertyChanging("WorkstationId");
                _WorkstationId = StructuralObject.SetValidValue(value, "WorkstationId");
                this.ReportPropertyChanged("WorkstationId");
            }
        }
        private global::System.Guid _WorkstationId;
    
        /// <summary>
        /// Gets or sets the value of the "HostKey" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String HostKey
        {
            get
            {
                return _HostKey;
            }
            set
            {
                this.ReportPropertyChanging("HostKey");
                // The false argument marks HostKey as non-nullable, so Entity Framework's
                // validation throws if it is set to null instead of storing it.
                _HostKey = StructuralObject.SetValidValue(value, false, "HostKey");
                this.ReportPropertyChanged("HostKey");
            }
        }
        private global::System.String _HostKey;
    
        /// <summary>
        /// Gets or sets the value of the "StationName" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String StationName
        {
            get
            {
                return _StationName;
            }
            set
            {
                this.ReportPropertyChanging("StationName");
                // StationName is non-nullable, so assigning null throws here rather than being
                // stored.
                _StationName = StructuralObject.SetValidValue(value, false, "StationName");
                this.ReportPropertyChanged("StationName");
            }
        }
        private global::System.String _StationName;
    
        /// <summary>
        /// Gets or sets the value of the "Transience" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Int32> Transience
        {
            get
            {
                return _Transience;
            }
            set
            {
                this.ReportPropertyChanging("Transience");
                // This overload accepts a nullable int, so null is a valid value and clears the
                // property.
                _Transience = StructuralObject.SetValidValue(value, "Transience");
                this.ReportPropertyChanged("Transience");
            }
        }
        private global::System.Nullable<global::System.Int32> _Transience;
    
        /// <summary>
        /// Gets or sets the value of the "GroupStationName" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String GroupStationName
        {
            get
            {
                return _GroupStationName;
            }
            set
            {
                this.ReportPropertyChanging("GroupStationName");
                // GroupStationName is declared non-nullable, so null is rejected and an empty
                // string is the only way to leave it blank.
                _GroupStationName = StructuralObject.SetValidValue(value, false, "GroupStationName");
                this.ReportPropertyChanged("GroupStationName");
            }
        }
        private global::System.String _GroupStationName;
    
        /// <summary>
        /// Gets or sets the value of the "IpAddress" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String IpAddress
        {
            get
            {
                return _IpAddress;
            }
            set
            {
                this.ReportPropertyChanging("IpAddress");
                // The address is kept as a string, and validation checks only for null, not for
                // format.
                _IpAddress = StructuralObject.SetValidValue(value, false, "IpAddress");
                this.ReportPropertyChanged("IpAddress");
            }
        }
        private global::System.String _IpAddress;
    
        /// <summary>
        /// Gets or sets the value of the "WorkstationUser" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String WorkstationUser
        {
            get
            {
                return _WorkstationUser;
            }
            set
            {
                this.ReportPropertyChanging("WorkstationUser");
                // WorkstationUser is non-nullable, so a session with no known user needs an empty
                // string and not null.
                _WorkstationUser = StructuralObject.SetValidValue(value, false, "WorkstationUser");
                this.ReportPropertyChanged("WorkstationUser");
            }
        }
        private global::System.String _WorkstationUser;
    
        /// <summary>
        /// Gets or sets the value of the "GatewayId" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Guid> GatewayId
        {
            get
            {
                return _GatewayId;
            }
            set
            {
                this.ReportPropertyChanging("GatewayId");
                // GatewayId is nullable, so a session with no gateway keeps null here.
                _GatewayId = StructuralObject.SetValidValue(value, "GatewayId");
                this.ReportPropertyChanged("GatewayId");
            }
        }
        private global::System.Nullable<global::System.Guid> _GatewayId;
    
        /// <summary>
        /// Gets or sets the value of the "StartedBy" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String StartedBy
        {
            get
            {
                return _StartedBy;
            }
            set
            {
                this.ReportPropertyChanging("StartedBy");
                // StartedBy is non-nullable, so setting it to null throws.
                _StartedBy = StructuralObject.SetValidValue(value, false, "StartedBy");
                this.ReportPropertyChanged("StartedBy");
            }
        }
        private global::System.String _StartedBy;
    
        /// <summary>
        /// Gets or sets the value of the "StartedByAuthority" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String StartedByAuthority
        {
            get
            {
                return _StartedByAuthority;
            }
            set
            {
                this.ReportPropertyChanging("StartedByAuthority");
                // StartedByAuthority is non-nullable, so setting it to null throws.
                _StartedByAuthority = StructuralObject.SetValidValue(value, false, "StartedByAuthority");
                this.ReportPropertyChanged("StartedByAuthority");
            }
        }
        private global::System.String _StartedByAuthority;
    
        /// <summary>
        /// Gets or sets the value of the "StartTime" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime StartTime
        {
            get
            {
                return _StartTime;
            }
            set
            {
                this.ReportPropertyChanging("StartTime");
                // StartTime is a non-nullable DateTime, so a missing value shows up as
                // DateTime.MinValue and not as null.
                _StartTime = StructuralObject.SetValidValue(value, "StartTime");
                this.ReportPropertyChanged("StartTime");
            }
        }
        private global::System.DateTime _StartTime;
    
        /// <summary>
        /// Gets or sets the value of the "RecordingFile" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String RecordingFile
        {
            get
            {
                return _RecordingFile;
            }
            set
            {
                this.ReportPropertyChanging("RecordingFile");
                // RecordingFile is non-nullable, so every row needs a file value, even if that
                // value is an empty string.
                _RecordingFile = StructuralObject.SetValidValue(value, false, "RecordingFile");
                this.ReportPropertyChanged("RecordingFile");
            }
        }
        private global::System.String _RecordingFile;
    
        /// <summary>
        /// Gets or sets the value of the "Duration" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Decimal Duration
        {
            get
            {
                return _Duration;
            }
            set
            {
                this.ReportPropertyChanging("Duration");
                // Duration is a decimal, so fractional values keep their precision and are not
                // rounded to whole units.
                _Duration = StructuralObject.SetValidValue(value, "Duration");
                this.ReportPropertyChanged("Duration");
            }
        }
        private global::System.Decimal _Duration;
    
        /// <summary>
        /// Gets or sets the value of the "SizeBytes" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 SizeBytes
        {
            get
            {
                return _SizeBytes;
            }
            set
            {
                this.ReportPropertyChanging("SizeBytes");
                // SizeBytes is an Int64, so recordings larger than 2 GB fit without overflow.
                _SizeBytes = StructuralObject.SetValidValue(value, "SizeBytes");
                this.ReportPropertyChanged("SizeBytes");
            }
        }
        private global::System.Int64 _SizeBytes;
    
        /// <summary>
        /// Gets or sets the value of the "ExtensionTag" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ExtensionTag
        {
            get
            {
                return _ExtensionTag;
            }
            set
            {
                this.ReportPropertyChanging("ExtensionTag");
                // ExtensionTag is non-nullable, so setting it to null throws.
                _ExtensionTag = StructuralObject.SetValidValue(value, false, "ExtensionTag");
                this.ReportPropertyChanged("ExtensionTag");
            }
        }
        private global::System.String _ExtensionTag;
    
        /// <summary>
        /// Gets or sets the value of the "FileTypeVersion" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 FileTypeVersion
        {
            get
            {
                return _FileTypeVersion;
            }
            set
            {
                this.ReportPropertyChanging("FileTypeVersion");
                _FileTypeVersion = StructuralObject.SetValidValue(value, "FileTypeVersion");
                this.ReportPropertyChanged("FileTypeVersion");
            }
        }
        private global::System.Int64 _FileTypeVersion;
    
        /// <summary>
        /// Gets or sets the value of the "MachineName" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String MachineName
        {
            get
            {
                return _MachineName;
            }
            set
            {
                this.ReportPropertyChanging("MachineName");
                // MachineName is non-nullable, so setting it to null throws.
                _MachineName = StructuralObject.SetValidValue(value, false, "MachineName");
                this.ReportPropertyChanged("MachineName");
            }
        }
        private global::System.String _MachineName;
    
        /// <summary>
        /// Gets or sets the value of the "MaxExtentsHeight" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 MaxExtentsHeight
        {
            get
            {
                return _MaxExtentsHeight;
            }
            set
            {
                this.ReportPropertyChanging("MaxExtentsHeight");
                // Validation does not check the range of an int, so zero or a negative height is
                // stored unchanged.
                _MaxExtentsHeight = StructuralObject.SetValidValue(value, "MaxExtentsHeight");
                this.ReportPropertyChanged("MaxExtentsHeight");
            }
        }
        private global::System.Int32 _MaxExtentsHeight;
    
        /// <summary>
        /// Gets or sets the value of the "MaxExtentsWidth" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 MaxExtentsWidth
        {
            get
            {
                return _MaxExtentsWidth;
            }
            set
            {
                this.ReportPropertyChanging("MaxExtentsWidth");
                _MaxExtentsWidth = StructuralObject.SetValidValue(value, "MaxExtentsWidth");
                this.ReportPropertyChanged("MaxExtentsWidth");
            }
        }
        private global::System.Int32 _MaxExtentsWidth;
    
        /// <summary>
        /// Gets or sets the value of the "DisplayMode" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 DisplayMode
        {
            get
            {
                return _DisplayMode;
            }
            set
            {
                this.ReportPropertyChanging("DisplayMode");
                _DisplayMode = StructuralObject.SetValidValue(value, "DisplayMode");
                this.ReportPropertyChanged("DisplayMode");
            }
        }
        private global::System.Int32 _DisplayMode;
    
        /// <summary>
        /// Gets or sets the value of the "SessionMaxAccess" property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 SessionMaxAccess
        {
            get
            {
                return _SessionMaxAccess;
            }
            set
            {
                this.ReportPropertyChanging("SessionMaxAccess");
                _SessionMaxAccess = StructuralObject.SetValidValue(value, "SessionMaxAccess");
                this.ReportPropertyChanged("SessionMaxAccess");
            }
        }
        private global::System.Int32 _SessionMaxAccess;
    
        /// <summary>
        /// Gets or sets the value of the "TotalCount" property.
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
                this.ReportPropertyChanging("TotalCount");
                // TotalCount is carried on every row so a paged query can report the full match
                // count; each row on a page holds the same number.
                _TotalCount = StructuralObject.SetValidValue(value, "TotalCount");
                this.ReportPropertyChanged("TotalCount");
            }
        }
        private global::System.Int32 _TotalCount;

        #endregion
    
    }
}
