/*
 * Carries one event record as an Entity Framework complex type, serializable both by
 * DataContractSerializer (with reference tracking) and by binary serialization.
 * CreateEventDataView fills twenty of its twenty-two properties through their setters. EndTime and
 * Port are left null. Every setter runs a partial Changing hook, ReportPropertyChanging,
 * StructuralObject.SetValidValue into a private field, ReportPropertyChanged, then a partial
 * Changed hook, in that order. The ten string properties marked IsNullable=false throw on null at
 * the validation step, so a half-filled object is never returned by the factory.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName = "Proxy.Data.Model", Name = "EventDataView")]
    [Serializable()]
    [DataContractAttribute(IsReference = true)]
    public partial class EventDataView : ComplexObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new EventDataView object.
        /// </summary>
        /// <param name="eventId">Initial value of the EventId property.</param>
        /// <param name="clientWksId">Initial value of the ClientWksId property.</param>
        /// <param name="clientAppId">Initial value of the ClientAppId property.</param>
        /// <param name="clientAddress">Initial value of the ClientAddress property.</param>
        /// <param name="clientUser">Initial value of the ClientUser property.</param>
        /// <param name="clientUserAuthority">Initial value of the ClientUserAuthority property.</param>
        /// <param name="processId">Initial value of the ProcessId property.</param>
        /// <param name="startTime">Initial value of the StartTime property.</param>
        /// <param name="connectTime">Initial value of the ConnectTime property.</param>
        /// <param name="duration">Initial value of the Duration property.</param>
        /// <param name="masterUser">Initial value of the MasterUser property.</param>
        /// <param name="connectionStatus">Initial value of the ConnectionStatus property.</param>
        /// <param name="eventType">Initial value of the EventType property.</param>
        /// <param name="stationName">Initial value of the StationName property.</param>
        /// <param name="hostId">Initial value of the HostId property.</param>
        /// <param name="machineName">Initial value of the MachineName property.</param>
        /// <param name="protocol">Initial value of the Protocol property.</param>
        /// <param name="hostIpAddress">Initial value of the HostIpAddress property.</param>
        /// <param name="userCategory">Initial value of the UserCategory property.</param>
        /// <param name="totalCount">Initial value of the TotalCount property.</param>
        public static EventDataView CreateEventDataView(global::System.Guid eventId, global::System.String clientWksId, global::System.String clientAppId, global::System.String clientAddress, global::System.String clientUser, global::System.String clientUserAuthority, global::System.Guid processId, global::System.DateTime startTime, global::System.DateTime connectTime, global::System.Int64 duration, global::System.String masterUser, global::System.Byte connectionStatus, global::System.Byte eventType, global::System.String stationName, global::System.Guid hostId, global::System.String machineName, global::System.String protocol, global::System.String hostIpAddress, global::System.Int32 userCategory, global::System.Int32 totalCount)
        {
            // The twenty parameters are positional and many share a type: three Guids and ten
            // strings. Swapping two arguments of the same type compiles and is stored without
            // complaint, so callers must keep the order.
            EventDataView eventDataView = new EventDataView();
            // Assignments go through the setters, so an exception from any required string below
            // abandons the new object before it is returned.
            eventDataView.EventId = eventId;
            // The first required string. A null clientWksId throws here, and the later properties
            // are never assigned.
            eventDataView.ClientWksId = clientWksId;
            eventDataView.ClientAppId = clientAppId;
            eventDataView.ClientAddress = clientAddress;
            eventDataView.ClientUser = clientUser;
            eventDataView.ClientUserAuthority = clientUserAuthority;
            // processId and hostId are Guids, and each is accepted as passed, with no check in
            // SetValidValue.
            eventDataView.ProcessId = processId;
            // startTime and connectTime are stored independently. Nothing here checks their order
            // or derives one from the other.
            eventDataView.StartTime = startTime;
            eventDataView.ConnectTime = connectTime;
            // Duration is taken as given. No code in this class computes it from StartTime,
            // ConnectTime or EndTime.
            eventDataView.Duration = duration;
            eventDataView.MasterUser = masterUser;
            // connectionStatus and eventType are Bytes stored as passed. Any value from 0 to 255
            // is accepted.
            eventDataView.ConnectionStatus = connectionStatus;
            eventDataView.EventType = eventType;
            eventDataView.StationName = stationName;
            eventDataView.HostId = hostId;
            eventDataView.MachineName = machineName;
            eventDataView.Protocol = protocol;
            eventDataView.HostIpAddress = hostIpAddress;
            eventDataView.UserCategory = userCategory;
            // TotalCount is the last property set. EndTime and Port have no parameter, so they
            // stay null here.
            eventDataView.TotalCount = totalCount;
            return eventDataView;
        }
        #endregion
        #region Primitive Properties

        /// <summary>
        /// EventId is a non-nullable Guid with EntityKeyProperty=false. It is not an entity key, so
        /// nothing here prevents two views from sharing the same EventId.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid EventId
        {
            get
            {
                return _EventId;
            }
            // The Changing hook and ReportPropertyChanging see the old field value.
            // ReportPropertyChanged and the Changed hook run only after the new Guid is stored.
            set
            {
                OnEventIdChanging(value);
                ReportPropertyChanging("EventId");
                // SetValidValue returns the Guid unchanged, because a value type has no null case
                // to reject.
                _EventId = StructuralObject.SetValidValue(value, "EventId");
                ReportPropertyChanged("EventId");
                OnEventIdChanged();
            }
        }
        /// <summary>
        /// Backing field for EventId. Binary serialization writes this field directly, and
        /// DataContract serialization reads the property.
        /// </summary>
        private global::System.Guid _EventId;
        /// <summary>
        /// A partial hook another part of the class may implement to react to a new EventId. If it
        /// is left unimplemented, the call does nothing.
        /// </summary>
        partial void OnEventIdChanging(global::System.Guid value);
        partial void OnEventIdChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ClientWksId
        {
            get
            {
                return _ClientWksId;
            }
            set
            {
                OnClientWksIdChanging(value);
                ReportPropertyChanging("ClientWksId");
                // With isNullable false, a null ClientWksId throws a ConstraintException after
                // ReportPropertyChanging has run but before the field is replaced. The old value
                // stays, and no Changed notification follows.
                _ClientWksId = StructuralObject.SetValidValue(value, false, "ClientWksId");
                ReportPropertyChanged("ClientWksId");
                OnClientWksIdChanged();
            }
        }
        private global::System.String _ClientWksId;
        partial void OnClientWksIdChanging(global::System.String value);
        partial void OnClientWksIdChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ClientAppId
        {
            get
            {
                return _ClientAppId;
            }
            set
            {
                OnClientAppIdChanging(value);
                ReportPropertyChanging("ClientAppId");
                // A null ClientAppId is refused the same way, but an empty string passes, since
                // only null is tested.
                _ClientAppId = StructuralObject.SetValidValue(value, false, "ClientAppId");
                ReportPropertyChanged("ClientAppId");
                OnClientAppIdChanged();
            }
        }
        private global::System.String _ClientAppId;
        partial void OnClientAppIdChanging(global::System.String value);
        partial void OnClientAppIdChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ClientAddress
        {
            get
            {
                return _ClientAddress;
            }
            set
            {
                OnClientAddressChanging(value);
                ReportPropertyChanging("ClientAddress");
                // ClientAddress follows the required-string rule and is not checked for format.
                _ClientAddress = StructuralObject.SetValidValue(value, false, "ClientAddress");
                ReportPropertyChanged("ClientAddress");
                OnClientAddressChanged();
            }
        }
        private global::System.String _ClientAddress;
        partial void OnClientAddressChanging(global::System.String value);
        partial void OnClientAddressChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ClientUser
        {
            get
            {
                return _ClientUser;
            }
            set
            {
                OnClientUserChanging(value);
                ReportPropertyChanging("ClientUser");
                // ClientUser cannot be set to null through this setter, so once a value is
                // assigned it can only be replaced, not cleared.
                _ClientUser = StructuralObject.SetValidValue(value, false, "ClientUser");
                ReportPropertyChanged("ClientUser");
                OnClientUserChanged();
            }
        }
        private global::System.String _ClientUser;
        partial void OnClientUserChanging(global::System.String value);
        partial void OnClientUserChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ClientUserAuthority
        {
            get
            {
                return _ClientUserAuthority;
            }
            set
            {
                OnClientUserAuthorityChanging(value);
                ReportPropertyChanging("ClientUserAuthority");
                // ClientUserAuthority uses the same non-null check as the other client strings.
                _ClientUserAuthority = StructuralObject.SetValidValue(value, false, "ClientUserAuthority");
                ReportPropertyChanged("ClientUserAuthority");
                OnClientUserAuthorityChanged();
            }
        }
        private global::System.String _ClientUserAuthority;
        partial void OnClientUserAuthorityChanging(global::System.String value);
        partial void OnClientUserAuthorityChanged();
    
        /// <summary>
        /// ProcessId is a required Guid that the factory fills in from its processId argument.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid ProcessId
        {
            get
            {
                return _ProcessId;
            }
            set
            {
                OnProcessIdChanging(value);
                ReportPropertyChanging("ProcessId");
                // Value-type overload: no null test, and the Guid is stored as given.
                _ProcessId = StructuralObject.SetValidValue(value, "ProcessId");
                ReportPropertyChanged("ProcessId");
                OnProcessIdChanged();
            }
        }
        private global::System.Guid _ProcessId;
        partial void OnProcessIdChanging(global::System.Guid value);
        partial void OnProcessIdChanged();
    
        /// <summary>
        /// StartTime is a non-nullable DateTime. An instance made with new holds default(DateTime)
        /// until it is assigned.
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
                OnStartTimeChanging(value);
                ReportPropertyChanging("StartTime");
                // SetValidValue returns the DateTime unchanged, with no check on range or
                // DateTimeKind.
                _StartTime = StructuralObject.SetValidValue(value, "StartTime");
                ReportPropertyChanged("StartTime");
                OnStartTimeChanged();
            }
        }
        private global::System.DateTime _StartTime;
        partial void OnStartTimeChanging(global::System.DateTime value);
        partial void OnStartTimeChanged();
    
        /// <summary>
        /// ConnectTime is a separate required DateTime, stored independently of StartTime.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime ConnectTime
        {
            get
            {
                return _ConnectTime;
            }
            set
            {
                OnConnectTimeChanging(value);
                ReportPropertyChanging("ConnectTime");
                _ConnectTime = StructuralObject.SetValidValue(value, "ConnectTime");
                ReportPropertyChanged("ConnectTime");
                OnConnectTimeChanged();
            }
        }
        private global::System.DateTime _ConnectTime;
        partial void OnConnectTimeChanging(global::System.DateTime value);
        partial void OnConnectTimeChanged();
    
        /// <summary>
        /// EndTime is optional. IsNullable=true and the Nullable&lt;DateTime&gt; type both allow
        /// null, and the factory leaves it unset.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> EndTime
        {
            get
            {
                return _EndTime;
            }
            set
            {
                OnEndTimeChanging(value);
                ReportPropertyChanging("EndTime");
                // The nullable overload accepts null, so clearing EndTime is a normal assignment
                // and still raises both change notifications.
                _EndTime = StructuralObject.SetValidValue(value, "EndTime");
                ReportPropertyChanged("EndTime");
                OnEndTimeChanged();
            }
        }
        private Nullable<global::System.DateTime> _EndTime;
        partial void OnEndTimeChanging(Nullable<global::System.DateTime> value);
        partial void OnEndTimeChanged();
    
        /// <summary>
        /// Duration is an Int64. Any long passes SetValidValue, including zero and negative values.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 Duration
        {
            get
            {
                return _Duration;
            }
            set
            {
                OnDurationChanging(value);
                ReportPropertyChanging("Duration");
                // Stored as given. Unit and consistency with the time fields are not enforced
                // here.
                _Duration = StructuralObject.SetValidValue(value, "Duration");
                ReportPropertyChanged("Duration");
                OnDurationChanged();
            }
        }
        private global::System.Int64 _Duration;
        partial void OnDurationChanging(global::System.Int64 value);
        partial void OnDurationChanged();
    
        /// <summary>
        /// MasterUser is a required string, so the factory caller must supply a non-null value.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String MasterUser
        {
            get
            {
                return _MasterUser;
            }
            set
            {
                OnMasterUserChanging(value);
                ReportPropertyChanging("MasterUser");
                // A null MasterUser throws here, after the Changing steps but before the field is
                // replaced.
                _MasterUser = StructuralObject.SetValidValue(value, false, "MasterUser");
                ReportPropertyChanged("MasterUser");
                OnMasterUserChanged();
            }
        }
        private global::System.String _MasterUser;
        partial void OnMasterUserChanging(global::System.String value);
        partial void OnMasterUserChanged();
    
        /// <summary>
        /// ConnectionStatus is a Byte here, while ConnectionDataView uses a Boolean under the same
        /// name. Copying between the two needs an explicit conversion.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte ConnectionStatus
        {
            get
            {
                return _ConnectionStatus;
            }
            set
            {
                OnConnectionStatusChanging(value);
                ReportPropertyChanging("ConnectionStatus");
                // Any byte value is accepted. No set of allowed status codes is enforced in this
                // class.
                _ConnectionStatus = StructuralObject.SetValidValue(value, "ConnectionStatus");
                ReportPropertyChanged("ConnectionStatus");
                OnConnectionStatusChanged();
            }
        }
        private global::System.Byte _ConnectionStatus;
        partial void OnConnectionStatusChanging(global::System.Byte value);
        partial void OnConnectionStatusChanged();
    
        /// <summary>
        /// EventType is a required Byte, stored without range checks.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte EventType
        {
            get
            {
                return _EventType;
            }
            set
            {
                OnEventTypeChanging(value);
                ReportPropertyChanging("EventType");
                // SetValidValue passes the byte through unchanged.
                _EventType = StructuralObject.SetValidValue(value, "EventType");
                ReportPropertyChanged("EventType");
                OnEventTypeChanged();
            }
        }
        private global::System.Byte _EventType;
        partial void OnEventTypeChanging(global::System.Byte value);
        partial void OnEventTypeChanged();
    
        /// <summary>
        /// StationName is a required string, and null is rejected by the setter.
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
                OnStationNameChanging(value);
                ReportPropertyChanging("StationName");
                // The false flag is the null check. An empty StationName is still accepted.
                _StationName = StructuralObject.SetValidValue(value, false, "StationName");
                ReportPropertyChanged("StationName");
                OnStationNameChanged();
            }
        }
        private global::System.String _StationName;
        partial void OnStationNameChanging(global::System.String value);
        partial void OnStationNameChanged();
    
        /// <summary>
        /// HostId is a required Guid, set from the factory's hostId argument.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid HostId
        {
            get
            {
                return _HostId;
            }
            set
            {
                OnHostIdChanging(value);
                ReportPropertyChanging("HostId");
                // No validation applies beyond the type itself, so any Guid is stored.
                _HostId = StructuralObject.SetValidValue(value, "HostId");
                ReportPropertyChanged("HostId");
                OnHostIdChanged();
            }
        }
        private global::System.Guid _HostId;
        partial void OnHostIdChanging(global::System.Guid value);
        partial void OnHostIdChanged();
    
        /// <summary>
        /// MachineName is a required string under the same non-null rule.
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
                OnMachineNameChanging(value);
                ReportPropertyChanging("MachineName");
                // A null MachineName throws a ConstraintException, and the field keeps its earlier
                // value.
                _MachineName = StructuralObject.SetValidValue(value, false, "MachineName");
                ReportPropertyChanged("MachineName");
                OnMachineNameChanged();
            }
        }
        private global::System.String _MachineName;
        partial void OnMachineNameChanging(global::System.String value);
        partial void OnMachineNameChanged();
    
        /// <summary>
        /// Protocol is a required string, and its content is not validated here.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Protocol
        {
            get
            {
                return _Protocol;
            }
            set
            {
                OnProtocolChanging(value);
                ReportPropertyChanging("Protocol");
                // Only null is rejected. Any non-null text, including empty, is stored.
                _Protocol = StructuralObject.SetValidValue(value, false, "Protocol");
                ReportPropertyChanged("Protocol");
                OnProtocolChanged();
            }
        }
        private global::System.String _Protocol;
        partial void OnProtocolChanging(global::System.String value);
        partial void OnProtocolChanged();
    
        /// <summary>
        /// Port is one of only two optional properties. It is a nullable string that the factory
        /// never sets, so it starts null.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Port
        {
            get
            {
                return _Port;
            }
            set
            {
                OnPortChanging(value);
                ReportPropertyChanging("Port");
                // The true flag lets Port be null, matching IsNullable=true on the attribute. The
                // value is kept as text, not parsed as a number.
                _Port = StructuralObject.SetValidValue(value, true, "Port");
                ReportPropertyChanged("Port");
                OnPortChanged();
            }
        }
        private global::System.String _Port;
        partial void OnPortChanging(global::System.String value);
        partial void OnPortChanged();
    
        /// <summary>
        /// HostIpAddress is a required string, and its format is not checked here.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String HostIpAddress
        {
            get
            {
                return _HostIpAddress;
            }
            set
            {
                OnHostIpAddressChanging(value);
                ReportPropertyChanging("HostIpAddress");
                // A null HostIpAddress is rejected at this step, before ReportPropertyChanged.
                _HostIpAddress = StructuralObject.SetValidValue(value, false, "HostIpAddress");
                ReportPropertyChanged("HostIpAddress");
                OnHostIpAddressChanged();
            }
        }
        private global::System.String _HostIpAddress;
        partial void OnHostIpAddressChanging(global::System.String value);
        partial void OnHostIpAddressChanged();
    
        /// <summary>
        /// UserCategory is a required Int32 that accepts any int.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 UserCategory
        {
            get
            {
                return _UserCategory;
            }
            set
            {
                OnUserCategoryChanging(value);
                ReportPropertyChanging("UserCategory");
                // The value-type overload passes the int through unchanged.
                _UserCategory = StructuralObject.SetValidValue(value, "UserCategory");
                ReportPropertyChanged("UserCategory");
                OnUserCategoryChanged();
            }
        }
        private global::System.Int32 _UserCategory;
        partial void OnUserCategoryChanging(global::System.Int32 value);
        partial void OnUserCategoryChanged();
    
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
                // Any int, including zero, is stored. No relation to other rows is checked.
                _TotalCount = StructuralObject.SetValidValue(value, "TotalCount");
                ReportPropertyChanged("TotalCount");
                OnTotalCountChanged();
            }
        }
        /// <summary>
        /// Backing field for TotalCount, serialized directly by binary serialization and through
        /// the property by DataContractSerializer.
        /// </summary>
        private global::System.Int32 _TotalCount;
        partial void OnTotalCountChanging(global::System.Int32 value);
        partial void OnTotalCountChanged();

        #endregion
    
    
    }
}
