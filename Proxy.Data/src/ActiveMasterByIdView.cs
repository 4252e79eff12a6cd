/*
 * Stores one record of the Proxy.Data.Model complex type ActiveMasterByIdView as an Entity
 * Framework ComplexObject, so a change can be reported to an owning entity when the instance
 * belongs to one. It can also be sent through data-contract or binary serialization. Every
 * property setter runs the same five steps: a partial pre-change hook, ReportPropertyChanging,
 * validation through StructuralObject.SetValidValue, ReportPropertyChanged, then a partial
 * post-change hook. The factory method fills all nineteen non-nullable properties through those
 * setters and leaves the five nullable ones for the caller. String properties marked non-nullable
 * reject null when they are assigned.
 */
using System;
using System.Runtime.Serialization;
using System.Data.Objects.DataClasses;

namespace Proxy.Data
{
	#region Complex Type - ActiveMasterByIdView

	[Serializable()]
	[DataContract(IsReference = true)]
	[EdmComplexType(NamespaceName="Proxy.Data.Model", Name="ActiveMasterByIdView")]
	public partial class ActiveMasterByIdView : ComplexObject
	{
		#region Factory Method
		/// <summary>
		/// Builds an instance with every non-nullable property set. MachineName, Port, SessionKey,
		/// AuthPackageName and StationName stay null until the caller assigns them. Each argument
		/// passes through its public setter in the listed order, so a null for any string argument
		/// makes SetValidValue throw a ConstraintException and no instance is returned. For
		/// example, a null masterKey fails after Id through HostKey have already been written to
		/// the discarded object.
		/// </summary>
		public static ActiveMasterByIdView CreateActiveMasterByIdView(System.Guid id, System.Guid gatewayId, System.Guid processId, global::System.String applicationName, long masterId, global::System.String hostKey, global::System.String masterKey, global::System.String encryptionDescription, global::System.String masterUser, global::System.String ipAddress, global::System.String authenticatedUser, global::System.String protocol, global::System.Boolean isEncrypted, global::System.Boolean hasInputControl, global::System.Byte enumService, global::System.DateTime startTime, global::System.Int32 userCategory, global::System.Int32 identityId, global::System.String ipAddressSortable)
		{
			// The parameterless constructor runs first, so every field starts at its default
			// (Guid.Empty, 0, false, DateTime.MinValue or null) before the initializer assigns
			// values one by one.
			return new ActiveMasterByIdView()
			{
				Id = id,
				GatewayId = gatewayId,
				ProcessId = processId,
				ApplicationName = applicationName,
				MasterId = masterId,
				HostKey = hostKey,
				MasterKey = masterKey,
				EncryptionDescription = encryptionDescription,
				MasterUser = masterUser,
				IpAddress = ipAddress,
				AuthenticatedUser = authenticatedUser,
				Protocol = protocol,
				IsEncrypted = isEncrypted,
				HasInputControl = hasInputControl,
				EnumService = enumService,
				StartTime = startTime,
				UserCategory = userCategory,
				IdentityId = identityId,
				IpAddressSortable = ipAddressSortable
			};
		}
		#endregion
		#region Primitive Properties
		/// <summary>
		/// EntityKeyProperty is false because a complex type carries no key of its own. IsNullable
		/// and the bool later passed to SetValidValue have to agree with the model's definition of
		/// the property, or assignments and the model will disagree about null.
		/// </summary>
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public System.Guid Id
		{
			get
			{
				return _Id;
			}
			set
			{
				// The changing hook runs before anything is reported or stored, so a partial
				// implementation that throws here cancels the assignment with no notifications
				// raised.
				this.OnIdChanging(value);
				// On a ComplexObject this raises PropertyChanging and also tells the owning
				// entity, if there is one, that its complex property is about to change. It must
				// come before the field is written so the tracker sees the change in the right
				// order.
				this.ReportPropertyChanging("Id");
				// For a Guid, SetValidValue passes the value through unchanged, so Guid.Empty is
				// accepted like any other value.
				_Id = StructuralObject.SetValidValue(value, "Id");
				this.ReportPropertyChanged("Id");
				this.OnIdChanged();
			}
		}
		/// <summary>
		/// Holds Guid.Empty until assigned; an instance made with new rather than the factory keeps
		/// it that way.
		/// </summary>
		private System.Guid _Id;
		/// <summary>
		/// Extension points for another part of this partial class. When no part supplies a body,
		/// the declarations and every call to them have no effect, so the setter pays nothing for
		/// them.
		/// </summary>
		partial void OnIdChanging(System.Guid value);
		partial void OnIdChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public System.Guid GatewayId
		{
			get
			{
				return _GatewayId;
			}
			set
			{
				this.OnGatewayIdChanging(value);
				this.ReportPropertyChanging("GatewayId");
				_GatewayId = StructuralObject.SetValidValue(value, "GatewayId");
				this.ReportPropertyChanged("GatewayId");
				this.OnGatewayIdChanged();
			}
		}
		private System.Guid _GatewayId;
		partial void OnGatewayIdChanging(System.Guid value);
		partial void OnGatewayIdChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public System.Guid ProcessId
		{
			get
			{
				return _ProcessId;
			}
			set
			{
				this.OnProcessIdChanging(value);
				this.ReportPropertyChanging("ProcessId");
				_ProcessId = StructuralObject.SetValidValue(value, "ProcessId");
				this.ReportPropertyChanged("ProcessId");
				this.OnProcessIdChanged();
			}
		}
		private System.Guid _ProcessId;
		partial void OnProcessIdChanging(System.Guid value);
		partial void OnProcessIdChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public global::System.String ApplicationName
		{
			get
			{
				return _ApplicationName;
			}
			set
			{
				this.OnApplicationNameChanging(value);
				this.ReportPropertyChanging("ApplicationName");
				// Passing false for isNullable makes SetValidValue throw a ConstraintException
				// when value is null. An empty string is not null, so it is accepted and stored as
				// given.
				_ApplicationName = StructuralObject.SetValidValue(value, false, "ApplicationName");
				this.ReportPropertyChanged("ApplicationName");
				this.OnApplicationNameChanged();
			}
		}
		private global::System.String _ApplicationName;
		partial void OnApplicationNameChanging(global::System.String value);
		partial void OnApplicationNameChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public long MasterId
		{
			get
			{
				return _MasterId;
			}
			set
			{
				this.OnMasterIdChanging(value);
				this.ReportPropertyChanging("MasterId");
				// Any long is stored, including zero and negative numbers; no range is checked
				// here.
				_MasterId = StructuralObject.SetValidValue(value, "MasterId");
				this.ReportPropertyChanged("MasterId");
				this.OnMasterIdChanged();
			}
		}
		private long _MasterId;
		partial void OnMasterIdChanging(long value);
		partial void OnMasterIdChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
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
				// HostKey, MasterKey, EncryptionDescription, MasterUser, IpAddress,
				// AuthenticatedUser and Protocol all pass false here, so each rejects null in the
				// same way as ApplicationName.
				_HostKey = StructuralObject.SetValidValue(value, false, "HostKey");
				this.ReportPropertyChanged("HostKey");
				this.OnHostKeyChanged();
			}
		}
		private global::System.String _HostKey;
		partial void OnHostKeyChanging(global::System.String value);
		partial void OnHostKeyChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public global::System.String MasterKey
		{
			get
			{
				return _MasterKey;
			}
			set
			{
				this.OnMasterKeyChanging(value);
				this.ReportPropertyChanging("MasterKey");
				_MasterKey = StructuralObject.SetValidValue(value, false, "MasterKey");
				this.ReportPropertyChanged("MasterKey");
				this.OnMasterKeyChanged();
			}
		}
		private global::System.String _MasterKey;
		partial void OnMasterKeyChanging(global::System.String value);
		partial void OnMasterKeyChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public global::System.String EncryptionDescription
		{
			get
			{
				return _EncryptionDescription;
			}
			set
			{
				this.OnEncryptionDescriptionChanging(value);
				this.ReportPropertyChanging("EncryptionDescription");
				_EncryptionDescription = StructuralObject.SetValidValue(value, false, "EncryptionDescription");
				this.ReportPropertyChanged("EncryptionDescription");
				this.OnEncryptionDescriptionChanged();
			}
		}
		private global::System.String _EncryptionDescription;
		partial void OnEncryptionDescriptionChanging(global::System.String value);
		partial void OnEncryptionDescriptionChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public global::System.String MasterUser
		{
			get
			{
				return _MasterUser;
			}
			set
			{
				this.OnMasterUserChanging(value);
				this.ReportPropertyChanging("MasterUser");
				_MasterUser = StructuralObject.SetValidValue(value, false, "MasterUser");
				this.ReportPropertyChanged("MasterUser");
				this.OnMasterUserChanged();
			}
		}
		private global::System.String _MasterUser;
		partial void OnMasterUserChanging(global::System.String value);
		partial void OnMasterUserChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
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
				_IpAddress = StructuralObject.SetValidValue(value, false, "IpAddress");
				this.ReportPropertyChanged("IpAddress");
				this.OnIpAddressChanged();
			}
		}
		private global::System.String _IpAddress;
		partial void OnIpAddressChanging(global::System.String value);
		partial void OnIpAddressChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
		[DataMember]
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
				// The model marks this string nullable, so true is passed and null is stored
				// without error; the factory never sets it.
				_MachineName = StructuralObject.SetValidValue(value, true, "MachineName");
				this.ReportPropertyChanged("MachineName");
				this.OnMachineNameChanged();
			}
		}
		private global::System.String _MachineName;
		partial void OnMachineNameChanging(global::System.String value);
		partial void OnMachineNameChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public global::System.String AuthenticatedUser
		{
			get
			{
				return _AuthenticatedUser;
			}
			set
			{
				this.OnAuthenticatedUserChanging(value);
				this.ReportPropertyChanging("AuthenticatedUser");
				_AuthenticatedUser = StructuralObject.SetValidValue(value, false, "AuthenticatedUser");
				this.ReportPropertyChanged("AuthenticatedUser");
				this.OnAuthenticatedUserChanged();
			}
		}
		private global::System.String _AuthenticatedUser;
		partial void OnAuthenticatedUserChanging(global::System.String value);
		partial void OnAuthenticatedUserChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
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
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
		[DataMember]
		public Nullable<global::System.Int32> Port
		{
			get
			{
				return _Port;
			}
			set
			{
				this.OnPortChanging(value);
				this.ReportPropertyChanging("Port");
				// The Nullable<int> overload accepts null as well as any Int32 and stores the
				// value as given, with no range check.
				_Port = StructuralObject.SetValidValue(value, "Port");
				this.ReportPropertyChanged("Port");
				this.OnPortChanged();
			}
		}
		private Nullable<global::System.Int32> _Port;
		partial void OnPortChanging(Nullable<global::System.Int32> value);
		partial void OnPortChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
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
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public global::System.Boolean HasInputControl
		{
			get
			{
				return _HasInputControl;
			}
			set
			{
				this.OnHasInputControlChanging(value);
				this.ReportPropertyChanging("HasInputControl");
				_HasInputControl = StructuralObject.SetValidValue(value, "HasInputControl");
				this.ReportPropertyChanged("HasInputControl");
				this.OnHasInputControlChanged();
			}
		}
		private global::System.Boolean _HasInputControl;
		partial void OnHasInputControlChanging(global::System.Boolean value);
		partial void OnHasInputControlChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public global::System.Byte EnumService
		{
			get
			{
				return _EnumService;
			}
			set
			{
				this.OnEnumServiceChanging(value);
				this.ReportPropertyChanging("EnumService");
				// A byte holds only 0 to 255, so a wider integer must be narrowed by the caller
				// before it is assigned here.
				_EnumService = StructuralObject.SetValidValue(value, "EnumService");
				this.ReportPropertyChanged("EnumService");
				this.OnEnumServiceChanged();
			}
		}
		private global::System.Byte _EnumService;
		partial void OnEnumServiceChanging(global::System.Byte value);
		partial void OnEnumServiceChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public global::System.DateTime StartTime
		{
			get
			{
				return _StartTime;
			}
			set
			{
				this.OnStartTimeChanging(value);
				this.ReportPropertyChanging("StartTime");
				// SetValidValue passes the DateTime through unchanged, Kind included. Until
				// assigned, the field is DateTime.MinValue.
				_StartTime = StructuralObject.SetValidValue(value, "StartTime");
				this.ReportPropertyChanged("StartTime");
				this.OnStartTimeChanged();
			}
		}
		private global::System.DateTime _StartTime;
		partial void OnStartTimeChanging(global::System.DateTime value);
		partial void OnStartTimeChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public global::System.Int32 UserCategory
		{
			get
			{
				return _UserCategory;
			}
			set
			{
				this.OnUserCategoryChanging(value);
				this.ReportPropertyChanging("UserCategory");
				_UserCategory = StructuralObject.SetValidValue(value, "UserCategory");
				this.ReportPropertyChanged("UserCategory");
				this.OnUserCategoryChanged();
			}
		}
		private global::System.Int32 _UserCategory;
		partial void OnUserCategoryChanging(global::System.Int32 value);
		partial void OnUserCategoryChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
		[DataMember]
		public global::System.String SessionKey
		{
			get
			{
				return _SessionKey;
			}
			set
			{
				this.OnSessionKeyChanging(value);
				this.ReportPropertyChanging("SessionKey");
				// Unlike the Guid? property of the same name on ActiveRecordingByIdView, this
				// SessionKey is a nullable string, so values cannot be copied between the two
				// types without conversion.
				_SessionKey = StructuralObject.SetValidValue(value, true, "SessionKey");
				this.ReportPropertyChanged("SessionKey");
				this.OnSessionKeyChanged();
			}
		}
		private global::System.String _SessionKey;
		partial void OnSessionKeyChanging(global::System.String value);
		partial void OnSessionKeyChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
		[DataMember]
		public global::System.String AuthPackageName
		{
			get
			{
				return _AuthPackageName;
			}
			set
			{
				this.OnAuthPackageNameChanging(value);
				this.ReportPropertyChanging("AuthPackageName");
				_AuthPackageName = StructuralObject.SetValidValue(value, true, "AuthPackageName");
				this.ReportPropertyChanged("AuthPackageName");
				this.OnAuthPackageNameChanged();
			}
		}
		private global::System.String _AuthPackageName;
		partial void OnAuthPackageNameChanging(global::System.String value);
		partial void OnAuthPackageNameChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public global::System.Int32 IdentityId
		{
			get
			{
				return _IdentityId;
			}
			set
			{
				this.OnIdentityIdChanging(value);
				this.ReportPropertyChanging("IdentityId");
				// Required by the factory, yet any Int32, including zero, is accepted.
				_IdentityId = StructuralObject.SetValidValue(value, "IdentityId");
				this.ReportPropertyChanged("IdentityId");
				this.OnIdentityIdChanged();
			}
		}
		private global::System.Int32 _IdentityId;
		partial void OnIdentityIdChanging(global::System.Int32 value);
		partial void OnIdentityIdChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public global::System.String IpAddressSortable
		{
			get
			{
				return _IpAddressSortable;
			}
			set
			{
				this.OnIpAddressSortableChanging(value);
				this.ReportPropertyChanging("IpAddressSortable");
				// Non-nullable and required by the factory. Nothing in this class derives it from
				// IpAddress; the two are assigned independently, so keeping them consistent is up
				// to whoever sets them.
				_IpAddressSortable = StructuralObject.SetValidValue(value, false, "IpAddressSortable");
				this.ReportPropertyChanged("IpAddressSortable");
				this.OnIpAddressSortableChanged();
			}
		}
		private global::System.String _IpAddressSortable;
		partial void OnIpAddressSortableChanging(global::System.String value);
		partial void OnIpAddressSortableChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
		[DataMember]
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
				// Nullable like MachineName; it is left null unless assigned after construction.
				_StationName = StructuralObject.SetValidValue(value, true, "StationName");
				this.ReportPropertyChanged("StationName");
				this.OnStationNameChanged();
			}
		}
		private global::System.String _StationName;
		partial void OnStationNameChanging(global::System.String value);
		partial void OnStationNameChanged();
		#endregion
	}

	#endregion
}
