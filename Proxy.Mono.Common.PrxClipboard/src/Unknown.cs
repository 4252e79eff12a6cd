/*
 * Exposes the clipboard held by a connection to a remote peer through the message server's
 * database interface, and moves clipboard contents between peers over RPC. Two read-only datasets
 * are registered by name: "format" yields one record per available format, and "data" yields the
 * bytes of one format split into 8192-byte records. Each dataset reaches the clipboard by casting
 * its reply target's ReplyTarget to ClipboardMessageServer and reading its DataObject, so
 * PutClipboard must set that object before the peer enumerates. Enumeration runs EnumStart, then
 * EnumNext followed by GetCurrent until EnumNext returns S_FALSE, then EnumEnd. The server sets a
 * flag after each successful message and clears it once on the next start, stop or disconnect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Proxy.Mono.Common.PrxClipboard;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Common.PrxDataObject;

using Proxy.Mono.Transport.MsgServer;

namespace Proxy
{
    /// <summary>
    /// Holds one shared logger; each ClipboardMessageServer wraps it in its own InstanceLogger.
    /// </summary>
    static class Debug
    {
        public static Proxy.Mono.Utility.SymeVio.Logger Log =
            new Proxy.Mono.Utility.SymeVio.Logger("PhServer");
    }
}

namespace Proxy.Mono.Common.PrxClipboard
{
    public class ClipboardDataDataset : IMsgSrvDataset
    {
        /// <summary>
        /// Maximum bytes per record; for example 20000 bytes are returned as chunks of 8192, 8192
        /// and 3616.
        /// </summary>
        private const int kSizeChunk = 8192;

        private string m_table;
        private ProxyDataObject dataobject_;
        /// <summary>
        /// Clipboard format id taken from the table name, or the locally registered id when the
        /// table names a format.
        /// </summary>
        private UInt32 cf_;
        private string formatname_;
        /// <summary>
        /// Bytes not yet handed out by EnumNext; it starts at the full length and drops by one
        /// chunk per call.
        /// </summary>
        private Int32 sizebytes_;
        /// <summary>
        /// Offset in data_ of the chunk that GetCurrent returns.
        /// </summary>
        private Int32 current_;
        /// <summary>
        /// Offset where the following chunk begins.
        /// </summary>
        private Int32 next_;
        /// <summary>
        /// Length of the chunk at current_.
        /// </summary>
        private Int32 chunk_;
        private byte[] data_;
        private IMsgSrvReplyTarget m_replyTarget;

        /// <summary>
        /// The table name is either "&lt;id&gt;" or "&lt;id&gt;\&lt;name&gt;". UInt32.Parse throws
        /// on an empty or non-numeric id. For an id above 0xc000, when a name follows, the id is
        /// replaced by the value RegisterFormat returns for that name on the connection's data
        /// object.
        /// </summary>
        public ClipboardDataDataset(string table, IMsgSrvReplyTarget replyTarget)
        {
            this.m_table = table;
            m_replyTarget = replyTarget;
            //
            var tables = table.Split('\\');
            cf_ = UInt32.Parse(tables[0]);
            if (cf_ > 0xc000 && tables.Count() > 1)
            {
                cf_ = GetDataObject().RegisterFormat(tables[1]);
            }
        }

        /// <summary>
        /// Matches the DatasetFactory delegate, so a new dataset is built for each table that is
        /// requested.
        /// </summary>
        public static IMsgSrvDataset Factory(string table, IMsgSrvReplyTarget replyTarget)
        {
            return new ClipboardDataDataset(table, replyTarget);
        }

        /// <summary>
        /// Registers this dataset under "data" with the data schema so that DbDirectory can build
        /// it from a table request.
        /// </summary>
        public static void Init(DbDirectory directory)
        {
            directory.RegisterDataset("data",
                    new DatasetFactory(Factory),
                    ProxyDataObject.ClipboardDataSchema);
        }

        /// <summary>
        /// Finds the schema entry by a linear search on its name and returns its key, which is used
        /// as the field index in records.
        /// </summary>
        public static UInt32 GetFieldIndex(string s)
        {
            return Array.Find(ProxyDataObject.ClipboardDataSchema,
                f => (s == f.name)).key;
        }

        /// <summary>
        /// Reads DataObject at the time of the call, so results reflect whatever the server holds
        /// now. A null ReplyTarget casts to null and gives null here. A target of any other type
        /// makes the cast throw.
        /// </summary>
        protected ProxyDataObject GetDataObject()
        {
            var cbServer = (ClipboardMessageServer)m_replyTarget.ReplyTarget;

            if (cbServer == null)
                return null;

            return cbServer.DataObject;
        }

        /// <summary>
        /// Fetches the whole byte array for cf_ once. Returns E_FAIL when there is no data object
        /// or RetrieveData gives null, S_FALSE when the array is empty, and S_OK otherwise. The
        /// record argument is not used.
        /// </summary>
        public int EnumStart(Record record)
        {
            ProxyDataObject dataobject = GetDataObject();
            if (dataobject == null)
                return HRESULT.E_FAIL;

            data_ = dataobject.RetrieveData(cf_);
            if (data_ == null)
                return HRESULT.E_FAIL;

            sizebytes_ = data_.Count();
            next_ = 0;
            if (sizebytes_ > 0)
                return HRESULT.S_OK;

            return HRESULT.S_FALSE;
        }
        /// <summary>
        /// Moves the window one chunk forward. With 20000 bytes, the first call sets current_ 0 and
        /// chunk_ 8192, the second 8192 and 8192, and the third 16384 and 3616. The fourth call
        /// finds sizebytes_ at 0 and returns S_FALSE.
        /// </summary>
        public int EnumNext()
        {
            if (sizebytes_ > 0)
            {
                Int32 chunk = Math.Min(sizebytes_, kSizeChunk);
                current_ = next_;
                chunk_ = chunk;
                next_ += chunk;
                sizebytes_ -= chunk;
                return HRESULT.S_OK;
            }

            return HRESULT.S_FALSE;
        }
        /// <summary>
        /// Returns the chunk chosen by the latest EnumNext. Returns S_FALSE if EnumStart never
        /// stored any data.
        /// </summary>
        public int GetCurrent(out Record record)
        {
            record = null;
            if (data_ != null)
            {
                return GetData(data_, current_, chunk_, out record);
            }
            return HRESULT.S_FALSE;
        }
        /// <summary>
        /// Clears only dataobject_.
        /// </summary>
        public int EnumEnd()
        {
            dataobject_ = null;
            return HRESULT.S_OK;
        }

        /// <summary>
        /// Each write, delete, lookup and notification call returns E_NOTIMPL, so the dataset can
        /// only be enumerated.
        /// </summary>
        public int SetRecord(UInt32 nFlags, Record record)
        {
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
            recordGet = null;
            return HRESULT.E_NOTIMPL;
        }
        public int EnableNotification(UInt32 nFlags, UInt32 nBitFlags, Record record)
        {
            return HRESULT.E_NOTIMPL;
        }

        /// <summary>
        /// Puts a copy of the current chunk into the "data" field. The slice is taken from data_,
        /// current_ and chunk_, the same values GetCurrent passes in.
        /// </summary>
        private int GetData(byte[] data, Int32 start, Int32 n, out Record record)
        {
            record = new Record();
            record.AddField(ClipboardDataDataset.GetFieldIndex("data"),
                new ArraySegment<byte>(data_, current_, chunk_).ToArray());
            return HRESULT.S_OK;
        }
    }
}

namespace Proxy.Mono.Common.PrxClipboard
{
    /// <summary>
    /// Lists the formats that the connection's data object offers. Each format becomes one record
    /// with its id, name, aspect, tymed and size.
    /// </summary>
    public class ClipboardFormatDataset : IMsgSrvDataset
    {
        private string m_table;
        private ProxyDataObject dataobject_;
        /// <summary>
        /// Format id paired with its FormatEtc, filled in by each successful EnumNext.
        /// </summary>
        private KeyValuePair<UInt32, FormatEtc> current_;
        private IMsgSrvReplyTarget m_replyTarget;

        public ClipboardFormatDataset(string table, IMsgSrvReplyTarget replyTarget)
        {
            this.m_table = table;
            m_replyTarget = replyTarget;
        }

        public static IMsgSrvDataset Factory(string table, IMsgSrvReplyTarget replyTarget)
        {
            return new ClipboardFormatDataset(table, replyTarget);
        }

        public static void Init(DbDirectory directory)
        {
            directory.RegisterDataset("format",
                    new DatasetFactory(Factory),
                    ProxyDataObject.ClipboardFormatSchema);
        }

        public static UInt32 GetFieldIndex(string s)
        {
            return Array.Find(ProxyDataObject.ClipboardFormatSchema,
                f => (s == f.name)).key;
        }

        protected ProxyDataObject GetDataObject()
        {
            ClipboardMessageServer cbServer =
                (ClipboardMessageServer)m_replyTarget.ReplyTarget;

            if (cbServer == null)
                return null;

            return cbServer.DataObject;
        }

        // Start enumerating formats
        public int EnumStart(Record record)
        {
            // Keeps the data object for the whole enumeration. BeginEnumFormats is called before
            // any EnumNext. With no data object this returns S_FALSE, whereas the data dataset
            // returns E_FAIL.
            dataobject_ = GetDataObject();
            if (dataobject_ != null)
            {
                dataobject_.BeginEnumFormats();
                return HRESULT.S_OK;
            }
            return HRESULT.S_FALSE;
        }
        // Move to the next format
        public int EnumNext()
        {
            if (dataobject_ != null)
            {
                // EnumNext on the data object returns false once no formats are left, which ends
                // the enumeration.
                if (!dataobject_.EnumNext(out current_))
                    return HRESULT.S_FALSE;
                return HRESULT.S_OK;
            }
            return HRESULT.S_FALSE;
        }
        // Return an IDb record corresponding to this Format
        public int GetCurrent(out Record record)
        {
            record = null;
            if (dataobject_ != null)
            {
                return GetFormat(current_, out record);
            }
            return HRESULT.S_FALSE;
        }
        // Finish enumerating formats
        public int EnumEnd()
        {
            dataobject_ = null;
            return HRESULT.S_OK;
        }

        public int SetRecord(UInt32 nFlags, Record record)
        {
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
            recordGet = null;
            return HRESULT.E_NOTIMPL;
        }

        public int EnableNotification(UInt32 nFlags, UInt32 nBitFlags, Record record)
        {
            return HRESULT.E_NOTIMPL;
        }

        /// <summary>
        /// The pair's key goes into "format"; the FormatEtc's name, aspect, tymed and size fill the
        /// other four schema fields.
        /// </summary>
        private int GetFormat(KeyValuePair<uint, FormatEtc> current, out Record record)
        {
            record = new Record();
            record.AddField(ClipboardFormatDataset.GetFieldIndex("format"), current.Key);
            record.AddField(ClipboardFormatDataset.GetFieldIndex("formatname"), current.Value.name_);
            record.AddField(ClipboardFormatDataset.GetFieldIndex("aspect"), current.Value.aspect_);
            record.AddField(ClipboardFormatDataset.GetFieldIndex("tymed"), current.Value.tymed_);
            record.AddField(ClipboardFormatDataset.GetFieldIndex("sizebytes"), current.Value.size_);
            return HRESULT.S_OK;
        }
    }
}

namespace Proxy.Mono.Common.PrxClipboard
{
    /// <summary>
    /// Implements a PM message server for clipboard replication.
    /// Instantiated by ClipboardMessageServerListener when a connection request comes in.
    /// </summary>
    public class ClipboardMessageServer : MessageServer
    {
        UInt32 m_nCurrentMessageID;
        private PrxCriticalSection m_sec = new PrxCriticalSection();

        /// <summary>
        /// Set after each successful GetMessage or PutMessage. OnRequestStart, OnRequestStop and
        /// OnDisconnect clear it and call StopClipboard once.
        /// </summary>
        bool m_bStopClipboardArmed;

        /// <summary>
        /// Registers with the manager singleton, which OnDisconnect undoes. RPC and DB requests are
        /// routed to servers over ClipboardServer's shared directories, so DB requests reach the
        /// datasets registered there.
        /// </summary>
        public ClipboardMessageServer(System.Guid? appSpecificProcessId = null) : base(appSpecificProcessId)
        {
            ClipboardMessageServerManager.Instance.RegisterMessageServer(this);
            //
            RegisterRequestTarget(TransportType.RPC, 
                new RpcServer(ClipboardServer.Instance.RpcDirectory));
            RegisterRequestTarget(TransportType.DB,
                new DbServer(ClipboardServer.Instance.DbDirectory));

            AutoStop = false;
        }

        public Guid ID
        {
            get;
            set;
        }

        /// <summary>
        /// Sends the GetClipboard RPC first. Only if that succeeds is the rest handed to the
        /// singleton's ClipboardServices.GetClientClipboard; otherwise the RPC's failure code is
        /// returned.
        /// </summary>
        public async Task<int> GetClipboard()
        {
            int hr = HRESULT.S_OK;
            if (HRESULT.SUCCEEDED(hr = await new RpcClient(this, RpcMessage.GetClipboard).InvokeAsync()
                .ConfigureAwait(continueOnCapturedContext: false)))
            {
                return await ClipboardServer.Instance.ClipboardServices.GetClientClipboard(this);
            }
            return hr;
        }
        /// <summary>
        /// Same as the overload above, but uses the given ClipboardServices instead of the
        /// singleton's.
        /// </summary>
        public async Task<int> GetClipboard(ClipboardServices clpService)
        {
            int hr = HRESULT.S_OK;
            if (HRESULT.SUCCEEDED(hr = await new RpcClient(this, RpcMessage.GetClipboard).InvokeAsync()
                .ConfigureAwait(continueOnCapturedContext: false)))
            {
                return await clpService.GetClientClipboard(this);
            }
            return hr;
        }
        /// <summary>
        /// The captured clipboard is stored in DataObject before the PutClipboard RPC is sent. The
        /// datasets read that property when the peer enumerates formats and data. If capture fails,
        /// its code is returned and no RPC is sent.
        /// </summary>
        public async Task<int> PutClipboard()
        {
            ProxyDataObject dataobject;
            int hr = HRESULT.S_OK;
            if (HRESULT.SUCCEEDED(hr = ClipboardServer.Instance.ClipboardServices.CaptureLocalClipboard(out dataobject)))
            {
                this.DataObject = dataobject;
                return await new RpcClient(this, RpcMessage.PutClipboard).InvokeAsync()
                    .ConfigureAwait(continueOnCapturedContext: false);

            }
            return hr;
        }
        /// <summary>
        /// Same as PutClipboard(), but captures through the given ClipboardServices.
        /// </summary>
        public async Task<int> PutClipboard(ClipboardServices clpService)
        {
            ProxyDataObject dataobject;
            int hr = HRESULT.S_OK;
            if (HRESULT.SUCCEEDED(hr = clpService.CaptureLocalClipboard(out dataobject)))
            {
                this.DataObject = dataobject;
                return await new RpcClient(this, RpcMessage.PutClipboard).InvokeAsync()
                    .ConfigureAwait(continueOnCapturedContext: false);

            }
            return hr;
        }

        public bool AutoShareClipboard { get; set; }
        /// <summary>
        /// With input control, this only requests incoming start. Without it, incoming is stopped,
        /// the outgoing stream is reset and a medium stop sequence is sent.
        /// </summary>
        public void EnableClipboard(bool HasInputControl)
        {
            if (HasInputControl)
                 application.RequestStartIncoming();
            else
            {
                application.RequestStopIncoming();
                application.ResetOutgoingStream();
                application.SendMediumStopSequence();
            }
        }

        /// <summary>
        /// Makes ReplyTarget this server. The datasets cast ReplyTarget back to
        /// ClipboardMessageServer to find DataObject.
        /// </summary>
        protected override void OnConnect()
        {
            // We want to initiate the RPC
            this.ReplyTarget = this;
        }

        /// <summary>
        /// Clears the flag armed by earlier traffic before starting. Only the server side requests
        /// incoming start and clears m_Stopped.
        /// </summary>
        protected override void OnRequestStart()
        {
            if (m_bStopClipboardArmed)
            {
                m_bStopClipboardArmed = false;
                int hr = StopClipboard();
                Log.WriteInfo(0x8000UL,
                    "CClipboardMessageServer::OnRequestStop attempted to call StopClipboard(), and got {0:X}", hr);
            }

            if (IsServer)
            {
                application.RequestStartIncoming();
                m_Stopped = false;
            }
        }

        protected override void OnRequestStop()
        {
            if (m_bStopClipboardArmed)
            {
                m_bStopClipboardArmed = false;
                int hr = StopClipboard();
                Log.WriteInfo(0x8000UL,
                    "CClipboardMessageServer::OnRequestStop attempted to call StopClipboard(), and got {0:X}", hr);
            }
        }

        /// <summary>
        /// The unregister call balances the registration made in the constructor, whether or not
        /// the flag was armed.
        /// </summary>
        protected override void OnDisconnect()
        {
            int hr = HRESULT.E_FAIL;
            if (m_bStopClipboardArmed)
            {
                m_bStopClipboardArmed = false;
                hr = StopClipboard();
                Log.WriteInfo(0x8000UL,
                    "CClipboardMessageServer::OnDisconnect attempted to call StopClipboard(), and got {0:X}", hr);
            }

            ClipboardMessageServerManager.Instance.UnregisterMessageServer(this);
        }

        /// <summary>
        /// Arms the stop flag only when the base call succeeds; a failed read leaves it unchanged.
        /// </summary>
        protected override int GetMessage(ref Message message)
        {
            int hr = base.GetMessage(ref message);

            if (HRESULT.SUCCEEDED(hr))
                m_bStopClipboardArmed = true;

            return hr;
        }

        protected override int PutMessage(Message message)
        {
            int hr = base.PutMessage(message);

            if (HRESULT.SUCCEEDED(hr))
                m_bStopClipboardArmed = true;

            return hr;
        }

        /// <summary>
        /// Returns 0 without any other work, so the callers above always log 0.
        /// </summary>
        private int StopClipboard()
        {
            return 0;
        }
        public ProxyDataObject DataObject { get; set; }

        private Proxy.Mono.Utility.SymeVio.InstanceLogger instanceLogger;

        /// <summary>
        /// Creates the InstanceLogger on first use, wrapping the shared Debug.Log with this server
        /// instance.
        /// </summary>
        private Proxy.Mono.Utility.SymeVio.InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null)
                    instanceLogger = new Proxy.Mono.Utility.SymeVio.InstanceLogger(Debug.Log, this);
                return instanceLogger;
            }
        }
    } // ClipboardMessageServer
} // namespace PrxClipboard

namespace Proxy.Mono.Common.PrxClipboard
{
    /// <summary>
    /// Implements an instantiatable message server listener for clipboard replication messages.
    /// ClipboardMessageServer's are instantiated in response to connect requests by clients.
    /// </summary>
    public class ClipboardMessageServerListener : MessageServerListener
    {
        /// <summary>
        /// Builds a new server for each incoming connection, with no app-specific process id.
        /// </summary>
        protected override MessageServer CreateMessageServer()
        {
            return new ClipboardMessageServer();
        }
    }
} // namespace PrxClipboard
