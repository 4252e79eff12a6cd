/*
 * Carries one connection record as an Entity Framework complex type, with no key of its own, that
 * can be serialized by DataContractSerializer (with reference tracking) and by binary
 * serialization. CreateConnectionDataView builds an instance by routing each required value
 * through its property setter, so construction gets the same checks as later edits. Each setter
 * runs in a fixed order: a partial Changing hook, ReportPropertyChanging,
 * StructuralObject.SetValidValue into a private backing field, ReportPropertyChanged, then a
 * partial Changed hook. Required strings reject null at the SetValidValue step. AuthTime, EndTime
 * and ApplicationName accept null and are left unset by the factory.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName = "Proxy.Data.Model", Name = "ConnectionDataView")]
    [Serializable()]
    [DataContractAttribute(IsReference = true)]
    public partial class ConnectionDataView : ComplexObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new ConnectionDataView object.
        /// </summary>
        /// <param name="clientWksId">Initial value of the ClientWksId property.</param>
        /// <param name="clientAppId">Initial value of the ClientAppId property.</param>
        /// <param name="clientAddress">Initial value of the ClientAddress property.</param>
        /// <param name="clientUser">Initial value of the ClientUser property.</param>
        /// <param name="clientUserAuthority">Initial value of the ClientUserAuthority property.</param>
        /// <param name="beginTime">Initial value of the BeginTime property.</param>
        /// <param name="connectionStatus">Initial value of the ConnectionStatus property.</param>
        /// <param name="totalCount">Initial value of the TotalCount property.</param>
        public static ConnectionDataView CreateConnectionDataView(global::System.String clientWksId, global::System.String clientAppId, global::System.String clientAddress, global::System.String clientUser, global::System.String clientUserAuthority, global::System.DateTime beginTime, global::System.Boolean connectionStatus, global::System.Int32 totalCount)
        {
            // Starts from the implicit parameterless constructor. AuthTime, EndTime and
            // ApplicationName have no factory parameter, so they stay null until a caller sets
            // them.
            ConnectionDataView connectionDataView = new ConnectionDataView();
            // The factory assigns through the setters rather than the fields, so every value is
            // validated and reported. A null clientWksId, clientAppId, clientAddress, clientUser
            // or clientUserAuthority throws partway through, and no object is returned.
            connectionDataView.ClientWksId = clientWksId;
            connectionDataView.ClientAppId = clientAppId;
            connectionDataView.ClientAddress = clientAddress;
            connectionDataView.ClientUser = clientUser;
            connectionDataView.ClientUserAuthority = clientUserAuthority;
            // beginTime, connectionStatus and totalCount are value types and cannot be null, so
            // these assignments only run the hooks and change notifications.
            connectionDataView.BeginTime = beginTime;
            connectionDataView.ConnectionStatus = connectionStatus;
            connectionDataView.TotalCount = totalCount;
            return connectionDataView;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// IsNullable=false must stay in step with the false passed to SetValidValue in the setter.
        /// Changing one without the other makes the model metadata and the runtime null check
        /// disagree.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ClientWksId
        {
            get
            {
                return _ClientWksId;
            }
            // The order of steps matters. The Changing hook and ReportPropertyChanging run while
            // the old value is still in the field. ReportPropertyChanged and the Changed hook run
            // only after the new value is stored.
            set
            {
                OnClientWksIdChanging(value);
                ReportPropertyChanging("ClientWksId");
                // Because isNullable is false, a null value throws a ConstraintException here. By
                // then the Changing hook and ReportPropertyChanging have already run, but the
                // field keeps its old value and neither Changed step follows.
                _ClientWksId = StructuralObject.SetValidValue(value, false, "ClientWksId");
                ReportPropertyChanged("ClientWksId");
                OnClientWksIdChanged();
            }
        }
        /// <summary>
        /// This backing field is the only state behind ClientWksId. Binary serialization writes the
        /// field directly, while DataContract serialization goes through the property marked
        /// DataMember.
        /// </summary>
        private global::System.String _ClientWksId;
        /// <summary>
        /// A partial hook that another part of this partial class may implement. If no part
        /// implements it, the calls in the setter do nothing.
        /// </summary>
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
                // ClientAppId follows the same null rule as ClientWksId: a null value is rejected
                // before the field changes.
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
                // Only null is checked here, so an empty ClientAddress is stored like any other
                // string.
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
                // A null ClientUser throws at this step. Once a user value is set through the
                // property, it cannot be cleared back to null.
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
                // ClientUserAuthority is the last required string. Like the others, it is checked
                // for null only, not for length or content.
                _ClientUserAuthority = StructuralObject.SetValidValue(value, false, "ClientUserAuthority");
                ReportPropertyChanged("ClientUserAuthority");
                OnClientUserAuthorityChanged();
            }
        }
        private global::System.String _ClientUserAuthority;
        partial void OnClientUserAuthorityChanging(global::System.String value);
        partial void OnClientUserAuthorityChanged();
    
        /// <summary>
        /// BeginTime is a non-nullable DateTime. An instance made with new rather than the factory
        /// holds default(DateTime) until assigned.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime BeginTime
        {
            get
            {
                return _BeginTime;
            }
            set
            {
                OnBeginTimeChanging(value);
                ReportPropertyChanging("BeginTime");
                // SetValidValue returns the DateTime unchanged, so no range or kind check happens
                // on this path.
                _BeginTime = StructuralObject.SetValidValue(value, "BeginTime");
                ReportPropertyChanged("BeginTime");
                OnBeginTimeChanged();
            }
        }
        private global::System.DateTime _BeginTime;
        partial void OnBeginTimeChanging(global::System.DateTime value);
        partial void OnBeginTimeChanged();
    
        /// <summary>
        /// AuthTime is optional: IsNullable=true on the attribute and Nullable&lt;DateTime&gt; in
        /// the type. Null is stored as is, and the factory never sets this property.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> AuthTime
        {
            get
            {
                return _AuthTime;
            }
            set
            {
                OnAuthTimeChanging(value);
                ReportPropertyChanging("AuthTime");
                // The nullable overload takes no isNullable flag, because a Nullable<DateTime> may
                // always be null.
                _AuthTime = StructuralObject.SetValidValue(value, "AuthTime");
                ReportPropertyChanged("AuthTime");
                OnAuthTimeChanged();
            }
        }
        private Nullable<global::System.DateTime> _AuthTime;
        partial void OnAuthTimeChanging(Nullable<global::System.DateTime> value);
        partial void OnAuthTimeChanged();
    
        /// <summary>
        /// EndTime also starts null and is not set by the factory. Nothing here relates EndTime to
        /// BeginTime or orders the two values.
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
                _EndTime = StructuralObject.SetValidValue(value, "EndTime");
                ReportPropertyChanged("EndTime");
                OnEndTimeChanged();
            }
        }
        private Nullable<global::System.DateTime> _EndTime;
        partial void OnEndTimeChanging(Nullable<global::System.DateTime> value);
        partial void OnEndTimeChanged();
    
        /// <summary>
        /// ConnectionStatus is a Boolean here, but EventDataView keeps a Byte under the same name.
        /// The two have no implicit conversion, so code copying between them must convert
        /// explicitly.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean ConnectionStatus
        {
            get
            {
                return _ConnectionStatus;
            }
            set
            {
                OnConnectionStatusChanging(value);
                ReportPropertyChanging("ConnectionStatus");
                _ConnectionStatus = StructuralObject.SetValidValue(value, "ConnectionStatus");
                ReportPropertyChanged("ConnectionStatus");
                OnConnectionStatusChanged();
            }
        }
        private global::System.Boolean _ConnectionStatus;
        partial void OnConnectionStatusChanging(global::System.Boolean value);
        partial void OnConnectionStatusChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ApplicationName
        {
            get
            {
                return _ApplicationName;
            }
            set
            {
                OnApplicationNameChanging(value);
                ReportPropertyChanging("ApplicationName");
                // The true argument lets ApplicationName hold null, matching IsNullable=true on
                // the attribute. It is the only string property in this class that the factory
                // leaves out.
                _ApplicationName = StructuralObject.SetValidValue(value, true, "ApplicationName");
                ReportPropertyChanged("ApplicationName");
                OnApplicationNameChanged();
            }
        }
        private global::System.String _ApplicationName;
        partial void OnApplicationNameChanging(global::System.String value);
        partial void OnApplicationNameChanged();
    
        /// <summary>
        /// TotalCount is a non-nullable Int32, and SetValidValue passes any int through, including
        /// zero and negative values.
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
                _TotalCount = StructuralObject.SetValidValue(value, "TotalCount");
                ReportPropertyChanged("TotalCount");
                OnTotalCountChanged();
            }
        }
        /// <summary>
        /// Backing field for TotalCount. Both serializers carry it: the binary path through this
        /// field and the DataContract path through the property.
        /// </summary>
        private global::System.Int32 _TotalCount;
        partial void OnTotalCountChanging(global::System.Int32 value);
        partial void OnTotalCountChanged();

        #endregion
    
    
    }
}
