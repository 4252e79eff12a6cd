/*
 * Handles every message of one connection. The two context messages only update dataset_ and
 * flags_. Any other type is a command: Request opens the current dataset through the directory,
 * Execute picks the dataset call, Enumerate streams query results, and SendRow writes each record
 * as a row reply before Request sends the closing result. The dataset name stays set for later
 * commands until a new MSG_DB_DATASET replaces it.
 */
using System;
using System.Text;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Transport.MsgServer
{
    /// <summary>
    /// The request target a message server registers for its database slot; one per connection.
    /// RemoteTable sends the context first with ID 0 (MSG_DB_DATASET with the dataset name in
    /// UTF-8, MSG_DB_FLAGS with the flags as a UInt32), then the command with the request's ID
    /// and a record. The command is answered with MSG_DB_ROW messages, one per returned record,
    /// and a final MSG_RESULT; the flags apply to that one command only.
    /// </summary>
    public class DbServer : IMsgSrvRequestTarget
    {
        private DbDirectory directory_;
        private string dataset_ = "";
        private UInt32 flags_;

        public DbServer(DbDirectory directory)
        {
            directory_ = directory;
        }

        public int Request(Message request, IMsgSrvReplyTarget replyTarget)
        {
            switch (request.Type)
            {
                case Const.MSG_DB_DATASET:
                    // The whole payload is decoded as the name, including a trailing zero byte if
                    // one is sent; context messages return S_OK and send no reply.
                    dataset_ = Encoding.UTF8.GetString(request.Data);
                    return HRESULT.S_OK;

                case Const.MSG_DB_FLAGS:
                    // A payload under four bytes clears the flags instead of failing, so a
                    // two-byte payload gives 0; bytes past the first four are ignored.
                    flags_ = request.Size >= 4 ? BitConverter.ToUInt32(request.Data, 0) : 0;
                    return HRESULT.S_OK;
            }

            // The flags are taken and cleared before the command runs, so even a failing or
            // unknown command consumes them and the next command starts from 0.
            UInt32 flags = flags_;
            flags_ = 0;

            int result;
            IMsgSrvDataset dataset = directory_.OpenDataset(dataset_, replyTarget);
            if (dataset == null)
            {
                Log.WriteError(0x10000UL, "Request 0x{0:X} for unknown dataset ({1})", request.Type, dataset_);
                result = HRESULT.E_DBSERVER_QUERY_UNKNOWN_DATASET;
            }
            else
            {
                result = Execute(dataset, request, flags, replyTarget);
            }

            Log.WriteInfo(0x10000UL, "Request 0x{0:X} on dataset ({1}) result 0x{2:X}", request.Type, dataset_, result);
            // Every command, failed or not, ends with one MSG_RESULT under its ID after any rows;
            // Request returns what Reply returns, not the command's result.
            return replyTarget.Reply(new Message(request.ID, Const.MSG_RESULT, BitConverter.GetBytes(result)));
        }

        /// <summary>
        /// Query, set and delete calls return directly, while the two get calls fall through so
        /// that a fetched record can be sent as a row first.
        /// </summary>
        private int Execute(IMsgSrvDataset dataset, Message request, UInt32 flags, IMsgSrvReplyTarget replyTarget)
        {
            var record = new Record(request.Data);
            Record recordGet;
            int result;

            switch (request.Type)
            {
                case Const.MSG_DB_QUERY:
                case Const.MSG_DB_QUERYEX:
                    return Enumerate(dataset, record, request.ID, replyTarget);

                case Const.MSG_DB_SET:
                    return dataset.SetRecord(flags, record);

                case Const.MSG_DB_SET_GET:
                    result = dataset.SetGetRecord(flags, record, out recordGet);
                    break;

                case Const.MSG_DB_GET:
                    result = dataset.GetRecord(record, out recordGet);
                    break;

                case Const.MSG_DB_DELETE:
                case Const.MSG_DB_DELETEEX:
                    return dataset.DeleteRecord(flags, record);

                default:
                    return HRESULT.E_DBSERVER_REQUEST_UNKNOWN_TYPE;
            }

            // A successful get that yields no record is answered with the result alone.
            if (HRESULT.SUCCEEDED(result) && recordGet != null)
            {
                SendRow(recordGet, request.ID, replyTarget);
            }
            return result;
        }

        /// <summary>
        /// EnumStart's S_FALSE means there are no rows; a failing GetCurrent ends the rows with its
        /// code.
        /// </summary>
        private int Enumerate(IMsgSrvDataset dataset, Record filter, UInt32 ID, IMsgSrvReplyTarget replyTarget)
        {
            // A failing start returns at once with no EnumEnd; every other path ends with exactly
            // one EnumEnd.
            int result = dataset.EnumStart(filter);
            if (HRESULT.FAILED(result))
            {
                return result;
            }

            if (result == HRESULT.S_OK)
            {
                // Any EnumNext value other than S_OK ends the rows and is then dropped, so even a
                // failing EnumNext ends the command with S_OK.
                while (dataset.EnumNext() == HRESULT.S_OK)
                {
                    Record row;
                    int hr = dataset.GetCurrent(out row);
                    if (HRESULT.FAILED(hr))
                    {
                        dataset.EnumEnd();
                        return hr;
                    }
                    if (hr == HRESULT.S_OK && row != null)
                    {
                        SendRow(row, ID, replyTarget);
                    }
                }
            }

            dataset.EnumEnd();
            return HRESULT.S_OK;
        }

        private static void SendRow(Record row, UInt32 ID, IMsgSrvReplyTarget replyTarget)
        {
            replyTarget.Reply(new Message(ID, Const.MSG_DB_ROW, row.Data));
        }

        #region Logging
        InstanceLogger instanceLogger;
        InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null) { instanceLogger = new InstanceLogger(Debug.Log, this); }
                return instanceLogger;
            }
        }
        #endregion Logging
    }
}
