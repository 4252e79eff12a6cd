/*
 * Stores one record of the Proxy.Data.Model complex type ActiveRecordingByIdView as an Entity
 * Framework ComplexObject. It uses the same setter sequence as ActiveMasterByIdView: partial
 * pre-change hook, change report, SetValidValue, change report, partial post-change hook. The
 * factory sets the thirteen non-nullable properties. SessionKey, ClientIpAddress, ApplicationName,
 * ExtensionTag, ClientIpAddressSortable and StationName are nullable and stay null until assigned.
 * Several names match the other type but differ in type or nullability, so values cannot be moved
 * between the two blindly.
 */
using System;
using System.Runtime.Serialization;
using System.Data.Objects.DataClasses;

namespace Proxy.Data
{
	#region Complex Type - ActiveRecordingByIdView

	[Serializable()]
	[DataContract(IsReference = true)]
	[EdmComplexType(NamespaceName="Proxy.Data.Model", Name="ActiveRecordingByIdView")]
	public partial class ActiveRecordingByIdView : ComplexObject
	{
		#region Factory Method
		/// <summary>
		/// Creates an instance with every required property set through its setter, in argument
		/// order. A null hostKey, workstationUser, recordingFile or startedBy throws a
		/// ConstraintException at that point, and the partly built object is discarded. The six
		/// nullable properties are not parameters and remain null.
		/// </summary>
		public static ActiveRecordingByIdView CreateActiveRecordingByIdView(System.Guid id, System.Guid gatewayId, System.Guid processId, global::System.String hostKey, System.Guid workstationId, global::System.String workstationUser, global::System.Boolean sessionBased, global::System.String recordingFile, global::System.DateTime startTime, global::System.Decimal relativeStopTime, global::System.Int32 recordingStatus, global::System.String startedBy, global::System.Int32 identityId)
		{
			// Fields start at their defaults after the parameterless constructor. Each initializer
			// line then runs the full setter, so notifications and hooks fire once per property.
			return new ActiveRecordingByIdView()
			{
				Id = id,
				GatewayId = gatewayId,
				ProcessId = processId,
				HostKey = hostKey,
				WorkstationId = workstationId,
				WorkstationUser = workstationUser,
				SessionBased = sessionBased,
				RecordingFile = recordingFile,
				StartTime = startTime,
				RelativeStopTime = relativeStopTime,
				RecordingStatus = recordingStatus,
				StartedBy = startedBy,
				IdentityId = identityId
			};
		}
		#endregion
		#region Primitive Properties
		/// <summary>
		/// EntityKeyProperty is false throughout because complex types have no key. Each IsNullable
		/// value must match the model and the matching SetValidValue call.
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
				this.OnIdChanging(value);
				this.ReportPropertyChanging("Id");
				// For a Guid, SetValidValue only passes the value through. Guid.Empty is stored
				// like any other value.
				_Id = StructuralObject.SetValidValue(value, "Id");
				this.ReportPropertyChanged("Id");
				this.OnIdChanged();
			}
		}
		private System.Guid _Id;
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
		public System.Guid WorkstationId
		{
			get
			{
				return _WorkstationId;
			}
			set
			{
				this.OnWorkstationIdChanging(value);
				this.ReportPropertyChanging("WorkstationId");
				// Required and non-nullable in the model; as with the other Guid fields, no value
				// is rejected.
				_WorkstationId = StructuralObject.SetValidValue(value, "WorkstationId");
				this.ReportPropertyChanged("WorkstationId");
				this.OnWorkstationIdChanged();
			}
		}
		private System.Guid _WorkstationId;
		partial void OnWorkstationIdChanging(System.Guid value);
		partial void OnWorkstationIdChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public global::System.String WorkstationUser
		{
			get
			{
				return _WorkstationUser;
			}
			set
			{
				this.OnWorkstationUserChanging(value);
				this.ReportPropertyChanging("WorkstationUser");
				_WorkstationUser = StructuralObject.SetValidValue(value, false, "WorkstationUser");
				this.ReportPropertyChanged("WorkstationUser");
				this.OnWorkstationUserChanged();
			}
		}
		private global::System.String _WorkstationUser;
		partial void OnWorkstationUserChanging(global::System.String value);
		partial void OnWorkstationUserChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
		[DataMember]
		public Nullable<System.Guid> SessionKey
		{
			get
			{
				return _SessionKey;
			}
			set
			{
				this.OnSessionKeyChanging(value);
				this.ReportPropertyChanging("SessionKey");
				// Nullable<Guid> here, not a string as in ActiveMasterByIdView. The Nullable
				// overload of SetValidValue accepts null, and the factory never sets this
				// property.
				_SessionKey = StructuralObject.SetValidValue(value, "SessionKey");
				this.ReportPropertyChanged("SessionKey");
				this.OnSessionKeyChanged();
			}
		}
		private Nullable<System.Guid> _SessionKey;
		partial void OnSessionKeyChanging(Nullable<System.Guid> value);
		partial void OnSessionKeyChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public global::System.Boolean SessionBased
		{
			get
			{
				return _SessionBased;
			}
			set
			{
				this.OnSessionBasedChanging(value);
				this.ReportPropertyChanging("SessionBased");
				// A plain bool; the setter does not tie it to SessionKey, so either can be set
				// without the other.
				_SessionBased = StructuralObject.SetValidValue(value, "SessionBased");
				this.ReportPropertyChanged("SessionBased");
				this.OnSessionBasedChanged();
			}
		}
		private global::System.Boolean _SessionBased;
		partial void OnSessionBasedChanging(global::System.Boolean value);
		partial void OnSessionBasedChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public global::System.String RecordingFile
		{
			get
			{
				return _RecordingFile;
			}
			set
			{
				this.OnRecordingFileChanging(value);
				this.ReportPropertyChanging("RecordingFile");
				// False for isNullable means null throws a ConstraintException. An empty string
				// still passes, since only null is checked.
				_RecordingFile = StructuralObject.SetValidValue(value, false, "RecordingFile");
				this.ReportPropertyChanged("RecordingFile");
				this.OnRecordingFileChanged();
			}
		}
		private global::System.String _RecordingFile;
		partial void OnRecordingFileChanging(global::System.String value);
		partial void OnRecordingFileChanged();
		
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
				// Passed through unchanged with its Kind. An unassigned instance holds
				// DateTime.MinValue.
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
		public global::System.Decimal RelativeStopTime
		{
			get
			{
				return _RelativeStopTime;
			}
			set
			{
				this.OnRelativeStopTimeChanging(value);
				this.ReportPropertyChanging("RelativeStopTime");
				// Any decimal, including zero or negative, is stored unchanged; no scale or range
				// is enforced by this setter.
				_RelativeStopTime = StructuralObject.SetValidValue(value, "RelativeStopTime");
				this.ReportPropertyChanged("RelativeStopTime");
				this.OnRelativeStopTimeChanged();
			}
		}
		private global::System.Decimal _RelativeStopTime;
		partial void OnRelativeStopTimeChanging(global::System.Decimal value);
		partial void OnRelativeStopTimeChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public global::System.Int32 RecordingStatus
		{
			get
			{
				return _RecordingStatus;
			}
			set
			{
				this.OnRecordingStatusChanging(value);
				this.ReportPropertyChanging("RecordingStatus");
				// Stored as any Int32; no value set is checked here.
				_RecordingStatus = StructuralObject.SetValidValue(value, "RecordingStatus");
				this.ReportPropertyChanged("RecordingStatus");
				this.OnRecordingStatusChanged();
			}
		}
		private global::System.Int32 _RecordingStatus;
		partial void OnRecordingStatusChanging(global::System.Int32 value);
		partial void OnRecordingStatusChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
		[DataMember]
		public global::System.String StartedBy
		{
			get
			{
				return _StartedBy;
			}
			set
			{
				this.OnStartedByChanging(value);
				this.ReportPropertyChanging("StartedBy");
				// Non-nullable string, so null is rejected the same way as RecordingFile.
				_StartedBy = StructuralObject.SetValidValue(value, false, "StartedBy");
				this.ReportPropertyChanged("StartedBy");
				this.OnStartedByChanged();
			}
		}
		private global::System.String _StartedBy;
		partial void OnStartedByChanging(global::System.String value);
		partial void OnStartedByChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
		[DataMember]
		public global::System.String ClientIpAddress
		{
			get
			{
				return _ClientIpAddress;
			}
			set
			{
				this.OnClientIpAddressChanging(value);
				this.ReportPropertyChanging("ClientIpAddress");
				// Nullable, so true is passed and null is stored without an exception.
				_ClientIpAddress = StructuralObject.SetValidValue(value, true, "ClientIpAddress");
				this.ReportPropertyChanged("ClientIpAddress");
				this.OnClientIpAddressChanged();
			}
		}
		private global::System.String _ClientIpAddress;
		partial void OnClientIpAddressChanging(global::System.String value);
		partial void OnClientIpAddressChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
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
				// Nullable on this type but non-nullable on ActiveMasterByIdView. Copying a null
				// from here into that type's ApplicationName would make its setter throw.
				_ApplicationName = StructuralObject.SetValidValue(value, true, "ApplicationName");
				this.ReportPropertyChanged("ApplicationName");
				this.OnApplicationNameChanged();
			}
		}
		private global::System.String _ApplicationName;
		partial void OnApplicationNameChanging(global::System.String value);
		partial void OnApplicationNameChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
		[DataMember]
		public global::System.String ExtensionTag
		{
			get
			{
				return _ExtensionTag;
			}
			set
			{
				this.OnExtensionTagChanging(value);
				this.ReportPropertyChanging("ExtensionTag");
				_ExtensionTag = StructuralObject.SetValidValue(value, true, "ExtensionTag");
				this.ReportPropertyChanged("ExtensionTag");
				this.OnExtensionTagChanged();
			}
		}
		private global::System.String _ExtensionTag;
		partial void OnExtensionTagChanging(global::System.String value);
		partial void OnExtensionTagChanged();
		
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
				// Required by the factory, but any Int32 is accepted.
				_IdentityId = StructuralObject.SetValidValue(value, "IdentityId");
				this.ReportPropertyChanged("IdentityId");
				this.OnIdentityIdChanged();
			}
		}
		private global::System.Int32 _IdentityId;
		partial void OnIdentityIdChanging(global::System.Int32 value);
		partial void OnIdentityIdChanged();
		
		[EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
		[DataMember]
		public global::System.String ClientIpAddressSortable
		{
			get
			{
				return _ClientIpAddressSortable;
			}
			set
			{
				this.OnClientIpAddressSortableChanging(value);
				this.ReportPropertyChanging("ClientIpAddressSortable");
				// Nullable here, while IpAddressSortable on ActiveMasterByIdView is required.
				// Nothing in this class derives it from ClientIpAddress; each is assigned on its
				// own.
				_ClientIpAddressSortable = StructuralObject.SetValidValue(value, true, "ClientIpAddressSortable");
				this.ReportPropertyChanged("ClientIpAddressSortable");
				this.OnClientIpAddressSortableChanged();
			}
		}
		private global::System.String _ClientIpAddressSortable;
		partial void OnClientIpAddressSortableChanging(global::System.String value);
		partial void OnClientIpAddressSortableChanged();
		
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
				// Nullable, and left null unless set after construction, as on the other view
				// type.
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
