/*
 * Defines eight Entity Framework complex types in the conceptual model namespace Proxy.Data.Model,
 * each a flat set of scalar values about gateways, groups, group security entries, hosts,
 * permissions or hosted subscriptions. Each class has a static Create method that builds an
 * instance through its public setters and fills every non-nullable property it takes. Every setter
 * follows the same three steps: ReportPropertyChanging, validate and store through
 * StructuralObject.SetValidValue, then ReportPropertyChanged, so any owning entity's change
 * tracking sees each write. No state is shared between classes or instances. The DataContract
 * attribute with IsReference=true, together with DataMember on each property, lets WCF serialize
 * these objects while keeping object references, and Serializable covers the binary formatter.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Proxy.Data {
    #region ComplexTypes
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="GatewayView")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class GatewayView : ComplexObject {
        #region Factory Method
        
        /// <summary>
        /// Create a new GatewayView object.
        /// </summary>
        /// <param name="gatewayId">Initial value of the GatewayId property.</param>
        /// <param name="serverName">Initial value of the ServerName property.</param>
        /// <param name="runAs">Initial value of the RunAs property.</param>
        /// <param name="gatewayVersion">Initial value of the GatewayVersion property.</param>
        public static GatewayView CreateGatewayView(global::System.Guid gatewayId, global::System.String serverName, global::System.String runAs, global::System.String gatewayVersion) {
            // The object is built with the parameterless constructor and then filled through the
            // public setters, not the backing fields, so every value goes through SetValidValue. A
            // null serverName, runAs or gatewayVersion therefore throws at that setter, and the
            // partly built object is never returned.
            GatewayView gatewayView = new GatewayView();
            gatewayView.GatewayId = gatewayId;
            gatewayView.ServerName = serverName;
            gatewayView.RunAs = runAs;
            // GatewayVersion is set last, so a null here throws only after the three earlier
            // setters have already run on an object that is then discarded.
            gatewayView.GatewayVersion = gatewayVersion;
            return gatewayView;
        }
        #endregion
        #region Scalar Properties
        
        /// <summary>
        /// This backing field is a value type, so it can never be null. A new instance holds the
        /// default Guid until the setter runs.
        /// </summary>
        private global::System.Guid _GatewayId;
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
                // ReportPropertyChanging must run before the field is written and
                // ReportPropertyChanged after it. The ComplexObject base passes both calls to the
                // entity that owns this object, if there is one, so its tracker records the old
                // value and then the new one. Dropping or reordering either call breaks that
                // pairing for this property.
                this.ReportPropertyChanging("GatewayId");
                // The Guid overload of SetValidValue takes no nullability flag because a Guid
                // cannot be null, and it hands back the value it was given.
                _GatewayId = StructuralObject.SetValidValue(value, "GatewayId");
                this.ReportPropertyChanged("GatewayId");
            }
        }
        
        /// <summary>
        /// Starts as null on a new instance even though the model marks it non-nullable. Only the
        /// setter, through the factory or a direct assignment, enforces the rule.
        /// </summary>
        private global::System.String _ServerName;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ServerName {
            get {
                return _ServerName;
            }
            set {
                this.ReportPropertyChanging("ServerName");
                // The false argument matches IsNullable=false on the attribute, so SetValidValue
                // throws a ConstraintException for null. Because the throw comes before the
                // assignment, the field keeps its previous value. Only null is rejected; the text
                // itself is not checked.
                _ServerName = StructuralObject.SetValidValue(value, false, "ServerName");
                this.ReportPropertyChanged("ServerName");
            }
        }
        
        /// <summary>
        /// Holds the RunAs text exactly as given. Nothing in this class trims, parses or checks its
        /// format.
        /// </summary>
        private global::System.String _RunAs;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String RunAs {
            get {
                return _RunAs;
            }
            set {
                this.ReportPropertyChanging("RunAs");
                // Follows the same null rule as ServerName: a null RunAs throws, and the stored
                // value stays as it was.
                _RunAs = StructuralObject.SetValidValue(value, false, "RunAs");
                this.ReportPropertyChanged("RunAs");
            }
        }
        
        /// <summary>
        /// The version is kept as plain text. Nothing here parses it or orders one version against
        /// another.
        /// </summary>
        private global::System.String _GatewayVersion;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String GatewayVersion {
            get {
                return _GatewayVersion;
            }
            set {
                this.ReportPropertyChanging("GatewayVersion");
                // If the nullability flag here were changed to true, it would have to match the
                // attribute above, or the model and the setter would disagree about null.
                _GatewayVersion = StructuralObject.SetValidValue(value, false, "GatewayVersion");
                this.ReportPropertyChanged("GatewayVersion");
            }
        }
        #endregion
        
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="GroupPermissionView")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class GroupPermissionView : ComplexObject {
        #region Factory Method
        
        /// <summary>
        /// Create a new GroupPermissionView object.
        /// </summary>
        /// <param name="groupMaxAccess">Initial value of the GroupMaxAccess property.</param>
        /// <param name="hostMaxAccess">Initial value of the HostMaxAccess property.</param>
        /// <param name="sessionMaxAccess">Initial value of the SessionMaxAccess property.</param>
        public static GroupPermissionView CreateGroupPermissionView(global::System.Int32 groupMaxAccess, global::System.Int32 hostMaxAccess, global::System.Int32 sessionMaxAccess) {
            // All three parameters are Int32 values, so unlike the factories that take strings,
            // this one cannot throw on its inputs. Any int, including zero or a negative number,
            // is stored as passed.
            GroupPermissionView groupPermissionView = new GroupPermissionView();
            groupPermissionView.GroupMaxAccess = groupMaxAccess;
            groupPermissionView.HostMaxAccess = hostMaxAccess;
            groupPermissionView.SessionMaxAccess = sessionMaxAccess;
            return groupPermissionView;
        }
        #endregion
        #region Scalar Properties
        
        /// <summary>
        /// All three MaxAccess fields start at 0 on a new instance. The factory overwrites every
        /// one of them.
        /// </summary>
        private global::System.Int32 _GroupMaxAccess;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 GroupMaxAccess {
            get {
                return _GroupMaxAccess;
            }
            set {
                this.ReportPropertyChanging("GroupMaxAccess");
                // SetValidValue for an Int32 does no range check, so the value is stored
                // unchanged.
                _GroupMaxAccess = StructuralObject.SetValidValue(value, "GroupMaxAccess");
                this.ReportPropertyChanged("GroupMaxAccess");
            }
        }
        
        /// <summary>
        /// Shares its name and type with HostMaxAccess in GroupView and HostPermissionView, but
        /// each class keeps its own separate field.
        /// </summary>
        private global::System.Int32 _HostMaxAccess;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 HostMaxAccess {
            get {
                return _HostMaxAccess;
            }
            set {
                this.ReportPropertyChanging("HostMaxAccess");
                // Raises both notifications even when the new value equals the old one, because no
                // comparison is made before the write.
                _HostMaxAccess = StructuralObject.SetValidValue(value, "HostMaxAccess");
                this.ReportPropertyChanged("HostMaxAccess");
            }
        }
        
        /// <summary>
        /// Plain Int32 backing field, with the same zero default and no range limits as the other
        /// MaxAccess fields.
        /// </summary>
        private global::System.Int32 _SessionMaxAccess;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 SessionMaxAccess {
            get {
                return _SessionMaxAccess;
            }
            set {
                this.ReportPropertyChanging("SessionMaxAccess");
                // This is the last setter of GroupPermissionView and has the same shape as the two
                // before it.
                _SessionMaxAccess = StructuralObject.SetValidValue(value, "SessionMaxAccess");
                this.ReportPropertyChanged("SessionMaxAccess");
            }
        }
        #endregion
        
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="GroupSecurityView")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class GroupSecurityView : ComplexObject {
        #region Factory Method
        
        /// <summary>
        /// Create a new GroupSecurityView object.
        /// </summary>
        /// <param name="groupId">Initial value of the GroupId property.</param>
        /// <param name="groupName">Initial value of the GroupName property.</param>
        /// <param name="inheritPermissions">Initial value of the InheritPermissions property.</param>
        /// <param name="parentId">Initial value of the ParentId property.</param>
        /// <param name="identityId">Initial value of the IdentityId property.</param>
        /// <param name="accountName">Initial value of the AccountName property.</param>
        /// <param name="accountId">Initial value of the AccountId property.</param>
        /// <param name="inherited">Initial value of the Inherited property.</param>
        /// <param name="propagation">Initial value of the Propagation property.</param>
        /// <param name="accountAuthority">Initial value of the AccountAuthority property.</param>
        /// <param name="accountType">Initial value of the AccountType property.</param>
        /// <param name="groupAccessMask">Initial value of the GroupAccessMask property.</param>
        /// <param name="hostAccessMask">Initial value of the HostAccessMask property.</param>
        /// <param name="sessionAccessMask">Initial value of the SessionAccessMask property.</param>
        /// <param name="totalCount">Initial value of the TotalCount property.</param>
        public static GroupSecurityView CreateGroupSecurityView(global::System.Guid groupId, global::System.String groupName, global::System.Boolean inheritPermissions, global::System.Guid parentId, global::System.Int32 identityId, global::System.String accountName, global::System.String accountId, global::System.Boolean inherited, global::System.Byte propagation, global::System.String accountAuthority, global::System.Byte accountType, global::System.Int32 groupAccessMask, global::System.Int32 hostAccessMask, global::System.Int32 sessionAccessMask, global::System.Int32 totalCount) {
            // Sets fifteen of the sixteen properties in parameter order. ParentName is the only
            // one left out, and it is also the only nullable property of this type, so it stays
            // null until it is assigned directly.
            GroupSecurityView groupSecurityView = new GroupSecurityView();
            groupSecurityView.GroupId = groupId;
            // Four string arguments are validated as non-null by their setters: groupName,
            // accountName, accountId and accountAuthority. A null in any of them stops
            // construction at that point.
            groupSecurityView.GroupName = groupName;
            groupSecurityView.InheritPermissions = inheritPermissions;
            groupSecurityView.ParentId = parentId;
            groupSecurityView.IdentityId = identityId;
            groupSecurityView.AccountName = accountName;
            groupSecurityView.AccountId = accountId;
            groupSecurityView.Inherited = inherited;
            // Propagation and AccountType are bytes, so C# callers can only pass values from 0 to
            // 255 without an explicit narrowing cast.
            groupSecurityView.Propagation = propagation;
            groupSecurityView.AccountAuthority = accountAuthority;
            groupSecurityView.AccountType = accountType;
            groupSecurityView.GroupAccessMask = groupAccessMask;
            groupSecurityView.HostAccessMask = hostAccessMask;
            groupSecurityView.SessionAccessMask = sessionAccessMask;
            // TotalCount is assigned last, like any other scalar. Nothing in this class derives it
            // from the other values.
            groupSecurityView.TotalCount = totalCount;
            return groupSecurityView;
        }
        #endregion
        #region Scalar Properties
        
        /// <summary>
        /// This Guid is never null. A GroupSecurityView made with new instead of the factory holds
        /// the default Guid here.
        /// </summary>
        private global::System.Guid _GroupId;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid GroupId {
            get {
                return _GroupId;
            }
            set {
                this.ReportPropertyChanging("GroupId");
                // Uses the Guid overload, which passes the value straight through. Only the
                // surrounding notifications make this setter differ from a plain field write.
                _GroupId = StructuralObject.SetValidValue(value, "GroupId");
                this.ReportPropertyChanged("GroupId");
            }
        }
        
        private global::System.String _GroupName;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String GroupName {
            get {
                return _GroupName;
            }
            set {
                this.ReportPropertyChanging("GroupName");
                // A null GroupName is rejected here, which leaves the earlier value in place.
                _GroupName = StructuralObject.SetValidValue(value, false, "GroupName");
                this.ReportPropertyChanged("GroupName");
            }
        }
        
        /// <summary>
        /// Separate from the Inherited flag further down. Each is set and stored on its own, and
        /// this class does not link them.
        /// </summary>
        private global::System.Boolean _InheritPermissions;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean InheritPermissions {
            get {
                return _InheritPermissions;
            }
            set {
                this.ReportPropertyChanging("InheritPermissions");
                _InheritPermissions = StructuralObject.SetValidValue(value, "InheritPermissions");
                // The Boolean overload of SetValidValue has nothing to validate, so both true and
                // false pass through unchanged.
                this.ReportPropertyChanged("InheritPermissions");
            }
        }
        
        /// <summary>
        /// This is a non-nullable Guid, unlike ParentGroupId in GroupView and HostMembershipView,
        /// so every instance carries some Guid value here.
        /// </summary>
        private global::System.Guid _ParentId;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid ParentId {
            get {
                return _ParentId;
            }
            set {
                this.ReportPropertyChanging("ParentId");
                _ParentId = StructuralObject.SetValidValue(value, "ParentId");
                this.ReportPropertyChanged("ParentId");
            }
        }
        
        /// <summary>
        /// The only property of this type declared with IsNullable=true. The factory does not take
        /// it, so it is null until it is set.
        /// </summary>
        private global::System.String _ParentName;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ParentName {
            get {
                return _ParentName;
            }
            set {
                this.ReportPropertyChanging("ParentName");
                // Passing true lets SetValidValue accept null, so ParentName can be cleared. This
                // flag must stay in line with the IsNullable value on the attribute above.
                _ParentName = StructuralObject.SetValidValue(value, true, "ParentName");
                this.ReportPropertyChanged("ParentName");
            }
        }
        
        /// <summary>
        /// An Int32 identifier, in contrast with AccountId below, which is stored as a string.
        /// </summary>
        private global::System.Int32 _IdentityId;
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
                this.ReportPropertyChanging("IdentityId");
                _IdentityId = StructuralObject.SetValidValue(value, "IdentityId");
                this.ReportPropertyChanged("IdentityId");
            }
        }
        
        /// <summary>
        /// Another required string. A null value throws before the field is touched.
        /// </summary>
        private global::System.String _AccountName;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AccountName {
            get {
                return _AccountName;
            }
            set {
                this.ReportPropertyChanging("AccountName");
                _AccountName = StructuralObject.SetValidValue(value, false, "AccountName");
                this.ReportPropertyChanged("AccountName");
            }
        }
        
        /// <summary>
        /// Even with its Id suffix, this field is text and is validated only for null, not for
        /// format or length.
        /// </summary>
        private global::System.String _AccountId;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AccountId {
            get {
                return _AccountId;
            }
            set {
                this.ReportPropertyChanging("AccountId");
                // Raises ReportPropertyChanging before validation runs, so a rejected null still
                // produces a changing notification with no matching changed notification.
                _AccountId = StructuralObject.SetValidValue(value, false, "AccountId");
                this.ReportPropertyChanged("AccountId");
            }
        }
        
        /// <summary>
        /// Independent Boolean with a false default. The factory always overwrites it with the
        /// inherited argument.
        /// </summary>
        private global::System.Boolean _Inherited;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean Inherited {
            get {
                return _Inherited;
            }
            set {
                this.ReportPropertyChanging("Inherited");
                _Inherited = StructuralObject.SetValidValue(value, "Inherited");
                this.ReportPropertyChanged("Inherited");
            }
        }
        
        /// <summary>
        /// A Byte holds 0 to 255. A wider int has to be cast by the caller, and that cast wraps or
        /// throws depending on the checked context, before this setter is reached.
        /// </summary>
        private global::System.Byte _Propagation;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte Propagation {
            get {
                return _Propagation;
            }
            set {
                this.ReportPropertyChanging("Propagation");
                // No range check beyond what the Byte type already enforces.
                _Propagation = StructuralObject.SetValidValue(value, "Propagation");
                this.ReportPropertyChanged("Propagation");
            }
        }
        
        /// <summary>
        /// Required text like AccountName. It is checked only for null.
        /// </summary>
        private global::System.String _AccountAuthority;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AccountAuthority {
            get {
                return _AccountAuthority;
            }
            set {
                this.ReportPropertyChanging("AccountAuthority");
                _AccountAuthority = StructuralObject.SetValidValue(value, false, "AccountAuthority");
                this.ReportPropertyChanged("AccountAuthority");
            }
        }
        
        /// <summary>
        /// Byte field with the same 0 to 255 range as Propagation. Its values are stored without
        /// interpretation.
        /// </summary>
        private global::System.Byte _AccountType;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte AccountType {
            get {
                return _AccountType;
            }
            set {
                this.ReportPropertyChanging("AccountType");
                // The value is stored as given; no mapping to named account kinds happens here.
                _AccountType = StructuralObject.SetValidValue(value, "AccountType");
                this.ReportPropertyChanged("AccountType");
            }
        }
        
        /// <summary>
        /// A signed Int32 mask. SetValidValue does not inspect individual bits, so any combination,
        /// including negative values, is accepted.
        /// </summary>
        private global::System.Int32 _GroupAccessMask;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 GroupAccessMask {
            get {
                return _GroupAccessMask;
            }
            set {
                this.ReportPropertyChanging("GroupAccessMask");
                // All three AccessMask setters in this type behave the same way: a notification, a
                // pass-through of the value, and a second notification.
                _GroupAccessMask = StructuralObject.SetValidValue(value, "GroupAccessMask");
                this.ReportPropertyChanged("GroupAccessMask");
            }
        }
        
        /// <summary>
        /// Signed Int32 mask stored as given, with the same handling as GroupAccessMask.
        /// </summary>
        private global::System.Int32 _HostAccessMask;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 HostAccessMask {
            get {
                return _HostAccessMask;
            }
            set {
                this.ReportPropertyChanging("HostAccessMask");
                _HostAccessMask = StructuralObject.SetValidValue(value, "HostAccessMask");
                this.ReportPropertyChanged("HostAccessMask");
            }
        }
        
        /// <summary>
        /// The third mask field. It is set through the factory or directly, and has no default
        /// beyond 0.
        /// </summary>
        private global::System.Int32 _SessionAccessMask;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 SessionAccessMask {
            get {
                return _SessionAccessMask;
            }
            set {
                this.ReportPropertyChanging("SessionAccessMask");
                // Because the value is an Int32, no null check applies here.
                _SessionAccessMask = StructuralObject.SetValidValue(value, "SessionAccessMask");
                this.ReportPropertyChanged("SessionAccessMask");
            }
        }
        
        /// <summary>
        /// Stored on every instance in the same way as the row's other values, so each object
        /// carries its own copy of the count.
        /// </summary>
        private global::System.Int32 _TotalCount;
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
                this.ReportPropertyChanging("TotalCount");
                // The last setter in GroupSecurityView, with the same notify, validate and notify
                // order as every other setter.
                _TotalCount = StructuralObject.SetValidValue(value, "TotalCount");
                this.ReportPropertyChanged("TotalCount");
            }
        }
        #endregion
        
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="GroupView")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class GroupView : ComplexObject {
        #region Factory Method
        
        /// <summary>
        /// Create a new GroupView object.
        /// </summary>
        /// <param name="groupId">Initial value of the GroupId property.</param>
        /// <param name="groupName">Initial value of the GroupName property.</param>
        /// <param name="groupDescription">Initial value of the GroupDescription property.</param>
        /// <param name="groupType">Initial value of the GroupType property.</param>
        /// <param name="inheritPermissions">Initial value of the InheritPermissions property.</param>
        /// <param name="groupMaxAccess">Initial value of the GroupMaxAccess property.</param>
        /// <param name="hostMaxAccess">Initial value of the HostMaxAccess property.</param>
        /// <param name="sessionMaxAccess">Initial value of the SessionMaxAccess property.</param>
        public static GroupView CreateGroupView(global::System.Guid groupId, global::System.String groupName, global::System.String groupDescription, global::System.Int64 groupType, global::System.Boolean inheritPermissions, global::System.Int32 groupMaxAccess, global::System.Int32 hostMaxAccess, global::System.Int32 sessionMaxAccess) {
            // Takes eight arguments and leaves out only ParentGroupId, so a GroupView made here
            // has no parent value until one is assigned.
            GroupView groupView = new GroupView();
            groupView.GroupId = groupId;
            groupView.GroupName = groupName;
            groupView.GroupDescription = groupDescription;
            // groupType is an Int64 while the three access limits are Int32. An int converts to it
            // implicitly, but a long passed for a limit needs an explicit cast.
            groupView.GroupType = groupType;
            groupView.InheritPermissions = inheritPermissions;
            groupView.GroupMaxAccess = groupMaxAccess;
            groupView.HostMaxAccess = hostMaxAccess;
            groupView.SessionMaxAccess = sessionMaxAccess;
            return groupView;
        }
        #endregion
        #region Scalar Properties
        
        /// <summary>
        /// Non-nullable group key with the same default-Guid behaviour as the other Guid fields in
        /// this file.
        /// </summary>
        private global::System.Guid _GroupId;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid GroupId {
            get {
                return _GroupId;
            }
            set {
                this.ReportPropertyChanging("GroupId");
                _GroupId = StructuralObject.SetValidValue(value, "GroupId");
                this.ReportPropertyChanged("GroupId");
            }
        }
        
        /// <summary>
        /// A Nullable Guid, so "no parent" is held as null rather than as a special Guid value.
        /// </summary>
        private Nullable<global::System.Guid> _ParentGroupId;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> ParentGroupId {
            get {
                return _ParentGroupId;
            }
            set {
                this.ReportPropertyChanging("ParentGroupId");
                // The nullable-Guid overload of SetValidValue takes no flag. It accepts and stores
                // null, which matches IsNullable=true on the attribute.
                _ParentGroupId = StructuralObject.SetValidValue(value, "ParentGroupId");
                this.ReportPropertyChanged("ParentGroupId");
            }
        }
        
        private global::System.String _GroupName;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String GroupName {
            get {
                return _GroupName;
            }
            set {
                this.ReportPropertyChanging("GroupName");
                // GroupName and GroupDescription are both required strings here, so each of them
                // throws on null.
                _GroupName = StructuralObject.SetValidValue(value, false, "GroupName");
                this.ReportPropertyChanged("GroupName");
            }
        }
        
        /// <summary>
        /// GroupDescription is non-nullable in this view. A group with no description still has to
        /// be given a non-null string.
        /// </summary>
        private global::System.String _GroupDescription;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String GroupDescription {
            get {
                return _GroupDescription;
            }
            set {
                this.ReportPropertyChanging("GroupDescription");
                _GroupDescription = StructuralObject.SetValidValue(value, false, "GroupDescription");
                this.ReportPropertyChanged("GroupDescription");
            }
        }
        
        /// <summary>
        /// Held as a 64-bit integer. The setter stores any long value without checking it.
        /// </summary>
        private global::System.Int64 _GroupType;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 GroupType {
            get {
                return _GroupType;
            }
            set {
                this.ReportPropertyChanging("GroupType");
                // Int64 overload of SetValidValue; it passes the value through unchanged.
                _GroupType = StructuralObject.SetValidValue(value, "GroupType");
                this.ReportPropertyChanged("GroupType");
            }
        }
        
        private global::System.Boolean _InheritPermissions;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean InheritPermissions {
            get {
                return _InheritPermissions;
            }
            set {
                this.ReportPropertyChanging("InheritPermissions");
                // Has the same Boolean pass-through and notifications as InheritPermissions in
                // GroupSecurityView, but each class keeps its own field.
                _InheritPermissions = StructuralObject.SetValidValue(value, "InheritPermissions");
                this.ReportPropertyChanged("InheritPermissions");
            }
        }
        
        /// <summary>
        /// Has the same name, type and rules as in GroupPermissionView, but the two classes are
        /// unrelated types with no shared storage.
        /// </summary>
        private global::System.Int32 _GroupMaxAccess;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 GroupMaxAccess {
            get {
                return _GroupMaxAccess;
            }
            set {
                this.ReportPropertyChanging("GroupMaxAccess");
                _GroupMaxAccess = StructuralObject.SetValidValue(value, "GroupMaxAccess");
                this.ReportPropertyChanged("GroupMaxAccess");
            }
        }
        
        /// <summary>
        /// Int32 limit with no range check, so zero or negative values are kept as given.
        /// </summary>
        private global::System.Int32 _HostMaxAccess;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 HostMaxAccess {
            get {
                return _HostMaxAccess;
            }
            set {
                this.ReportPropertyChanging("HostMaxAccess");
                _HostMaxAccess = StructuralObject.SetValidValue(value, "HostMaxAccess");
                this.ReportPropertyChanged("HostMaxAccess");
            }
        }
        
        /// <summary>
        /// Last field of GroupView, set by the factory from sessionMaxAccess.
        /// </summary>
        private global::System.Int32 _SessionMaxAccess;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 SessionMaxAccess {
            get {
                return _SessionMaxAccess;
            }
            set {
                this.ReportPropertyChanging("SessionMaxAccess");
                // No validation beyond the type itself; both notifications fire even when the
                // value does not change.
                _SessionMaxAccess = StructuralObject.SetValidValue(value, "SessionMaxAccess");
                this.ReportPropertyChanged("SessionMaxAccess");
            }
        }
        #endregion
        
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="HostedSubscriptionLogoView")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class HostedSubscriptionLogoView : ComplexObject {
        #region Factory Method
        
        /// <summary>
        /// Create a new HostedSubscriptionLogoView object.
        /// </summary>
        /// <param name="subscriptionName">Initial value of the SubscriptionName property.</param>
        public static HostedSubscriptionLogoView CreateHostedSubscriptionLogoView(global::System.String subscriptionName) {
            // Requires only SubscriptionName. Logo is nullable and is left null, so a new instance
            // has no image bytes until Logo is set.
            HostedSubscriptionLogoView hostedSubscriptionLogoView = new HostedSubscriptionLogoView();
            hostedSubscriptionLogoView.SubscriptionName = subscriptionName;
            return hostedSubscriptionLogoView;
        }
        #endregion
        #region Scalar Properties
        
        /// <summary>
        /// Required string. The factory throws if it is given null.
        /// </summary>
        private global::System.String _SubscriptionName;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String SubscriptionName {
            get {
                return _SubscriptionName;
            }
            set {
                this.ReportPropertyChanging("SubscriptionName");
                _SubscriptionName = StructuralObject.SetValidValue(value, false, "SubscriptionName");
                this.ReportPropertyChanged("SubscriptionName");
            }
        }
        
        /// <summary>
        /// A byte array that may be null, which makes it the only reference-type property in this
        /// file, besides ParentName, that allows null.
        /// </summary>
        private global::System.Byte[] _Logo;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Byte[] Logo {
            get {
                // Unlike every other getter here, this one returns the field through
                // StructuralObject.GetValidValue, which in the Entity Framework gives back a copy
                // of the array. Changing the returned bytes therefore does not change the stored
                // logo; assign Logo again to change it.
                return StructuralObject.GetValidValue(_Logo);
            }
            set {
                this.ReportPropertyChanging("Logo");
                // The true argument allows null, so assigning null clears the logo. As with
                // ParentName, the flag has to match IsNullable=true on the attribute.
                _Logo = StructuralObject.SetValidValue(value, true, "Logo");
                this.ReportPropertyChanged("Logo");
            }
        }
        #endregion
        
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="HostedSubscriptionView")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class HostedSubscriptionView : ComplexObject {
        #region Factory Method
        
        /// <summary>
        /// Create a new HostedSubscriptionView object.
        /// </summary>
        /// <param name="subscriptionName">Initial value of the SubscriptionName property.</param>
        /// <param name="concurrentUserLimit">Initial value of the ConcurrentUserLimit property.</param>
        /// <param name="managedHostLimit">Initial value of the ManagedHostLimit property.</param>
        /// <param name="logoUploaded">Initial value of the LogoUploaded property.</param>
        /// <param name="totalCount">Initial value of the TotalCount property.</param>
        public static HostedSubscriptionView CreateHostedSubscriptionView(global::System.String subscriptionName, global::System.Int32 concurrentUserLimit, global::System.Int32 managedHostLimit, global::System.Boolean logoUploaded, global::System.Int32 totalCount) {
            // All five properties are non-nullable and all five are set here. Since the other four
            // arguments are value types, only a null subscriptionName can make this factory throw.
            HostedSubscriptionView hostedSubscriptionView = new HostedSubscriptionView();
            hostedSubscriptionView.SubscriptionName = subscriptionName;
            hostedSubscriptionView.ConcurrentUserLimit = concurrentUserLimit;
            hostedSubscriptionView.ManagedHostLimit = managedHostLimit;
            // LogoUploaded is a Boolean of its own. Setting it does not read or change any Logo
            // bytes, and this class holds no image data.
            hostedSubscriptionView.LogoUploaded = logoUploaded;
            hostedSubscriptionView.TotalCount = totalCount;
            return hostedSubscriptionView;
        }
        #endregion
        #region Scalar Properties
        
        /// <summary>
        /// Required text, validated for null in the setter just below.
        /// </summary>
        private global::System.String _SubscriptionName;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String SubscriptionName {
            get {
                return _SubscriptionName;
            }
            set {
                this.ReportPropertyChanging("SubscriptionName");
                _SubscriptionName = StructuralObject.SetValidValue(value, false, "SubscriptionName");
                this.ReportPropertyChanged("SubscriptionName");
            }
        }
        
        /// <summary>
        /// Signed Int32 with no range check. A limit of zero or a negative number is stored as
        /// given.
        /// </summary>
        private global::System.Int32 _ConcurrentUserLimit;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 ConcurrentUserLimit {
            get {
                return _ConcurrentUserLimit;
            }
            set {
                this.ReportPropertyChanging("ConcurrentUserLimit");
                // Int32 pass-through between the two change notifications.
                _ConcurrentUserLimit = StructuralObject.SetValidValue(value, "ConcurrentUserLimit");
                this.ReportPropertyChanged("ConcurrentUserLimit");
            }
        }
        
        /// <summary>
        /// Has the same handling as ConcurrentUserLimit: any int is accepted and stored.
        /// </summary>
        private global::System.Int32 _ManagedHostLimit;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 ManagedHostLimit {
            get {
                return _ManagedHostLimit;
            }
            set {
                this.ReportPropertyChanging("ManagedHostLimit");
                _ManagedHostLimit = StructuralObject.SetValidValue(value, "ManagedHostLimit");
                this.ReportPropertyChanged("ManagedHostLimit");
            }
        }
        
        /// <summary>
        /// Starts false on an instance created with new. The factory always sets it from
        /// logoUploaded.
        /// </summary>
        private global::System.Boolean _LogoUploaded;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean LogoUploaded {
            get {
                return _LogoUploaded;
            }
            set {
                this.ReportPropertyChanging("LogoUploaded");
                _LogoUploaded = StructuralObject.SetValidValue(value, "LogoUploaded");
                this.ReportPropertyChanged("LogoUploaded");
            }
        }
        
        /// <summary>
        /// Has the same role and handling as TotalCount in GroupSecurityView: it is stored as given
        /// and not computed here.
        /// </summary>
        private global::System.Int32 _TotalCount;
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
                this.ReportPropertyChanging("TotalCount");
                // The last setter of HostedSubscriptionView; no validation happens beyond the
                // Int32 type.
                _TotalCount = StructuralObject.SetValidValue(value, "TotalCount");
                this.ReportPropertyChanged("TotalCount");
            }
        }
        #endregion
        
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="HostMembershipView")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class HostMembershipView : ComplexObject {
        #region Factory Method
        
        /// <summary>
        /// Create a new HostMembershipView object.
        /// </summary>
        /// <param name="groupId">Initial value of the GroupId property.</param>
        /// <param name="groupName">Initial value of the GroupName property.</param>
        /// <param name="groupDescription">Initial value of the GroupDescription property.</param>
        /// <param name="groupType">Initial value of the GroupType property.</param>
        /// <param name="inheritPermissions">Initial value of the InheritPermissions property.</param>
        public static HostMembershipView CreateHostMembershipView(global::System.Guid groupId, global::System.String groupName, global::System.String groupDescription, global::System.Int64 groupType, global::System.Boolean inheritPermissions) {
            // Has the same fields as GroupView except for the three MaxAccess values.
            // ParentGroupId is again left out and stays null until it is assigned.
            HostMembershipView hostMembershipView = new HostMembershipView();
            hostMembershipView.GroupId = groupId;
            hostMembershipView.GroupName = groupName;
            hostMembershipView.GroupDescription = groupDescription;
            // The groupType argument is an Int64, matching the GroupType property in GroupView.
            hostMembershipView.GroupType = groupType;
            hostMembershipView.InheritPermissions = inheritPermissions;
            return hostMembershipView;
        }
        #endregion
        #region Scalar Properties
        
        /// <summary>
        /// Non-nullable group key that defaults to the default Guid when the instance is made
        /// without the factory.
        /// </summary>
        private global::System.Guid _GroupId;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid GroupId {
            get {
                return _GroupId;
            }
            set {
                this.ReportPropertyChanging("GroupId");
                _GroupId = StructuralObject.SetValidValue(value, "GroupId");
                this.ReportPropertyChanged("GroupId");
            }
        }
        
        /// <summary>
        /// Nullable Guid, so a missing parent is held as null, just as in GroupView.
        /// </summary>
        private Nullable<global::System.Guid> _ParentGroupId;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> ParentGroupId {
            get {
                return _ParentGroupId;
            }
            set {
                this.ReportPropertyChanging("ParentGroupId");
                // The nullable-Guid overload accepts null without a flag, which matches
                // IsNullable=true above.
                _ParentGroupId = StructuralObject.SetValidValue(value, "ParentGroupId");
                this.ReportPropertyChanged("ParentGroupId");
            }
        }
        
        private global::System.String _GroupName;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String GroupName {
            get {
                return _GroupName;
            }
            set {
                this.ReportPropertyChanging("GroupName");
                _GroupName = StructuralObject.SetValidValue(value, false, "GroupName");
                this.ReportPropertyChanged("GroupName");
            }
        }
        
        /// <summary>
        /// Required in this view too, so a null description throws here.
        /// </summary>
        private global::System.String _GroupDescription;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String GroupDescription {
            get {
                return _GroupDescription;
            }
            set {
                this.ReportPropertyChanging("GroupDescription");
                _GroupDescription = StructuralObject.SetValidValue(value, false, "GroupDescription");
                this.ReportPropertyChanged("GroupDescription");
            }
        }
        
        /// <summary>
        /// 64-bit value that is stored unchecked.
        /// </summary>
        private global::System.Int64 _GroupType;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 GroupType {
            get {
                return _GroupType;
            }
            set {
                this.ReportPropertyChanging("GroupType");
                _GroupType = StructuralObject.SetValidValue(value, "GroupType");
                this.ReportPropertyChanged("GroupType");
            }
        }
        
        private global::System.Boolean _InheritPermissions;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean InheritPermissions {
            get {
                return _InheritPermissions;
            }
            set {
                this.ReportPropertyChanging("InheritPermissions");
                // The last setter of HostMembershipView; a Boolean has nothing to validate.
                _InheritPermissions = StructuralObject.SetValidValue(value, "InheritPermissions");
                this.ReportPropertyChanged("InheritPermissions");
            }
        }
        #endregion
        
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="HostPermissionView")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class HostPermissionView : ComplexObject {
        #region Factory Method
        
        /// <summary>
        /// Create a new HostPermissionView object.
        /// </summary>
        /// <param name="hostMaxAccess">Initial value of the HostMaxAccess property.</param>
        /// <param name="sessionMaxAccess">Initial value of the SessionMaxAccess property.</param>
        public static HostPermissionView CreateHostPermissionView(global::System.Int32 hostMaxAccess, global::System.Int32 sessionMaxAccess) {
            // Takes the same two limits as the last two properties of GroupPermissionView, without
            // GroupMaxAccess. Both are ints, so this factory cannot throw on its arguments.
            HostPermissionView hostPermissionView = new HostPermissionView();
            hostPermissionView.HostMaxAccess = hostMaxAccess;
            hostPermissionView.SessionMaxAccess = sessionMaxAccess;
            return hostPermissionView;
        }
        #endregion
        #region Scalar Properties
        
        /// <summary>
        /// Int32 field with a zero default, which the factory overwrites.
        /// </summary>
        private global::System.Int32 _HostMaxAccess;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 HostMaxAccess {
            get {
                return _HostMaxAccess;
            }
            set {
                this.ReportPropertyChanging("HostMaxAccess");
                // Any int is stored, and the change notifications on either side of the write
                // still apply.
                _HostMaxAccess = StructuralObject.SetValidValue(value, "HostMaxAccess");
                this.ReportPropertyChanged("HostMaxAccess");
            }
        }
        
        /// <summary>
        /// The final backing field in this file. It follows the same Int32 rules as the other
        /// MaxAccess fields.
        /// </summary>
        private global::System.Int32 _SessionMaxAccess;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 SessionMaxAccess {
            get {
                return _SessionMaxAccess;
            }
            set {
                this.ReportPropertyChanging("SessionMaxAccess");
                // The last setter in this file; it keeps the same notify, validate and notify
                // order used throughout.
                _SessionMaxAccess = StructuralObject.SetValidValue(value, "SessionMaxAccess");
                this.ReportPropertyChanged("SessionMaxAccess");
            }
        }
        #endregion
        
    }
    #endregion
    
    
}
