/*
 * Maps one group row to a tracked Entity Framework entity, keyed by GroupId, with a name, a
 * description, a 64-bit type value, an inherit flag and an optional parent group id.
 * CreatePrxGroup fills every non-nullable column through the public setters, so new objects pass
 * the same checks and raise the same notifications as later edits. Each setter brackets its write
 * with ReportPropertyChanging and ReportPropertyChanged, so a tracking ObjectContext captures the
 * old value first and marks the column modified afterwards. StructuralObject.SetValidValue throws
 * when null reaches a string declared non-nullable.
 */
namespace Proxy.Data
{
    #region Contexts
    
    using System;
    using System.ComponentModel;
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    
    #endregion
    
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="Proxy.Data.Model", Name="PrxGroup")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class PrxGroup : EntityObject
    {
        /// <summary>
        /// Takes exactly the five columns marked IsNullable=false; ParentGroupId is not a parameter
        /// and stays null. The initializer runs the setters in the order written, so a null
        /// groupName throws before GroupDescription is touched. The returned object belongs to no
        /// context until the caller attaches or adds it.
        /// </summary>
        public static PrxGroup CreatePrxGroup(global::System.Guid groupId, global::System.String groupName, global::System.String groupDescription, global::System.Int64 groupType, global::System.Boolean inheritPermissions)
        {
            return new PrxGroup
            {
                GroupId = groupId,
                GroupName = groupName,
                GroupDescription = groupDescription,
                GroupType = groupType,
                InheritPermissions = inheritPermissions,
            };
        }
    
        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid GroupId 
        { 
            get
            {
                // Getters return the backing field as is and raise nothing; only setters talk to
                // the change tracker.
                return _GroupId;
            }
            set
            {
                // Only the key setter compares first, so assigning the GroupId already held raises
                // no notifications. Every other setter in this class reports a change even for an
                // equal value.
                if (_GroupId != value)
                {
                    ReportPropertyChanging("GroupId");
                    // Guid is a value type, so this overload has nothing to reject and returns the
                    // value unchanged.
                    _GroupId = StructuralObject.SetValidValue(value, "GroupId");
                    ReportPropertyChanged("GroupId");
                }
            }
        }
        /// <summary>
        /// Written only through GroupId; assigning the field directly would skip both notifications
        /// and leave a tracking context unaware of the change.
        /// </summary>
        private global::System.Guid _GroupId;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String GroupName 
        { 
            get
            {
                return _GroupName;
            }
            set
            {
                ReportPropertyChanging("GroupName");
                // false declares the column non-nullable: a null throws after
                // ReportPropertyChanging has already run, _GroupName keeps its old text, and
                // ReportPropertyChanged is skipped.
                _GroupName = StructuralObject.SetValidValue(value, false, "GroupName");
                ReportPropertyChanged("GroupName");
            }
        }
        private global::System.String _GroupName;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String GroupDescription 
        { 
            get
            {
                return _GroupDescription;
            }
            set
            {
                ReportPropertyChanging("GroupDescription");
                _GroupDescription = StructuralObject.SetValidValue(value, false, "GroupDescription");
                ReportPropertyChanged("GroupDescription");
            }
        }
        private global::System.String _GroupDescription;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 GroupType 
        { 
            get
            {
                return _GroupType;
            }
            set
            {
                ReportPropertyChanging("GroupType");
                // Any long is accepted; no range or set of allowed values is enforced here.
                _GroupType = StructuralObject.SetValidValue(value, "GroupType");
                ReportPropertyChanged("GroupType");
            }
        }
        private global::System.Int64 _GroupType;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean InheritPermissions 
        { 
            get
            {
                return _InheritPermissions;
            }
            set
            {
                ReportPropertyChanging("InheritPermissions");
                _InheritPermissions = StructuralObject.SetValidValue(value, "InheritPermissions");
                ReportPropertyChanged("InheritPermissions");
            }
        }
        private global::System.Boolean _InheritPermissions;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> ParentGroupId 
        { 
            get
            {
                return _ParentGroupId;
            }
            set
            {
                ReportPropertyChanging("ParentGroupId");
                // The one nullable column in this entity: null passes validation, and a group made
                // by CreatePrxGroup starts with it null.
                _ParentGroupId = StructuralObject.SetValidValue(value, "ParentGroupId");
                ReportPropertyChanged("ParentGroupId");
            }
        }
        private Nullable<global::System.Guid> _ParentGroupId;

        #endregion

    
    }
    
    #endregion
    
}
