/*
 * Carries one row of the login gateway query as an Entity Framework complex type. The row holds a
 * gateway id, an optional server name, an enabled flag and one listening protocol with its port
 * and ordering number. Each setter reports the change as pending, validates through
 * StructuralObject.SetValidValue, stores the value and reports it done. The static factory sets
 * every property except ServerName, the only nullable one. Because the factory assigns through the
 * setters, a null protocolName throws before an instance is returned.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data
{
	/// <summary>
	/// 登录网关查询结果集
	/// </summary>
	[EdmComplexTypeAttribute(NamespaceName = "Proxy.Data.Model", Name = "LoginGatewayView")]
	[Serializable()]
	[DataContract(IsReference = true)]
	public class LoginGatewayView : ComplexObject
	{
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
			    _GatewayId = StructuralObject.SetValidValue(value, "GatewayId");
			    ReportPropertyChanged("GatewayId");
			}
		}
		private global::System.Guid _GatewayId;

		/// <summary>
		/// 服务器名
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMember()]
		public global::System.String ServerName
		{
			get { return _ServerName; }
			set
			{
			    ReportPropertyChanging("ServerName");
			    // Passing true allows a missing server name. It is left null when the object is
			    // built through CreateLoginGatewayView.
			    _ServerName = StructuralObject.SetValidValue(value, true, "ServerName");
			    ReportPropertyChanged("ServerName");
			}
		}
		private global::System.String _ServerName;

		/// <summary>
		/// 启用标识
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.Boolean IsEnabled
		{
			get { return _IsEnabled; }
			set
			{
			    ReportPropertyChanging("IsEnabled");
			    // IsEnabled is stored as supplied. Nothing in this class skips or filters rows
			    // whose flag is false.
			    _IsEnabled = StructuralObject.SetValidValue(value, "IsEnabled");
			    ReportPropertyChanged("IsEnabled");
			}
		}
		private global::System.Boolean _IsEnabled;

		/// <summary>
		/// 监听协议名
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.String ProtocolName
		{
			get { return _ProtocolName; }
			set
			{
			    ReportPropertyChanging("ProtocolName");
			    // ProtocolName is required. A null makes SetValidValue throw a ConstraintException
			    // after ReportPropertyChanging has fired, and the old value stays.
			    _ProtocolName = StructuralObject.SetValidValue(value, false, "ProtocolName");
			    ReportPropertyChanged("ProtocolName");
			}
		}
		private global::System.String _ProtocolName;

		/// <summary>
		/// 端口
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.Int32 Port
		{
			get { return _Port; }
			set
			{
			    ReportPropertyChanging("Port");
			    // Port is a plain Int32. SetValidValue does no range check, so values outside 0 to
			    // 65535 are stored unchanged.
			    _Port = StructuralObject.SetValidValue(value, "Port");
			    ReportPropertyChanged("Port");
			}
		}
		private global::System.Int32 _Port;

		/// <summary>
		/// Protcol序号
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.Int32 ProtcolOrder
		{
			get { return _ProtcolOrder; }
			set
			{
			    ReportPropertyChanging("ProtcolOrder");
			    // ProtcolOrder is an Int32 kept as given. Nothing here enforces uniqueness or
			    // sorts rows by it, so callers must order results themselves.
			    _ProtcolOrder = StructuralObject.SetValidValue(value, "ProtcolOrder");
			    ReportPropertyChanged("ProtcolOrder");
			}
		}
		private global::System.Int32 _ProtcolOrder;

		/// <summary>
		/// Create a new LoginGatewayView object.
		/// </summary>
		/// <param name="gatewayId">Initial value of the GatewayId property.</param>
		/// <param name="isEnabled">Initial value of the IsEnabled property.</param>
		/// <param name="protocolName">Initial value of the ProtocolName property.</param>
		/// <param name="port">Initial value of the Port property.</param>
		/// <param name="protcolOrder">Initial value of the ProtcolOrder property.</param>
		public static LoginGatewayView CreateLoginGatewayView(global::System.Guid gatewayId, global::System.Boolean isEnabled, global::System.String protocolName, global::System.Int32 port, global::System.Int32 protcolOrder)
		{
			// Assigns the four required values besides GatewayId in the listed order through the
			// setters. ServerName is left null.
			return new LoginGatewayView()
			{
				GatewayId = gatewayId,
				IsEnabled = isEnabled,
				ProtocolName = protocolName,
				Port = port,
				ProtcolOrder = protcolOrder
			};
		}
	}
}
