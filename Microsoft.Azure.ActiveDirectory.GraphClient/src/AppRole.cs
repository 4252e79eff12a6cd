/*
 * Describes an application role: the allowed member types, a description, a display name, a Guid
 * id, an enabled flag and a value. The public constructor creates a matching internal AppRole with
 * true, passes it to the base and then calls _proxy.SetProxy with this instance. Each scalar
 * setter assigns and raises OnPropertyChanged with the lower-case property name only on a real
 * change, so reassigning an equal value is silent. AllowedMemberTypes is built lazily, and its
 * setter copies the given items into that one collection rather than replacing it.
 */
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Microsoft.Azure.ActiveDirectory.GraphClient
{
    /// <summary>
    /// The AppRole type.
    /// </summary>
    public class AppRole : ComplexTypeBase
    {
        /// <summary>
        /// Stays null until AllowedMemberTypes is first read or written. Both accessors create it
        /// with the same container delegate.
        /// </summary>
        private NonEntityTypeCollectionImpl<string> _allowedMemberTypes;
        private string _description;
        private string _displayName;
        private global::System.Guid _id;
        private bool _isEnabled;
        private string _value;

        public AppRole() : base(new GraphClient.Internal.AppRole(true))
        {  
            _proxy.SetProxy(this);
        }
        
        internal AppRole(bool dontCreateProxy) : base(dontCreateProxy)
        {
        }

        protected AppRole(ComplexTypeBase proxy) : base(proxy)
        {
        }

        #region Complex properties

        [LowerCaseProperty]
        public IList<string> AllowedMemberTypes
        {
            get
            {
                if (this._allowedMemberTypes == null)
                {
                    this._allowedMemberTypes = new NonEntityTypeCollectionImpl<string>();
                    // The registered delegate asks GetContainingEntity with "allowedMemberTypes",
                    // the lower-case form of this property's name.
                    this._allowedMemberTypes.SetContainer(delegate()
                    {
                        return this.GetContainingEntity("allowedMemberTypes");
                    });
                }
                return this._allowedMemberTypes;
            }

            set
            {
                if (this._allowedMemberTypes == null)
                {
                    this._allowedMemberTypes = new NonEntityTypeCollectionImpl<string>();
                    this._allowedMemberTypes.SetContainer(delegate()
                    {
                        return this.GetContainingEntity("allowedMemberTypes");
                    });
                }
                // Items are copied one by one, so later changes to the caller's list do not reach
                // this one. A null value just empties the list, and this setter calls no
                // OnPropertyChanged itself.
                _allowedMemberTypes.Clear();
                if (value != null)
                {
                    foreach (var v in value)
                    {
                        this._allowedMemberTypes.Add(v);
                    }
                }
            }
        }

        [LowerCaseProperty]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("description");
                }
            }
        }

        [LowerCaseProperty]
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    OnPropertyChanged("displayName");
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
                // Unlike AddIn.Id, this Guid is not nullable, so it can never be cleared to null.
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
                // A fresh instance holds false, so assigning false first raises nothing; only a
                // switch to true is reported.
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged("isEnabled");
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
