/*
 * Shared constants for the message-server transport: protocol versions, message type codes, slot
 * numbers, dataset flag bits, RPC parameter type tags and header sizes in bytes. RemoteTable
 * builds each outgoing command from MSG_SLOT_DB plus a MSG_DB_* request code. Its Reply method
 * treats MSG_RESULT, MSG_ERR_DISCONNECT and MSG_DB_ROW as the reply types it routes.
 */
using System;

namespace Proxy.Mono.Transport.MsgServer
{
    public class Const
    {
        // Message Server.
        public const UInt32 MSG_VERSION = 2;

        // RPC.
        public const UInt32 RPC_VERSION = 1;
        public const UInt32 RPC_MIN_VERSION = 1;

        /// <summary>
        /// RemoteTable.Reply takes this type as the end of a response and uses the message's Result
        /// as the request's outcome.
        /// </summary>
        public const UInt32 MSG_RESULT = 0x00008000;
        public const UInt32 MSG_ERR_DISCONNECT = 0x00008001; // Sent to Reply() when server disconnects.

        /// <summary>
        /// Message.MakeSlotCommand pairs a slot number with a request code. RemoteTable uses
        /// MSG_SLOT_DB for all of its messages.
        /// </summary>
        public const int MSG_SLOT_DB = 1;
        public const int MSG_SLOT_RPC = 2;

        public const UInt32 MSG_SLOT_GATEWAY_01 = 193;
        public const UInt32 MSG_SLOT_GATEWAY_02 = 194;

        public const UInt32 MSG_RPC_CMD_INVOKE = 0x00000000;

        /// <summary>
        /// The database request codes all share 0x0001 in the upper 16 bits. MSG_DB_ROW is
        /// 0x00010000 with the same 0x8000 bit that MSG_RESULT carries.
        /// </summary>
        public const UInt32 MSG_DB_QUERY = 0x00010000;
        public const UInt32 MSG_DB_DATASET = 0x00010001;
        public const UInt32 MSG_DB_FLAGS = 0x00010002;
        public const UInt32 MSG_DB_SET = 0x00010003;
        public const UInt32 MSG_DB_GET = 0x00010004;
        public const UInt32 MSG_DB_DELETE = 0x00010005;
        public const UInt32 MSG_DB_SET_GET = 0x00010006;
        public const UInt32 MSG_DB_NOTIFICATION = 0x00010007;
        public const UInt32 MSG_DB_DELETEEX = 0x00010008;
        public const UInt32 MSG_DB_QUERYEX = 0x00010009;
        public const UInt32 MSG_DB_ROW = 0x00018000;

        /// <summary>
        /// These are flag bits, and several names are aliases. DS_NOSESSION equals DS_NOALLHOSTS
        /// and DS_DELETE_SHALLOW equals DS_DELETE. DS_DELETE_DEEP is 0x40 + 1 = 0x41, so it also
        /// has the 0x01 bit that DS_CREATE uses.
        /// </summary>
        public const UInt32 DS_CREATE = 0x00000001;
        public const UInt32 DS_UPDATE = 0x00000002;
        public const UInt32 DS_ENTIRE = 0x00000004;
        public const UInt32 DS_NOALLHOSTS = 0x00008000;
        public const UInt32 DS_NOSESSION = DS_NOALLHOSTS;
        public const UInt32 DS_DONTQUEUEFORUPDATE = 0x00010000;
        public const UInt32 DS_ENABLED = 0x00000010;
        public const UInt32 DS_CLEARKEYS = 0x00000020;
        public const UInt32 DS_PRE51NOTIFY = 0x80000000;
        public const UInt32 DS_DELETE = 0x00000040;
        public const UInt32 DS_DELETE_SHALLOW = DS_DELETE;
        public const UInt32 DS_DELETE_DEEP = DS_DELETE + 1;

        /// <summary>
        /// Each output tag is its input tag plus 0x40, for example RPC_IN_I4 0x01 and RPC_OUT_I4
        /// 0x41. RPC_IN_ARRAY_UI1 is RPC_IN_UI1 0x03 plus 0x80.
        /// </summary>
        public const UInt32 RPC_IN_I4 = 0x00000001;
        public const UInt32 RPC_IN_PTR = 0x00000002;
        public const UInt32 RPC_IN_UI1 = 0x00000003;
        public const UInt32 RPC_IN_I8 = 0x00000004;
        public const UInt32 RPC_IN_VARIANT = 0x00000005;
        public const UInt32 RPC_IN_ARRAY_UI1 = 0x00000083;
        public const UInt32 RPC_OUT_I4 = 0x00000041;
        public const UInt32 RPC_OUT_PTR = 0x00000042;
        public const UInt32 RPC_OUT_UI1 = 0x00000043;
        public const UInt32 RPC_OUT_I8 = 0x00000044;
        public const UInt32 RPC_OUT_VARIANT = 0x00000045;

        /// <summary>
        /// These are byte counts for the fixed headers in front of message and RPC payloads.
        /// </summary>
        public const UInt32 SIZEOF_MSG_HEADER = 8;
        public const UInt32 SIZEOF_MSG_HEADER_2 = 16;
        public const UInt32 SIZEOF_RPC_HEADER = 16;
        public const UInt32 SIZEOF_RPC_REPLY_HEADER = 8;
        public const UInt32 SIZEOF_RPC_ARRAY_HEADER = 14;
    }
}
