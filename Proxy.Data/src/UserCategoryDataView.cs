/*
 * Represents one row of the model's UserCategoryDataView complex type: account identity and
 * category fields, plus optional group, workstation, station, address and contact strings. Each
 * property has its own private backing field and wraps StructuralObject.SetValidValue in change
 * notifications. For strings, the bool passed matches the IsNullable flag on the property's
 * attribute. CreateUserCategoryDataView assigns the six required members through their setters, in
 * its own parameter order rather than declaration order. Unlike UserAccountView, AccountId is
 * optional here and so is absent from the factory.
 */
using Proxy.Entity;
using System;

namespace Proxy.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="UserCategoryDataView")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class UserCategoryDataView : global::System.Data.Objects.DataClasses.ComplexObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new UserCategoryDataView object.
        /// </summary>
        /// <param name="identityId">Initial value of IdentityId.</param>
        /// <param name="accountName">Initial value of AccountName.</param>
        /// <param name="category">Initial value of Category.</param>
        /// <param name="totalCount">Initial value of TotalCount.</param>
        /// <param name="accountAuthority">Initial value of AccountAuthority.</param>
        /// <param name="accountType">Initial value of AccountType.</param>
        public static UserCategoryDataView CreateUserCategoryDataView(global::System.Int32 identityId, global::System.String accountName, global::System.Int32 category, global::System.Int32 totalCount, global::System.String accountAuthority, global::System.Byte accountType)
        {
            // Parameter order is identityId, accountName, category, totalCount, accountAuthority,
            // accountType, which differs from the property order below. category and totalCount
            // are both Int32, so swapping them at a call site compiles and silently stores the
            // wrong numbers.
            UserCategoryDataView userCategoryDataView = new UserCategoryDataView();
            userCategoryDataView.IdentityId = identityId;
            // A null accountName throws here after IdentityId has been set on an object that is
            // then abandoned; accountAuthority gets the same null check further down.
            userCategoryDataView.AccountName = accountName;
            userCategoryDataView.Category = category;
            userCategoryDataView.TotalCount = totalCount;
            userCategoryDataView.AccountAuthority = accountAuthority;
            // Last assignment. AccountId, GroupId, WorkstationId, StationName, IPAddress,
            // EmailAddress and DisplayName are left null for the caller.
            userCategoryDataView.AccountType = accountType;
            return userCategoryDataView;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 IdentityId
        {
            get
            {
                // The getter returns the field as stored, so reads never raise notifications or
                // throw.
                return _IdentityId;
            }
            set
            {
                ReportPropertyChanging("IdentityId");
                _IdentityId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IdentityId");
                ReportPropertyChanged("IdentityId");
            }
        }
        private global::System.Int32 _IdentityId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String AccountName
        {
            get
            {
                return _AccountName;
            }
            set
            {
                ReportPropertyChanging("AccountName");
                // isNullable false: a null throws ConstraintException after PropertyChanging has
                // fired, and the old AccountName stays in place.
                _AccountName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "AccountName");
                ReportPropertyChanged("AccountName");
            }
        }
        private global::System.String _AccountName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String AccountId
        {
            get
            {
                return _AccountId;
            }
            set
            {
                ReportPropertyChanging("AccountId");
                // Passing true keeps AccountId optional in this view, so null is stored without an
                // exception, unlike the property of the same name on UserAccountView.
                _AccountId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "AccountId");
                ReportPropertyChanged("AccountId");
            }
        }
        private global::System.String _AccountId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 Category
        {
            get
            {
                return _Category;
            }
            set
            {
                ReportPropertyChanging("Category");
                // Any Int32 is stored; no set of allowed category values is enforced here.
                _Category = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "Category");
                ReportPropertyChanged("Category");
            }
        }
        private global::System.Int32 _Category;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String GroupId
        {
            get
            {
                return _GroupId;
            }
            set
            {
                ReportPropertyChanging("GroupId");
                // GroupId is kept as a nullable string, not a number, so no parsing happens and
                // any text or null is accepted.
                _GroupId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "GroupId");
                ReportPropertyChanged("GroupId");
            }
        }
        private global::System.String _GroupId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String WorkstationId
        {
            get
            {
                // A string here, whereas UserCategoryView exposes WorkstationId as Nullable<Guid>,
                // so code moving values between the two must convert them.
                return _WorkstationId;
            }
            set
            {
                ReportPropertyChanging("WorkstationId");
                _WorkstationId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "WorkstationId");
                ReportPropertyChanged("WorkstationId");
            }
        }
        private global::System.String _WorkstationId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String StationName
        {
            get
            {
                return _StationName;
            }
            set
            {
                ReportPropertyChanging("StationName");
                _StationName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "StationName");
                ReportPropertyChanged("StationName");
            }
        }
        private global::System.String _StationName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String IPAddress
        {
            get
            {
                return _IPAddress;
            }
            set
            {
                ReportPropertyChanging("IPAddress");
                // Stored as free text with no address validation; null is allowed.
                _IPAddress = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "IPAddress");
                ReportPropertyChanged("IPAddress");
            }
        }
        private global::System.String _IPAddress;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 TotalCount
        {
            get
            {
                return _TotalCount;
            }
            set
            {
                ReportPropertyChanging("TotalCount");
                // Passed through unchanged like the other Int32 members; a view built without the
                // factory holds 0 here.
                _TotalCount = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "TotalCount");
                ReportPropertyChanged("TotalCount");
            }
        }
        private global::System.Int32 _TotalCount;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String AccountAuthority
        {
            get
            {
                return _AccountAuthority;
            }
            set
            {
                ReportPropertyChanging("AccountAuthority");
                // Required: null throws ConstraintException from SetValidValue, and because
                // ReportPropertyChanging ran first, listeners get a changing notice without a
                // changed one.
                _AccountAuthority = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "AccountAuthority");
                ReportPropertyChanged("AccountAuthority");
            }
        }
        private global::System.String _AccountAuthority;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Byte AccountType
        {
            get
            {
                return _AccountType;
            }
            set
            {
                ReportPropertyChanging("AccountType");
                // A Byte, so its range is 0 to 255 by type; the value is passed through unchanged.
                _AccountType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "AccountType");
                ReportPropertyChanged("AccountType");
            }
        }
        private global::System.Byte _AccountType;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String EmailAddress
        {
            get
            {
                return _EmailAddress;
            }
            set
            {
                ReportPropertyChanging("EmailAddress");
                // Optional, with true passed to match IsNullable=true, so null is a legal stored
                // value.
                _EmailAddress = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "EmailAddress");
                ReportPropertyChanged("EmailAddress");
            }
        }
        private global::System.String _EmailAddress;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String DisplayName
        {
            get
            {
                return _DisplayName;
            }
            set
            {
                ReportPropertyChanging("DisplayName");
                // Optional and not set by the factory, so it reads null until assigned.
                _DisplayName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "DisplayName");
                ReportPropertyChanged("DisplayName");
            }
        }
        private global::System.String _DisplayName;

        #endregion

    }
}
