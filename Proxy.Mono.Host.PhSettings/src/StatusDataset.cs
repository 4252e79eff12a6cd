/*
 * Exposes the host's current status as a one-row message-server dataset named "hoststatus". Init
 * registers Factory and Schema with a DbDirectory, which then builds a StatusDataset per table
 * request. Reads arrive either through the enumeration sequence EnumStart, EnumNext, GetCurrent,
 * EnumEnd or through a direct GetRecord. Both paths end in GetStatus, which builds a fresh Record
 * on every call from the Status, Settings, License, WorkstationConfig and platform singletons.
 * Writes, deletes and notification requests are refused with E_NOTIMPL.
 */
using System;

using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.PrxConfig;
using PlatformInfo = Proxy.Mono.Utility.PrxPlatformInfo;

namespace Proxy.Mono.Host.PhSettings
{
  /// <summary>
  /// Values run consecutively from 1 (DID_CMN_IHT_RUNSTATE) to 28
  /// (DID_CMN_IHT9_STATUSREPORTINGSTATE), each defined as its predecessor plus one, so inserting a
  /// member shifts every later value. These numbers are not the record keys that GetStatus writes.
  /// Those keys come from Schema, which starts at 0 and splits the version into four extra columns.
  /// </summary>
  public enum StatusID
  {
    DID_CMN_IHT_RUNSTATE                                    = 1,
    DID_CMN_IHT_CONNECTNAME                                 = DID_CMN_IHT_RUNSTATE + 1,
    DID_CMN_IHT_CONNECTPROTOCOL                             = DID_CMN_IHT_CONNECTNAME + 1,
    DID_CMN_IHT_CONNECTADDRESS                              = DID_CMN_IHT_CONNECTPROTOCOL + 1,
    DID_CMN_IHT_TRAYICONSTATE                               = DID_CMN_IHT_CONNECTADDRESS + 1,
    DID_CMN_IHT2_WORKSTATIONID                              = DID_CMN_IHT_TRAYICONSTATE + 1,
    DID_CMN_IHT2_MACHINE                                    = DID_CMN_IHT2_WORKSTATIONID + 1,
    DID_CMN_IHT2_HOSTCRC                                    = DID_CMN_IHT2_MACHINE + 1,
    DID_CMN_IHT2_VERSION                                    = DID_CMN_IHT2_HOSTCRC + 1,
    DID_CMN_IHT2_USER                                       = DID_CMN_IHT2_VERSION + 1,
    DID_CMN_IHT2_TRIALEXPIRATION                            = DID_CMN_IHT2_USER + 1,
    DID_CMN_IHT2_PLATFORM                                   = DID_CMN_IHT2_TRIALEXPIRATION + 1,
    DID_CMN_IHT2_HOSTCAPS                                   = DID_CMN_IHT2_PLATFORM + 1,
    DID_CMN_IHT3_MACADDRESSES                               = DID_CMN_IHT2_HOSTCAPS + 1,
    DID_CMN_IHT4_HOSTVERSION                                = DID_CMN_IHT3_MACADDRESSES + 1,
    DID_CMN_IHT5_TRANSIENCE                                 = DID_CMN_IHT4_HOSTVERSION + 1,
    DID_CMN_IHT5_TRANSIENTHOSTRECORDINGID                   = DID_CMN_IHT5_TRANSIENCE + 1,
    DID_CMN_IHT5_SESSIONID                                  = DID_CMN_IHT5_TRANSIENTHOSTRECORDINGID + 1,
    DID_CMN_IHT6_TSCLIENTADDR                               = DID_CMN_IHT5_SESSIONID + 1,
    DID_CMN_IHT6_TSCLIENTNAME                               = DID_CMN_IHT6_TSCLIENTADDR + 1,
    DID_CMN_IHT7_DISPLAYNAME                                = DID_CMN_IHT6_TSCLIENTNAME + 1,
    DID_CMN_IHT7_AUTHENTICATED                              = DID_CMN_IHT7_DISPLAYNAME + 1,
    DID_CMN_IHT7_AUTHPACKAGENAME                            = DID_CMN_IHT7_AUTHENTICATED + 1,
    DID_CMN_IHT8_ISGATEWAYBASED                             = DID_CMN_IHT7_AUTHPACKAGENAME + 1,
    DID_CMN_IHT8_CLIENTWORKSTATIONID                        = DID_CMN_IHT8_ISGATEWAYBASED + 1,
    DID_CMN_IHT8_CLIENTPROCESSID                            = DID_CMN_IHT8_CLIENTWORKSTATIONID + 1,
    DID_CMN_IHT8_APPLICATIONID                              = DID_CMN_IHT8_CLIENTPROCESSID + 1,
    DID_CMN_IHT9_STATUSREPORTINGSTATE                       = DID_CMN_IHT8_APPLICATIONID  + 1,
  };

  internal delegate void TimerCallback(object state);

  public class StatusDataset : IMsgSrvDataset
  {
    private string m_table;
    /// <summary>
    /// True only between EnumStart and the first EnumNext that follows it; this is what limits the
    /// enumeration to a single row.
    /// </summary>
    private bool m_enumStart;
    private IMsgSrvReplyTarget m_replyTarget;

    #region Utility methods

    /// <remarks>
    /// Each column gets an
    /// Int id so that you don't have to use labels (strings) to set or
    /// get data in a record.
    /// </remarks>
    public static SchemaField[] Schema =
    {
      new SchemaField("hoststate",        'i', 0u),
      new SchemaField("connectname",      's', 1u),
      new SchemaField("connectprot",      's', 2u),
      new SchemaField("connectaddr",      's', 3u),
      new SchemaField("iconstate",        'i', 4u),
      new SchemaField("workstationid",    's', 5u),
      new SchemaField("machine",          's', 6u),
      new SchemaField("hostcrc",          'i', 7u),
      new SchemaField("version",          's', 8u),
      new SchemaField("user",             's', 9u),
      new SchemaField("trialexpiration",  'i', 10u),
      new SchemaField("platform",         's', 11u),
      new SchemaField("hostcaps",         'i', 12u),
      new SchemaField("macaddresses",     's', 13u),
      new SchemaField("major",            'i', 14u),
      new SchemaField("minor",            'i', 15u),
      new SchemaField("revision",         'i', 16u),
      new SchemaField("buildno",          'i', 17u),
      new SchemaField("transience",       'i', 18u),
      new SchemaField("transientrecid",   's', 19u),
      new SchemaField("sessionid",        'i', 20u),
      new SchemaField("TSclientaddr",     's', 21u),
      new SchemaField("TSclientname",     's', 22u),
      new SchemaField("displayName",      's', 23u),
      new SchemaField("authenticated",    's', 24u),
      new SchemaField("authPackageName",  's', 25u),
      new SchemaField("isgatewaybased",   'i', 26u),
      new SchemaField("clientwksid",      's', 27u),
      new SchemaField("clientpsid",       's', 28u),
      new SchemaField("appid",            's', 29u),
      new SchemaField("statrptstate",     'i', 30u),
    };

    /// <summary>
    /// Returns a new instance on each call, so every dataset the directory obtains carries its own
    /// enumeration flag.
    /// </summary>
    public static IMsgSrvDataset Factory(string table, IMsgSrvReplyTarget replyTarget)
    {
      return new StatusDataset(table, replyTarget);
    }


    public static void Init(DbDirectory directory)
    {
      // Binds the table name "hoststatus" to Factory and to Schema; clients address the columns by
      // the Schema keys 0 to 30.
      directory.RegisterDataset("hoststatus", Factory, StatusDataset.Schema);
    }


    public static uint GetFieldIndex(string s)
    {
      // Linear search by exact, case-sensitive name, so "TSclientaddr" resolves to 21 while
      // "tsclientaddr" matches nothing. When nothing matches, Array.Find returns the element
      // type's default, so callers must spell names exactly as in Schema.
      SchemaField f = Array.Find(Schema, field => (s == field.name));
      return f.key;
    }

    #endregion


    public StatusDataset(string table, IMsgSrvReplyTarget replyTarget)
    {
      m_table = table;
      m_replyTarget = replyTarget;
      m_enumStart = false;
    }


    #region Download

    public int EnumStart(Record record)
    {
      // Arms a single row; the record argument carries no filter and is not read.
      m_enumStart = true;
      return HRESULT.S_OK;
    }


    public int EnumNext()
    {
      // Trace: EnumStart arms the flag, EnumNext returns S_OK and clears it, GetCurrent builds the
      // row, and the next EnumNext returns S_FALSE. EnumNext called without EnumStart returns
      // S_FALSE at once.
      if (m_enumStart)
      {
        m_enumStart = false;
        return HRESULT.S_OK;
      }

      return HRESULT.S_FALSE;
    }


    public int GetCurrent(out Record record)
    {
      // Does not check the enumeration state, and each call takes a new snapshot, so two calls can
      // return different values.
      return GetStatus(out record);
    }


    public int EnumEnd()
    {
      // There is nothing to release because no snapshot is held between calls; m_enumStart is left
      // as it is.
      return HRESULT.S_OK;
    }

    #endregion


    #region Other

    public int SetRecord(UInt32 nFlags, Record record)
    {
      // The status row is read-only here: SetRecord, SetGetRecord and DeleteRecord all return
      // E_NOTIMPL.
      return HRESULT.E_NOTIMPL;
    }


    public int SetGetRecord(UInt32 nFlags, Record record, out Record recordGet)
    {
      recordGet = null;
      return HRESULT.E_NOTIMPL;
    }


    public int DeleteRecord(UInt32 nFlags, Record record)
    {
      return HRESULT.E_NOTIMPL;
    }


    public int GetRecord(Record record, out Record recordGet)
    {
      // The input record is not used as a key; any request returns the single status row.
      return GetStatus(out recordGet);
    }


    public int EnableNotification(UInt32 nFlags, UInt32 nBitFlags, Record record)
    {
      return HRESULT.E_NOTIMPL;
    }


    /// <summary>
    /// Each column is located by name through GetFieldIndex, so the AddField order need not follow
    /// Schema order; for example, version (key 8) is added after macaddresses (key 13). Values are
    /// read from the singletons at call time, and nothing is cached here.
    /// </summary>
    private int GetStatus(out Record record)
    {
      // Add the status data to the record

      record = new Record();

      // Enum-valued status properties are cast to uint to fit the 'i' columns.
      record.AddField( GetFieldIndex("hoststate"),        (uint)Status.Instance.State ) ;
      record.AddField( GetFieldIndex("connectname"),      Status.Instance.ConnectName ) ;
      record.AddField( GetFieldIndex("connectprot"),      Status.Instance.ConnectProtocol ) ;
      record.AddField( GetFieldIndex("connectaddr"),      Status.Instance.ConnectAddress ) ;
      record.AddField( GetFieldIndex("iconstate"),        (uint)Status.Instance.IconState ) ;
      // The workstation ID text is wrapped in curly braces before it is stored in the 's' column.
      record.AddField( GetFieldIndex("workstationid"),    "{" + WorkstationConfig.Instance.WorkstationId.ToString() + "}" ) ;
      record.AddField( GetFieldIndex("machine"),          PlatformInfo.Global.Handler.MachineName ) ;
      record.AddField( GetFieldIndex("hostcrc"),          Settings.Instance.Crc) ;
      record.AddField( GetFieldIndex("user"),             PlatformInfo.Global.Handler.CurrentUsername) ;
      record.AddField( GetFieldIndex("trialexpiration"),  License.Instance.TrialExpiration);
      record.AddField( GetFieldIndex("platform"),         PlatformInfo.Global.Handler.PlatformName );
      // hostcaps holds the result of the license capability check for 'C'.
      record.AddField( GetFieldIndex("hostcaps"),          License.Instance.CheckCapability('C'));
      record.AddField( GetFieldIndex("macaddresses"),     PlatformInfo.Global.Handler.MACAddresses );

      record.AddField( GetFieldIndex("version"),          Global.Version.ToString());

      record.AddField( GetFieldIndex("major"),            Global.Version.Major);
      record.AddField( GetFieldIndex("minor"),            Global.Version.Minor);
      // Note the mapping: the "revision" column receives Version.Build and "buildno" receives
      // Version.Revision. With Major 5, Minor 2, Build 100 and Revision 7, revision stores 100 and
      // buildno stores 7.
      record.AddField( GetFieldIndex("revision"),         Global.Version.Build);
      record.AddField( GetFieldIndex("buildno"),          Global.Version.Revision);

      record.AddField( GetFieldIndex("transience"),       (uint)Status.Instance.Transience ) ;
      record.AddField( GetFieldIndex("transientrecid"),   Status.Instance.TransientRecordingID ) ;
      record.AddField( GetFieldIndex("sessionid"),        Status.Instance.SessionID ) ;
      // Both terminal-services client columns are written as empty strings on every call.
      record.AddField( GetFieldIndex("TSclientaddr"),     "" ) ;
      record.AddField( GetFieldIndex("TSclientname"),     "" ) ;
      record.AddField( GetFieldIndex("displayName"),      Status.Instance.DisplayName) ;
      record.AddField( GetFieldIndex("authenticated"),    Status.Instance.AuthenticatedName) ;
      record.AddField( GetFieldIndex("authPackageName"),  Status.Instance.AuthPackageName) ;
      record.AddField( GetFieldIndex("isgatewaybased"),    Status.Instance.IsGatewayBasedConnection);
      record.AddField( GetFieldIndex("clientwksid"),        Status.Instance.ClientWorkstationID);
      // ClientProcessID is stored as text produced with the "B" format specifier.
      record.AddField( GetFieldIndex("clientpsid"),         Status.Instance.ClientProcessID.ToString("B"));
      record.AddField( GetFieldIndex("appid"),              Status.Instance.ApplicationID);
      record.AddField(GetFieldIndex("statrptstate"), (uint)Status.Instance.StatusReportingState) ;
      // Returns S_OK on every call, and the out record is filled each time.
      return HRESULT.S_OK;
    }

    #endregion
  }
}
