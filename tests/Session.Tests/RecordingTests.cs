/*
 * Plays a small two-block recording through a ClientSession over the disk transport and checks
 * what the viewer sees: the peer application, the start of the incoming medium, the data of both
 * blocks joined, the session length, the time announcements and the end of session.
 * RecordingViewer extends TestViewer to record the times and the session length, and asks the
 * reader to play once the peer sink is attached. Each await is bounded by WithTimeout, so a
 * missing callback fails the test instead of hanging it.
 */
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
            /// <summary>
            /// Filled from the session's thread under a lock on the list itself; the test reads it
            /// under the same lock.
            /// </summary>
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

            /// <summary>
            /// Runs the base connect and medium requests first, then raises the play limit to 10000
            /// ms and seeks to 0 so the whole file is played.
            /// </summary>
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
                File.WriteAllBytes(path, Transport.Tests.RecordingFile.Recording(new byte[] { 3, (byte)'a', (byte)'b', (byte)'c' }));
                var viewer = new RecordingViewer();
                var session = new ClientSession();
                var connected = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                session.ConnectSucceeded += (s, e) => connected.TrySetResult(true);
                session.ConnectFailed += (s, e) => connected.TrySetException(e.Exception);
                session.SetApplication(viewer);
                // Set before Connect, so Received completes once five bytes have arrived: abc from
                // block A and de from block B.
                viewer.Expect(5);
                // The recording path is given as the address.
                session.Connect("DISKREAD", path, 0, "", "", "cRC2", "", null);

                await connected.Task.WithTimeout();
                Assert.Equal("screendisplay", await viewer.PeerAttached.Task.WithTimeout());
                await viewer.IncomingStarted.Task.WithTimeout();
                Assert.Equal(new byte[] { (byte)'a', (byte)'b', (byte)'c', (byte)'d', (byte)'e' }, await viewer.Received.Task.WithTimeout());
                await viewer.Ended.Task.WithTimeout();
                // The disk tests show this same recording announcing 500 ms as its length.
                Assert.Equal(500u, viewer.SessionLength);
                lock (viewer.Times)
                {
                    // One time per block: block A at 0 and block B at 100 ms.
                    Assert.Equal(new uint[] { 0, 100 }, viewer.Times);
                }
                session.Close(false);
            }
            finally
            {
                // Runs even when an assertion fails, so no temp file is left behind.
                File.Delete(path);
            }
        }
    }
}
