/*
 * Holds the image and polling settings profiles that the host exposes, and lets clients edit only
 * the profile keyed "0". UserModeProfile stores one profile and raises SettingsChanged from its
 * setters. UserModeProfileList owns the profiles behind a critical section, subscribes to each one
 * and re-raises any change as DID_CMN_IHS4_USERMODEPROFILES; it restores those subscriptions after
 * JSON deserialization. UserModeProfileDataset publishes Settings.Instance.UserModeProfiles as the
 * "usermodeprofile" message-server table. Enumeration and GetRecord read from array snapshots,
 * while SetGetRecord writes straight into the live profile so that its setters raise
 * notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

using Proxy.Mono.Utility.PrxPlatformInfo;
using Proxy.Mono.Common.Host;
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Utility.PrxCom;

using Newtonsoft.Json;

namespace Proxy.Mono.Host.PhSettings
{
  /// <summary>
  ///  Implements IUserModeProfile
  /// </summary>
  [JsonObject(MemberSerialization.OptOut)]
  public class UserModeProfile : IUserModeProfile
  {
    /// <summary>
    /// Guards the setters' compare-and-assign; the getters read the fields without taking it.
    /// </summary>
    private PrxCriticalSection m_secProfile;
    private string m_Key;
    private string m_Description;
    private int m_ImageType;
    private int m_ImageQuality;
    private int m_ForegroundPollingFrequency;
    private int m_BackgroundPollingFrequency;
    private int m_CaptureFrequency;
    private int m_BandwidthLimit;

    // Events notifications

    public delegate void OnChanged(int ID);

    /// <summary>
    /// Raised by a setter with the UserModeProfileSettingsID of the field that changed; the owning
    /// list subscribes to it.
    /// </summary>
    public event OnChanged SettingsChanged;
    
    // Methods
    
    public UserModeProfile(string description,
                           int imgtyp,
                           int imgqual,
                           int fgfreq,
                           int bgfreq,
                           int capfreq,
                           int bandlimit,
                           string key)
    {
      // Stores the values as given, with no range checks. Key "0" is the only key whose profile
      // later accepts changes through the setters.
      m_Description = description;
      m_ImageType = imgtyp;
      m_ImageQuality = imgqual;
      m_ForegroundPollingFrequency = fgfreq;
      m_BackgroundPollingFrequency = bgfreq;
      m_CaptureFrequency = capfreq;
      m_BandwidthLimit = bandlimit;
      m_Key = key;

      // Each profile gets its own lock, so edits to different profiles do not wait on each other.
      m_secProfile = new PrxCriticalSection();
    }

    /// <summary>
    /// Parameterless constructor that assigns nothing, so every field, the lock included, keeps its
    /// default.
    /// </summary>
    private UserModeProfile()
    {
    }

    public UserModeProfile Clone()
    {
      // MemberwiseClone is shallow. The copy shares this profile's PrxCriticalSection object and
      // starts with the same SettingsChanged subscribers, so changes made to the clone notify the
      // original's listeners.
      return (UserModeProfile) this.MemberwiseClone();
    }
    
    public void NotifySettingsChanged(UserModeProfileSettingsID ID)
    {
      // Skips the call when nothing is subscribed; the enum ID is passed on as an int.
      if (SettingsChanged != null)
      {
        SettingsChanged((int)ID);
      }
    }
    
    // IUserModeProfile

    public string Key
    {
      get { return m_Key; }
      private set { m_Key = value; }
    }

    public string Description
    {
      get { return m_Description; }
      private set { m_Description = value; }
    }

    public int ImageType
    {
      get { return m_ImageType;  }
      set
      {
        // Compare and assign happen under m_secProfile. A profile keyed other than "0", or an
        // equal value, leaves everything unchanged and raises nothing; for example, setting 80 on
        // profile "2" is dropped without any error.
        using (SimpleLock V = new SimpleLock(ref m_secProfile, true))
        {
          // Only change for custom settings settings
          if (m_Key == "0" && value != m_ImageType)
          {
            m_ImageType = value;
            // The lock is released before notifying, so handlers run without holding m_secProfile
            // and can read this profile back.
            V.Unlock();
            NotifySettingsChanged(UserModeProfileSettingsID.DID_CMN_IUP_IMAGETYPE);
          }
        }
      }
    }

    public int ImageQuality
    {
      get { return m_ImageQuality; }
      set
      {
        using (SimpleLock V = new SimpleLock(ref m_secProfile, true))
        {
          // Only change for custom settings settings
          if (m_Key == "0" && value != m_ImageQuality)
          {
            m_ImageQuality = value;
            V.Unlock();
            NotifySettingsChanged(UserModeProfileSettingsID.DID_CMN_IUP_IMAGEQUALITY);
          }
        }
      }
    }

    public int ForegroundPollingFrequency
    {
      get { return m_ForegroundPollingFrequency; }
      set
      {
        using (SimpleLock V = new SimpleLock(ref m_secProfile, true))
        {
          // Only change for custom settings settings
          if (m_Key == "0" && value != m_ForegroundPollingFrequency)
          {
            m_ForegroundPollingFrequency = value;
            V.Unlock();
            NotifySettingsChanged(UserModeProfileSettingsID.DID_CMN_IUP_FGPOLLINGFREQUENCY);
          }
        }
      }
    }

    public int BackgroundPollingFrequency
    {
      get { return m_BackgroundPollingFrequency; }
      set
      {
        using (SimpleLock V = new SimpleLock(ref m_secProfile, true))
        {
          // Only change for custom settings settings
          if (m_Key == "0" && value != m_BackgroundPollingFrequency)
          {
            m_BackgroundPollingFrequency = value;
            V.Unlock();
            NotifySettingsChanged(UserModeProfileSettingsID.DID_CMN_IUP_BGPOLLINGFREQUENCY);
          }
        }
      }
    }

    public int CaptureFrequency
    {
      get { return m_CaptureFrequency; }
      set
      {
        using (SimpleLock V = new SimpleLock(ref m_secProfile, true))
        {
          // Only change for custom settings settings
          if (m_Key == "0" && value != m_CaptureFrequency)
          {
            m_CaptureFrequency = value;
            V.Unlock();
            NotifySettingsChanged(UserModeProfileSettingsID.DID_CMN_IUP_CAPTUREFREQUENCY);
          }
        }
      }
    }

    public int BandwidthLimit
    {
      get { return m_BandwidthLimit; }
      set
      {
        // The default presets use -1 here; like the other setters, this one applies no range
        // check, so the custom profile accepts any int.
        using (SimpleLock V = new SimpleLock(ref m_secProfile, true))
        {
          // Only change for custom settings settings
          if (m_Key == "0" && value != m_BandwidthLimit)
          {
            m_BandwidthLimit = value;
            V.Unlock();
            NotifySettingsChanged(UserModeProfileSettingsID.DID_CMN_IUP_BANDWIDTHLIMIT);
          }
        }
      }
    }
  }


  /// <summary>
  /// This class inherits from List<UserModeProfile>
  /// </summary>
  public class UserModeProfileList : List<UserModeProfile>
  {
    /// <summary>
    /// HRESULT-style failure code that Update returns when no profile has the given key.
    /// </summary>
    private const int E_RECORDNOTFOUND = unchecked((int)0x8A0F0102);

    public delegate void OnChanged(int ID);

    /// <summary>
    /// Raised with SettingsID.DID_CMN_IHS4_USERMODEPROFILES when a profile is inserted or any contained profile
    /// changes.
    /// </summary>
    public event OnChanged SettingsChanged;

    /// <summary>
    /// Taken around each read and change made through this class's own methods. Inherited
    /// List&lt;T&gt; members such as Add, Remove or the indexer do not take it.
    /// </summary>
    public PrxCriticalSection m_crit;

    // Constructors

    public UserModeProfileList(bool bLoadDefaults = true)
    {
      m_crit = new PrxCriticalSection();

      // The five defaults get keys "0" to "4" in that order through Insert(-1, ...), which
      // appends. Their notifications reach no handler, since nothing can subscribe before the
      // constructor returns.
      if (bLoadDefaults)
      {
        // This is the only profile that the setters and SetGetRecord let callers edit.
        this.Insert(-1, new UserModeProfile(description: "[Custom]",
                                          imgtyp: (int)ImageType.IMG_MH_CHAMELEON,
                                          imgqual: 75,
                                          fgfreq: 10,
                                          bgfreq: 6,
                                          capfreq: 5,
                                          bandlimit: -1,
                                          key: "0"));

        this.Insert(-1, new UserModeProfile(description: "High Quality/High Bandwidth",
                                          imgtyp: (int)ImageType.IMG_MH_CHAMELEON,
                                          imgqual: 85,
                                          fgfreq: 10,
                                          bgfreq: 6,
                                          capfreq: 8,
                                          bandlimit: -1,
                                          key: "1"));

        this.Insert(-1, new UserModeProfile(description: "Medium",
                                          imgtyp: (int)ImageType.IMG_MH_CHAMELEON,
                                          imgqual: 65,
                                          fgfreq: 8,
                                          bgfreq: 4,
                                          capfreq: 5,
                                          bandlimit: 201400,
                                          key: "2"));

        this.Insert(-1, new UserModeProfile(description: "Medium-Low (recording)",
                                          imgtyp: (int)ImageType.IMG_MH_CHAMELEON,
                                          imgqual: 55,
                                          fgfreq: 6,
                                          bgfreq: 2,
                                          capfreq: 3,
                                          bandlimit: 61440,
                                          key: "3"));

        this.Insert(-1, new UserModeProfile(description: "Low (recording)",
                                          imgtyp: (int)ImageType.IMG_MH_CHAMELEON,
                                          imgqual: 35,
                                          fgfreq: 4,
                                          bgfreq: 1,
                                          capfreq: 1,
                                          bandlimit: 30720,
                                          key: "4"));
      }
    }

    // JSON persistence support methods ...

    [OnDeserializing]
    internal void OnDeserializing(StreamingContext context)
    {
      // Detaches from the profiles already in the list before JSON population. Removing a handler
      // that isn't attached does nothing, so this also works on a fresh list.
      using (new SimpleLock(ref m_crit, true))
      {
        foreach (UserModeProfile profile in this)
        {
          profile.SettingsChanged -= profile_SettingsChanged;
        }
      }
    }

    [OnDeserialized]
    internal void OnDeserialized(StreamingContext context)
    {
      using (new SimpleLock(ref m_crit, true))
      {
        foreach (UserModeProfile profile in this)
        {
          // Newtonsoft.Json fills the list through its collection Add rather than this class's
          // Insert, so the added profiles are attached here. Detaching first in OnDeserializing
          // keeps profiles that were already present from being attached twice.
          profile.SettingsChanged += profile_SettingsChanged;
        }
      }
    }

    // UserModeProfileList methods ...

    public  UserModeProfile[] CopyToArray()
    {
      using (new SimpleLock( ref m_crit, true ))
      {
        // ToArray copies the references under the lock. Callers get a stable array, but the
        // profile objects are the same ones, so edits to them still reach the list.
        return this.ToArray();
      }
    }

    public UserModeProfile ByKey(string key)
    {
      using (new SimpleLock(ref m_crit, true))
      {
        // Returns the first profile with a matching key, or null; when keys are duplicated, later
        // profiles with that key are never returned.
        return this.Find(p => p.Key == key);
      }
    }

    public int IndexByKey(string key)
    {
      using (new SimpleLock(ref m_crit, true))
      {
        // Returns -1 when no key matches.
        return this.FindIndex(p => p.Key == key);
      }
    }

    /// <summary>
    /// This hides List&lt;T&gt;.Insert rather than overriding it, so a call made through a
    /// List&lt;UserModeProfile&gt; reference skips the subscription and notification below.
    /// </summary>
    public void Insert(int index, UserModeProfile profile)
    {
      using (new SimpleLock(ref m_crit, true))
      {
        // Out-of-range positions append: with Count 3, both -1 and 7 become 3.
        if (index < 0 || index > this.Count)
          index = this.Count;

        base.Insert(index, profile);

        // Subscribing links each field change in the profile to this list's SettingsChanged.
        profile.SettingsChanged += profile_SettingsChanged;

        // Raised while m_crit is still held, so handlers run inside the list lock.
        NotifySettingsChanged(SettingsID.DID_CMN_IHS4_USERMODEPROFILES);
      }
    }

    public int Update(UserModeProfile profile)
    {
      int retVal = HRESULT.S_OK;

      using (new SimpleLock( ref m_crit, true ))
      {
        // Replaces the first profile with the same key. The replacement is not attached to
        // profile_SettingsChanged here, and no SettingsChanged is raised.
        int n = FindIndex(each => each.Key == profile.Key);

        if (n >= 0)
        {
          this[n] = profile;
        }
        else
        {
          retVal = E_RECORDNOTFOUND;
        }
      }

      return retVal;
    }

    private void profile_SettingsChanged(int ID)
    {
      // Collapses every profile-level field ID into the single list-level ID, so listeners learn
      // that some profile changed but not which field.
      NotifySettingsChanged(SettingsID.DID_CMN_IHS4_USERMODEPROFILES);
    }

    public void NotifySettingsChanged(SettingsID ID)
    {
      if (SettingsChanged != null)
      {
        SettingsChanged((int)ID);
      }
    }
  }

  ///<summary>
  ///  An Dbdataset-like interface for UserProfile settings.
  ///</summary>
  public class UserModeProfileDataset : IMsgSrvDataset
  {
    /// <summary>
    /// Returned by SetGetRecord for a missing key, a key other than "0", or an update made without
    /// TM_UPDATE.
    /// </summary>
    private const int E_INVALIDARG = unchecked((int)0x80070057);
    private const int E_RECORDNOTFOUND = unchecked((int)0x8A0F0102);
    /// <summary>
    /// Bit in nFlags that SetGetRecord requires before it will change profile "0".
    /// </summary>
    private const uint TM_UPDATE = 2u;

    private string m_table;
    /// <summary>
    /// Index into m_profiles: -1 after EnumStart, and advanced by EnumNext before it is used.
    /// </summary>
    private int m_current;
    /// <summary>
    /// Snapshot array taken by EnumStart and dropped by EnumEnd, so profiles inserted during an
    /// enumeration don't appear in it. The profile objects inside it are the live ones.
    /// </summary>
    private UserModeProfile[] m_profiles;
    private IMsgSrvReplyTarget m_replyTarget;

    #region Utility methods

    /// <remarks>
    /// Each column gets an
    /// Int id so that you don't have to use labels (strings) to set or
    /// get data in a record.
    /// </remarks>
    public static SchemaField[] Schema =
    {
        new SchemaField("key",                's', Convert.ToUInt32(UserModeProfileSettingsID.DID_CMN_IUP_KEY)),
        new SchemaField("description",        's', Convert.ToUInt32(UserModeProfileSettingsID.DID_CMN_IUP_DESCRIPTION)),
        new SchemaField("imagetype",          'i', Convert.ToUInt32(UserModeProfileSettingsID.DID_CMN_IUP_IMAGETYPE)),
        new SchemaField("imagequality",       'i', Convert.ToUInt32(UserModeProfileSettingsID.DID_CMN_IUP_IMAGEQUALITY)),
        new SchemaField("fgpollingfrequency", 'i', Convert.ToUInt32(UserModeProfileSettingsID.DID_CMN_IUP_FGPOLLINGFREQUENCY)),
        new SchemaField("bgpollingfrequency", 'i', Convert.ToUInt32(UserModeProfileSettingsID.DID_CMN_IUP_BGPOLLINGFREQUENCY)),
        new SchemaField("capturefrequency",   'i', Convert.ToUInt32(UserModeProfileSettingsID.DID_CMN_IUP_CAPTUREFREQUENCY)),
        new SchemaField("bandwidthlimit",     'i', Convert.ToUInt32(UserModeProfileSettingsID.DID_CMN_IUP_BANDWIDTHLIMIT))
    };


    /// <summary>
    /// Returns a new dataset per call, each with its own enumeration cursor and snapshot.
    /// </summary>
    public static IMsgSrvDataset Factory(string table, IMsgSrvReplyTarget replyTarget)
    {
          return new UserModeProfileDataset(table, replyTarget);
    }


    public static void Init(DbDirectory directory)
    {
      // Registers the table "usermodeprofile"; its column keys are the UserModeProfileSettingsID
      // values converted to uint.
      directory.RegisterDataset("usermodeprofile", Factory, UserModeProfileDataset.Schema);
    }


    public static uint GetFieldIndex(string s)
    {
      // Exact, case-sensitive name search over Schema; callers must spell names exactly as they
      // appear there.
      SchemaField f = Array.Find(Schema, field => (s == field.name));
      return f.key;
    }

    #endregion


    public UserModeProfileDataset(string table, IMsgSrvReplyTarget replyTarget)
    {
      m_table = table;
      m_replyTarget = replyTarget;
    }


    #region Download

    public int EnumStart(Record record)
    {
      m_current = -1;
      // Copying under the list lock separates this enumeration from later changes to the list.
      m_profiles = Settings.Instance.UserModeProfiles.CopyToArray();
      return HRESULT.S_OK;
    }


    public int EnumNext()
    {
      // The index is incremented before the test. With 5 profiles, calls one to five move
      // m_current to 0 through 4 and return S_OK; the sixth makes it 5 and returns S_FALSE.
      // EnumStart must come first, because m_profiles has to be set.
      if (++m_current >= m_profiles.Length)
      {
        return HRESULT.S_FALSE;
      }

      return HRESULT.S_OK;
    }


    public int GetCurrent(out Record record)
    {
      // Valid only after an EnumNext that returned S_OK; otherwise m_current is -1 or past the
      // end.
      return GetProfile(m_profiles[m_current], out record);
    }


    public int EnumEnd()
    {
      // Drops the snapshot; a new enumeration has to begin with EnumStart.
      m_profiles = null;
      return HRESULT.S_OK;
    }

    #endregion


    #region Other

    /// <summary>
    /// Assign value to one or more fields to an existing Profile.
    /// Gets the field value from the supplied record, and updates
    /// the field.
    /// </summary>
    /// <param name="record">
    /// The supplied record is subset of the overall Profile record
    /// consisting of fields that are to be changed only.
    /// 
    /// Fields included in the record parameter should be from the
    /// UserModeProfileSettingsID enum.
    /// </param>
    /// <returns></returns>
    public int SetRecord(UInt32 nFlags, Record record)
    {
      Record recordGet = new Record();
      // Delegates to SetGetRecord and discards the record it returns.
      return SetGetRecord(nFlags, record, out recordGet);
    }


    public int SetGetRecord(UInt32 nFlags, Record record, out Record recordGet)
    {
      recordGet = null;

      string key;
      // The key is read first; it selects the profile and is never written to it.
      record.GetField(GetFieldIndex("key"), out key);
      UserModeProfile profile;

      if (key != null)
      {
        // User profile indexed with "0" cannot be created or deleted
        if (key == "0")
        {
          // For "0" profile, can only update
          if ((nFlags & TM_UPDATE) == 0)
          {
            return E_INVALIDARG;
          }

          // Search for profile object using key
          profile = Settings.Instance.UserModeProfiles.ByKey(key);
          // This shouldn't fail since "0" is always present
          if (profile == null)
          {
            return E_RECORDNOTFOUND;
          }
        }
        else
        {
          // Keys other than "0", which are the built-in presets, are read-only here.
          return E_INVALIDARG;
        }

      }
      else
      {
        // At least the key field must be specified
        return E_INVALIDARG;
      }

      // SetProfile returns S_OK in every case, so on this path recordGet holds the profile as read
      // back after the changes.
      int hr = SetProfile(profile, record);
      if (HRESULT.SUCCEEDED(hr))
      {
        GetProfile(profile, out recordGet);
      }

      return hr;
    }


    public int DeleteRecord(UInt32 nFlags, Record record)
    {
      return HRESULT.E_NOTIMPL;
    }


    /// <summary>
    /// GetRecord
    /// 
    /// Get Profile By Key
    /// 
    /// </summary>
    /// <param name="record"></param>
    /// <param name="recordGet"></param>
    /// <returns></returns>
    public int GetRecord(Record record, out Record recordGet)
    {
      recordGet = null;

      string key;
      record.GetField(GetFieldIndex("key"), out key);

      // Searches a snapshot array. A key that matches no profile leaves recordGet null and returns
      // E_RECORDNOTFOUND.
      UserModeProfile profile = Settings.Instance.UserModeProfiles.CopyToArray().FirstOrDefault(prof => prof.Key == key);
      if (profile != null)
      {
        return GetProfile(profile, out recordGet);
      }

      return E_RECORDNOTFOUND;
    }


    public int EnableNotification(UInt32 nFlags, UInt32 nBitFlags, Record record)
    {
      return HRESULT.E_NOTIMPL;
    }


    /// <summary>
    /// Get a single Profile record 
    /// </summary>
    /// <param name="profile"></param>
    /// <param name="record"></param>
    /// <returns></returns>
    private int GetProfile(UserModeProfile profile, out Record record)
    {
      // Add the profile data to the record

      record = new Record();

      // All eight columns are written, read through the property getters without taking the
      // profile lock.
      record.AddField(GetFieldIndex("key"), profile.Key);
      record.AddField(GetFieldIndex("description"), profile.Description);
      record.AddField(GetFieldIndex("imagetype"), profile.ImageType);
      record.AddField(GetFieldIndex("imagequality"), profile.ImageQuality);
      record.AddField(GetFieldIndex("fgpollingfrequency"), profile.ForegroundPollingFrequency);
      record.AddField(GetFieldIndex("bgpollingfrequency"), profile.BackgroundPollingFrequency);
      record.AddField(GetFieldIndex("capturefrequency"), profile.CaptureFrequency);
      record.AddField(GetFieldIndex("bandwidthlimit"), profile.BandwidthLimit);

      return HRESULT.S_OK;
    }

    /// <summary>
    /// Set fields of a given Profile from the information
    /// defined in the record.
    /// </summary>
    /// <param name="profile"></param>
    /// <param name="record"></param>
    /// <returns></returns>
    private int SetProfile(UserModeProfile profile, Record record)
    {
      int i;
      // Only fields present in the record are applied; key and description are ignored, and absent
      // fields keep their values.
      if (record.GetField( GetFieldIndex("imagetype"), out i))
      {
        // Each assignment goes through the property setter, so an equal value does nothing and
        // each changed field raises its own notification. For example, imagequality 80 and
        // bandwidthlimit 50000 on the default custom profile (75 and -1) raise two notifications,
        // and the list re-raises each one as DID_CMN_IHS4_USERMODEPROFILES.
        profile.ImageType = i;
      }

      if (record.GetField(GetFieldIndex("imagequality"), out i))
      {
        profile.ImageQuality = i;
      }

      if (record.GetField(GetFieldIndex("fgpollingfrequency"), out i))
      {
        profile.ForegroundPollingFrequency = i;
      }

      if (record.GetField(GetFieldIndex("bgpollingfrequency"), out i))
      {
        profile.BackgroundPollingFrequency = i;
      }

      if (record.GetField(GetFieldIndex("capturefrequency"), out i))
      {
        profile.CaptureFrequency = i;
      }

      if (record.GetField(GetFieldIndex("bandwidthlimit"), out i))
      {
        profile.BandwidthLimit = i;
      }

      // Returns S_OK whether or not any field was present or changed.
      return HRESULT.S_OK;
    }

    #endregion
  }
}
