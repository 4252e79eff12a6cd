using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Transport.TransportDisk;
using Xunit;

namespace Session.Tests
{
    /// <summary>
    /// A viewer's ClientSession plays a recording file through the disk transport (044).
    /// </summary>
    public class RecordingTests
    {
        class RecordingViewer : TestViewer
        {
            public readonly List<uint> Times = new List<uint>();
            public uint SessionLength;
            public TaskCompletionSource<bool> Ended = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            public override void ProcessTime(uint Milliseconds)
            {
                lock (Times)
                {
                    Times.Add(Milliseconds);
                }
            }

            public override void ProcessSessionLength(uint SessionLength)
            {
                this.SessionLength = SessionLength;
            }

            public override void ProcessEndOfSession()
            {
                Ended.TrySetResult(true);
            }

            public override void PeerSinkAttached(string PeerApplication)
            {
                base.PeerSinkAttached(PeerApplication);
                Writer.SendSysSetPlayLimit(10000);
                Writer.SendSysSetPlayPosition(0);
            }
        }

        [Fact]
        public async Task AViewerPlaysARecordingFile()
        {
            TransportDiskReader.Initialize();
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, Recording());
                var viewer = new RecordingViewer();
                var session = new ClientSession();
                var connected = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                session.ConnectSucceeded += (s, e) => connected.TrySetResult(true);
                session.ConnectFailed += (s, e) => connected.TrySetException(e.Exception);
                session.SetApplication(viewer);
                viewer.Expect(5);
                session.Connect("DISKREAD", path, 0, "", "", "cRC2", "", null);

                await connected.Task.WithTimeout();
                Assert.Equal("screendisplay", await viewer.PeerAttached.Task.WithTimeout());
                await viewer.IncomingStarted.Task.WithTimeout();
                Assert.Equal(new byte[] { (byte)'a', (byte)'b', (byte)'c', (byte)'d', (byte)'e' }, await viewer.Received.Task.WithTimeout());
                await viewer.Ended.Task.WithTimeout();
                Assert.Equal(500u, viewer.SessionLength);
                lock (viewer.Times)
                {
                    Assert.Equal(new uint[] { 0, 100 }, viewer.Times);
                }
                session.Close(false);
            }
            finally
            {
                File.Delete(path);
            }
        }

        static byte[] Index(FILEOP op, byte[] value)
        {
            return Concat(new byte[] { 0xFA, (byte)(1 + value.Length), (byte)op }, value);
        }

        static byte[] Time(uint milliseconds)
        {
            return Concat(new byte[] { 0xFE }, BitConverter.GetBytes(milliseconds));
        }

        /// <summary>
        /// The recording of 044's tests: a header, block A at 0 ms ("abc" and a tick), block B at
        /// 100 ms ("de"), and a one-level index.
        /// </summary>
        static byte[] Recording()
        {
            var header = new List<byte[]>
            {
                Index(FILEOP.FILEOP_FILETYPE, BitConverter.GetBytes((ushort)0)),
                Index(FILEOP.FILEOP_VERSION, BitConverter.GetBytes(3u)),
                Index(FILEOP.FILEOP_MIN_VERSION, BitConverter.GetBytes(3u)),
                Index(FILEOP.FILEOP_SLOTS_PER_NODE, BitConverter.GetBytes(2u)),
                Index(FILEOP.FILEOP_ELAPSED_TIME, BitConverter.GetBytes(50u)),
                null,
                Index(FILEOP.FILEOP_END_OF_HEADER, new byte[0]),
            };
            int headerLength = 0;
            foreach (byte[] message in header)
            {
                headerLength += message == null ? 7 : message.Length;
            }

            byte[] blockA = Concat(new byte[] { 0xFB, 1 }, Time(0), new byte[] { 3, (byte)'a', (byte)'b', (byte)'c' }, new byte[] { 0xFF, 10 });
            byte[] blockB = Concat(new byte[] { 0xFB, 1 }, Time(100), new byte[] { 2, (byte)'d', (byte)'e' });
            long blockAPosition = headerLength;
            long blockBPosition = blockAPosition + blockA.Length;
            long nodeMessage = blockBPosition + blockB.Length;
            byte[] node = Concat(new byte[] { 0, 2 },
                                 BitConverter.GetBytes((uint)blockAPosition), BitConverter.GetBytes(0u),
                                 BitConverter.GetBytes((uint)blockBPosition), BitConverter.GetBytes(10u));
            header[5] = Index(FILEOP.FILEOP_ROOT_NODE_POS, BitConverter.GetBytes((uint)(nodeMessage + 3)));

            var parts = new List<byte[]>(header) { blockA, blockB, Index(FILEOP.FILEOP_NODE, node) };
            return Concat(parts.ToArray());
        }

        static byte[] Concat(params byte[][] parts)
        {
            var all = new List<byte>();
            foreach (byte[] part in parts)
            {
                all.AddRange(part);
            }
            return all.ToArray();
        }
    }
}
