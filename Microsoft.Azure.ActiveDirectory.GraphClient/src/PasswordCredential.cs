/*
 * Holds one password credential: a custom key identifier as a byte array, optional start and end
 * dates, an optional key id and a string value. The public constructor creates an internal
 * PasswordCredential with true, gives it to the base and then calls _proxy.SetProxy(this). Each
 * setter assigns and raises OnPropertyChanged with the lower-case name only when the value
 * differs. No setter checks ranges, so an EndDate before StartDate is accepted.
 */
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;
using System;

namespace Microsoft.Azure.ActiveDirectory.GraphClient
{
    /// <summary>
    /// The PasswordCredential type.
    /// </summary>
    public class PasswordCredential : ComplexTypeBase
    {
        private byte[] _customKeyIdentifier;
        private System.Nullable<global::System.DateTime> _endDate;
        private System.Nullable<global::System.Guid> _keyId;
        private System.Nullable<global::System.DateTime> _startDate;
        private string _value;

        public PasswordCredential() : base(new GraphClient.Internal.PasswordCredential(true))
        {  
            _proxy.SetProxy(this);
        }
        
        internal PasswordCredential(bool dontCreateProxy) : base(dontCreateProxy)
        {
        }

        protected PasswordCredential(ComplexTypeBase proxy) : base(proxy)
        {
        }

        #region Complex properties

        [LowerCaseProperty]
        public byte[] CustomKeyIdentifier
        {
            get
            {
                return _customKeyIdentifier;
            }
            set
            {
                // This is a reference comparison: a different array with equal bytes still raises
                // "customKeyIdentifier", while in-place edits to the stored array raise nothing.
                if (_customKeyIdentifier != value)
                {
                    _customKeyIdentifier = value;
                    OnPropertyChanged("customKeyIdentifier");
                }
            }
        }

        [LowerCaseProperty]
        public System.Nullable<global::System.DateTime> EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                if (_endDate != value)
                {
                    _endDate = value;
                    OnPropertyChanged("endDate");
                }
            }
        }

        [LowerCaseProperty]
        public System.Nullable<global::System.Guid> KeyId
        {
            get
            {
                return _keyId;
            }
            set
            {
                // In the nullable Guid comparison, null to null is silent, while null to a Guid,
                // or back, raises "keyId".
                if (_keyId != value)
                {
                    _keyId = value;
                    OnPropertyChanged("keyId");
                }
            }
        }

        [LowerCaseProperty]
        public System.Nullable<global::System.DateTime> StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                if (_startDate != value)
                {
                    _startDate = value;
                    OnPropertyChanged("startDate");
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
                // Value is a string here, so != compares text, unlike KeyCredential.Value, which
                // is a byte array compared by reference.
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
