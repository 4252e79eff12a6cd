/*
 * Defines three Entity Framework complex types, PrxHostByGroup, PrxTriggerParam and
 * PrxTriggerRuleView, each a group of scalar values under the Proxy.Data.Model conceptual
 * namespace. Each type has a static factory that takes every non-nullable value and assigns it
 * through the public setters, so construction runs the same validation and notifications as later
 * edits. Every setter follows one fixed sequence: the partial Changing hook,
 * ReportPropertyChanging, validation and storage via StructuralObject.SetValidValue,
 * ReportPropertyChanged, then the partial Changed hook. Serializable, DataContract and DataMember
 * let instances move through binary and data contract serialization, and IsReference=true keeps
 * shared instances as references rather than duplicates.
 */
namespace Proxy.Data
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    [Serializable]
    [EdmComplexType(NamespaceName = "Proxy.Data.Model", Name = "PrxHostByGroup")]
    [DataContract(IsReference = true)]
    public partial class PrxHostByGroup : ComplexObject
    {
        #region Factory Method
        /// <summary>
        /// Create and initialize a new ComplexObject of the Proxy.Data.Model.PrxHostByGroup type.
        /// </summary>
        public static PrxHostByGroup CreatePrxHostByGroup(global::System.Guid hostId, global::System.DateTime lastConnect, global::System.Int64 lastStatus, global::System.DateTime lastUpdate, global::System.String stationName, global::System.String displayName, global::System.String machineName, global::System.String ipAddress, global::System.String lastKnownIpAddress, global::System.String protocol, global::System.String serialNumber, global::System.Int32 hostCRC, global::System.String hostVersion, global::System.Int32 hostCaps, global::System.Boolean isKnownGateway, global::System.Boolean isManaged, global::System.Boolean isRunning, global::System.Boolean isSharedSecret, global::System.Boolean lastStatusIsControlConnection, global::System.Boolean isEncrypted, global::System.Boolean remoteControl, global::System.Boolean clipboard, global::System.Boolean fileTransfer, global::System.Boolean remotePrinting, global::System.Boolean remoteManagement, global::System.Boolean chat, global::System.Int32 connCount, global::System.Int32 hostMaxAccess, global::System.Int32 sessionMaxAccess, global::System.Boolean isRec, global::System.Boolean isRev, global::System.Int32 transience, global::System.Int32 total, global::System.Boolean inheritPermissions)
        {
            // Starts from the parameterless constructor and fills each of the 34 non-nullable
            // properties through its setter rather than its backing field. As a result, every
            // assignment runs that property's Changing hook, change report and Changed hook
            // exactly once. HostKey, DNSName, OperatingSystem, MacAddress, GpxFlags, SessionId,
            // TrialExp, ExtensionTags and StartTime are nullable and have no parameters here, so
            // they keep their default of null until a caller sets them.
            PrxHostByGroup prxHostByGroup = new PrxHostByGroup();
            // Assignments run in parameter order, so any partial Changed hook that reads other
            // properties sees only the values assigned before it; for example, when
            // OnHostIdChanged runs, every later property still holds its default.
            prxHostByGroup.HostId = hostId;
            prxHostByGroup.LastConnect = lastConnect;
            prxHostByGroup.LastStatus = lastStatus;
            prxHostByGroup.LastUpdate = lastUpdate;
            // StationName is the first required string. Its setter passes false as the nullability
            // flag, so a null here, or in any later required string argument, is rejected by
            // SetValidValue. The factory then exits without returning the partly filled object.
            prxHostByGroup.StationName = stationName;
            prxHostByGroup.DisplayName = displayName;
            prxHostByGroup.MachineName = machineName;
            prxHostByGroup.IpAddress = ipAddress;
            prxHostByGroup.LastKnownIpAddress = lastKnownIpAddress;
            prxHostByGroup.Protocol = protocol;
            prxHostByGroup.SerialNumber = serialNumber;
            // HostCRC and HostCaps are copied as plain Int32 values; the factory neither computes
            // nor checks them against the other arguments.
            prxHostByGroup.HostCRC = hostCRC;
            prxHostByGroup.HostVersion = hostVersion;
            prxHostByGroup.HostCaps = hostCaps;
            // The Boolean arguments from here through chat map one to one onto separate properties
            // with no cross-checks, so any combination of true and false is accepted.
            prxHostByGroup.IsKnownGateway = isKnownGateway;
            prxHostByGroup.IsManaged = isManaged;
            prxHostByGroup.IsRunning = isRunning;
            prxHostByGroup.IsSharedSecret = isSharedSecret;
            prxHostByGroup.LastStatusIsControlConnection = lastStatusIsControlConnection;
            prxHostByGroup.IsEncrypted = isEncrypted;
            prxHostByGroup.RemoteControl = remoteControl;
            prxHostByGroup.Clipboard = clipboard;
            prxHostByGroup.FileTransfer = fileTransfer;
            prxHostByGroup.RemotePrinting = remotePrinting;
            prxHostByGroup.RemoteManagement = remoteManagement;
            prxHostByGroup.Chat = chat;
            prxHostByGroup.ConnCount = connCount;
            prxHostByGroup.HostMaxAccess = hostMaxAccess;
            prxHostByGroup.SessionMaxAccess = sessionMaxAccess;
            prxHostByGroup.IsRec = isRec;
            prxHostByGroup.IsRev = isRev;
            prxHostByGroup.Transience = transience;
            prxHostByGroup.Total = total;
            // InheritPermissions is the final assignment. After it returns, every required
            // property holds the caller's value.
            prxHostByGroup.InheritPermissions = inheritPermissions;
            return prxHostByGroup;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// EntityKeyProperty=false because a complex type has no key of its own. IsNullable=false
        /// is why HostId is a plain Guid and why the factory demands it.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Guid HostId
        {
            // Returns the backing field directly. Reading never raises change notifications or
            // calls a hook, and the same holds for every getter in these types except
            // ExtensionTags.
            get
            {
                return _HostId;
            }
            set
            {
                // The Changing hook receives the proposed value before any state changes. A
                // partial implementation can therefore inspect it, or throw to stop the
                // assignment, while the old value is still stored.
                this.OnHostIdChanging(value);
                // The change is announced while the field still holds the old value. This ordering
                // lets the change tracking behind ComplexObject see the value being replaced;
                // swapping it with the assignment below would announce the change after the old
                // value was already gone.
                this.ReportPropertyChanging("HostId");
                // The Guid overload of SetValidValue takes no nullability flag, because a Guid
                // cannot be null. The property name is passed so any validation failure can name
                // the column.
                _HostId = StructuralObject.SetValidValue(value, "HostId");
                // Reported only after the field holds the new value, so a listener that reads
                // HostId in response gets the updated Guid.
                this.ReportPropertyChanged("HostId");
                // Runs last, after both reports, so a partial implementation sees the value
                // already committed and already announced.
                this.OnHostIdChanged();
            }
        }
        /// <summary>
        /// Holds Guid.Empty until the setter or the factory assigns a value.
        /// </summary>
        private global::System.Guid _HostId;
        /// <summary>
        /// Hook declarations without a body. If no other part of this partial class implements
        /// them, the calls in the setter are dropped and do nothing.
        /// </summary>
        partial void OnHostIdChanging(global::System.Guid value);
        partial void OnHostIdChanged();
    
        /// <summary>
        /// A required DateTime that uses the same five-step setter as HostId. The DateTime overload
        /// of SetValidValue takes no nullability flag.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.DateTime LastConnect
        {
            get
            {
                return _LastConnect;
            }
            set
            {
                this.OnLastConnectChanging(value);
                this.ReportPropertyChanging("LastConnect");
                _LastConnect = StructuralObject.SetValidValue(value, "LastConnect");
                this.ReportPropertyChanged("LastConnect");
                this.OnLastConnectChanged();
            }
        }
        /// <summary>
        /// Defaults to DateTime.MinValue when an instance is built without the factory and
        /// LastConnect is never set.
        /// </summary>
        private global::System.DateTime _LastConnect;
        partial void OnLastConnectChanging(global::System.DateTime value);
        partial void OnLastConnectChanged();
    
        /// <summary>
        /// The only Int64 property in these types. The factory's lastStatus parameter is also
        /// Int64, so no narrowing happens on the way in.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int64 LastStatus
        {
            get
            {
                return _LastStatus;
            }
            set
            {
                this.OnLastStatusChanging(value);
                this.ReportPropertyChanging("LastStatus");
                // Uses the Int64 overload of SetValidValue, so the full 64-bit range is stored
                // unchanged.
                _LastStatus = StructuralObject.SetValidValue(value, "LastStatus");
                this.ReportPropertyChanged("LastStatus");
                this.OnLastStatusChanged();
            }
        }
        private global::System.Int64 _LastStatus;
        partial void OnLastStatusChanging(global::System.Int64 value);
        partial void OnLastStatusChanged();
    
        /// <summary>
        /// Stored independently of LastConnect. No code here requires LastUpdate to be later than
        /// LastConnect or the reverse.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.DateTime LastUpdate
        {
            get
            {
                return _LastUpdate;
            }
            set
            {
                this.OnLastUpdateChanging(value);
                this.ReportPropertyChanging("LastUpdate");
                _LastUpdate = StructuralObject.SetValidValue(value, "LastUpdate");
                this.ReportPropertyChanged("LastUpdate");
                this.OnLastUpdateChanged();
            }
        }
        private global::System.DateTime _LastUpdate;
        partial void OnLastUpdateChanging(global::System.DateTime value);
        partial void OnLastUpdateChanged();
    
        /// <summary>
        /// The first nullable string. IsNullable=true matches the true flag passed to SetValidValue
        /// below, and the factory takes no HostKey argument, so new instances start with null here.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String HostKey
        {
            get
            {
                return _HostKey;
            }
            set
            {
                this.OnHostKeyChanging(value);
                this.ReportPropertyChanging("HostKey");
                // The true argument lets null through. The required strings, such as StationName,
                // pass false instead.
                _HostKey = StructuralObject.SetValidValue(value, true, "HostKey");
                this.ReportPropertyChanged("HostKey");
                this.OnHostKeyChanged();
            }
        }
        private global::System.String _HostKey;
        partial void OnHostKeyChanging(global::System.String value);
        partial void OnHostKeyChanged();
    
        /// <summary>
        /// A required string. The false flag at its assignment matches IsNullable=false, so
        /// SetValidValue refuses null; an empty string is still a valid value.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String StationName
        {
            get
            {
                return _StationName;
            }
            set
            {
                this.OnStationNameChanging(value);
                this.ReportPropertyChanging("StationName");
                // Passing false here is what makes a null StationName fail, whether it comes from
                // the factory or from a later assignment.
                _StationName = StructuralObject.SetValidValue(value, false, "StationName");
                this.ReportPropertyChanged("StationName");
                this.OnStationNameChanged();
            }
        }
        private global::System.String _StationName;
        partial void OnStationNameChanging(global::System.String value);
        partial void OnStationNameChanged();
    
        /// <summary>
        /// DisplayName and MachineName are required strings stored separately from StationName.
        /// None of the three is derived from another, so changing one leaves the others as they
        /// were.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String DisplayName
        {
            get
            {
                return _DisplayName;
            }
            set
            {
                this.OnDisplayNameChanging(value);
                this.ReportPropertyChanging("DisplayName");
                _DisplayName = StructuralObject.SetValidValue(value, false, "DisplayName");
                this.ReportPropertyChanged("DisplayName");
                this.OnDisplayNameChanged();
            }
        }
        private global::System.String _DisplayName;
        partial void OnDisplayNameChanging(global::System.String value);
        partial void OnDisplayNameChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String MachineName
        {
            get
            {
                return _MachineName;
            }
            set
            {
                this.OnMachineNameChanging(value);
                this.ReportPropertyChanging("MachineName");
                _MachineName = StructuralObject.SetValidValue(value, false, "MachineName");
                this.ReportPropertyChanged("MachineName");
                this.OnMachineNameChanged();
            }
        }
        private global::System.String _MachineName;
        partial void OnMachineNameChanging(global::System.String value);
        partial void OnMachineNameChanged();
    
        /// <summary>
        /// Nullable like HostKey. The true flag at the assignment accepts null, and the factory
        /// leaves DNSName unset.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String DNSName
        {
            get
            {
                return _DNSName;
            }
            set
            {
                this.OnDNSNameChanging(value);
                this.ReportPropertyChanging("DNSName");
                _DNSName = StructuralObject.SetValidValue(value, true, "DNSName");
                this.ReportPropertyChanged("DNSName");
                this.OnDNSNameChanged();
            }
        }
        private global::System.String _DNSName;
        partial void OnDNSNameChanging(global::System.String value);
        partial void OnDNSNameChanged();
    
        /// <summary>
        /// IpAddress and LastKnownIpAddress are two required strings with independent setters.
        /// Nothing in this class keeps them in step, so assigning one never updates the other.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String IpAddress
        {
            get
            {
                return _IpAddress;
            }
            set
            {
                this.OnIpAddressChanging(value);
                this.ReportPropertyChanging("IpAddress");
                // The string is stored as given. SetValidValue checks only for null, not address
                // syntax, as far as this call shows.
                _IpAddress = StructuralObject.SetValidValue(value, false, "IpAddress");
                this.ReportPropertyChanged("IpAddress");
                this.OnIpAddressChanged();
            }
        }
        private global::System.String _IpAddress;
        partial void OnIpAddressChanging(global::System.String value);
        partial void OnIpAddressChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String LastKnownIpAddress
        {
            get
            {
                return _LastKnownIpAddress;
            }
            set
            {
                this.OnLastKnownIpAddressChanging(value);
                this.ReportPropertyChanging("LastKnownIpAddress");
                _LastKnownIpAddress = StructuralObject.SetValidValue(value, false, "LastKnownIpAddress");
                this.ReportPropertyChanged("LastKnownIpAddress");
                this.OnLastKnownIpAddressChanged();
            }
        }
        private global::System.String _LastKnownIpAddress;
        partial void OnLastKnownIpAddressChanging(global::System.String value);
        partial void OnLastKnownIpAddressChanged();
    
        /// <summary>
        /// Protocol, SerialNumber and HostVersion are further required strings. Each rejects null
        /// through the false flag at its assignment.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String Protocol
        {
            get
            {
                return _Protocol;
            }
            set
            {
                this.OnProtocolChanging(value);
                this.ReportPropertyChanging("Protocol");
                _Protocol = StructuralObject.SetValidValue(value, false, "Protocol");
                this.ReportPropertyChanged("Protocol");
                this.OnProtocolChanged();
            }
        }
        private global::System.String _Protocol;
        partial void OnProtocolChanging(global::System.String value);
        partial void OnProtocolChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String SerialNumber
        {
            get
            {
                return _SerialNumber;
            }
            set
            {
                this.OnSerialNumberChanging(value);
                this.ReportPropertyChanging("SerialNumber");
                _SerialNumber = StructuralObject.SetValidValue(value, false, "SerialNumber");
                this.ReportPropertyChanged("SerialNumber");
                this.OnSerialNumberChanged();
            }
        }
        private global::System.String _SerialNumber;
        partial void OnSerialNumberChanging(global::System.String value);
        partial void OnSerialNumberChanged();
    
        /// <summary>
        /// A plain Int32 stored exactly as given. The setter does not calculate it from, or compare
        /// it with, any other property.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 HostCRC
        {
            get
            {
                return _HostCRC;
            }
            set
            {
                this.OnHostCRCChanging(value);
                this.ReportPropertyChanging("HostCRC");
                _HostCRC = StructuralObject.SetValidValue(value, "HostCRC");
                this.ReportPropertyChanged("HostCRC");
                this.OnHostCRCChanged();
            }
        }
        private global::System.Int32 _HostCRC;
        partial void OnHostCRCChanging(global::System.Int32 value);
        partial void OnHostCRCChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String HostVersion
        {
            get
            {
                return _HostVersion;
            }
            set
            {
                this.OnHostVersionChanging(value);
                this.ReportPropertyChanging("HostVersion");
                _HostVersion = StructuralObject.SetValidValue(value, false, "HostVersion");
                this.ReportPropertyChanged("HostVersion");
                this.OnHostVersionChanged();
            }
        }
        private global::System.String _HostVersion;
        partial void OnHostVersionChanging(global::System.String value);
        partial void OnHostVersionChanged();
    
        /// <summary>
        /// OperatingSystem and MacAddress are nullable strings left out of the factory. They stay
        /// null until assigned, and assigning null later is accepted.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String OperatingSystem
        {
            get
            {
                return _OperatingSystem;
            }
            set
            {
                this.OnOperatingSystemChanging(value);
                this.ReportPropertyChanging("OperatingSystem");
                _OperatingSystem = StructuralObject.SetValidValue(value, true, "OperatingSystem");
                this.ReportPropertyChanged("OperatingSystem");
                this.OnOperatingSystemChanged();
            }
        }
        private global::System.String _OperatingSystem;
        partial void OnOperatingSystemChanging(global::System.String value);
        partial void OnOperatingSystemChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String MacAddress
        {
            get
            {
                return _MacAddress;
            }
            set
            {
                this.OnMacAddressChanging(value);
                this.ReportPropertyChanging("MacAddress");
                _MacAddress = StructuralObject.SetValidValue(value, true, "MacAddress");
                this.ReportPropertyChanged("MacAddress");
                this.OnMacAddressChanged();
            }
        }
        private global::System.String _MacAddress;
        partial void OnMacAddressChanging(global::System.String value);
        partial void OnMacAddressChanged();
    
        /// <summary>
        /// An Int32 accepted over its whole range. The Int32 overload of SetValidValue takes no
        /// nullability flag, and no bits or values are checked here.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 HostCaps
        {
            get
            {
                return _HostCaps;
            }
            set
            {
                this.OnHostCapsChanging(value);
                this.ReportPropertyChanging("HostCaps");
                _HostCaps = StructuralObject.SetValidValue(value, "HostCaps");
                this.ReportPropertyChanged("HostCaps");
                this.OnHostCapsChanged();
            }
        }
        private global::System.Int32 _HostCaps;
        partial void OnHostCapsChanging(global::System.Int32 value);
        partial void OnHostCapsChanged();
    
        /// <summary>
        /// GpxFlags, SessionId and TrialExp are Nullable&lt;Int32&gt;. Their SetValidValue overload
        /// needs no flag because null is already a legal value of the type, and the factory leaves
        /// all three null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.Int32> GpxFlags
        {
            get
            {
                return _GpxFlags;
            }
            set
            {
                this.OnGpxFlagsChanging(value);
                this.ReportPropertyChanging("GpxFlags");
                // Null and any Int32 value are both stored as given.
                _GpxFlags = StructuralObject.SetValidValue(value, "GpxFlags");
                this.ReportPropertyChanged("GpxFlags");
                this.OnGpxFlagsChanged();
            }
        }
        private Nullable<global::System.Int32> _GpxFlags;
        partial void OnGpxFlagsChanging(Nullable<global::System.Int32> value);
        partial void OnGpxFlagsChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.Int32> SessionId
        {
            get
            {
                return _SessionId;
            }
            set
            {
                this.OnSessionIdChanging(value);
                this.ReportPropertyChanging("SessionId");
                _SessionId = StructuralObject.SetValidValue(value, "SessionId");
                this.ReportPropertyChanged("SessionId");
                this.OnSessionIdChanged();
            }
        }
        private Nullable<global::System.Int32> _SessionId;
        partial void OnSessionIdChanging(Nullable<global::System.Int32> value);
        partial void OnSessionIdChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.Int32> TrialExp
        {
            get
            {
                return _TrialExp;
            }
            set
            {
                this.OnTrialExpChanging(value);
                this.ReportPropertyChanging("TrialExp");
                _TrialExp = StructuralObject.SetValidValue(value, "TrialExp");
                this.ReportPropertyChanged("TrialExp");
                this.OnTrialExpChanged();
            }
        }
        private Nullable<global::System.Int32> _TrialExp;
        partial void OnTrialExpChanging(Nullable<global::System.Int32> value);
        partial void OnTrialExpChanged();
    
        /// <summary>
        /// The only byte array in these types, and the only property whose getter goes through
        /// StructuralObject.GetValidValue instead of returning the field.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.Byte[] ExtensionTags
        {
            get
            {
                // Reads pass through GetValidValue, matching the SetValidValue call used on write.
                // Code elsewhere should read the array only through this property, not the field,
                // so both paths go through the same library handling.
                return StructuralObject.GetValidValue(_ExtensionTags);
            }
            set
            {
                this.OnExtensionTagsChanging(value);
                this.ReportPropertyChanging("ExtensionTags");
                // The true flag allows a null array, consistent with IsNullable=true and with
                // ExtensionTags being absent from the factory.
                _ExtensionTags = StructuralObject.SetValidValue(value, true, "ExtensionTags");
                this.ReportPropertyChanged("ExtensionTags");
                this.OnExtensionTagsChanged();
            }
        }
        private global::System.Byte[] _ExtensionTags;
        partial void OnExtensionTagsChanging(global::System.Byte[] value);
        partial void OnExtensionTagsChanged();
    
        /// <summary>
        /// Begins the run of required Boolean properties. Each defaults to false until assigned and
        /// uses the Boolean overload of SetValidValue without a nullability flag.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean IsKnownGateway
        {
            get
            {
                return _IsKnownGateway;
            }
            set
            {
                this.OnIsKnownGatewayChanging(value);
                this.ReportPropertyChanging("IsKnownGateway");
                _IsKnownGateway = StructuralObject.SetValidValue(value, "IsKnownGateway");
                this.ReportPropertyChanged("IsKnownGateway");
                this.OnIsKnownGatewayChanged();
            }
        }
        private global::System.Boolean _IsKnownGateway;
        partial void OnIsKnownGatewayChanging(global::System.Boolean value);
        partial void OnIsKnownGatewayChanged();
    
        /// <summary>
        /// IsManaged, IsRunning and IsSharedSecret are independent flags. Setting one raises
        /// notifications under that property's name only.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean IsManaged
        {
            get
            {
                return _IsManaged;
            }
            set
            {
                this.OnIsManagedChanging(value);
                this.ReportPropertyChanging("IsManaged");
                _IsManaged = StructuralObject.SetValidValue(value, "IsManaged");
                this.ReportPropertyChanged("IsManaged");
                this.OnIsManagedChanged();
            }
        }
        private global::System.Boolean _IsManaged;
        partial void OnIsManagedChanging(global::System.Boolean value);
        partial void OnIsManagedChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean IsRunning
        {
            get
            {
                return _IsRunning;
            }
            set
            {
                this.OnIsRunningChanging(value);
                this.ReportPropertyChanging("IsRunning");
                _IsRunning = StructuralObject.SetValidValue(value, "IsRunning");
                this.ReportPropertyChanged("IsRunning");
                this.OnIsRunningChanged();
            }
        }
        private global::System.Boolean _IsRunning;
        partial void OnIsRunningChanging(global::System.Boolean value);
        partial void OnIsRunningChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean IsSharedSecret
        {
            get
            {
                return _IsSharedSecret;
            }
            set
            {
                this.OnIsSharedSecretChanging(value);
                this.ReportPropertyChanging("IsSharedSecret");
                _IsSharedSecret = StructuralObject.SetValidValue(value, "IsSharedSecret");
                this.ReportPropertyChanged("IsSharedSecret");
                this.OnIsSharedSecretChanged();
            }
        }
        private global::System.Boolean _IsSharedSecret;
        partial void OnIsSharedSecretChanging(global::System.Boolean value);
        partial void OnIsSharedSecretChanged();
    
        /// <summary>
        /// Stored separately from LastStatus. The setter never reads LastStatus, so keeping the two
        /// consistent is left to whoever assigns them.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean LastStatusIsControlConnection
        {
            get
            {
                return _LastStatusIsControlConnection;
            }
            set
            {
                this.OnLastStatusIsControlConnectionChanging(value);
                this.ReportPropertyChanging("LastStatusIsControlConnection");
                _LastStatusIsControlConnection = StructuralObject.SetValidValue(value, "LastStatusIsControlConnection");
                this.ReportPropertyChanged("LastStatusIsControlConnection");
                this.OnLastStatusIsControlConnectionChanged();
            }
        }
        private global::System.Boolean _LastStatusIsControlConnection;
        partial void OnLastStatusIsControlConnectionChanging(global::System.Boolean value);
        partial void OnLastStatusIsControlConnectionChanged();
    
        /// <summary>
        /// Another required Boolean, copied in by the factory right after
        /// LastStatusIsControlConnection.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean IsEncrypted
        {
            get
            {
                return _IsEncrypted;
            }
            set
            {
                this.OnIsEncryptedChanging(value);
                this.ReportPropertyChanging("IsEncrypted");
                _IsEncrypted = StructuralObject.SetValidValue(value, "IsEncrypted");
                this.ReportPropertyChanged("IsEncrypted");
                this.OnIsEncryptedChanged();
            }
        }
        private global::System.Boolean _IsEncrypted;
        partial void OnIsEncryptedChanging(global::System.Boolean value);
        partial void OnIsEncryptedChanged();
    
        /// <summary>
        /// RemoteControl, Clipboard, FileTransfer, RemotePrinting, RemoteManagement and Chat are
        /// six separate Boolean columns, assigned in that order by the factory. Turning one off has
        /// no effect on the others here.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean RemoteControl
        {
            get
            {
                return _RemoteControl;
            }
            set
            {
                this.OnRemoteControlChanging(value);
                this.ReportPropertyChanging("RemoteControl");
                _RemoteControl = StructuralObject.SetValidValue(value, "RemoteControl");
                this.ReportPropertyChanged("RemoteControl");
                this.OnRemoteControlChanged();
            }
        }
        private global::System.Boolean _RemoteControl;
        partial void OnRemoteControlChanging(global::System.Boolean value);
        partial void OnRemoteControlChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean Clipboard
        {
            get
            {
                return _Clipboard;
            }
            set
            {
                this.OnClipboardChanging(value);
                this.ReportPropertyChanging("Clipboard");
                _Clipboard = StructuralObject.SetValidValue(value, "Clipboard");
                this.ReportPropertyChanged("Clipboard");
                this.OnClipboardChanged();
            }
        }
        private global::System.Boolean _Clipboard;
        partial void OnClipboardChanging(global::System.Boolean value);
        partial void OnClipboardChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean FileTransfer
        {
            get
            {
                return _FileTransfer;
            }
            set
            {
                this.OnFileTransferChanging(value);
                this.ReportPropertyChanging("FileTransfer");
                _FileTransfer = StructuralObject.SetValidValue(value, "FileTransfer");
                this.ReportPropertyChanged("FileTransfer");
                this.OnFileTransferChanged();
            }
        }
        private global::System.Boolean _FileTransfer;
        partial void OnFileTransferChanging(global::System.Boolean value);
        partial void OnFileTransferChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean RemotePrinting
        {
            get
            {
                return _RemotePrinting;
            }
            set
            {
                this.OnRemotePrintingChanging(value);
                this.ReportPropertyChanging("RemotePrinting");
                _RemotePrinting = StructuralObject.SetValidValue(value, "RemotePrinting");
                this.ReportPropertyChanged("RemotePrinting");
                this.OnRemotePrintingChanged();
            }
        }
        private global::System.Boolean _RemotePrinting;
        partial void OnRemotePrintingChanging(global::System.Boolean value);
        partial void OnRemotePrintingChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean RemoteManagement
        {
            get
            {
                return _RemoteManagement;
            }
            set
            {
                this.OnRemoteManagementChanging(value);
                this.ReportPropertyChanging("RemoteManagement");
                _RemoteManagement = StructuralObject.SetValidValue(value, "RemoteManagement");
                this.ReportPropertyChanged("RemoteManagement");
                this.OnRemoteManagementChanged();
            }
        }
        private global::System.Boolean _RemoteManagement;
        partial void OnRemoteManagementChanging(global::System.Boolean value);
        partial void OnRemoteManagementChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean Chat
        {
            get
            {
                return _Chat;
            }
            set
            {
                this.OnChatChanging(value);
                this.ReportPropertyChanging("Chat");
                _Chat = StructuralObject.SetValidValue(value, "Chat");
                this.ReportPropertyChanged("Chat");
                this.OnChatChanged();
            }
        }
        private global::System.Boolean _Chat;
        partial void OnChatChanging(global::System.Boolean value);
        partial void OnChatChanged();
    
        /// <summary>
        /// An Int32 with no bound enforced in this class. For example, -1 passes SetValidValue and
        /// is stored unchanged.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 ConnCount
        {
            get
            {
                return _ConnCount;
            }
            set
            {
                this.OnConnCountChanging(value);
                this.ReportPropertyChanging("ConnCount");
                _ConnCount = StructuralObject.SetValidValue(value, "ConnCount");
                this.ReportPropertyChanged("ConnCount");
                this.OnConnCountChanged();
            }
        }
        private global::System.Int32 _ConnCount;
        partial void OnConnCountChanging(global::System.Int32 value);
        partial void OnConnCountChanged();
    
        /// <summary>
        /// HostMaxAccess and SessionMaxAccess are stored next to ConnCount, but nothing here
        /// compares ConnCount with either value, so a count above a maximum is accepted.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 HostMaxAccess
        {
            get
            {
                return _HostMaxAccess;
            }
            set
            {
                this.OnHostMaxAccessChanging(value);
                this.ReportPropertyChanging("HostMaxAccess");
                _HostMaxAccess = StructuralObject.SetValidValue(value, "HostMaxAccess");
                this.ReportPropertyChanged("HostMaxAccess");
                this.OnHostMaxAccessChanged();
            }
        }
        private global::System.Int32 _HostMaxAccess;
        partial void OnHostMaxAccessChanging(global::System.Int32 value);
        partial void OnHostMaxAccessChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 SessionMaxAccess
        {
            get
            {
                return _SessionMaxAccess;
            }
            set
            {
                this.OnSessionMaxAccessChanging(value);
                this.ReportPropertyChanging("SessionMaxAccess");
                _SessionMaxAccess = StructuralObject.SetValidValue(value, "SessionMaxAccess");
                this.ReportPropertyChanged("SessionMaxAccess");
                this.OnSessionMaxAccessChanged();
            }
        }
        private global::System.Int32 _SessionMaxAccess;
        partial void OnSessionMaxAccessChanging(global::System.Int32 value);
        partial void OnSessionMaxAccessChanged();
    
        /// <summary>
        /// IsRec and IsRev are required Booleans with the standard setter. They default to false
        /// when the factory is not used.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean IsRec
        {
            get
            {
                return _IsRec;
            }
            set
            {
                this.OnIsRecChanging(value);
                this.ReportPropertyChanging("IsRec");
                _IsRec = StructuralObject.SetValidValue(value, "IsRec");
                this.ReportPropertyChanged("IsRec");
                this.OnIsRecChanged();
            }
        }
        private global::System.Boolean _IsRec;
        partial void OnIsRecChanging(global::System.Boolean value);
        partial void OnIsRecChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean IsRev
        {
            get
            {
                return _IsRev;
            }
            set
            {
                this.OnIsRevChanging(value);
                this.ReportPropertyChanging("IsRev");
                _IsRev = StructuralObject.SetValidValue(value, "IsRev");
                this.ReportPropertyChanged("IsRev");
                this.OnIsRevChanged();
            }
        }
        private global::System.Boolean _IsRev;
        partial void OnIsRevChanging(global::System.Boolean value);
        partial void OnIsRevChanged();
    
        /// <summary>
        /// A required Int32 taken over its full range, with no validation beyond the type itself.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 Transience
        {
            get
            {
                return _Transience;
            }
            set
            {
                this.OnTransienceChanging(value);
                this.ReportPropertyChanging("Transience");
                _Transience = StructuralObject.SetValidValue(value, "Transience");
                this.ReportPropertyChanged("Transience");
                this.OnTransienceChanged();
            }
        }
        private global::System.Int32 _Transience;
        partial void OnTransienceChanging(global::System.Int32 value);
        partial void OnTransienceChanged();
    
        /// <summary>
        /// A required Int32 stored per instance. Nothing in this class derives Total from the other
        /// values or keeps it consistent across instances.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 Total
        {
            get
            {
                return _Total;
            }
            set
            {
                this.OnTotalChanging(value);
                this.ReportPropertyChanging("Total");
                _Total = StructuralObject.SetValidValue(value, "Total");
                this.ReportPropertyChanged("Total");
                this.OnTotalChanged();
            }
        }
        private global::System.Int32 _Total;
        partial void OnTotalChanging(global::System.Int32 value);
        partial void OnTotalChanged();
    
        /// <summary>
        /// The last required property, and the last argument of the factory.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean InheritPermissions
        {
            get
            {
                return _InheritPermissions;
            }
            set
            {
                this.OnInheritPermissionsChanging(value);
                this.ReportPropertyChanging("InheritPermissions");
                _InheritPermissions = StructuralObject.SetValidValue(value, "InheritPermissions");
                this.ReportPropertyChanged("InheritPermissions");
                this.OnInheritPermissionsChanged();
            }
        }
        private global::System.Boolean _InheritPermissions;
        partial void OnInheritPermissionsChanging(global::System.Boolean value);
        partial void OnInheritPermissionsChanged();
    
        /// <summary>
        /// A nullable DateTime outside the factory, so it starts null. LastConnect and LastUpdate,
        /// by contrast, are required and fall back to DateTime.MinValue if never set.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.DateTime> StartTime
        {
            get
            {
                return _StartTime;
            }
            set
            {
                this.OnStartTimeChanging(value);
                this.ReportPropertyChanging("StartTime");
                // The Nullable<DateTime> overload stores null or any DateTime unchanged.
                _StartTime = StructuralObject.SetValidValue(value, "StartTime");
                this.ReportPropertyChanged("StartTime");
                this.OnStartTimeChanged();
            }
        }
        private Nullable<global::System.DateTime> _StartTime;
        partial void OnStartTimeChanging(Nullable<global::System.DateTime> value);
        partial void OnStartTimeChanged();

        #endregion

    }

    [Serializable]
    [EdmComplexType(NamespaceName = "Proxy.Data.Model", Name = "PrxTriggerParam")]
    [DataContract(IsReference = true)]
    public partial class PrxTriggerParam : ComplexObject
    {
        #region Factory Method
        /// <summary>
        /// Create and initialize a new ComplexObject of the Proxy.Data.Model.PrxTriggerParam type.
        /// </summary>
        public static PrxTriggerParam CreatePrxTriggerParam(global::System.Guid ruleId, global::System.String paramName, global::System.String paramValue)
        {
            // Fills RuleId, then ParamName, then ParamValue through their setters. Every property
            // of this type is required, so the factory leaves nothing unset; a null name or value
            // is rejected by SetValidValue and no object is returned.
            PrxTriggerParam prxTriggerParam = new PrxTriggerParam();
            prxTriggerParam.RuleId = ruleId;
            prxTriggerParam.ParamName = paramName;
            prxTriggerParam.ParamValue = paramValue;
            return prxTriggerParam;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// A Guid stored as given. Nothing in this type checks that some PrxTriggerRuleView carries
        /// the same RuleId.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Guid RuleId
        {
            get
            {
                return _RuleId;
            }
            set
            {
                this.OnRuleIdChanging(value);
                this.ReportPropertyChanging("RuleId");
                // The Guid overload takes no nullability flag; Guid.Empty passes like any other
                // value.
                _RuleId = StructuralObject.SetValidValue(value, "RuleId");
                this.ReportPropertyChanged("RuleId");
                this.OnRuleIdChanged();
            }
        }
        private global::System.Guid _RuleId;
        partial void OnRuleIdChanging(global::System.Guid value);
        partial void OnRuleIdChanged();
    
        /// <summary>
        /// A required string. The false flag at its assignment makes null fail, while an empty name
        /// is accepted as is.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String ParamName
        {
            get
            {
                return _ParamName;
            }
            set
            {
                this.OnParamNameChanging(value);
                this.ReportPropertyChanging("ParamName");
                _ParamName = StructuralObject.SetValidValue(value, false, "ParamName");
                this.ReportPropertyChanged("ParamName");
                this.OnParamNameChanged();
            }
        }
        private global::System.String _ParamName;
        partial void OnParamNameChanging(global::System.String value);
        partial void OnParamNameChanged();
    
        /// <summary>
        /// Required in the same way as ParamName. The value is kept as text, and no parsing or type
        /// check happens in this class.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String ParamValue
        {
            get
            {
                return _ParamValue;
            }
            set
            {
                this.OnParamValueChanging(value);
                this.ReportPropertyChanging("ParamValue");
                // Passing false is what turns a null ParamValue into a validation failure, both in
                // the factory and on later assignment.
                _ParamValue = StructuralObject.SetValidValue(value, false, "ParamValue");
                this.ReportPropertyChanged("ParamValue");
                this.OnParamValueChanged();
            }
        }
        private global::System.String _ParamValue;
        partial void OnParamValueChanging(global::System.String value);
        partial void OnParamValueChanged();

        #endregion

    }

    [Serializable]
    [EdmComplexType(NamespaceName = "Proxy.Data.Model", Name = "PrxTriggerRuleView")]
    [DataContract(IsReference = true)]
    public partial class PrxTriggerRuleView : ComplexObject
    {
        #region Factory Method
        /// <summary>
        /// Create and initialize a new ComplexObject of the Proxy.Data.Model.PrxTriggerRuleView type.
        /// </summary>
        public static PrxTriggerRuleView CreatePrxTriggerRuleView(global::System.Guid ruleId, global::System.Boolean isEnabled, global::System.Int32 gatewayCollection, global::System.Int32 eventFlags, global::System.String actionName, global::System.Int32 totalCount)
        {
            // Requires all six values, since every property of this type is non-nullable.
            // Assignments run in parameter order, each raising its own hooks and change reports.
            PrxTriggerRuleView prxTriggerRuleView = new PrxTriggerRuleView();
            prxTriggerRuleView.RuleId = ruleId;
            prxTriggerRuleView.IsEnabled = isEnabled;
            prxTriggerRuleView.GatewayCollection = gatewayCollection;
            prxTriggerRuleView.EventFlags = eventFlags;
            prxTriggerRuleView.ActionName = actionName;
            prxTriggerRuleView.TotalCount = totalCount;
            return prxTriggerRuleView;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// A Guid stored as given, with the same setter sequence as PrxTriggerParam.RuleId. No link
        /// between the two types is enforced here.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Guid RuleId
        {
            get
            {
                return _RuleId;
            }
            set
            {
                this.OnRuleIdChanging(value);
                this.ReportPropertyChanging("RuleId");
                _RuleId = StructuralObject.SetValidValue(value, "RuleId");
                this.ReportPropertyChanged("RuleId");
                this.OnRuleIdChanged();
            }
        }
        private global::System.Guid _RuleId;
        partial void OnRuleIdChanging(global::System.Guid value);
        partial void OnRuleIdChanged();
    
        /// <summary>
        /// A required Boolean. Setting it changes only this stored value; nothing in the class acts
        /// on it.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                this.OnIsEnabledChanging(value);
                this.ReportPropertyChanging("IsEnabled");
                _IsEnabled = StructuralObject.SetValidValue(value, "IsEnabled");
                this.ReportPropertyChanged("IsEnabled");
                this.OnIsEnabledChanged();
            }
        }
        private global::System.Boolean _IsEnabled;
        partial void OnIsEnabledChanging(global::System.Boolean value);
        partial void OnIsEnabledChanged();
    
        /// <summary>
        /// Holds a single Int32, accepted over its full range without checks.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 GatewayCollection
        {
            get
            {
                return _GatewayCollection;
            }
            set
            {
                this.OnGatewayCollectionChanging(value);
                this.ReportPropertyChanging("GatewayCollection");
                _GatewayCollection = StructuralObject.SetValidValue(value, "GatewayCollection");
                this.ReportPropertyChanged("GatewayCollection");
                this.OnGatewayCollectionChanged();
            }
        }
        private global::System.Int32 _GatewayCollection;
        partial void OnGatewayCollectionChanging(global::System.Int32 value);
        partial void OnGatewayCollectionChanged();
    
        /// <summary>
        /// A required Int32 stored exactly as given. No bits are tested or masked here.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 EventFlags
        {
            get
            {
                return _EventFlags;
            }
            set
            {
                this.OnEventFlagsChanging(value);
                this.ReportPropertyChanging("EventFlags");
                _EventFlags = StructuralObject.SetValidValue(value, "EventFlags");
                this.ReportPropertyChanged("EventFlags");
                this.OnEventFlagsChanged();
            }
        }
        private global::System.Int32 _EventFlags;
        partial void OnEventFlagsChanging(global::System.Int32 value);
        partial void OnEventFlagsChanged();
    
        /// <summary>
        /// The only string in this type. The false flag at its assignment makes SetValidValue
        /// refuse null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String ActionName
        {
            get
            {
                return _ActionName;
            }
            set
            {
                this.OnActionNameChanging(value);
                this.ReportPropertyChanging("ActionName");
                _ActionName = StructuralObject.SetValidValue(value, false, "ActionName");
                this.ReportPropertyChanged("ActionName");
                this.OnActionNameChanged();
            }
        }
        private global::System.String _ActionName;
        partial void OnActionNameChanging(global::System.String value);
        partial void OnActionNameChanged();
    
        /// <summary>
        /// A required Int32 kept per instance. This class never counts anything to produce it, so
        /// it holds whatever the caller assigned.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 TotalCount
        {
            get
            {
                return _TotalCount;
            }
            set
            {
                this.OnTotalCountChanging(value);
                this.ReportPropertyChanging("TotalCount");
                // The Int32 overload takes no nullability flag, so TotalCount always holds a
                // number, 0 if never assigned.
                _TotalCount = StructuralObject.SetValidValue(value, "TotalCount");
                this.ReportPropertyChanged("TotalCount");
                this.OnTotalCountChanged();
            }
        }
        private global::System.Int32 _TotalCount;
        partial void OnTotalCountChanging(global::System.Int32 value);
        partial void OnTotalCountChanged();

        #endregion

    }
}
