using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Proxy.Mono.ClientSDK.PrxRC;
using Proxy.Mono.Transport.PrxNetClient;
using Session.Tests;
using Viewer.Tests;
using static Transport.Tests.RecordingFile;

namespace WebViewer.Tests
{
    /// <summary>
    /// The host's side of remote control ("sRC2"), for now, on this process's ServerMgr: at each
    /// start of the screen medium it sends the opening it was given; the test sends the rest.
    /// </summary>
    sealed class TestHost : IDisposable
    {
        readonly TaskCompletionSource<ClientApplication> served = new TaskCompletionSource<ClientApplication>(TaskCreationOptions.RunContinuationsAsynchronously);

        public TestHost(byte[] opening)
        {
            Port = TestSupport.HostPort;
            ServerMgr.Instance.AddApplication("sRC2");
            ServerMgr.Instance.WatchForNewApplications("sRC2", (id, host) =>
            {
                host.RequestStart += (s, e) =>
                {
                    host.SendMediumStartSequence();
                    host.OutgoingStream.Write(opening, 0, opening.Length);
                    served.TrySetResult(host);
                };
                host.LocalSinkAttached();
            });
        }

        public int Port { get; private set; }

        /// <summary>
        /// The viewer's connection, once its screen medium started.
        /// </summary>
        public Task<ClientApplication> Served { get { return served.Task; } }

        public async Task Send(params byte[][] commands)
        {
            byte[] all = Concat(commands);
            (await Served.WithTimeout()).OutgoingStream.Write(all, 0, all.Length);
        }

        public void Dispose()
        {
            ServerMgr.Instance.RemoveApplication("sRC2");
        }

        static byte[] Command(SSP2007Protocol.Opcode opcode, params byte[][] body)
        {
            byte[] data = Concat(body);
            return Concat(new[] { (byte)opcode }, BitConverter.GetBytes((uint)data.Length), data);
        }

        static byte[] Struct<T>(T value)
        {
            byte[] bytes = new byte[Marshal.SizeOf(typeof(T))];
            IntPtr memory = Marshal.AllocHGlobal(bytes.Length);
            try
            {
                Marshal.StructureToPtr(value, memory, false);
                Marshal.Copy(memory, bytes, 0, bytes.Length);
            }
            finally
            {
                Marshal.FreeHGlobal(memory);
            }
            return bytes;
        }

        /// <summary>
        /// The desktop's bounds, then one monitor of the whole screen (left, top, width, height).
        /// </summary>
        public static byte[] ClipRegion(int width, int height)
        {
            return Command(SSP2007Protocol.Opcode.OPC_SSP2007_SETDESKTOPCLIPRGN, BitConverter.GetBytes(2u),
                Struct(new SSP2007Protocol.RECT(0, 0, width, height)), Struct(new SSP2007Protocol.RECT(0, 0, width, height)));
        }

        /// <summary>
        /// A monochrome pointer shape (AND mask, then XOR mask), shown at x, y.
        /// </summary>
        public static byte[] PointerShape(int id, int x, int y, int width, int height, int hotX, int hotY, byte[] andMask, byte[] xorMask)
        {
            var shape = new SSP2007Protocol.SSP2007_POINTER_SHAPE();
            shape.hdr.PosX = (uint)x;
            shape.hdr.PosY = (uint)y;
            shape.data.shapeID = id;
            shape.data.csHotX = (ushort)hotX;
            shape.data.csHotY = (ushort)hotY;
            shape.data.csWidth = (ushort)width;
            shape.data.csHeight = (ushort)height;
            shape.data.csMonoWidthBytes = (ushort)(andMask.Length / height);
            shape.data.csMonoPlanes = 1;
            shape.data.csMonoBitsPixel = 1;
            shape.data.csDataSize = (ushort)(andMask.Length + xorMask.Length);
            return Command(SSP2007Protocol.Opcode.OPC_SSP2007_POINTER_SHAPE, Struct(shape), andMask, xorMask);
        }

        public static byte[] PointerPosition(int x, int y)
        {
            return Command(SSP2007Protocol.Opcode.OPC_SSP2007_POINTER_POSITION,
                Struct(new SSP2007Protocol.SSP2007_POINTER_POSITION { PosX = (uint)x, PosY = (uint)y }));
        }
    }
}
