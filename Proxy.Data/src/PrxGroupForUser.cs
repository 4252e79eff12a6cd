/*
 * Holds one row of group data as an Entity Framework complex object, which WCF data contracts can
 * serialize while keeping shared references. A static factory fills every non-nullable property in
 * one call. The two parent fields stay null until they are set separately. Each setter runs the
 * same sequence: an optional partial Changing hook, a change report, value validation, a second
 * change report, then an optional partial Changed hook. State lives only in the private backing
 * fields, and nothing besides the setters reads or combines them.
 */
namespace Proxy.Data
{
    using System;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    /// <summary>
    /// 获取组及子组信息
    /// </summary>
    [DataContract(IsReference = true), Serializable(), EdmComplexTypeAttribute(NamespaceName = "Proxy.Data.Model", Name = "PrxGroupForUser")]
    public partial class PrxGroupForUser : global::System.Data.Objects.DataClasses.ComplexObject
    {
        #region 静态创建函数

        /// <summary>
        /// 创建一个新的 PrxGroupForUser 对象。
        ///</summary>
        /// <param name="groupId">GroupId 属性的初始值。</param>
        /// <param name="groupName">GroupName 属性的初始值。</param>
        /// <param name="groupDescription">GroupDescription 属性的初始值。</param>
        /// <param name="groupType">GroupType 属性的初始值。</param>
        /// <param name="inheritPermissions">InheritPermissions 属性的初始值。</param>
        /// <param name="level">Level 属性的初始值。</param>
        /// <param name="groupMaxAccess">GroupMaxAccess 属性的初始值。</param>
        /// <param name="hostMaxAccess">HostMaxAccess 属性的初始值。</param>
        /// <param name="sessionMaxAccess">SessionMaxAccess 属性的初始值。</param>
        /// <param name="hasChildren">HasChildren 属性的初始值。</param>
        /// <param name="total">Total 属性的初始值。</param>
        /// <param name="hostCount">HostCount 属性的初始值。</param>
        public static PrxGroupForUser CreatePrxGroupForUser(global::System.Guid groupId, global::System.String groupName, global::System.String groupDescription, global::System.Int64 groupType, global::System.Boolean inheritPermissions, global::System.Int32 level, global::System.Int32 groupMaxAccess, global::System.Int32 hostMaxAccess, global::System.Int32 sessionMaxAccess, global::System.Boolean hasChildren, global::System.Int32 total, global::System.Int32 hostCount)
        {
            // The object initializer runs each setter in the listed order, so the hooks and the
            // change reports fire once for each of the twelve properties. A null groupName or
            // groupDescription makes its setter throw, because both are validated as non-nullable,
            // and no object is returned. ParentGroupId and ParentGroupName are not parameters and
            // stay null.
            return new PrxGroupForUser
            {
                GroupId = groupId,
                GroupName = groupName,
                GroupDescription = groupDescription,
                GroupType = groupType,
                InheritPermissions = inheritPermissions,
                Level = level,
                GroupMaxAccess = groupMaxAccess,
                HostMaxAccess = hostMaxAccess,
                SessionMaxAccess = sessionMaxAccess,
                HasChildren = hasChildren,
                Total = total,
                HostCount = hostCount
            };
        }

        #endregion

        #region 基元属性

        /// <summary>
        /// 组ID
        ///</summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Guid GroupId
        {
            // Returns the backing field directly, so reads do no validation or tracking.
            get
            {
                return _GroupId;
            }
            set
            {
                // Runs before anything changes, so an implementation of this hook can compare the
                // incoming value with the current one, which the getter still returns. If no
                // implementation exists, the call has no effect and its argument is not evaluated.
                this.OnGroupIdChanging(value);
                // The changing report comes before the write and the changed report comes after
                // it, so change tracking sees the state before and after the update. The same
                // pairing appears in every setter.
                this.ReportPropertyChanging("GroupId");
                // For a Guid the validation call cannot reject anything, so the value is stored as
                // given.
                _GroupId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "GroupId");
                this.ReportPropertyChanged("GroupId");
                this.OnGroupIdChanged();
            }
        }
        /// <summary>
        /// Holds Guid.Empty until set, for example when the object is created with new instead of
        /// the factory.
        /// </summary>
        private global::System.Guid _GroupId;
        partial void OnGroupIdChanging(global::System.Guid value);
        partial void OnGroupIdChanged();

        /// <summary>
        /// 父组ID
        ///</summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<global::System.Guid> ParentGroupId
        {
            get
            {
                return _ParentGroupId;
            }
            set
            {
                // Unlike the other properties, this setter has no partial Changing or Changed
                // hooks, so a change of parent group cannot be observed through partial methods.
                this.ReportPropertyChanging("ParentGroupId");
                // The value may be null, which means no parent is recorded; a nullable Guid passes
                // validation unchanged.
                _ParentGroupId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "ParentGroupId");
                this.ReportPropertyChanged("ParentGroupId");
            }
        }
        private Nullable<global::System.Guid> _ParentGroupId;

        /// <summary>
        /// 父组名称
        ///</summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public global::System.String ParentGroupName
        {
            get
            {
                return _ParentGroupName;
            }
            set
            {
                this.OnParentGroupNameChanging(value);
                this.ReportPropertyChanging("ParentGroupName");
                // The true argument marks the string as nullable, so null is stored without error.
                // The parent name and ParentGroupId are set independently, and neither setter
                // looks at the other.
                _ParentGroupName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "ParentGroupName");
                this.ReportPropertyChanged("ParentGroupName");
                this.OnParentGroupNameChanged();
            }
        }
        private global::System.String _ParentGroupName;
        partial void OnParentGroupNameChanging(global::System.String value);
        partial void OnParentGroupNameChanged();

        /// <summary>
        /// 组名
        ///</summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.String GroupName
        {
            get
            {
                return _GroupName;
            }
            set
            {
                this.OnGroupNameChanging(value);
                this.ReportPropertyChanging("GroupName");
                // The false argument marks GroupName as required. Assigning null throws a
                // ConstraintException from the validation call. By then OnGroupNameChanging and
                // the changing report have already run, but the field and the changed report are
                // not reached, so the old name is kept.
                _GroupName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "GroupName");
                this.ReportPropertyChanged("GroupName");
                this.OnGroupNameChanged();
            }
        }
        private global::System.String _GroupName;
        partial void OnGroupNameChanging(global::System.String value);
        partial void OnGroupNameChanged();

        /// <summary>
        /// 组描述
        ///</summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.String GroupDescription
        {
            get
            {
                return _GroupDescription;
            }
            set
            {
                this.OnGroupDescriptionChanging(value);
                this.ReportPropertyChanging("GroupDescription");
                // Follows the same rule as GroupName: null is rejected with an exception. An empty
                // string passes, because only null is checked.
                _GroupDescription = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "GroupDescription");
                this.ReportPropertyChanged("GroupDescription");
                this.OnGroupDescriptionChanged();
            }
        }
        private global::System.String _GroupDescription;
        partial void OnGroupDescriptionChanging(global::System.String value);
        partial void OnGroupDescriptionChanged();

        /// <summary>
        /// 组类型
        ///</summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Int64 GroupType
        {
            get
            {
                return _GroupType;
            }
            set
            {
                this.OnGroupTypeChanging(value);
                this.ReportPropertyChanging("GroupType");
                // GroupType is a 64-bit integer, while the counts and levels below are 32-bit.
                // Validation of a value type accepts every value, so no range is enforced here.
                _GroupType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "GroupType");
                this.ReportPropertyChanged("GroupType");
                this.OnGroupTypeChanged();
            }
        }
        private global::System.Int64 _GroupType;
        partial void OnGroupTypeChanging(global::System.Int64 value);
        partial void OnGroupTypeChanged();

        /// <summary>
        /// 继承权限
        ///</summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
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
                // A bool has no null state, so validation returns the value unchanged.
                _InheritPermissions = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "InheritPermissions");
                this.ReportPropertyChanged("InheritPermissions");
                this.OnInheritPermissionsChanged();
            }
        }
        private global::System.Boolean _InheritPermissions;
        partial void OnInheritPermissionsChanging(global::System.Boolean value);
        partial void OnInheritPermissionsChanged();

        /// <summary>
        /// 级别
        ///</summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Int32 Level
        {
            get
            {
                return _Level;
            }
            set
            {
                this.OnLevelChanging(value);
                this.ReportPropertyChanging("Level");
                // Any Int32 is accepted, including zero and negative numbers. A range that Level
                // must keep has to be enforced in an OnLevelChanging implementation or by the
                // caller.
                _Level = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "Level");
                this.ReportPropertyChanged("Level");
                this.OnLevelChanged();
            }
        }
        private global::System.Int32 _Level;
        partial void OnLevelChanging(global::System.Int32 value);
        partial void OnLevelChanged();

        /// <summary>
        /// 组授权级别
        ///</summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Int32 GroupMaxAccess
        {
            get
            {
                return _GroupMaxAccess;
            }
            set
            {
                this.OnGroupMaxAccessChanging(value);
                this.ReportPropertyChanging("GroupMaxAccess");
                // GroupMaxAccess, HostMaxAccess and SessionMaxAccess are stored independently, and
                // no setter compares them. Any ordering between the three levels is therefore not
                // kept by this class.
                _GroupMaxAccess = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "GroupMaxAccess");
                this.ReportPropertyChanged("GroupMaxAccess");
                this.OnGroupMaxAccessChanged();
            }
        }
        private global::System.Int32 _GroupMaxAccess;
        partial void OnGroupMaxAccessChanging(global::System.Int32 value);
        partial void OnGroupMaxAccessChanged();

        /// <summary>
        /// 终端授权级别
        ///</summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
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
                // Follows the same sequence as GroupMaxAccess. For example, setting 0 runs
                // OnHostMaxAccessChanging(0), the changing report, stores 0, then the changed
                // report and OnHostMaxAccessChanged.
                _HostMaxAccess = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "HostMaxAccess");
                this.ReportPropertyChanged("HostMaxAccess");
                this.OnHostMaxAccessChanged();
            }
        }
        private global::System.Int32 _HostMaxAccess;
        partial void OnHostMaxAccessChanging(global::System.Int32 value);
        partial void OnHostMaxAccessChanged();

        /// <summary>
        /// 会话授权级别
        ///</summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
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
                // Any Int32 passes validation here as well, so the session level may be higher or
                // lower than the host or group level.
                _SessionMaxAccess = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "SessionMaxAccess");
                this.ReportPropertyChanged("SessionMaxAccess");
                this.OnSessionMaxAccessChanged();
            }
        }
        private global::System.Int32 _SessionMaxAccess;
        partial void OnSessionMaxAccessChanging(global::System.Int32 value);
        partial void OnSessionMaxAccessChanged();

        /// <summary>
        /// 拥有子组
        ///</summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Boolean HasChildren
        {
            get
            {
                return _HasChildren;
            }
            set
            {
                this.OnHasChildrenChanging(value);
                this.ReportPropertyChanging("HasChildren");
                // Stored exactly as supplied; this class does not work it out from ParentGroupId
                // or any other field.
                _HasChildren = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "HasChildren");
                this.ReportPropertyChanged("HasChildren");
                this.OnHasChildrenChanged();
            }
        }
        private global::System.Boolean _HasChildren;
        partial void OnHasChildrenChanging(global::System.Boolean value);
        partial void OnHasChildrenChanged();

        /// <summary>
        /// 总共
        ///</summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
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
                // Stored as supplied; no arithmetic in this class ties Total to HostCount or to
                // any other field.
                _Total = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "Total");
                this.ReportPropertyChanged("Total");
                this.OnTotalChanged();
            }
        }
        private global::System.Int32 _Total;
        partial void OnTotalChanging(global::System.Int32 value);
        partial void OnTotalChanged();

        /// <summary>
        /// 组中主机数量
        ///</summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Int32 HostCount
        {
            get
            {
                return _HostCount;
            }
            set
            {
                this.OnHostCountChanging(value);
                this.ReportPropertyChanging("HostCount");
                // As with the other counts, the validation call does not reject negative values.
                _HostCount = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "HostCount");
                this.ReportPropertyChanged("HostCount");
                this.OnHostCountChanged();
            }
        }
        /// <summary>
        /// Stays zero until the factory, a setter call or materialization assigns it.
        /// </summary>
        private global::System.Int32 _HostCount;
        partial void OnHostCountChanging(global::System.Int32 value);
        /// <summary>
        /// Runs after the field holds the new value and the changed report has been made, so an
        /// implementation of this hook sees the final state.
        /// </summary>
        partial void OnHostCountChanged();

        #endregion


    }
}
