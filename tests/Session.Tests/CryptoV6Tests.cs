/*
 * Exercises a full CryptoV6 round trip: both sides create their public values, each completes the
 * exchange with the other's value and a role flag, then the initiator writes one record into an
 * in-memory wire and the responder reads it back. The same record with one bit flipped is then fed
 * to a fresh reading stream, and decryption must fail rather than return altered bytes. IndexOf
 * checks that the plaintext does not appear on the wire. NonClosing catches the written bytes in a
 * stream that disposing the encrypted writer cannot reach.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Proxy.Mono.Transport.Security;
using Xunit;

namespace Session.Tests
{
    public class CryptoV6Tests
    {
        /// <summary>
        /// Two CryptoV6 agree a key; what one side writes the other reads, and a changed record is
        /// refused.
        /// </summary>
        [Fact]
        public void KeyAgreementThenEncryptedRecordsThatRefuseTampering()
        {
            ICryptoV6 initiator = new CryptoV6Factory().Create();
            ICryptoV6 responder = new CryptoV6((IDiffieHellmanPrxFactory)null);
            byte[] initiatorPublic = initiator.CreateKeyExchange();
            byte[] responderPublic = responder.CreateKeyExchange();
            Assert.Equal(256, initiatorPublic.Length);
            // Each side completes with the other's public value; the flag differs by role, true
            // for the initiator and false for the responder.
            initiator.CompleteKeyExchange(responderPublic, true);
            responder.CompleteKeyExchange(initiatorPublic, false);
            Assert.True(initiator.KeyAgreed && responder.KeyAgreed);

            var wire = new MemoryStream();
            byte[] plain = Encoding.ASCII.GetBytes("the session's data");
            // Disposing the writing stream ends the record; wire is read only after the using
            // block.
            using (Stream sending = initiator.CreateEncryptedStream(new NonClosing(wire)))
            {
                sending.Write(plain, 0, plain.Length);
            }
            byte[] record = wire.ToArray();
            // -1 means the plaintext bytes occur nowhere in the record.
            Assert.Equal(-1, IndexOf(record, plain));

            var reading = responder.CreateEncryptedStream(new MemoryStream(record));
            var buffer = new byte[100];
            int n = reading.Read(buffer, 0, buffer.Length);
            Assert.Equal(plain, new ArraySegment<byte>(buffer, 0, n));
            // A second Read returns 0, because the record held only this one message.
            Assert.Equal(0, reading.Read(buffer, 0, buffer.Length));

            // Flips the lowest bit of the middle byte, for example byte 20 of a 40-byte record.
            record[record.Length / 2] ^= 1;
            var tampered = responder.CreateEncryptedStream(new MemoryStream(record));
            Assert.Throws<CryptographicException>(() => tampered.Read(buffer, 0, buffer.Length));
        }

        /// <summary>
        /// Naive search that returns the first index where needle occurs whole in haystack, or -1;
        /// an empty needle matches at 0.
        /// </summary>
        static int IndexOf(byte[] haystack, byte[] needle)
        {
            for (int i = 0; i + needle.Length <= haystack.Length; i++)
            {
                int j = 0;
                while (j < needle.Length && haystack[i + j] == needle[j])
                {
                    j++;
                }
                if (j == needle.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Only the Write(byte[], int, int) overload is forwarded to inner. Bytes written through
        /// any other member stay in this wrapper's own buffer, and disposing the wrapper leaves
        /// inner open.
        /// </summary>
        class NonClosing : MemoryStream
        {
            readonly MemoryStream inner;

            public NonClosing(MemoryStream inner)
            {
                this.inner = inner;
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                inner.Write(buffer, offset, count);
            }
        }
    }
}
