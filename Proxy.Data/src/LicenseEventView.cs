/*
 * Carries one row of the message event list as an Entity Framework complex type, serializable for
 * WCF and binary transport. Only five columns are required: LicenseEventId, GatewayId,
 * LicenseExceedTime, EventId and TargetType. Every other property, including the client details,
 * user category, maximum license count and total count, may be null. Each setter reports the
 * change as pending, validates through StructuralObject.SetValidValue, stores the value and
 * reports the change as done. The static factory takes just the required five and leaves the rest
 * at null.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data
{
	/// <summary>
	/// 消息事件列表结果集
	/// </summary>
	[EdmComplexTypeAttribute(NamespaceName = "Proxy.Data.Model", Name = "LicenseEventView")]
	[Serializable()]
	[DataContract(IsReference = true)]
	public class LicenseEventView : ComplexObject
	{
		/// <summary>
		/// 事件ID
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.Int64 LicenseEventId
		{
			get { return _LicenseEventId; }
			set
			{
			    ReportPropertyChanging("LicenseEventId");
			    // SetValidValue passes an Int64 through unchanged. LicenseEventId is distinct from
			    // EventId below, which is a separate Int32.
			    _LicenseEventId = StructuralObject.SetValidValue(value, "LicenseEventId");
			    ReportPropertyChanged("LicenseEventId");
			}
		}
		private global::System.Int64 _LicenseEventId;

		/// <summary>
		/// 网关ID
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.Guid GatewayId
		{
			get { return _GatewayId; }
			set
			{
			    ReportPropertyChanging("GatewayId");
			    // GatewayId is a required Guid, while ProcessId below is nullable. A row always
			    // names a gateway but may lack a process.
			    _GatewayId = StructuralObject.SetValidValue(value, "GatewayId");
			    ReportPropertyChanged("GatewayId");
			}
		}
		private global::System.Guid _GatewayId;

		/// <summary>
		/// 进程ID
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMember()]
		public Nullable<global::System.Guid> ProcessId
		{
			get { return _ProcessId; }
			set
			{
			    ReportPropertyChanging("ProcessId");
			    // The Nullable<Guid> overload accepts null. A row without a process therefore
			    // keeps ProcessId as null rather than Guid.Empty, and readers should check
			    // HasValue.
			    _ProcessId = StructuralObject.SetValidValue(value, "ProcessId");
			    ReportPropertyChanged("ProcessId");
			}
		}
		private Nullable<global::System.Guid> _ProcessId;

		/// <summary>
		/// 超过授权时间
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.DateTime LicenseExceedTime
		{
			get { return _LicenseExceedTime; }
			set
			{
			    ReportPropertyChanging("LicenseExceedTime");
			    // LicenseExceedTime is a non-nullable DateTime. On an instance built with new and
			    // never assigned, it stays at DateTime.MinValue; the factory always sets it.
			    _LicenseExceedTime = StructuralObject.SetValidValue(value, "LicenseExceedTime");
			    ReportPropertyChanged("LicenseExceedTime");
			}
		}
		private global::System.DateTime _LicenseExceedTime;

		/// <summary>
		/// 事件类型
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.Int32 EventId
		{
			get { return _EventId; }
			set
			{
			    ReportPropertyChanging("EventId");
			    // Per its summary, EventId holds the event type. It is an Int32 and is separate
			    // from the Int64 LicenseEventId above.
			    _EventId = StructuralObject.SetValidValue(value, "EventId");
			    ReportPropertyChanged("EventId");
			}
		}
		private global::System.Int32 _EventId;

		/// <summary>
		/// 客户端工作站ID
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMember()]
		public global::System.String ClientWksId
		{
			get { return _ClientWksId; }
			set
			{
			    ReportPropertyChanging("ClientWksId");
			    // Passing true permits null, as with every string here except TargetType. So
			    // ClientWksId, ClientAppId, ClientAddress, ClientUser and ClientUserAuthority may
			    // each be absent independently.
			    _ClientWksId = StructuralObject.SetValidValue(value, true, "ClientWksId");
			    ReportPropertyChanged("ClientWksId");
			}
		}
		private global::System.String _ClientWksId;

		/// <summary>
		/// 客户端应用ID
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMember()]
		public global::System.String ClientAppId
		{
			get { return _ClientAppId; }
			set
			{
			    ReportPropertyChanging("ClientAppId");
			    _ClientAppId = StructuralObject.SetValidValue(value, true, "ClientAppId");
			    ReportPropertyChanged("ClientAppId");
			}
		}
		private global::System.String _ClientAppId;

		/// <summary>
		/// 客户端IP
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMember()]
		public global::System.String ClientAddress
		{
			get { return _ClientAddress; }
			set
			{
			    ReportPropertyChanging("ClientAddress");
			    _ClientAddress = StructuralObject.SetValidValue(value, true, "ClientAddress");
			    ReportPropertyChanged("ClientAddress");
			}
		}
		private global::System.String _ClientAddress;

		/// <summary>
		/// 客户端用户
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMember()]
		public global::System.String ClientUser
		{
			get { return _ClientUser; }
			set
			{
			    ReportPropertyChanging("ClientUser");
			    _ClientUser = StructuralObject.SetValidValue(value, true, "ClientUser");
			    ReportPropertyChanged("ClientUser");
			}
		}
		private global::System.String _ClientUser;

		/// <summary>
		/// 客户端用户权限
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMember()]
		public global::System.String ClientUserAuthority
		{
			get { return _ClientUserAuthority; }
			set
			{
			    ReportPropertyChanging("ClientUserAuthority");
			    _ClientUserAuthority = StructuralObject.SetValidValue(value, true, "ClientUserAuthority");
			    ReportPropertyChanged("ClientUserAuthority");
			}
		}
		private global::System.String _ClientUserAuthority;

		/// <summary>
		/// 授权目标
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.String TargetType
		{
			get { return _TargetType; }
			set
			{
			    ReportPropertyChanging("TargetType");
			    // TargetType is the only string in this type marked non-nullable. A null throws a
			    // ConstraintException here, which is why the factory requires a targetType
			    // argument.
			    _TargetType = StructuralObject.SetValidValue(value, false, "TargetType");
			    ReportPropertyChanged("TargetType");
			}
		}
		private global::System.String _TargetType;

		/// <summary>
		/// 附加信息
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMember()]
		public global::System.String MiscInfo
		{
			get { return _MiscInfo; }
			set
			{
			    ReportPropertyChanging("MiscInfo");
			    _MiscInfo = StructuralObject.SetValidValue(value, true, "MiscInfo");
			    ReportPropertyChanged("MiscInfo");
			}
		}
		private global::System.String _MiscInfo;

		/// <summary>
		/// 附加消息
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMember()]
		public global::System.String MiscMessage
		{
			get { return _MiscMessage; }
			set
			{
			    ReportPropertyChanging("MiscMessage");
			    _MiscMessage = StructuralObject.SetValidValue(value, true, "MiscMessage");
			    ReportPropertyChanged("MiscMessage");
			}
		}
		private global::System.String _MiscMessage;

		/// <summary>
		/// 权限类型
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMember()]
		public Nullable<global::System.Int32> UserCategory
		{
			get { return _UserCategory; }
			set
			{
			    ReportPropertyChanging("UserCategory");
			    // UserCategory is a nullable Int32, and UserCategoryName below is a separate
			    // string. Nothing in this class keeps the two consistent, so either may be null
			    // without the other.
			    _UserCategory = StructuralObject.SetValidValue(value, "UserCategory");
			    ReportPropertyChanged("UserCategory");
			}
		}
		private Nullable<global::System.Int32> _UserCategory;

		/// <summary>
		/// 最大授权点数
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMember()]
		public Nullable<global::System.Int32> MaxLicenseCount
		{
			get { return _MaxLicenseCount; }
			set
			{
			    ReportPropertyChanging("MaxLicenseCount");
			    // A null MaxLicenseCount means no value was supplied, which differs from 0.
			    // Comparisons against it should use HasValue or GetValueOrDefault instead of
			    // reading Value directly.
			    _MaxLicenseCount = StructuralObject.SetValidValue(value, "MaxLicenseCount");
			    ReportPropertyChanged("MaxLicenseCount");
			}
		}
		private Nullable<global::System.Int32> _MaxLicenseCount;

		/// <summary>
		/// 类型名称
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMember()]
		public global::System.String UserCategoryName
		{
			get { return _UserCategoryName; }
			set
			{
			    ReportPropertyChanging("UserCategoryName");
			    _UserCategoryName = StructuralObject.SetValidValue(value, true, "UserCategoryName");
			    ReportPropertyChanged("UserCategoryName");
			}
		}
		private global::System.String _UserCategoryName;

		/// <summary>
		/// 站点名称
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMember()]
		public global::System.String StationName
		{
			get { return _StationName; }
			set
			{
			    ReportPropertyChanging("StationName");
			    _StationName = StructuralObject.SetValidValue(value, true, "StationName");
			    ReportPropertyChanged("StationName");
			}
		}
		private global::System.String _StationName;

		/// <summary>
		/// 网关站点ID
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMember()]
		public global::System.String WorkStationId
		{
			get { return _WorkStationId; }
			set
			{
			    ReportPropertyChanging("WorkStationId");
			    // WorkStationId is a separate nullable string from ClientWksId above. Neither one
			    // is copied or derived from the other here.
			    _WorkStationId = StructuralObject.SetValidValue(value, true, "WorkStationId");
			    ReportPropertyChanged("WorkStationId");
			}
		}
		private global::System.String _WorkStationId;

		/// <summary>
		/// 总数
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMember()]
		public Nullable<global::System.Int32> TotalCount
		{
			get { return _TotalCount; }
			set
			{
			    ReportPropertyChanging("TotalCount");
			    // Unlike HostSecurityView.TotalCount, this one is nullable. Code that treats both
			    // views alike must handle the missing value here.
			    _TotalCount = StructuralObject.SetValidValue(value, "TotalCount");
			    ReportPropertyChanged("TotalCount");
			}
		}
		private Nullable<global::System.Int32> _TotalCount;

		/// <summary>
		/// Create a new LicenseEventView object.
		/// </summary>
		/// <param name="licenseEventId">Initial value of the LicenseEventId property.</param>
		/// <param name="gatewayId">Initial value of the GatewayId property.</param>
		/// <param name="licenseExceedTime">Initial value of the LicenseExceedTime property.</param>
		/// <param name="eventId">Initial value of the EventId property.</param>
		/// <param name="targetType">Initial value of the TargetType property.</param>
		public static LicenseEventView CreateLicenseEventView(global::System.Int64 licenseEventId, global::System.Guid gatewayId, global::System.DateTime licenseExceedTime, global::System.Int32 eventId, global::System.String targetType)
		{
			// Only the five required properties are assigned. All nullable properties stay null
			// until set, and a null targetType throws before any instance is returned.
			return new LicenseEventView()
			{
				LicenseEventId = licenseEventId,
				GatewayId = gatewayId,
				LicenseExceedTime = licenseExceedTime,
				EventId = eventId,
				TargetType = targetType
			};
		}
	}
}
