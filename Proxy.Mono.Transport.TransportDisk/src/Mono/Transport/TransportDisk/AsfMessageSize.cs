/*
 * Maps a message's first byte to its total byte length, reading the next byte for codes without a
 * fixed size.
 */
namespace Proxy.Mono.Transport.TransportDisk
{
    public class AsfMessageSize
    {
        int[] MessageSizes = new int[256];
        AsfMessageSize()
        {
            // Codes 0x01 to 0xf0 are value plus one bytes long, e.g. 0x05 gives 6.
            for (int i = 0x01; i <= 0xf0; i++)
            {
                MessageSizes[i] = i + 1;
            }
            MessageSizes[0xfb] = 2;
            MessageSizes[0xfc] = 2;
            MessageSizes[0xfd] = 2;
            MessageSizes[0xfe] = 5;
            MessageSizes[0xff] = 2;
        }

        public int GetSize(byte[] buffer, int offset)
        {
            int nSize = MessageSizes[buffer[offset]];
            if (nSize == 0)
            {
                // Codes 0x00 and 0xf1 to 0xfa land here: 0x00 then 3 gives 5.
                nSize = buffer[offset + 1] + 2;
            }
            return nSize;
        }

        public static AsfMessageSize Default = new AsfMessageSize();
    }
}
