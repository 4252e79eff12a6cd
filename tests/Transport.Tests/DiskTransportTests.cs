/*
 * Drives the disk transport directly as a recording reader. Each test writes a recording built by
 * RecordingFile to a temp file and opens it. It then sends play commands as raw seven-byte control
 * messages and reads back one message per Read. The tests cover playback up to a play limit and
 * waiting there, the end-of-file report, seeking, a first recorded time past the limit, a
 * truncated final message, the joining of small data messages, and a missing file.
 */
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
        /// <summary>
        /// Bounds each open and each Next, so a reader that stops sending fails the test.
        /// </summary>
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        [Fact]
        public async Task DiskTransportPlaysARecordingUpToThePlayLimitToTheEndAndFromASeek()
        {
            TransportDiskReader.Initialize();
            string path = Path.GetTempFileName();
            try
            {
                // Block A holds the message 3, a, b, c; the rest of the file, including block B
                // with d and e, comes from RecordingFile.Recording.
                File.WriteAllBytes(path, RecordingFile.Recording(new byte[] { 3, (byte)'a', (byte)'b', (byte)'c' }));

                using (ITransport transport = TransportManager.Instance.CreateTransport(TransportProtocols.DISK))
                {
                    TransportConnectionAttributes attributes = await transport.OpenAsync(TransportProtocols.DISK, path, 0, null).WithTimeout(Timeout);
                    // The open address reported is the file path.
                    Assert.Equal(path, attributes.Connection.Address.Name);
                    Stream stream = transport.GetStream();

                    // Play the first 50 ms.
                    stream.Write(SetPlay(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_SET_PLAYLIMIT, 50), 0, 7);

                    Assert.Equal(new byte[] { 0x00, 2, 64, 10 }, Next(stream));                       // FYI version 10
                    Assert.Equal(66, Next(stream)[2]);                                                 // app sink attached
                    Assert.Equal(RecordingFile.Concat(new byte[] { 0x00, 5, 68 }, BitConverter.GetBytes(500u)), Next(stream)); // 50 hundredths = 500 ms
                    Assert.Equal(new byte[] { 0xFB, 1 }, Next(stream));                                // medium start
                    Assert.Equal(RecordingFile.Time(0), Next(stream));
                    Assert.Equal(new byte[] { 3, (byte)'a', (byte)'b', (byte)'c' }, Next(stream));
                    Assert.Equal(new byte[] { 0xFF, 10 }, Next(stream));                               // tick: now 100 ms

                    // At the play limit the reader waits for a higher one.
                    Task<byte[]> waiting = Task.Run(() => Next(stream));
                    // The read must still be pending after 300 ms, which shows the reader is held
                    // at the play limit rather than ended.
                    Assert.NotSame(waiting, await Task.WhenAny(waiting, Task.Delay(300)));
                    // Raising the limit releases the pending read, which receives block B's medium
                    // start.
                    stream.Write(SetPlay(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_SET_PLAYLIMIT, 10000), 0, 7);
                    Assert.Equal(new byte[] { 0xFB, 1 }, await waiting.WithTimeout(Timeout));
                    Assert.Equal(RecordingFile.Time(100), Next(stream));
                    Assert.Equal(new byte[] { 2, (byte)'d', (byte)'e' }, Next(stream));

                    // The index node is skipped; then the end of file is reported.
                    Assert.Equal(new byte[] { 0x00, 1, 67 }, Next(stream));

                    // A seek to 1 s lands on the last slot at or before it (block B at 100 ms),
                    // announced with a synthetic time instead of the recorded one.
                    stream.Write(SetPlay(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_SET_PLAYPOSITION, 1000), 0, 7);
                    // After the seek, the block is replayed from its medium start, as on first
                    // play.
                    Assert.Equal(new byte[] { 0xFB, 1 }, Next(stream));
                    Assert.Equal(RecordingFile.Time(100), Next(stream));
                    Assert.Equal(new byte[] { 2, (byte)'d', (byte)'e' }, Next(stream));

                    transport.Close();
                    // Once closed, the transport refuses to hand out its stream.
                    Assert.Throws<TransportClosedException>(() => transport.GetStream());
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public async Task DiskTransportHoldsAtTheFirstRecordedTimeAndEndsAtATruncatedLastMessage()
        {
            TransportDiskReader.Initialize();
            string path = Path.GetTempFileName();
            try
            {
                // Block A recorded at 200 ms, block B at 300 ms, and a data message cut short at the end.
                byte[] recording = RecordingFile.Recording(new byte[] { 3, (byte)'a', (byte)'b', (byte)'c' }, null, 30);
                // Overwrites the four bytes after the first 0xFE byte with 200, which makes block
                // A's recorded time 200 ms.
                BitConverter.GetBytes(200u).CopyTo(recording, Array.IndexOf(recording, (byte)0xFE) + 1);
                // The appended 3, x starts a data message like block A's 3, a, b, c but has one
                // byte where three would follow.
                File.WriteAllBytes(path, RecordingFile.Concat(recording, new byte[] { 3, (byte)'x' }));

                using (ITransport transport = TransportManager.Instance.CreateTransport(TransportProtocols.DISK))
                {
                    await transport.OpenAsync(TransportProtocols.DISK, path, 0, null).WithTimeout(Timeout);
                    Stream stream = transport.GetStream();
                    stream.Write(SetPlay(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_SET_PLAYLIMIT, 50), 0, 7);
                    for (int i = 0; i < 4; i++)
                    {
                        Next(stream); // FYI version, app sink, session length, medium start
                    }

                    // The first recorded time is sent as is, and is already past the play limit.
                    Assert.Equal(RecordingFile.Time(200), Next(stream));
                    Task<byte[]> waiting = Task.Run(() => Next(stream));
                    // The reader is held here because 200 ms is already beyond the 50 ms limit, so
                    // block A's data waits.
                    Assert.NotSame(waiting, await Task.WhenAny(waiting, Task.Delay(300)));
                    stream.Write(SetPlay(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_SET_PLAYLIMIT, 10000), 0, 7);
                    Assert.Equal(new byte[] { 3, (byte)'a', (byte)'b', (byte)'c' }, await waiting.WithTimeout(Timeout));
                    Assert.Equal(new byte[] { 0xFF, 30 }, Next(stream));
                    Assert.Equal(new byte[] { 0xFB, 1 }, Next(stream));
                    Assert.Equal(RecordingFile.Time(300), Next(stream));
                    Assert.Equal(new byte[] { 2, (byte)'d', (byte)'e' }, Next(stream));

                    // The truncated message ends the file.
                    Assert.Equal(new byte[] { 0x00, 1, 67 }, Next(stream));
                    transport.Close();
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
                // Each on-disk message is 1 + 3 bytes, so 60 of them take exactly 240 bytes.
                for (int i = 0; i < 60; i++)
                {
                    // The byte values i, i+1 and i+2 make each message distinct, so a loss or
                    // reordering shows in the joined payload.
                    byte[] bytes = { (byte)i, (byte)(i + 1), (byte)(i + 2) };
                    data.Add(RecordingFile.Concat(new byte[] { 3 }, bytes));
                    payload.AddRange(bytes);
                }
                File.WriteAllBytes(path, RecordingFile.Recording(RecordingFile.Concat(data.ToArray())));

                using (ITransport transport = TransportManager.Instance.CreateTransport(TransportProtocols.DISK))
                {
                    await transport.OpenAsync(TransportProtocols.DISK, path, 0, null).WithTimeout(Timeout);
                    Stream stream = transport.GetStream();
                    stream.Write(SetPlay(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_SET_PLAYLIMIT, 10000), 0, 7);
                    for (int i = 0; i < 5; i++)
                    {
                        Next(stream); // FYI version, app sink, session length, medium start, time
                    }

                    // All 60 payloads arrive as one message: a leading 180 (60 × 3) followed by
                    // the 180 bytes in order.
                    Assert.Equal(RecordingFile.Concat(new byte[] { 180 }, payload.ToArray()), Next(stream));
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
                // A fresh Guid name in the temp folder gives a path that does not exist.
                var ex = await Assert.ThrowsAsync<PrxNetClientException>(() => transport.OpenAsync(TransportProtocols.DISK, Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".rec"), 0, null));
                Assert.Equal(Proxy.Mono.Utility.PrxCom.HRESULT.E_NETSESSION_HOST_NOT_FOUND, ex.HResult);
            }
        }

        /// <summary>
        /// One Read of the recording stream: one message, bounded in time.
        /// </summary>
        static byte[] Next(Stream stream)
        {
            // 1024 bytes is more than any message these recordings produce, so one Read returns
            // one whole message.
            byte[] buffer = new byte[1024];
            Task<int> read = Task.Run(() => stream.Read(buffer, 0, buffer.Length));
            // On timeout the read task is left running, and the assertion fails the test.
            Assert.True(read.Wait(Timeout), "read timed out");
            byte[] message = new byte[read.Result];
            Array.Copy(buffer, message, message.Length);
            return message;
        }

        static byte[] SetPlay(SYSTEM_CONTROL_SUBCODE subcode, uint milliseconds)
        {
            // Three header bytes plus the four bytes of milliseconds from BitConverter make seven,
            // the count every caller passes to Write.
            return RecordingFile.Concat(new byte[] { 0x00, 5, (byte)subcode }, BitConverter.GetBytes(milliseconds));
        }
    }
}
