/*
 * Pairs a resource application id string with a list of ResourceAccess entries. The public
 * constructor creates an internal RequiredResourceAccess with true, passes it to the base and then
 * calls _proxy.SetProxy(this). ResourceAppId raises OnPropertyChanged only on change. The
 * ResourceAccess list is created on first access with a container delegate, and its setter refills
 * that same list.
 */
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Azure.ActiveDirectory.GraphClient
{
    /// <summary>
    /// The RequiredResourceAccess type.
    /// </summary>
    public class RequiredResourceAccess : ComplexTypeBase
    {
        private string _resourceAppId;
        /// <summary>
        /// Null until the ResourceAccess getter or setter first runs. Both create it the same way,
        /// so either order of calls works.
        /// </summary>
        private NonEntityTypeCollectionImpl<ResourceAccess> _resourceAccess;

        public RequiredResourceAccess() : base(new GraphClient.Internal.RequiredResourceAccess(true))
        {  
            _proxy.SetProxy(this);
        }
        
        internal RequiredResourceAccess(bool dontCreateProxy) : base(dontCreateProxy)
        {
        }

        protected RequiredResourceAccess(ComplexTypeBase proxy) : base(proxy)
        {
        }

        #region Complex properties

        [LowerCaseProperty]
        public string ResourceAppId
        {
            get
            {
                return _resourceAppId;
            }
            set
            {
                if (_resourceAppId != value)
                {
                    _resourceAppId = value;
                    OnPropertyChanged("resourceAppId");
                }
            }
        }

        [LowerCaseProperty]
        public IList<ResourceAccess> ResourceAccess
        {
            get
            {
                if (this._resourceAccess == null)
                {
                    this._resourceAccess = new NonEntityTypeCollectionImpl<ResourceAccess>();
                    // The delegate runs GetContainingEntity("resourceAccess") whenever the
                    // collection calls it, so it sees this object's state at that time.
                    this._resourceAccess.SetContainer(delegate()
                    {
                        return this.GetContainingEntity("resourceAccess");
                    });
                }
                return this._resourceAccess;
            }

            set
            {
                if (this._resourceAccess == null)
                {
                    this._resourceAccess = new NonEntityTypeCollectionImpl<ResourceAccess>();
                    this._resourceAccess.SetContainer(delegate()
                    {
                        return this.GetContainingEntity("resourceAccess");
                    });
                }
                // Clearing first means the assigned items replace the old ones. A null value
                // leaves an empty list, and this setter raises no OnPropertyChanged.
                _resourceAccess.Clear();
                if (value != null)
                {
                    foreach (var v in value)
                    {
                        this._resourceAccess.Add(v);
                    }
                }
            }
        }

        #endregion
    }
}
