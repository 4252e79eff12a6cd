/*
 * Starts a message server on a loopback TCP listener once for the whole test class and connects
 * real MessageServer clients to it. LoopbackServer gives every accepted connection an RPC target
 * and a dataset target built over shared directories. The tests call function 7 over RPC,
 * enumerate the "numbers" dataset through RemoteTable, ask for a dataset that does not exist, and
 * reconnect one client object. Every awaited step is bounded by WithTimeout, so a lost reply fails
 * the test instead of hanging it.
 */
using System;
using System.Threading.Tasks;
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Transport.TransportTCP;
using Proxy.Mono.Utility.PrxCom;
using Xunit;
using Record = Proxy.Mono.Utility.PrxCom.Record;

namespace MsgServer.Tests
{
    /// <summary>
    /// A message server on a loopback TCP listener of ServerMgr, serving an RPC interface and a
    /// dataset the way the host registers its own.
    /// </summary>
    public sealed class LoopbackServer : IDisposable
    {
        /// <summary>
        /// The application name the listener registers and the clients connect to.
        /// </summary>
        public const string Application = "sMsgTest";
        /// <summary>
        /// The port returned by StartListener, which clients pass to Connect.
        /// </summary>
        public readonly int Port;
        readonly MessageServerListener listener = new MessageServerListener();

        public LoopbackServer()
        {
            // Both TCP initializers run before anything listens or starts.
            TransportTCP.Initialize();
            TransportListenerTCP.Initialize();

            // One directory of each kind is built here and shared by every accepted connection.
            var rpcDirectory = new RpcDirectory();
            rpcDirectory.RegisterServer(Const.MSG_SLOT_RPC, new JoinServer());
            var dbDirectory = new DbDirectory();
            dbDirectory.RegisterDataset("numbers", NumbersDataset.Factory, NumbersDataset.Schema);

            // Each accepted connection gets its own RpcServer in the RPC slot and its own DbServer
            // in the DB slot.
            listener.AcceptConnection += server =>
            {
                server.RegisterRequestTarget(Const.MSG_SLOT_RPC, new RpcServer(rpcDirectory));
                server.RegisterRequestTarget(Const.MSG_SLOT_DB, new DbServer(dbDirectory));
            };
            listener.Listen(TransportProtocols.TCP, 0, Application);
            // The returned port, rather than a fixed number, is what the tests use.
            Port = ServerMgr.Instance.StartListener(TransportProtocols.TCP, -1);
        }

        public void Dispose()
        {
            // The application listener is stopped before the TCP listener in ServerMgr.
            listener.Stop();
            ServerMgr.Instance.StopListener(TransportProtocols.TCP);
        }

        /// <summary>
        /// Function 7 joins its string and number parameters into its output parameter.
        /// </summary>
        class JoinServer : IMsgSrvRequestTarget
        {
            /// <summary>
            /// Any function other than 7 is answered E_NOTIMPL. For function 7 the first parameter
            /// is cast to string and the second to int, and the two are joined: "abc" and 5 give
            /// "abc5". The result goes back in a MSG_RESULT message carrying the request's ID. A
            /// parameter of another type makes the cast throw.
            /// </summary>
            public int Request(Message request, IMsgSrvReplyTarget replyTarget)
            {
                var cmd = new RpcCommand(request);
                if (cmd.Function != 7)
                {
                    return RpcServer.Reply(HRESULT.E_NOTIMPL, request.ID, replyTarget);
                }
                var reply = new RpcReply(HRESULT.S_OK);
                reply.AddReplyParam((string)cmd.Params[0] + (int)cmd.Params[1]);
                return replyTarget.Reply(new Message(request.ID, Const.MSG_RESULT, reply.GetBytes()));
            }
        }

        /// <summary>
        /// Three rows, each holding its number and the table it was opened for.
        /// </summary>
        class NumbersDataset : IMsgSrvDataset
        {
            /// <summary>
            /// Field 0 "n" holds the row number and field 1 "table" holds the table name given to
            /// Factory.
            /// </summary>
            public static SchemaField[] Schema = { new SchemaField("n", 'i', 0), new SchemaField("table", 's', 1) };
            readonly string table;
            /// <summary>
            /// Set to 0 by EnumStart and holds 1 to 3 while rows are being read.
            /// </summary>
            int current;

            NumbersDataset(string table) { this.table = table; }

            /// <summary>
            /// Creates a fresh instance per request, so each enumeration has its own counter and
            /// table name.
            /// </summary>
            public static IMsgSrvDataset Factory(string table, IMsgSrvReplyTarget replyTarget) { return new NumbersDataset(table); }

            public int EnumStart(Record record) { current = 0; return HRESULT.S_OK; }
            /// <summary>
            /// Pre-increment: current values 1, 2 and 3 give S_OK and 4 gives S_FALSE, which makes
            /// exactly three rows.
            /// </summary>
            public int EnumNext() { return ++current <= 3 ? HRESULT.S_OK : HRESULT.S_FALSE; }
            public int GetCurrent(out Record record)
            {
                record = new Record();
                record.AddField(0, current);
                record.AddField(1, table);
                return HRESULT.S_OK;
            }
            public int EnumEnd() { return HRESULT.S_OK; }
            /// <summary>
            /// This dataset is read-only. Writes, single-record reads and notifications all answer
            /// E_NOTIMPL.
            /// </summary>
            public int SetRecord(uint nFlags, Record record) { return HRESULT.E_NOTIMPL; }
            public int SetGetRecord(uint nFlags, Record record, out Record recordGet) { recordGet = null; return HRESULT.E_NOTIMPL; }
            public int DeleteRecord(uint nFlags, Record record) { return HRESULT.E_NOTIMPL; }
            public int GetRecord(Record record, out Record recordGet) { recordGet = null; return HRESULT.E_NOTIMPL; }
            public int EnableNotification(uint nFlags, uint nBitFlags, Record record) { return HRESULT.E_NOTIMPL; }
        }
    }

    public class MessageServerTests : IClassFixture<LoopbackServer>
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);
        readonly LoopbackServer server;

        public MessageServerTests(LoopbackServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// Reuses the given client or creates a new one. The handlers are attached before Connect
        /// so an early result is not missed. They use TrySet because on a reconnect the handlers
        /// from the first call are still attached, and their completed sources ignore later events.
        /// </summary>
        async Task<MessageServer> ConnectAsync(MessageServer client = null)
        {
            client = client ?? new MessageServer();
            var connected = new TaskCompletionSource<bool>();
            client.ConnectSucceeded += (s, e) => connected.TrySetResult(true);
            client.ConnectFailed += (s, e) => connected.TrySetException(e.Exception);
            client.Connect("TCP", server.Port, LoopbackServer.Application, "127.0.0.1", ItemNameType.Name, "", "", "",
                MediumType.ClipboardMaster, MediumType.ClipboardHost, 4);
            // Fails with TimeoutException if neither event fires within 20 seconds.
            await connected.Task.WithTimeout(Timeout);
            return client;
        }

        [Fact]
        public async Task RpcCallIsAnsweredWithItsOutputParameter()
        {
            MessageServer client = await ConnectAsync();
            try
            {
                var rpc = new RpcClient(client, 7);
                rpc.AddParam("abc");
                rpc.AddParam(5);
                // An output slot in the third position, which JoinServer fills.
                rpc.AddOutParam((byte)Const.RPC_OUT_PTR);

                Assert.Equal(HRESULT.S_OK, await rpc.InvokeAsync().WithTimeout(Timeout));
                // The input positions come back null and only the output position holds "abc5".
                Assert.Equal(new object[] { null, null, "abc5" }, rpc.ResultParams);
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public async Task RpcCallIsAnsweredAfterTheSameClientReconnects()
        {
            MessageServer client = await ConnectAsync();
            try
            {
                var disconnected = new TaskCompletionSource<bool>();
                // The handler is attached before Disconnect so the event cannot be missed.
                client.Disconnected += (s, e) => disconnected.TrySetResult(true);
                client.Disconnect();
                await disconnected.Task.WithTimeout(Timeout);
                // The same client object connects again, and the call below must still be
                // answered.
                await ConnectAsync(client);

                var rpc = new RpcClient(client, 7);
                rpc.AddParam("abc");
                rpc.AddParam(5);
                rpc.AddOutParam((byte)Const.RPC_OUT_PTR);
                Assert.Equal(HRESULT.S_OK, await rpc.InvokeAsync().WithTimeout(Timeout));
                Assert.Equal(new object[] { null, null, "abc5" }, rpc.ResultParams);
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public async Task RemoteTableReadsTheRowsOfARegisteredDataset()
        {
            MessageServer client = await ConnectAsync();
            try
            {
                var table = new RemoteTable(client);
                // Asks for the "numbers" dataset with table "odd", which the dataset echoes back
                // in field 1 of every row.
                table.SetDataset("numbers", "odd");
                RecordSet rows = await table.EnumerateAsync().WithTimeout(Timeout);

                Assert.Equal(HRESULT.S_OK, table.Result);
                Assert.Equal(3, rows.Count);
                int n; string name;
                // rows[2] is the third row, so n is 3.
                Assert.True(rows[2].GetField(0, out n) && n == 3);
                Assert.True(rows[2].GetField(1, out name) && name == "odd");
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public async Task RequestForAnUnknownDatasetIsAnsweredWithAnError()
        {
            MessageServer client = await ConnectAsync();
            try
            {
                var table = new RemoteTable(client);
                table.SetDataset("missing", "");
                RecordSet rows = null;
                // Enumerate blocks, so it runs on a pool thread where WithTimeout can bound it.
                // Only its returned HRESULT is checked.
                int hr = await Task.Run(() => table.Enumerate(out rows)).WithTimeout(Timeout);

                Assert.Equal(HRESULT.E_DBSERVER_QUERY_UNKNOWN_DATASET, hr);
            }
            finally
            {
                client.Disconnect();
            }
        }
    }

    static class TestTaskExtensions
    {
        /// <summary>
        /// Whichever of the task and the delay finishes first wins. On timeout the task is left
        /// running. Otherwise awaiting it again rethrows its exception or yields its result.
        /// </summary>
        public static async Task WithTimeout(this Task task, TimeSpan timeout)
        {
            if (await Task.WhenAny(task, Task.Delay(timeout)) != task)
            {
                throw new TimeoutException("test step timed out");
            }
            await task;
        }

        public static async Task<T> WithTimeout<T>(this Task<T> task, TimeSpan timeout)
        {
            if (await Task.WhenAny(task, Task.Delay(timeout)) != task)
            {
                throw new TimeoutException("test step timed out");
            }
            return await task;
        }
    }
}
