/*
 * Describes one listening protocol by name, with a configured Port, an enabled flag and a live
 * ActualPort read from the server manager. Setters for the editable values take the m_secProtocol
 * critical section, store only a changed value, release the lock and then raise SettingsChanged
 * with an ID for that setting. JSON serialization is opt-in, so only the name, the enabled flag
 * and the port are written or read.
 */
using System;
using System.Collections.Generic;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Transport.PrxNetClient;

using JsonObject = System.Collections.Generic.Dictionary<string, string>;
using JsonArray = System.Collections.Generic.List<string>;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


using Proxy.Mono.Utility.SymeVio;
using Proxy.Mono.Utility.PrxConfig;

using Newtonsoft.Json.Serialization;
using Proxy.Mono.Common.Host;
using Proxy.Mono.Utility.PrxPlatformInfo;

namespace Proxy.Mono.Host.PhSettings
{    
   [JsonObject(MemberSerialization.OptIn)]
    public class ProtocolDescriptor : IProtocolDescriptor
    {       
          /// <summary>
          /// New descriptors start enabled, with port 0, actual port 0 and status -1.
          /// </summary>
          public ProtocolDescriptor(string name)
          {
              m_Name = name;
              m_IsEnabled = true;
              m_Port = 0;
              m_ActualPort = 0;
              m_Status = -1;
              m_AccessMode = 0;
              m_secProtocol = new PrxCriticalSection();
          }

          /// <summary>
          /// MemberwiseClone is shallow, so the clone shares the same critical section object and
          /// the SettingsChanged subscribers attached at the time of cloning.
          /// </summary>
          public ProtocolDescriptor Clone()
          {
              return (ProtocolDescriptor) MemberwiseClone();
          }

          public string Name { get { return m_Name; } }
          public string PrimaryAddress { get { return m_PrimaryAddress; } set { m_PrimaryAddress = value; } }
          public string FullAddress { get { return m_FullAddress; } set { m_FullAddress = value; } }
          public string ServerRestrictions { get { return m_ServerRestrictions; } set { m_ServerRestrictions = value; } }       

          public string ListenerAddressBindings
          {
                // The getter also takes the lock, so it never sees a value that a concurrent
                // setter is still writing.
                get { using (var l = new SimpleLock(ref m_secProtocol, true)) { return m_ListenerAddressBindings; } }
                set
                {
                    using (var l = new SimpleLock(ref m_secProtocol, true))
                    {
                        if (value != m_ListenerAddressBindings)
                        {
                            m_ListenerAddressBindings = value;
                            // The lock is released before notifying, so handlers run without
                            // holding m_secProtocol; no notification fires when the value is
                            // unchanged.
                            l.Unlock();
                            this.NotifySettingsChanged(ProtocolDescriptorSettingsID.DID_CMN_IRD4_LISTENERADDRESSBINDINGS);
                        }
                    }
                }
          }
                

          /// <summary>
          /// One of three members serialized to JSON, along with Port and m_Name.
          /// </summary>
          [JsonProperty]
          public bool IsEnabled
          {
              get { return m_IsEnabled; }
              set
              {
                  using (var l = new SimpleLock(ref m_secProtocol, true))
                  {
                      if (value != m_IsEnabled)
                      {
                          m_IsEnabled = value;
                          l.Unlock();
                          this.NotifySettingsChanged(ProtocolDescriptorSettingsID.DID_CMN_IRD_ISENABLED);
                      }
                  }
              }
          }
          
          public int Index { get { return m_Index; } }         
          
          [JsonProperty]
          public int Port 
          { 
              get { return m_Port; }
              set
              {
                  using (var l = new SimpleLock(ref m_secProtocol, true))
                  {
                      if (value != m_Port)
                      {
                          m_Port = value;
                          // Same pattern as IsEnabled: store under the lock, unlock, then raise
                          // DID_CMN_IRD2_PORT only on a real change.
                          l.Unlock();
                          this.NotifySettingsChanged(ProtocolDescriptorSettingsID.DID_CMN_IRD2_PORT);
                      }
                  }
              }
          }
          
          /// <summary>
          /// Asks ServerMgr for the listener port of the protocol parsed from Name and caches it.
          /// Any exception is swallowed, and the last cached value is returned, 0 if no query has
          /// succeeded yet.
          /// </summary>
          public int ActualPort 
          { 
              get 
              {
                  try
                  {
                      using (var l = new SimpleLock(ref m_secProtocol, true))
                      {
                          m_ActualPort = ServerMgr.Instance.GetListenerPort(ProtocolUtilities.ParseProtocolString(Name));
                      }
                  }
                  catch(Exception)
                  {
                  }
                  return m_ActualPort;  
              }          
          }
          
          public int Status { get { return m_Status; } set { m_Status = value; }  }
          public int AccessMode { get { return m_AccessMode; } set { m_AccessMode = value; } }

          /// <summary>
          /// Raises SettingsChanged with the ID as an int; with no subscribers, nothing happens.
          /// </summary>
          public void NotifySettingsChanged(ProtocolDescriptorSettingsID ID)
          {
              if (SettingsChanged != null)
                  SettingsChanged((int) ID);
          }

          public delegate void OnChanged(int ID);
          public event OnChanged SettingsChanged;

          PrxCriticalSection m_secProtocol;
          public string UserSettings;

          /// <summary>
          /// Serialized even though private, because of the opt-in JsonProperty.
          /// </summary>
          [JsonProperty]
          private string m_Name;

          // For display only
          private string m_PrimaryAddress;
          private string m_FullAddress;
          private string m_ServerRestrictions;

          // Editable
          private string m_ListenerAddressBindings;          
          private bool m_IsEnabled;

          private int m_Index;
          private int m_Port;
          /// <summary>
          /// Cache refreshed by each ActualPort read; not written anywhere else after construction.
          /// </summary>
          private int m_ActualPort;
          /// <summary>
          /// -1 until something assigns a status.
          /// </summary>
          private int m_Status;
          private int m_AccessMode;      
    }        
}
