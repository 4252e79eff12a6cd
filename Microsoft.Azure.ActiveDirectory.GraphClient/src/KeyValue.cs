/*
 * Holds a single key/value pair of strings, used as the element type of AddIn.Properties. The
 * public constructor pairs it with a new internal KeyValue built with true and calls
 * _proxy.SetProxy(this). Each setter raises OnPropertyChanged with "key" or "value" only when the
 * string changes.
 */
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;

namespace Microsoft.Azure.ActiveDirectory.GraphClient
{
    /// <summary>
    /// The KeyValue type.
    /// </summary>
    public class KeyValue : ComplexTypeBase
    {
        private string _key;
        private string _value;

        public KeyValue() : base(new GraphClient.Internal.KeyValue(true))
        {  
            _proxy.SetProxy(this);
        }
        
        internal KeyValue(bool dontCreateProxy) : base(dontCreateProxy)
        {
        }

        protected KeyValue(ComplexTypeBase proxy) : base(proxy)
        {
        }

        #region Complex properties

        [LowerCaseProperty]
        public string Key
        {
            get
            {
                return _key;
            }
            set
            {
                // String != compares contents, so assigning an equal but distinct string raises
                // nothing.
                if (_key != value)
                {
                    _key = value;
                    OnPropertyChanged("key");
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
