/*
 * Holds one key credential: a custom key identifier and a key value as byte arrays, optional start
 * and end dates, an optional key id, and type and usage strings. The public constructor creates an
 * internal KeyCredential with true, passes it to the base and then calls _proxy.SetProxy(this).
 * The internal and protected constructors only forward their argument. Every setter stores the new
 * value and calls OnPropertyChanged with the lower-case property name, but only when != reports a
 * difference.
 */
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;
using System;

namespace Microsoft.Azure.ActiveDirectory.GraphClient
{
    /// <summary>
    /// The KeyCredential type.
    /// </summary>
    public class KeyCredential : ComplexTypeBase
    {
        /// <summary>
        /// Byte-array fields are kept by reference: the getter returns the stored array and the
        /// setter stores the caller's array. Edits to either array therefore change this value
        /// without any notification.
        /// </summary>
        private byte[] _customKeyIdentifier;
        private System.Nullable<global::System.DateTime> _endDate;
        private System.Nullable<global::System.Guid> _keyId;
        private System.Nullable<global::System.DateTime> _startDate;
        private string _type;
        private string _usage;
        private byte[] _value;

        public KeyCredential() : base(new GraphClient.Internal.KeyCredential(true))
        {  
            _proxy.SetProxy(this);
        }
        
        internal KeyCredential(bool dontCreateProxy) : base(dontCreateProxy)
        {
        }

        protected KeyCredential(ComplexTypeBase proxy) : base(proxy)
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
                // For arrays != compares references, so a new array with the same bytes still
                // raises "customKeyIdentifier", while editing the stored array in place raises
                // nothing.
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
                // This is a lifted comparison on DateTime?: null to null is silent, and two
                // non-null dates differ only when their ticks differ; the Kind is not compared.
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
        public string Usage
        {
            get
            {
                return _usage;
            }
            set
            {
                if (_usage != value)
                {
                    _usage = value;
                    OnPropertyChanged("usage");
                }
            }
        }

        [LowerCaseProperty]
        public byte[] Value
        {
            get
            {
                return _value;
            }
            set
            {
                // This uses the same reference check as CustomKeyIdentifier: only assigning a
                // different array object raises "value".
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
