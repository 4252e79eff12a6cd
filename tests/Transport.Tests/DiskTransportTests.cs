using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Transport.TransportDisk;
using Xunit;

namespace Transport.Tests
{
    public class DiskTransportTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        [Fact]
        public async Task DiskTransportPlaysARecordingUpToThePlayLimitToTheEndAndFromASeek()
        {
            TransportDiskReader.Initialize();
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, Recording(new byte[] { 3, (byte)'a', (byte)'b', (byte)'c' }));

                using (ITransport transport = TransportManager.Instance.CreateTransport(TransportProtocols.DISK))
                {
                    TransportConnectionAttributes attributes = await transport.OpenAsync(TransportProtocols.DISK, path, 0, null).WithTimeout(Timeout);
                    Assert.Equal(path, attributes.Connection.Address.Name);
                    Stream stream = transport.GetStream();

                    // Play the first 50 ms.
                    stream.Write(SetPlay(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_SET_PLAYLIMIT, 50), 0, 7);

                    Assert.Equal(new byte[] { 0x00, 2, 64, 10 }, Next(stream));                       // FYI version 10
                    Assert.Equal(66, Next(stream)[2]);                                                 // app sink attached
                    Assert.Equal(Concat(new byte[] { 0x00, 5, 68 }, BitConverter.GetBytes(500u)), Next(stream)); // 50 hundredths = 500 ms
                    Assert.Equal(new byte[] { 0xFB, 1 }, Next(stream));                                // medium start
                    Assert.Equal(Time(0), Next(stream));
                    Assert.Equal(new byte[] { 3, (byte)'a', (byte)'b', (byte)'c' }, Next(stream));
                    Assert.Equal(new byte[] { 0xFF, 10 }, Next(stream));                               // tick: now 100 ms

                    // At the play limit the reader waits for a higher one.
                    Task<byte[]> waiting = Task.Run(() => Next(stream));
                    Assert.NotSame(waiting, await Task.WhenAny(waiting, Task.Delay(300)));
                    stream.Write(SetPlay(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_SET_PLAYLIMIT, 10000), 0, 7);
                    Assert.Equal(new byte[] { 0xFB, 1 }, await waiting.WithTimeout(Timeout));
                    Assert.Equal(Time(100), Next(stream));
                    Assert.Equal(new byte[] { 2, (byte)'d', (byte)'e' }, Next(stream));

                    // The index node is skipped; then the end of file is reported.
                    Assert.Equal(new byte[] { 0x00, 1, 67 }, Next(stream));

                    // A seek to 1 s lands on the last slot at or before it (block B at 100 ms),
                    // announced with a synthetic time instead of the recorded one.
                    stream.Write(SetPlay(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_SET_PLAYPOSITION, 1000), 0, 7);
                    Assert.Equal(new byte[] { 0xFB, 1 }, Next(stream));
                    Assert.Equal(Time(100), Next(stream));
                    Assert.Equal(new byte[] { 2, (byte)'d', (byte)'e' }, Next(stream));

                    transport.Close();
                    Assert.Throws<TransportClosedException>(() => transport.GetStream());
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public async Task DiskTransportJoinsSmallDataMessagesIntoOne()
        {
            TransportDiskReader.Initialize();
            string path = Path.GetTempFileName();
            try
            {
                // 60 data messages of 3 bytes fill the 240-byte window the reader joins from.
                var data = new List<byte[]>();
                var payload = new List<byte>();
                for (int i = 0; i < 60; i++)
                {
                    byte[] bytes = { (byte)i, (byte)(i + 1), (byte)(i + 2) };
                    data.Add(Concat(new byte[] { 3 }, bytes));
                    payload.AddRange(bytes);
                }
                File.WriteAllBytes(path, Recording(Concat(data.ToArray())));

                using (ITransport transport = TransportManager.Instance.CreateTransport(TransportProtocols.DISK))
                {
                    await transport.OpenAsync(TransportProtocols.DISK, path, 0, null).WithTimeout(Timeout);
                    Stream stream = transport.GetStream();
                    stream.Write(SetPlay(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_SET_PLAYLIMIT, 10000), 0, 7);
                    for (int i = 0; i < 5; i++)
                    {
                        Next(stream); // FYI version, app sink, session length, medium start, time
                    }

                    Assert.Equal(Concat(new byte[] { 180 }, payload.ToArray()), Next(stream));
                    Assert.Equal(new byte[] { 0xFF, 10 }, Next(stream));
                    transport.Close();
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public async Task DiskTransportRefusesAMissingRecording()
        {
            TransportDiskReader.Initialize();
            using (ITransport transport = TransportManager.Instance.CreateTransport(TransportProtocols.DISK))
            {
                var ex = await Assert.ThrowsAsync<PrxNetClientException>(() => transport.OpenAsync(TransportProtocols.DISK, Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".rec"), 0, null));
                Assert.Equal(Proxy.Mono.Utility.PrxCom.HRESULT.E_NETSESSION_HOST_NOT_FOUND, ex.HResult);
            }
        }

        /// <summary>
        /// One Read of the recording stream: one message, bounded in time.
        /// </summary>
        static byte[] Next(Stream stream)
        {
            byte[] buffer = new byte[1024];
            Task<int> read = Task.Run(() => stream.Read(buffer, 0, buffer.Length));
            Assert.True(read.Wait(Timeout), "read timed out");
            byte[] message = new byte[read.Result];
            Array.Copy(buffer, message, message.Length);
            return message;
        }

        static byte[] SetPlay(SYSTEM_CONTROL_SUBCODE subcode, uint milliseconds)
        {
            return Concat(new byte[] { 0x00, 5, (byte)subcode }, BitConverter.GetBytes(milliseconds));
        }

        static byte[] Time(uint milliseconds)
        {
            return Concat(new byte[] { 0xFE }, BitConverter.GetBytes(milliseconds));
        }

        static byte[] Index(FILEOP op, byte[] value)
        {
            return Concat(new byte[] { 0xFA, (byte)(1 + value.Length), (byte)op }, value);
        }

        /// <summary>
        /// A header, two blocks (A at 0 ms holding the given data messages and a tick, B at
        /// 100 ms) and a one-level index whose root node has a slot for each block.
        /// </summary>
        static byte[] Recording(byte[] blockAData)
        {
            var header = new List<byte[]>
            {
                Index(FILEOP.FILEOP_FILETYPE, BitConverter.GetBytes((ushort)0)),
                Index(FILEOP.FILEOP_VERSION, BitConverter.GetBytes(3u)),
                Index(FILEOP.FILEOP_MIN_VERSION, BitConverter.GetBytes(3u)),
                Index(FILEOP.FILEOP_SLOTS_PER_NODE, BitConverter.GetBytes(2u)),
                Index(FILEOP.FILEOP_ELAPSED_TIME, BitConverter.GetBytes(50u)),
                null, // root node position, filled in below
                Index(FILEOP.FILEOP_END_OF_HEADER, new byte[0]),
            };
            int headerLength = 0;
            foreach (byte[] message in header)
            {
                headerLength += message == null ? 7 : message.Length;
            }

            byte[] blockA = Concat(new byte[] { 0xFB, 1 }, Time(0), blockAData, new byte[] { 0xFF, 10 });
            byte[] blockBBytes = Concat(new byte[] { 0xFB, 1 }, Time(100), new byte[] { 2, (byte)'d', (byte)'e' });
            long blockA_pos = headerLength;
            long blockB = blockA_pos + blockA.Length;
            long nodeMessage = blockB + blockBBytes.Length;

            // Level 0 (leaf), 2 slots of (position, time in hundredths).
            byte[] node = Concat(new byte[] { 0, 2 },
                                 BitConverter.GetBytes((uint)blockA_pos), BitConverter.GetBytes(0u),
                                 BitConverter.GetBytes((uint)blockB), BitConverter.GetBytes(10u));
            // The node lies after the type, length and subcode bytes of its index message.
            header[5] = Index(FILEOP.FILEOP_ROOT_NODE_POS, BitConverter.GetBytes((uint)(nodeMessage + 3)));

            var parts = new List<byte[]>(header) { blockA, blockBBytes, Index(FILEOP.FILEOP_NODE, node) };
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
