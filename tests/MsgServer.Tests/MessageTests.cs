/*
 * Writes three messages into one stream, two with the version 1 header (flag false) and one with
 * the other header (flag true). It reads them back in the same order with the same flags and
 * checks that IDs, types, target slots, result codes and payloads survive. The stream must end
 * exactly where the last read stopped. An oversized version 1 message must throw without writing
 * any bytes.
 */
using System;
using System.IO;
using Proxy.Mono.Transport.MsgServer;
using Xunit;

namespace MsgServer.Tests
{
    public class MessageTests
    {
        [Fact]
        public void MessagesKeepTheirFramingInBothHeaderVersions()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            new Message(0x23, Message.MakeSlotCommand(1, Message.MSG_DB_SET), new byte[] { 1, 2, 3 }).Write(writer, false);
            // The ID is set after construction to 0x12345, which takes more than 16 bits, and must
            // read back unchanged.
            new Message(-5, Message.MSG_RESULT) { ID = 0x12345 }.Write(writer, true);
            new Message(0x24, Message.MSG_DB_ROW, new byte[0]).Write(writer, false);

            stream.Position = 0;
            var reader = new BinaryReader(stream);
            var set = new Message(reader, false);
            var result = new Message(reader, true);
            var row = new Message(reader, false);

            Assert.Equal(0x23u, set.ID);
            Assert.Equal(Message.MSG_DB_SET, set.Type);
            Assert.Equal(1u, set.TargetSlot);
            Assert.False(set.IsResult);
            Assert.Equal(new byte[] { 1, 2, 3 }, set.Data);

            Assert.Equal(0x12345u, result.ID);
            Assert.True(result.IsResult);
            Assert.Equal(-5, result.Result);

            // A MSG_DB_ROW message counts as a result, and its empty payload gives Size 0.
            Assert.True(row.IsResult);
            Assert.Equal(0u, row.Size);
            Assert.Equal(stream.Length, stream.Position);

            // A version 1 header holds 16-bit sizes: a larger message is refused whole.
            long before = stream.Length;
            Assert.Throws<InvalidOperationException>(() => new Message(1, Message.MSG_DB_ROW, new byte[0x10000]).Write(writer, false));
            Assert.Equal(before, stream.Length);
        }
    }
}
