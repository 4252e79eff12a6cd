/*
 * Carries one row of the model's UserAccountView complex type, built either by Entity Framework
 * materialization or by CreateUserAccountView, and marked for both binary and data-contract
 * serialization. Each setter raises PropertyChanging, runs the value through
 * StructuralObject.SetValidValue, stores it in its private field and raises PropertyChanged, in
 * that order. The factory sets the seven non-nullable members, while LastLogin, EmailAddress and
 * DisplayName stay null until assigned. The using System directive lets Nullable<DateTime> appear
 * unqualified on LastLogin.
 */
using Proxy.Entity;
using System;

namespace Proxy.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="UserAccountView")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class UserAccountView : global::System.Data.Objects.DataClasses.ComplexObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new UserAccountView object.
        /// </summary>
        /// <param name="identityId">Initial value of IdentityId.</param>
        /// <param name="accountId">Initial value of AccountId.</param>
        /// <param name="accountName">Initial value of AccountName.</param>
        /// <param name="accountAuthority">Initial value of AccountAuthority.</param>
        /// <param name="accountType">Initial value of AccountType.</param>
        /// <param name="hasSecurity">Initial value of HasSecurity.</param>
        /// <param name="totalCount">Initial value of TotalCount.</param>
        public static UserAccountView CreateUserAccountView(global::System.Int32 identityId, global::System.String accountId, global::System.String accountName, global::System.String accountAuthority, global::System.Byte accountType, global::System.Int32 hasSecurity, global::System.Int32 totalCount)
        {
            // identityId, hasSecurity and totalCount are all Int32, and the three account strings
            // share a type, so misordered positional arguments compile; the setters will not catch
            // such a swap.
            UserAccountView userAccountView = new UserAccountView();
            userAccountView.IdentityId = identityId;
            // accountId, accountName and accountAuthority each throw ConstraintException from
            // their setter when null, so a factory call with any of them null returns no object.
            userAccountView.AccountId = accountId;
            userAccountView.AccountName = accountName;
            userAccountView.AccountAuthority = accountAuthority;
            // AccountType is a Byte, so the caller's value must already fit 0 to 255; an int
            // variable needs an explicit cast at the call site.
            userAccountView.AccountType = accountType;
            userAccountView.HasSecurity = hasSecurity;
            userAccountView.TotalCount = totalCount;
            return userAccountView;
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
                // Reads return the stored field with no check, so a view built with the
                // parameterless constructor reports 0 here.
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
        public global::System.String AccountId
        {
            get
            {
                return _AccountId;
            }
            set
            {
                ReportPropertyChanging("AccountId");
                // Required string: SetValidValue rejects null because isNullable is false.
                // PropertyChanging has already been raised by then, so the field keeps its old
                // value and no PropertyChanged follows.
                _AccountId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "AccountId");
                ReportPropertyChanged("AccountId");
            }
        }
        private global::System.String _AccountId;
    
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
                _AccountName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "AccountName");
                ReportPropertyChanged("AccountName");
            }
        }
        private global::System.String _AccountName;
    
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
                // Byte values pass through unchanged; there is no further range or enum check.
                _AccountType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "AccountType");
                ReportPropertyChanged("AccountType");
            }
        }
        private global::System.Byte _AccountType;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 HasSecurity
        {
            get
            {
                return _HasSecurity;
            }
            set
            {
                ReportPropertyChanging("HasSecurity");
                // HasSecurity is an Int32, not a bool, and every Int32 value is accepted; no
                // meaning is given to particular numbers here.
                _HasSecurity = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "HasSecurity");
                ReportPropertyChanged("HasSecurity");
            }
        }
        private global::System.Int32 _HasSecurity;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.DateTime> LastLogin
        {
            get
            {
                // Returns null when no value was set; callers must check HasValue before using
                // Value, which throws InvalidOperationException on null.
                return _LastLogin;
            }
            set
            {
                ReportPropertyChanging("LastLogin");
                // The Nullable<DateTime> overload accepts null as well as any DateTime, so
                // clearing LastLogin is a plain assignment of null.
                _LastLogin = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "LastLogin");
                ReportPropertyChanged("LastLogin");
            }
        }
        private Nullable<global::System.DateTime> _LastLogin;
    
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
                // Passing true mirrors IsNullable=true, so EmailAddress may be null; the text is
                // not checked for address format.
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
                // Optional and outside the factory, so a new view reads null here until it is set.
                _DisplayName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "DisplayName");
                ReportPropertyChanged("DisplayName");
            }
        }
        private global::System.String _DisplayName;
    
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
                _TotalCount = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "TotalCount");
                // Same value-type path as IdentityId: stored as given, with 0 as the default
                // before any assignment.
                ReportPropertyChanged("TotalCount");
            }
        }
        private global::System.Int32 _TotalCount;

        #endregion

    }
}
