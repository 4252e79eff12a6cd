/*
 * Holds one row of the model's UserCategoryView complex type, pairing a required user name with
 * three required Int32 values and an optional workstation Guid. Each setter raises
 * PropertyChanging, validates through StructuralObject.SetValidValue, writes the private field,
 * then raises PropertyChanged. CreateUserCategoryView sets the four required members through those
 * setters, while WorkstationId is not a parameter and stays null.
 */
using Proxy.Entity;
using System;

namespace Proxy.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="UserCategoryView")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class UserCategoryView : global::System.Data.Objects.DataClasses.ComplexObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new UserCategoryView object.
        /// </summary>
        /// <param name="userName">Initial value of UserName.</param>
        /// <param name="userCategory">Initial value of UserCategory.</param>
        /// <param name="tokenId">Initial value of TokenId.</param>
        /// <param name="identityId">Initial value of IdentityId.</param>
        public static UserCategoryView CreateUserCategoryView(global::System.String userName, global::System.Int32 userCategory, global::System.Int32 tokenId, global::System.Int32 identityId)
        {
            // userCategory, tokenId and identityId are all Int32 and follow each other in that
            // order, so argument position is the only thing keeping them apart.
            UserCategoryView userCategoryView = new UserCategoryView();
            // A null userName throws ConstraintException from the setter before any other property
            // is assigned, so the factory returns no object in that case.
            userCategoryView.UserName = userName;
            userCategoryView.UserCategory = userCategory;
            userCategoryView.TokenId = tokenId;
            userCategoryView.IdentityId = identityId;
            return userCategoryView;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                ReportPropertyChanging("UserName");
                // isNullable false makes null illegal, but an empty string is stored as given.
                _UserName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "UserName");
                ReportPropertyChanged("UserName");
            }
        }
        private global::System.String _UserName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 UserCategory
        {
            get
            {
                return _UserCategory;
            }
            set
            {
                ReportPropertyChanging("UserCategory");
                // Any Int32 is stored unchanged; no set of allowed values is checked here.
                _UserCategory = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "UserCategory");
                ReportPropertyChanged("UserCategory");
            }
        }
        private global::System.Int32 _UserCategory;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Guid> WorkstationId
        {
            get
            {
                // Check HasValue before reading Value, which throws InvalidOperationException when
                // the field is null.
                return _WorkstationId;
            }
            set
            {
                ReportPropertyChanging("WorkstationId");
                // The Nullable<Guid> overload accepts null, which is what a factory-built view
                // holds until a caller assigns a value.
                _WorkstationId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "WorkstationId");
                ReportPropertyChanged("WorkstationId");
            }
        }
        private Nullable<global::System.Guid> _WorkstationId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 TokenId
        {
            get
            {
                return _TokenId;
            }
            set
            {
                ReportPropertyChanging("TokenId");
                // Int32 values are stored unchanged, and the default is 0 until the factory or a
                // caller sets one.
                _TokenId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "TokenId");
                ReportPropertyChanged("TokenId");
            }
        }
        private global::System.Int32 _TokenId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 IdentityId
        {
            get
            {
                return _IdentityId;
            }
            set
            {
                ReportPropertyChanging("IdentityId");
                _IdentityId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IdentityId");
                ReportPropertyChanged("IdentityId");
            }
        }
        /// <summary>
        /// Written by the setter, including the factory's calls through it; as a field of a
        /// [Serializable] type it is also what binary serialization captures.
        /// </summary>
        private global::System.Int32 _IdentityId;

        #endregion

    }
}
