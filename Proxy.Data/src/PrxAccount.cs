using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data
{
    /// <summary>
    /// The type that EDM will consider an instance of the PrxAccount EntityType.
    /// </summary>
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="Proxy.Data.Model", Name="PrxAccount")]
    [DataContractAttribute(IsReference=true)]
    public class PrxAccount : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new PrxAccount object.
        /// </summary>
        /// <param name="identityId">Initial value of the IdentityId property.</param>
        /// <param name="accountId">Initial value of the AccountId property.</param>
        /// <param name="accountName">Initial value of the AccountName property.</param>
        /// <param name="accountAuthority">Initial value of the AccountAuthority property.</param>
        /// <param name="accountType">Initial value of the AccountType property.</param>
        public static PrxAccount CreatePrxAccount(global::System.Int32 identityId, global::System.String accountId, global::System.String accountName, global::System.String accountAuthority, global::System.Byte accountType)
        {
            // The factory sets exactly the properties mapped as non-nullable, so the returned
            // object can be saved once the caller adds the optional ones; nullable properties such
            // as LastLogin, EmailAddress and DisplayName stay null.
            PrxAccount prxAccount = new PrxAccount();
            // IdentityId is the entity key, so it must be set before the object is attached or
            // added to a context and not changed afterwards.
            prxAccount.IdentityId = identityId;
            // Each string argument passes through a setter that rejects null, so a null here
            // throws before the object is returned.
            prxAccount.AccountId = accountId;
            prxAccount.AccountName = accountName;
            prxAccount.AccountAuthority = accountAuthority;
            prxAccount.AccountType = accountType;
            return prxAccount;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for IdentityId in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 IdentityId
        {
            get
            {
                return _IdentityId;
            }
            set
            {
                // The equality check means assigning the key its current value raises no change
                // events; assigning a new value to a tracked entity raises them, which the Entity
                // Framework does not allow for a key property.
                if (_IdentityId != value)
                {
                    this.ReportPropertyChanging("IdentityId");
                    // For a non-nullable value type the validation cannot fail, but the call keeps
                    // every setter on the same pattern.
                    _IdentityId = StructuralObject.SetValidValue(value, "IdentityId");
                    this.ReportPropertyChanged("IdentityId");
                }
            }
        }
        private global::System.Int32 _IdentityId;
    
        /// <summary>
        /// There are no comments for AccountId in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AccountId
        {
            get
            {
                return _AccountId;
            }
            set
            {
                // ReportPropertyChanging must come before the field is written and
                // ReportPropertyChanged after it, so the change tracker can record the original
                // value; reordering these calls breaks change detection.
                this.ReportPropertyChanging("AccountId");
                // The false argument marks the column as non-nullable, so assigning null throws
                // instead of storing it.
                _AccountId = StructuralObject.SetValidValue(value, false, "AccountId");
                this.ReportPropertyChanged("AccountId");
            }
        }
        private global::System.String _AccountId;
    
        /// <summary>
        /// There are no comments for AccountName in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AccountName
        {
            get
            {
                return _AccountName;
            }
            set
            {
                this.ReportPropertyChanging("AccountName");
                // Same rule as AccountId: null is rejected, though an empty string is accepted.
                _AccountName = StructuralObject.SetValidValue(value, false, "AccountName");
                this.ReportPropertyChanged("AccountName");
            }
        }
        private global::System.String _AccountName;
    
        /// <summary>
        /// There are no comments for AccountAuthority in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AccountAuthority
        {
            get
            {
                return _AccountAuthority;
            }
            set
            {
                this.ReportPropertyChanging("AccountAuthority");
                // Null is rejected; the value is stored as given, without trimming or case change.
                _AccountAuthority = StructuralObject.SetValidValue(value, false, "AccountAuthority");
                this.ReportPropertyChanged("AccountAuthority");
            }
        }
        private global::System.String _AccountAuthority;
    
        /// <summary>
        /// There are no comments for AccountType in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte AccountType
        {
            get
            {
                return _AccountType;
            }
            set
            {
                // Unlike the key, this setter has no equality check, so assigning the same value
                // still raises both change events.
                this.ReportPropertyChanging("AccountType");
                // Any byte from 0 to 255 is accepted; no range check is made here.
                _AccountType = StructuralObject.SetValidValue(value, "AccountType");
                this.ReportPropertyChanged("AccountType");
            }
        }
        private global::System.Byte _AccountType;
    
        /// <summary>
        /// There are no comments for LastLogin in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> LastLogin
        {
            get
            {
                return _LastLogin;
            }
            set
            {
                // A null here is valid and is stored as a database NULL.
                this.ReportPropertyChanging("LastLogin");
                _LastLogin = StructuralObject.SetValidValue(value, "LastLogin");
                this.ReportPropertyChanged("LastLogin");
            }
        }
        private Nullable<global::System.DateTime> _LastLogin;
    
        /// <summary>
        /// There are no comments for EmailAddress in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String EmailAddress
        {
            get
            {
                return _EmailAddress;
            }
            set
            {
                this.ReportPropertyChanging("EmailAddress");
                // The true argument allows null, matching IsNullable=true on the mapping
                // attribute.
                _EmailAddress = StructuralObject.SetValidValue(value, true, "EmailAddress");
                this.ReportPropertyChanged("EmailAddress");
            }
        }
        private global::System.String _EmailAddress;
    
        /// <summary>
        /// There are no comments for DisplayName in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String DisplayName
        {
            get
            {
                return _DisplayName;
            }
            set
            {
                this.ReportPropertyChanging("DisplayName");
                // Null is allowed here, unlike AccountName, so code reading DisplayName must
                // handle a missing value.
                _DisplayName = StructuralObject.SetValidValue(value, true, "DisplayName");
                this.ReportPropertyChanged("DisplayName");
            }
        }
        private global::System.String _DisplayName;

        #endregion
    }
}
