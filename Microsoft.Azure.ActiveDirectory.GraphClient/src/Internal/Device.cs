/*
 * Exposes a registered device under service-style camel-case names and stores nothing itself.
 * Scalar properties read and write the matching property of the GraphClient.Device in _proxy.
 * Collections come back in three forms: alternativeSecurityIds through a complex-type translating
 * wrapper, registeredOwners and registeredUsers through an entity translating wrapper, and
 * devicePhysicalIds as the proxy's own string list. The public constructor creates the backing
 * object and passes this instance to it via SetProxy.
 */
using System;
using System.Data.Services.Client;
using System.Data.Services.Common;
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;

namespace Microsoft.Azure.ActiveDirectory.GraphClient.Internal
{
    /// <summary>
    /// Identifies devices by objectId for the data services client; that member is not declared in
    /// this class.
    /// </summary>
    [DataServiceKey("objectId")]
    public class Device : DirectoryObject
    {
        /// <summary>
        /// Builds a GraphClient.Device with dontCreateProxy: true for the base. The SetProxy(this)
        /// call must follow in the body because the initializer cannot use this.
        /// </summary>
        public Device() : 
                base(new Microsoft.Azure.ActiveDirectory.GraphClient.Device(dontCreateProxy: true))
        {
            _proxy.SetProxy(this);
        }
        /// <summary>
        /// Every accessor casts _proxy to GraphClient.Device, so a backing object of another type
        /// makes the first property access throw InvalidCastException.
        /// </summary>
        protected Device(Microsoft.Azure.ActiveDirectory.GraphClient.Extensions.GraphObject proxy) : 
                base(proxy)
        {
        }
        public System.Nullable<System.Boolean> accountEnabled
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).AccountEnabled; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).AccountEnabled = value; }
        }
        public IList<AlternativeSecurityId> alternativeSecurityIds
        {
            // Wraps the proxy's AlternativeSecurityIds in a new TranslatingComplexTypeList on
            // every read, pairing GraphClient.AlternativeSecurityId with the internal
            // AlternativeSecurityId. Each read yields a different wrapper instance over the same
            // underlying list.
            get { return new TranslatingComplexTypeList<Microsoft.Azure.ActiveDirectory.GraphClient.AlternativeSecurityId, AlternativeSecurityId>(((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).AlternativeSecurityIds); }
            set { throw new System.NotImplementedException(); }
        }
        public System.Nullable<System.DateTime> approximateLastLogonTimestamp
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).ApproximateLastLogonTimestamp; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).ApproximateLastLogonTimestamp = value; }
        }
        public System.Nullable<System.Guid> deviceId
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).DeviceId; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).DeviceId = value; }
        }
        public System.String deviceMetadata
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).DeviceMetadata; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).DeviceMetadata = value; }
        }
        public System.Nullable<System.Int32> deviceObjectVersion
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).DeviceObjectVersion; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).DeviceObjectVersion = value; }
        }
        public System.String deviceOSType
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).DeviceOSType; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).DeviceOSType = value; }
        }
        public System.String deviceOSVersion
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).DeviceOSVersion; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).DeviceOSVersion = value; }
        }
        public IList<System.String> devicePhysicalIds
        {
            // String elements are the same type on both sides, so the proxy's list is returned
            // directly rather than wrapped.
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).DevicePhysicalIds; }
            set { throw new System.NotImplementedException(); }
        }
        public System.String deviceTrustType
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).DeviceTrustType; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).DeviceTrustType = value; }
        }
        public System.Nullable<System.Boolean> dirSyncEnabled
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).DirSyncEnabled; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).DirSyncEnabled = value; }
        }
        public System.String displayName
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).DisplayName; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).DisplayName = value; }
        }
        public System.Nullable<System.Boolean> isCompliant
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).IsCompliant; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).IsCompliant = value; }
        }
        public System.Nullable<System.Boolean> isManaged
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).IsManaged; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).IsManaged = value; }
        }
        public System.Nullable<System.DateTime> lastDirSyncTime
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).LastDirSyncTime; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).LastDirSyncTime = value; }
        }
        public IList<DirectoryObject> registeredOwners
        {
            // Elements are DirectoryObject rather than a complex type, so TranslatingEntityList is
            // used, mapping GraphClient.DirectoryObject to the internal DirectoryObject. A new
            // wrapper is built on each read.
            get { return new TranslatingEntityList<Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryObject, DirectoryObject>(((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).RegisteredOwners); }
            set { throw new System.NotImplementedException(); }
        }
        public IList<DirectoryObject> registeredUsers
        {
            // Uses the same wrapping as registeredOwners, but over the proxy's separate
            // RegisteredUsers list.
            get { return new TranslatingEntityList<Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryObject, DirectoryObject>(((Microsoft.Azure.ActiveDirectory.GraphClient.Device) _proxy).RegisteredUsers); }
            set { throw new System.NotImplementedException(); }
        }
        /// <summary>
        /// Forwards the flag to the base constructor without creating a counterpart or calling
        /// SetProxy.
        /// </summary>
        internal Device(bool dontCreateProxy) : 
                base(dontCreateProxy)
        {
        }
    }
}
