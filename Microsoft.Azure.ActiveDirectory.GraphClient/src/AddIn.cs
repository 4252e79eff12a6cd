/*
 * Holds an add-in's optional id, its type string and a list of key/value properties as one complex
 * value. The public constructor pairs each instance with a new internal AddIn built with true, and
 * then calls _proxy.SetProxy with this instance. The internal and protected constructors hand
 * their argument straight to the base. Scalar setters store the value and call OnPropertyChanged
 * with the lower-case name only when the value differs. The Properties list is created on first
 * use and refilled in place.
 */
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Azure.ActiveDirectory.GraphClient
{
    /// <summary>
    /// The AddIn type.
    /// </summary>
    public class AddIn : ComplexTypeBase
    {
        private System.Nullable<global::System.Guid> _id;
        private string _type;
        private NonEntityTypeCollectionImpl<KeyValue> _properties;

        public AddIn() : base(new GraphClient.Internal.AddIn(true))
        {  
            _proxy.SetProxy(this);
        }
        
        internal AddIn(bool dontCreateProxy) : base(dontCreateProxy)
        {
        }

        protected AddIn(ComplexTypeBase proxy) : base(proxy)
        {
        }

        #region Complex properties

        [LowerCaseProperty]
        public System.Nullable<global::System.Guid> Id
        {
            get
            {
                return _id;
            }
            set
            {
                // The lifted != on Guid? treats two nulls as equal, so null to null raises
                // nothing, while null to any Guid, or back, raises "id".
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

        [LowerCaseProperty]
        public IList<KeyValue> Properties
        {
            get
            {
                if (this._properties == null)
                {
                    this._properties = new NonEntityTypeCollectionImpl<KeyValue>();
                    this._properties.SetContainer(delegate()
                    {
                        return this.GetContainingEntity("properties");
                    });
                }
                return this._properties;
            }

            set
            {
                if (this._properties == null)
                {
                    this._properties = new NonEntityTypeCollectionImpl<KeyValue>();
                    this._properties.SetContainer(delegate()
                    {
                        return this.GetContainingEntity("properties");
                    });
                }
                // Clearing and refilling keeps the same collection instance and its container
                // delegate. A null value leaves the list empty.
                _properties.Clear();
                if (value != null)
                {
                    foreach (var v in value)
                    {
                        this._properties.Add(v);
                    }
                }
            }
        }

        #endregion
    }
}
