/*
 * Holds one row of a host access authorization query as an Entity Framework complex type, which
 * the DataContract and Serializable attributes let WCF and binary serialization carry. Every
 * property uses the same setter. It reports the change as pending, runs the value through
 * StructuralObject.SetValidValue, stores it, then reports the change as done. Only ParentName may
 * be null. The static factory fills every other property in one call, and because it assigns
 * through the setters, a null for a required string stops construction with an exception.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data
{
	/// <summary>
	/// 主机访问授权查询返回类型
	/// </summary>
	[EdmComplexTypeAttribute(NamespaceName = "Proxy.Data.Model", Name = "HostSecurityView")]
	[Serializable()]
	[DataContract(IsReference = true)]
	public class HostSecurityView : ComplexObject
	{
		/// <summary>
		/// 对象Id
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.Guid ObjectId
		{
			get { return _ObjectId; }
			set
			{
			    // ReportPropertyChanging has to run before the field is written and
			    // ReportPropertyChanged after it. Every setter in these files uses this same
			    // bracket, so a new property should copy it exactly.
			    ReportPropertyChanging("ObjectId");
			    // For a Guid, SetValidValue does no checking and returns the value as given, so
			    // Guid.Empty is stored like any other id.
			    _ObjectId = StructuralObject.SetValidValue(value, "ObjectId");
			    ReportPropertyChanged("ObjectId");
			}
		}
		private global::System.Guid _ObjectId;

		/// <summary>
		/// 对象名称
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.String ObjectName
		{
			get { return _ObjectName; }
			set
			{
			    ReportPropertyChanging("ObjectName");
			    // The false argument marks ObjectName as non-nullable, matching IsNullable=false
			    // above. A null makes SetValidValue throw a ConstraintException. The field then
			    // keeps its old value, even though ReportPropertyChanging has already fired and
			    // ReportPropertyChanged never does.
			    _ObjectName = StructuralObject.SetValidValue(value, false, "ObjectName");
			    ReportPropertyChanged("ObjectName");
			}
		}
		private global::System.String _ObjectName;

		/// <summary>
		/// 是否继承权限
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.Boolean InheritPermissions
		{
			get { return _InheritPermissions; }
			set
			{
			    ReportPropertyChanging("InheritPermissions");
			    _InheritPermissions = StructuralObject.SetValidValue(value, "InheritPermissions");
			    ReportPropertyChanged("InheritPermissions");
			}
		}
		private global::System.Boolean _InheritPermissions;

		/// <summary>
		/// 父对象Id
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.Guid ParentId
		{
			get { return _ParentId; }
			set
			{
			    ReportPropertyChanging("ParentId");
			    // ParentId is a required Guid even though ParentName below may be null, so a row
			    // always carries some parent id value.
			    _ParentId = StructuralObject.SetValidValue(value, "ParentId");
			    ReportPropertyChanged("ParentId");
			}
		}
		private global::System.Guid _ParentId;

		/// <summary>
		/// 父对象名
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMember()]
		public global::System.String ParentName
		{
			get { return _ParentName; }
			set
			{
			    ReportPropertyChanging("ParentName");
			    // Passing true lets ParentName be null. It is the only nullable string in this
			    // type, which is why CreateHostSecurityView takes no parentName argument and
			    // leaves it null.
			    _ParentName = StructuralObject.SetValidValue(value, true, "ParentName");
			    ReportPropertyChanged("ParentName");
			}
		}
		private global::System.String _ParentName;

		/// <summary>
		/// 授权帐号Id
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.Int32 IdentityId
		{
			get { return _IdentityId; }
			set
			{
			    ReportPropertyChanging("IdentityId");
			    // IdentityId is an Int32, while AccountId below is a string. When mapping columns,
			    // keep the two apart, because their summaries read the same.
			    _IdentityId = StructuralObject.SetValidValue(value, "IdentityId");
			    ReportPropertyChanged("IdentityId");
			}
		}
		private global::System.Int32 _IdentityId;

		/// <summary>
		/// 授权帐号名
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.String AccountName
		{
			get { return _AccountName; }
			set
			{
			    ReportPropertyChanging("AccountName");
			    _AccountName = StructuralObject.SetValidValue(value, false, "AccountName");
			    ReportPropertyChanged("AccountName");
			}
		}
		private global::System.String _AccountName;

		/// <summary>
		/// 授权帐号Id
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.String AccountId
		{
			get { return _AccountId; }
			set
			{
			    ReportPropertyChanging("AccountId");
			    // AccountId is a required string. A null throws here, even though the numeric
			    // IdentityId is also present.
			    _AccountId = StructuralObject.SetValidValue(value, false, "AccountId");
			    ReportPropertyChanged("AccountId");
			}
		}
		private global::System.String _AccountId;

		/// <summary>
		/// 是否继承自
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.Boolean Inherited
		{
			get { return _Inherited; }
			set
			{
			    ReportPropertyChanging("Inherited");
			    // Inherited is a separate stored flag from InheritPermissions. Neither value is
			    // computed from the other in this class.
			    _Inherited = StructuralObject.SetValidValue(value, "Inherited");
			    ReportPropertyChanged("Inherited");
			}
		}
		private global::System.Boolean _Inherited;

		/// <summary>
		/// 授权帐号权限
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.String AccountAuthority
		{
			get { return _AccountAuthority; }
			set
			{
			    ReportPropertyChanging("AccountAuthority");
			    _AccountAuthority = StructuralObject.SetValidValue(value, false, "AccountAuthority");
			    ReportPropertyChanged("AccountAuthority");
			}
		}
		private global::System.String _AccountAuthority;

		/// <summary>
		/// 授权帐号类型
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.Byte AccountType
		{
			get { return _AccountType; }
			set
			{
			    ReportPropertyChanging("AccountType");
			    // AccountType is a Byte, so only values 0 to 255 fit. A wider value needs an
			    // explicit conversion before it can be assigned.
			    _AccountType = StructuralObject.SetValidValue(value, "AccountType");
			    ReportPropertyChanged("AccountType");
			}
		}
		private global::System.Byte _AccountType;

		/// <summary>
		/// 主机权限掩码
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.Int32 HostAccessMask
		{
			get { return _HostAccessMask; }
			set
			{
			    ReportPropertyChanging("HostAccessMask");
			    // The mask is stored as a raw Int32. Nothing in this class reads individual bits,
			    // so callers must test them themselves.
			    _HostAccessMask = StructuralObject.SetValidValue(value, "HostAccessMask");
			    ReportPropertyChanged("HostAccessMask");
			}
		}
		private global::System.Int32 _HostAccessMask;

		/// <summary>
		/// 会话权限掩码
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.Int32 SessionAccessMask
		{
			get { return _SessionAccessMask; }
			set
			{
			    ReportPropertyChanging("SessionAccessMask");
			    _SessionAccessMask = StructuralObject.SetValidValue(value, "SessionAccessMask");
			    ReportPropertyChanged("SessionAccessMask");
			}
		}
		private global::System.Int32 _SessionAccessMask;

		/// <summary>
		/// 总数
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMember()]
		public global::System.Int32 TotalCount
		{
			get { return _TotalCount; }
			set
			{
			    ReportPropertyChanging("TotalCount");
			    // TotalCount is required here, so every row must supply it. In LicenseEventView
			    // the same property is nullable.
			    _TotalCount = StructuralObject.SetValidValue(value, "TotalCount");
			    ReportPropertyChanged("TotalCount");
			}
		}
		private global::System.Int32 _TotalCount;

		/// <summary>
		/// Create a new HostSecurityView object.
		/// </summary>
		/// <param name="objectId">Initial value of the ObjectId property.</param>
		/// <param name="objectName">Initial value of the ObjectName property.</param>
		/// <param name="inheritPermissions">Initial value of the InheritPermissions property.</param>
		/// <param name="parentId">Initial value of the ParentId property.</param>
		/// <param name="identityId">Initial value of the IdentityId property.</param>
		/// <param name="accountName">Initial value of the AccountName property.</param>
		/// <param name="accountId">Initial value of the AccountId property.</param>
		/// <param name="inherited">Initial value of the Inherited property.</param>
		/// <param name="accountAuthority">Initial value of the AccountAuthority property.</param>
		/// <param name="accountType">Initial value of the AccountType property.</param>
		/// <param name="hostAccessMask">Initial value of the HostAccessMask property.</param>
		/// <param name="sessionAccessMask">Initial value of the SessionAccessMask property.</param>
		/// <param name="totalCount">Initial value of the TotalCount property.</param>
		public static HostSecurityView CreateHostSecurityView(global::System.Guid objectId, global::System.String objectName, global::System.Boolean inheritPermissions, global::System.Guid parentId, global::System.Int32 identityId, global::System.String accountName, global::System.String accountId, global::System.Boolean inherited, global::System.String accountAuthority, global::System.Byte accountType, global::System.Int32 hostAccessMask, global::System.Int32 sessionAccessMask, global::System.Int32 totalCount)
		{
			// The object initializer runs the setters in the order listed, and each one fires its
			// change notifications. A null objectName, accountName, accountId or accountAuthority
			// throws from SetValidValue, and no instance is returned.
			return new HostSecurityView()
			{
				ObjectId = objectId,
				ObjectName = objectName,
				InheritPermissions = inheritPermissions,
				ParentId = parentId,
				IdentityId = identityId,
				AccountName = accountName,
				AccountId = accountId,
				Inherited = inherited,
				AccountAuthority = accountAuthority,
				AccountType = accountType,
				HostAccessMask = hostAccessMask,
				SessionAccessMask = sessionAccessMask,
				TotalCount = totalCount
			};
		}
	}
}
