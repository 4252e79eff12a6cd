/*
 * Describes one OAuth2 permission: admin-facing and user-facing consent descriptions and display
 * names, a Guid id, an enabled flag, a type and a value. The public constructor creates an
 * internal OAuth2Permission with true, hands it to the base and then calls _proxy.SetProxy(this).
 * The internal and protected constructors forward their argument unchanged. Every property is a
 * plain field behind a setter that assigns and calls OnPropertyChanged with the lower-case
 * property name, skipping both steps when the new value equals the stored one. No setter checks
 * its input.
 */
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;
using System;

namespace Microsoft.Azure.ActiveDirectory.GraphClient
{
    /// <summary>
    /// The OAuth2Permission type.
    /// </summary>
    public class OAuth2Permission : ComplexTypeBase
    {
        private string _adminConsentDescription;
        private string _adminConsentDisplayName;
        private global::System.Guid _id;
        private bool _isEnabled;
        private string _type;
        private string _userConsentDescription;
        private string _userConsentDisplayName;
        private string _value;

        /// <summary>
        /// Only this constructor calls _proxy.SetProxy; the other two do nothing beyond the base
        /// call.
        /// </summary>
        public OAuth2Permission() : base(new GraphClient.Internal.OAuth2Permission(true))
        {  
            _proxy.SetProxy(this);
        }
        
        internal OAuth2Permission(bool dontCreateProxy) : base(dontCreateProxy)
        {
        }

        protected OAuth2Permission(ComplexTypeBase proxy) : base(proxy)
        {
        }

        #region Complex properties

        [LowerCaseProperty]
        public string AdminConsentDescription
        {
            get
            {
                return _adminConsentDescription;
            }
            set
            {
                // Strings compare by content, so null to null or equal text raises nothing. Any
                // change, including one to or from null, raises "adminConsentDescription".
                if (_adminConsentDescription != value)
                {
                    _adminConsentDescription = value;
                    OnPropertyChanged("adminConsentDescription");
                }
            }
        }

        [LowerCaseProperty]
        public string AdminConsentDisplayName
        {
            get
            {
                return _adminConsentDisplayName;
            }
            set
            {
                if (_adminConsentDisplayName != value)
                {
                    _adminConsentDisplayName = value;
                    OnPropertyChanged("adminConsentDisplayName");
                }
            }
        }

        [LowerCaseProperty]
        public global::System.Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                // Id is a non-nullable Guid, so it cannot be cleared; only assigning a different
                // Guid raises "id".
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }

        [LowerCaseProperty]
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                // A new instance starts with IsEnabled false, so the first report comes only when
                // it is set to true.
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged("isEnabled");
                }
            }
        }

        [LowerCaseProperty]
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    OnPropertyChanged("type");
                }
            }
        }

        [LowerCaseProperty]
        public string UserConsentDescription
        {
            get
            {
                return _userConsentDescription;
            }
            set
            {
                if (_userConsentDescription != value)
                {
                    _userConsentDescription = value;
                    OnPropertyChanged("userConsentDescription");
                }
            }
        }

        [LowerCaseProperty]
        public string UserConsentDisplayName
        {
            get
            {
                return _userConsentDisplayName;
            }
            set
            {
                if (_userConsentDisplayName != value)
                {
                    _userConsentDisplayName = value;
                    OnPropertyChanged("userConsentDisplayName");
                }
            }
        }

        [LowerCaseProperty]
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                // The name passed is "value", the property name lower-cased, the same pattern
                // every other setter in this class follows.
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("value");
                }
            }
        }

        #endregion
    }
}
