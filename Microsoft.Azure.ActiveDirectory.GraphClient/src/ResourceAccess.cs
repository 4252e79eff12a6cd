/*
 * Holds one ResourceAccess entry, a Guid id plus a type string, used as the element of
 * RequiredResourceAccess.ResourceAccess. The public constructor creates an internal ResourceAccess
 * with true, passes it to the base and calls _proxy.SetProxy(this). Both setters raise
 * OnPropertyChanged with "id" or "type" only when the value changes.
 */
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;
using System;

namespace Microsoft.Azure.ActiveDirectory.GraphClient
{
    /// <summary>
    /// The ResourceAccess type.
    /// </summary>
    public class ResourceAccess : ComplexTypeBase
    {
        private global::System.Guid _id;
        private string _type;

        public ResourceAccess() : base(new GraphClient.Internal.ResourceAccess(true))
        {  
            _proxy.SetProxy(this);
        }
        
        internal ResourceAccess(bool dontCreateProxy) : base(dontCreateProxy)
        {
        }

        protected ResourceAccess(ComplexTypeBase proxy) : base(proxy)
        {
        }

        #region Complex properties

        [LowerCaseProperty]
        public global::System.Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                // Id is a non-nullable Guid, so it always holds a value and cannot be cleared.
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged("id");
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

        #endregion
    }
}
