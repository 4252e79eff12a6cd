/*
 * Runs requests against one remote dataset through a MessageServer and blocks until the reply
 * stream ends. ExecRequest calls ExecRequestAsynch, which gets a message ID for this instance as
 * reply target and then sends the request through IssueRequest, and then waits on an auto-reset
 * event. Reply receives the server's messages on the other side: it adds rows to the current
 * record set or to m_RecordOut, and on a result, a disconnect or an unknown type it stores
 * m_Result and signals the event. All per-request state lives in fields, so overlapping requests
 * on one instance would share it. SetDataset must run first, because every request sends
 * m_Dataset.
 */
using System;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.SymeVio;

using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Proxy.Mono.Transport.MsgServer
{
    public class RemoteTable : IMsgSrvReplyTarget
    {
        private MessageServer m_MessageServer;
        private string m_Database;
        private string m_Table;
        private string m_Dataset;
        /// <summary>
        /// Reply sets this event, and so do the early-failure paths; Wait consumes the signal.
        /// </summary>
        private EventWaitHandle m_hDone;
        /// <summary>
        /// Reply uses the current request code to decide where an incoming row goes.
        /// </summary>
        private UInt32 m_Request;
        /// <summary>
        /// ExecRequestAsynch writes this field when sending, and Reply overwrites it with the
        /// server's result.
        /// </summary>
        private int m_Result;

        private UInt32 m_Flags;
        private Record m_Record;

        private Record m_RecordOut;
        /// <summary>
        /// This is non-null only while a query runs, so rows that arrive after it is cleared are
        /// dropped.
        /// </summary>
        private RecordSet m_CurrentRecordSet;

        public RemoteTable(MessageServer messageserver)
        {
            m_MessageServer = messageserver;
            m_hDone = new EventWaitHandle(false, EventResetMode.AutoReset);
            m_Record = new Record();
            m_Result = HRESULT.S_OK;
        }
        public object ReplyTarget { get; set; }

        #region Public API

        /// <summary>
        /// For example, ("Db", "Users") gives "Db\Users", and an empty table gives just "Db". A
        /// null table throws on Length.
        /// </summary>
        public void SetDataset(string database, string table)
        {
            m_Database = database;
            m_Table = table;
            m_Dataset = database;
            if (table.Length > 0)
            {
                m_Dataset += @"\";
                m_Dataset += table;
            }
        }
        public int Result { get { return m_Result; } }

        public async Task<int> SetRecordAsync(UInt32 flags, Record record)
        {
            m_Flags = flags;
            m_Record = new Record(record);
            int result = await Task.Factory.StartNew(() => ExecRequest(Const.MSG_DB_SET)).ConfigureAwait(false);
            // A send or wait failure from ExecRequest is returned as is. Otherwise the caller gets
            // the result the server sent in MSG_RESULT.
            return HRESULT.FAILED(result) ? result : m_Result;
        }

        public async Task<Record> SetGetRecordAsync(UInt32 flags, Record record)
        {
            m_Flags = flags;
            m_Record = new Record(record);
            m_RecordOut = new Record();
            // The ExecRequest result is discarded here. If no row arrived, the caller gets the
            // empty Record created above.
            await Task.Factory.StartNew(() => ExecRequest(Const.MSG_DB_SET_GET)).ConfigureAwait(false);
            return m_RecordOut;
        }

        /// <summary>
        /// Unlike EnumerateImp, this returns the record set even when the request failed. Clearing
        /// the field afterwards stops late rows from being added.
        /// </summary>
        public async Task<RecordSet> EnumerateAsync(Record record = null)
        {
            m_Record = new Record(record);
            m_CurrentRecordSet = new RecordSet();
            await Task.Factory.StartNew(() => ExecRequest(Const.MSG_DB_QUERY)).ConfigureAwait(false);
            var rs = m_CurrentRecordSet;
            m_CurrentRecordSet = null;
            return rs;
        }

        /// <summary>
        /// Reuses the current m_Record after calling Reset on it, instead of building a record from
        /// an argument.
        /// </summary>
        public int Enumerate(out RecordSet recordset)
        {
            if (m_Record != null)
            {
                m_Record.Reset();
            }

            return EnumerateImp(Const.MSG_DB_QUERY, out recordset);
        }

        public int EnumerateEx(Record record, out RecordSet recordset)
        {
            m_Record = new Record(record);
            return EnumerateImp(Const.MSG_DB_QUERYEX, out recordset);
        }
        #endregion Public API

        #region Implementation

        /// <summary>
        /// The recordset stays null only if ExecRequest fails. If sending succeeded but the server
        /// reported a failure, the rows gathered so far are still returned, together with that
        /// failure in m_Result.
        /// </summary>
        private int EnumerateImp(UInt32 request, out RecordSet recordset)
        {
            recordset = null;
            m_CurrentRecordSet = new RecordSet();
            if (HRESULT.SUCCEEDED(ExecRequest(request)))
            {
                recordset = m_CurrentRecordSet;
            }
            m_CurrentRecordSet = null;
            return m_Result;
        }

        private int ExecRequest(UInt32 request)
        {
            // On an early failure there is no wait. The event was already set, and it stays
            // signaled until the next request resets it.
            int result = ExecRequestAsynch(request);
            if (HRESULT.FAILED(result))
            {
                return result;
            }
            return Wait();
        }

        private int ExecRequestAsynch(UInt32 request)
        {
            m_Request = request;
            // Clears any signal left by an earlier failure path, so Wait blocks until this request
            // finishes.
            m_hDone.Reset();

            UInt32 nID;
            // Passes this instance as the IMsgSrvReplyTarget and receives nID, which is sent only
            // on the final message of the request.
            m_Result = m_MessageServer.RequestMessageID(this, out nID);
            if (HRESULT.FAILED(m_Result))
            {
                m_hDone.Set();
                return m_Result;
            }

            m_Result = IssueRequest(nID);
            if (HRESULT.FAILED(m_Result))
            {
                m_hDone.Set();
                return m_Result;
            }
            return HRESULT.S_OK;
        }

        private int IssueRequest(UInt32 nID)
        {
            int result = HRESULT.S_OK;
            // Preamble messages go out with ID 0: flags if the request uses them, then the dataset
            // name, then the request itself with nID and the record data. Each send runs only if
            // the previous one succeeded.
            switch (m_Request)
            {
                case Const.MSG_DB_QUERY:
                case Const.MSG_DB_QUERYEX:
                    result = SendMessage(0, Const.MSG_DB_DATASET, Encoding.UTF8.GetBytes(m_Dataset));
                    if (HRESULT.SUCCEEDED(result))
                        result = SendMessage(nID, m_Request, m_Record.Data);
                    break;

                case Const.MSG_DB_SET:
                case Const.MSG_DB_SET_GET:
                    // BitConverter writes the four flag bytes in machine byte order.
                    result = SendMessage(0, Const.MSG_DB_FLAGS, BitConverter.GetBytes(m_Flags));
                    if (HRESULT.SUCCEEDED(result))
                        result = SendMessage(0, Const.MSG_DB_DATASET, Encoding.UTF8.GetBytes(m_Dataset));
                    if (HRESULT.SUCCEEDED(result))
                        result = SendMessage(nID, m_Request, m_Record.Data);
                    break;

                // GET and DELETE send no flags message; DELETEEX starts with one.
                case Const.MSG_DB_DELETE:
                case Const.MSG_DB_GET:
                case Const.MSG_DB_DELETEEX:
                    if (m_Request == Const.MSG_DB_DELETEEX)
                    {
                        result = SendMessage(0, Const.MSG_DB_FLAGS, BitConverter.GetBytes(m_Flags));
                    }
                    if (HRESULT.SUCCEEDED(result))
                        result = SendMessage(0, Const.MSG_DB_DATASET, Encoding.UTF8.GetBytes(m_Dataset));
                    if (HRESULT.SUCCEEDED(result))
                        result = SendMessage(nID, m_Request, m_Record.Data);
                    break;

                case Const.MSG_DB_NOTIFICATION:
                    result = SendMessage(0, Const.MSG_DB_FLAGS, BitConverter.GetBytes(m_Flags));
                     if (HRESULT.SUCCEEDED(result))
                        result = SendMessage(0, Const.MSG_DB_DATASET, Encoding.UTF8.GetBytes(m_Dataset));
                    if (HRESULT.SUCCEEDED(result))
                        result = SendMessage(nID, m_Request, m_Record.Data);
                    break;

                // Any other request code fails with a fixed code, which is also stored in
                // m_Result.
                default:
                    result = m_Result = unchecked((int)0x80070057);
                    break;
            }
            // The log line is written whether the request succeeded or failed.
            Log.WriteInfo(0x10000UL, "RemoteTable({0})::IssueRequest nRequest=0x{1:X} nID={2} (0x{3:X}) {4}",
                m_Dataset, m_Request, nID, nID, HRESULT.FAILED(result) ? "FAILED" : "SUCCESS");
            return result;
        }

        private int SendMessage(UInt32 nID, UInt32 nRequest, byte[] pData)
        {
            var msg = new Message(nID, Message.MakeSlotCommand((uint)Const.MSG_SLOT_DB, nRequest), pData);

            return m_MessageServer.Request(msg);
        }

        /// <summary>
        /// WaitOne without a timeout blocks until Reply or a failure path sets the event.
        /// </summary>
        private int Wait()
        {
            if (!m_hDone.WaitOne())
            {
                return unchecked((int)0x8A0F010C);
            }
            return HRESULT.S_OK;
        }
        #endregion

        #region IMsgSrvReplyTarget Members

        /// <summary>
        /// Called for each reply message, and it always returns S_OK. Only a result, a disconnect
        /// or an unknown type ends the wait; rows do not.
        /// </summary>
        public int Reply(Message message)
        {
            switch (message.Type)
            {
                case Const.MSG_RESULT: // Got the end-of-response message.
                    m_Result = message.Result;
                    Log.WriteInfo(0x10000UL, "RemoteTable({0})::Reply nRequest=0x{1:X} received result 0x{2:X}",
                        m_Dataset, m_Request, m_Result);
                    m_hDone.Set();
                    break;

                case Const.MSG_ERR_DISCONNECT:
                    Log.WriteError(0x10000UL, "RemoteTable({0})::Reply nRequest=0x{1:X} received unexpected disconnect",
                        m_Dataset, m_Request);
                    // Stores a fixed failure code and releases the waiting request.
                    m_Result = unchecked((int)0x8A0F0212);
                    m_hDone.Set();
                    break;

                case Const.MSG_DB_ROW: // Got one row of records.
                    Log.WriteError(0x10000UL, "RemoteTable({0})::Reply nRequest=0x{1:X} received a row",
                        m_Dataset, m_Request);
                    // Query requests add each row to the record set. Any other request passes the
                    // row to SetRecordData on m_RecordOut, creating it first if it is null.
                    if (m_Request == Const.MSG_DB_QUERY || m_Request == Const.MSG_DB_QUERYEX)
                    {
                        // Append rows onto the recordset.
                        if (m_CurrentRecordSet != null)
                        {
                            m_CurrentRecordSet.Add(new Record(message.Data));
                        }
                    }
                    else
                    {
                        if (m_RecordOut == null)
                        {
                            m_RecordOut = new Record();
                        }
                        m_RecordOut.SetRecordData(message.Data);
                    }
                    break;

                default:
                    Log.WriteError(0x10000UL, "RemoteTable({0})::Reply nRequest=0x{1:X} received unexpected message type {2}",
                        m_Dataset, m_Request, message.Type);
                    // An unknown type ends the wait with a fixed failure code.
                    m_Result = unchecked((int)0x8A0F0210);
                    m_hDone.Set();
                    break;
            }
            return HRESULT.S_OK;
        }
        public int ReplyTargetID(out int ID)
        {
            // Every instance reports ID 0.
            ID = 0;
            return HRESULT.S_OK;
        }
        #endregion

        #region Logging
        InstanceLogger instanceLogger;
        /// <summary>
        /// The logger is created on first use and bound to this instance.
        /// </summary>
        InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null) { instanceLogger = new InstanceLogger(Proxy.Debug.Log, this); }
                return instanceLogger; 
            }
        }

        #endregion Logging 
    }
}
