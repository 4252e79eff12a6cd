using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using Proxy.Mono.ClientSDK.PrxRC;
using Xunit;
using static Transport.Tests.RecordingFile;

namespace Viewer.Tests
{
    /// <summary>
    /// The screen stream coming in and the input going out, without a connection.
    /// </summary>
    public class ProtocolTests
    {
        [Fact]
        public void TheSsp2007DecoderDrawsJpegAndHextileRectanglesAndSkipsOtherPictureTypes()
        {
            var display = new TestDisplay();
            byte[] stream = Concat(
                ScreenData.Enable(64, 48, 16),
                // Metadata opcode 33 (not caret position) with a 4-byte payload to skip.
                new byte[] { 67, 10, 0, 0, 0, 33, 0, 4, 0, 0, 0, 1, 2, 3, 4 },
                // 16-bit green (RGB565 0x07E0) on the left half, a red JPEG on the right half.
                ScreenData.Rect(5, 0, 0, 32, 48, ScreenData.Hextile(new byte[] { 0xE0, 0x07 }, 32, 48)),
                ScreenData.Rect(3, 32, 0, 64, 48, ScreenData.Jpeg(Color.Red, 32, 48)),
                // Type 7 is neither JPEG (3) nor hextile (5), though it holds both their bits.
                ScreenData.Rect(7, 0, 0, 64, 48, new byte[] { 1, 2, 3, 4 }),
                ScreenData.Complete());
            var handler = new InboundHandlerSSP2007(new MemoryStream(stream), display);
            for (int i = 0; i < 6; i++)
            {
                Assert.Equal(ScreenProtocol.UMSC, handler.InterpretNextCommand());
            }

            Assert.Equal(2, display.BytesPerPixel);
            Assert.Equal(Color.FromArgb(0, 255, 0), display.Pixel(10, 10));
            Assert.True(TestDisplay.Close(Color.Red, display.Pixel(50, 10)));
            Assert.Throws<EndOfStreamException>(() => handler.InterpretNextCommand());
        }

        [Fact]
        public async Task TheDosHandlerReadsAPaletteAndSwitchesToSsp2007()
        {
            // CMD_PAL_START, two entries (index, 4 bytes), the end marker, then CMD_OSMODE OS_SSP2007.
            byte[] stream = { 0x11, 0x00, 1, 2, 3, 4, 0x01, 5, 6, 7, 8, 0xE0, 0xFF, 0x03 };
            var handler = new InboundHandlerDOS(new MemoryStream(stream), new TestDisplay());
            Task<ScreenProtocol> palette = Task.Run(() => handler.InterpretNextCommand());
            Assert.Same(palette, await Task.WhenAny(palette, Task.Delay(5000)));
            Assert.Equal(ScreenProtocol.DOS, palette.Result);
            Assert.Equal(ScreenProtocol.UMSC, handler.InterpretNextCommand());
        }

        [Fact]
        public void InputKeepsItsProtocolWhenTheStreamRestarts()
        {
            var outbound = new OutboundManager();
            outbound.Stream = new MemoryStream();
            outbound.SwitchMode(ScreenProtocol.UMSC);
            var restarted = new MemoryStream();
            outbound.Stream = restarted;

            outbound.OnKeyDown(0x41, 1, 0x1E);
            outbound.OnKeyUp(0x41, 1, 0x1E);
            Assert.Equal(new byte[] { 17, 8, 0, 0x41, 0x00, 0x1E, 0, 0, 0, 0, 0, 17, 8, 0, 0x41, 0x80, 0x1E, 0, 0, 0, 0, 0 }, restarted.ToArray());
        }

        [Fact]
        public void InputIsDroppedWhileTheStreamIsClearedThoughTheModeSwitches()
        {
            var outbound = new OutboundManager();
            var closed = new MemoryStream();
            outbound.Stream = closed;
            outbound.SwitchMode(ScreenProtocol.UMSC);
            outbound.Stream = null;
            closed.Dispose();

            // The inbound task still switches mode after the disconnect.
            outbound.SwitchMode(ScreenProtocol.Windows);
            outbound.OnKeyDown(0x41, 1, 0x1E);

            var restarted = new MemoryStream();
            outbound.Stream = restarted;
            outbound.OnKeyUp(0x41, 1, 0x1E);
            Assert.Equal(new byte[] { 17, 8, 0, 0x41, 0x80, 0x1E, 0, 0, 0, 0, 0 }, restarted.ToArray());
        }
    }
}
