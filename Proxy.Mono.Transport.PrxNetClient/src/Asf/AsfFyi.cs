/*
 * Turns two FYI control payloads into event arguments by reading fixed offsets from the whole
 * message array. Before each field is read, AsfWire.Require is called with the offset where that
 * field ends. Text fields the message lacks come out as empty strings.
 */
using System;
using System.Text;

namespace Proxy.Mono.Transport.PrxNetClient.Asf
{
    /// <summary>
    /// SUBCODE_MED_FYI_CONTROLID: who holds input control of a medium.
    ///   medium | kind (1: a Guid of 16 bytes follows, 0: a little-endian int64)
    /// </summary>
    public static class AsfControlId
    {
        public static WireProtocolFyiControlIdEventArgs Parse(byte[] message)
        {
            AsfWire.Require(message, 5);
            WireProtocolFyiControlIdEventArgs args;
            // Any kind byte other than 1 is read as the Int64 form; Require(message, 21) covers
            // the Guid at bytes 5 to 20, and Require(message, 13) covers the Int64 at bytes 5 to
            // 12.
            if (message[4] == 1)
            {
                AsfWire.Require(message, 21);
                byte[] guid = new byte[16];
                Buffer.BlockCopy(message, 5, guid, 0, 16);
                args = new WireProtocolFyiControlIdEventArgs(new Guid(guid));
            }
            else
            {
                AsfWire.Require(message, 13);
                args = new WireProtocolFyiControlIdEventArgs(BitConverter.ToInt64(message, 5));
            }
            return args;
        }
    }

    /// <summary>
    /// SUBCODE_SYS_FYI_VIEWERENTEREDJOINT / SUBCODE_SYS_FYI_VIEWERLEFTJOINT:
    ///   kind (1: Guid application id, 0: int64) | application id (16 or 8) | type flags (int32) |
    ///   workstation id (16) | process id (16) | display name, authenticated name, protocol,
    ///   address (UTF-8, each ended by a zero byte)
    /// </summary>
    public static class AsfViewerJoint
    {
        /// <summary>
        /// Any T deriving from WireProtocolViewerEnteredJointArgs with a public parameterless
        /// constructor is filled the same way, so one parser serves both notices.
        /// </summary>
        public static T Parse<T>(byte[] message) where T : WireProtocolViewerEnteredJointArgs, new()
        {
            var viewer = new T();
            AsfWire.Require(message, 4);
            // The kind byte sits at index 3; with a Guid id the fixed part ends at 4 + 16 + 36 =
            // 56 bytes, with an Int64 id at 4 + 8 + 36 = 48.
            int index = 3;
            viewer.AppIdIsGuid = message[index++] == 1;
            if (viewer.AppIdIsGuid)
            {
                AsfWire.Require(message, index + 16);
                viewer.AppId_Guid = ReadGuid(message, index);
                index += 16;
            }
            else
            {
                AsfWire.Require(message, index + 8);
                viewer.AppId_I64 = BitConverter.ToInt64(message, index);
                index += 8;
            }
            AsfWire.Require(message, index + 36);
            viewer.TypeFlags = BitConverter.ToInt32(message, index);
            index += 4;
            viewer.WksId = ReadGuid(message, index);
            index += 16;
            viewer.ProcessId = ReadGuid(message, index);
            index += 16;
            string[] texts = new string[4];
            for (int i = 0; i < texts.Length; i++)
            {
                // The index < Length check keeps IndexOf from being asked to start past the end; a
                // text with no zero byte runs to the end of the message, and every text after it
                // comes out empty.
                int zero = index < message.Length ? Array.IndexOf(message, (byte)0, index) : -1;
                int end = zero < 0 ? message.Length : zero;
                texts[i] = index < end ? Encoding.UTF8.GetString(message, index, end - index) : "";
                index = end + 1;
            }
            viewer.DisplayName = texts[0];
            viewer.AuthenticatedName = texts[1];
            viewer.Protocol = texts[2];
            viewer.Address = texts[3];
            return viewer;
        }

        static Guid ReadGuid(byte[] message, int index)
        {
            byte[] guid = new byte[16];
            Buffer.BlockCopy(message, index, guid, 0, 16);
            return new Guid(guid);
        }
    }
}
