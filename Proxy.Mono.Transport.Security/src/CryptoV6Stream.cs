/*
 * Wraps a two-way stream so each direction has its own AES key, HMAC key and record counter. Write
 * cuts the caller's bytes into records through WriteRecord, which encrypts each with a fresh
 * random IV and appends an HMAC over the direction's sequence number and the record prefix; the
 * inner stream is flushed once per Write. Read serves bytes from the last decrypted record and
 * calls ReadRecord only when that buffer is used up. ReadRecord reads the header, reads the rest
 * through ReadFully, checks the MAC and only then decrypts. Separate locks allow one writer and
 * one reader at a time, so the two directions can run at once.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Proxy.Mono.Transport.Security
{
    /// <summary>
    /// The encrypted record layer over a connection's stream. Each Write becomes records of at
    /// most MaxRecordPlaintext bytes:
    ///   length (4 bytes, little-endian, of the ciphertext) | IV (16) | AES-256-CBC ciphertext | HMAC-SHA256 (32)
    /// The MAC covers the 64-bit record sequence number of its direction, the length, the IV and
    /// the ciphertext. A record that fails its MAC ends the stream with a CryptographicException.
    /// </summary>
    internal class CryptoV6Stream : Stream
    {
        /// <summary>
        /// Plaintext cap per record; PKCS7 adds a whole padding block to a full chunk, so the
        /// largest ciphertext is 16400 bytes, the upper limit ReadRecord accepts.
        /// </summary>
        public const int MaxRecordPlaintext = 16384;
        const int IvLength = 16;
        const int MacLength = 32;

        readonly Stream inner;
        readonly Aes sendAes;
        readonly Aes receiveAes;
        readonly HMACSHA256 sendMac;
        readonly HMACSHA256 receiveMac;
        readonly RandomNumberGenerator random = RandomNumberGenerator.Create();
        readonly object writeLock = new object();
        readonly object readLock = new object();
        /// <summary>
        /// Advanced once per record; both ends must count the same records in the same order, so a
        /// lost, repeated or reordered record fails the MAC check.
        /// </summary>
        ulong sendSequence;
        ulong receiveSequence;
        /// <summary>
        /// Plaintext of the last record read, consumed from plaintextOffset; it starts empty, so
        /// the first Read goes straight to ReadRecord.
        /// </summary>
        byte[] plaintext = new byte[0];
        int plaintextOffset;
        /// <summary>
        /// Set once the inner stream has ended between records; later Reads return 0 without
        /// touching the inner stream.
        /// </summary>
        bool ended;

        public CryptoV6Stream(Stream inner, byte[] sendKey, byte[] sendMacKey, byte[] receiveKey, byte[] receiveMacKey)
        {
            this.inner = inner;
            sendAes = CreateAes(sendKey);
            receiveAes = CreateAes(receiveKey);
            sendMac = new HMACSHA256(sendMacKey);
            receiveMac = new HMACSHA256(receiveMacKey);
        }

        static Aes CreateAes(byte[] key)
        {
            Aes aes = Aes.Create();
            aes.KeySize = 256;
            aes.Key = key;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }

        public override bool CanRead { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }

        public override void Flush()
        {
            inner.Flush();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            lock (writeLock)
            {
                // A count of zero writes no record but still flushes. Example: 40000 bytes become
                // records of 16384, 16384 and 7232 bytes, each with the next sequence number.
                while (count > 0)
                {
                    int chunk = Math.Min(count, MaxRecordPlaintext);
                    WriteRecord(buffer, offset, chunk);
                    offset += chunk;
                    count -= chunk;
                }
                inner.Flush();
            }
        }

        void WriteRecord(byte[] buffer, int offset, int count)
        {
            byte[] iv = new byte[IvLength];
            random.GetBytes(iv);
            byte[] ciphertext;
            // Passing the key with the fresh IV gives each record its own encryptor;
            // TransformFinalBlock adds PKCS7 padding, so the ciphertext is always at least one
            // whole 16-byte block.
            using (ICryptoTransform encryptor = sendAes.CreateEncryptor(sendAes.Key, iv))
            {
                ciphertext = encryptor.TransformFinalBlock(buffer, offset, count);
            }

            byte[] record = new byte[4 + IvLength + ciphertext.Length + MacLength];
            // BitConverter uses the machine's byte order, which the record format takes to be
            // little-endian; ReadRecord reads the length back the same way.
            Buffer.BlockCopy(BitConverter.GetBytes(ciphertext.Length), 0, record, 0, 4);
            Buffer.BlockCopy(iv, 0, record, 4, IvLength);
            Buffer.BlockCopy(ciphertext, 0, record, 4 + IvLength, ciphertext.Length);
            // The MAC covers the first 4 + 16 + ciphertext bytes before the MAC slot is filled;
            // the post-increment gives the first record sequence 0.
            byte[] mac = ComputeMac(sendMac, sendSequence++, record, 4 + IvLength + ciphertext.Length);
            Buffer.BlockCopy(mac, 0, record, 4 + IvLength + ciphertext.Length, MacLength);
            inner.Write(record, 0, record.Length);
        }

        static byte[] ComputeMac(HMACSHA256 hmac, ulong sequence, byte[] record, int length)
        {
            // Initialize resets the shared HMAC so one instance serves every record of its
            // direction; the caller's lock keeps two records of the same direction from mixing
            // their hash state.
            hmac.Initialize();
            // The 8 sequence bytes, in machine byte order, are hashed first but never sent;
            // TransformFinalBlock then adds the record bytes and finishes the hash.
            byte[] seq = BitConverter.GetBytes(sequence);
            hmac.TransformBlock(seq, 0, seq.Length, null, 0);
            hmac.TransformFinalBlock(record, 0, length);
            return hmac.Hash;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            lock (readLock)
            {
                // A loop rather than a single test, because a record whose plaintext is empty (one
                // block of padding only) leaves nothing to return.
                while (plaintextOffset >= plaintext.Length)
                {
                    if (ended || !ReadRecord())
                    {
                        ended = true;
                        return 0;
                    }
                }
                // Returns at most what remains of the current record, so a Read never spans two
                // records and may return fewer bytes than asked.
                int n = Math.Min(count, plaintext.Length - plaintextOffset);
                Buffer.BlockCopy(plaintext, plaintextOffset, buffer, offset, n);
                plaintextOffset += n;
                return n;
            }
        }

        /// <summary>
        /// Reads, checks and decrypts one record; false at the end of the inner stream.
        /// </summary>
        bool ReadRecord()
        {
            byte[] header = new byte[4];
            if (!ReadFully(header, 0, 4, true))
            {
                return false;
            }
            int length = BitConverter.ToInt32(header, 0);
            // Ciphertext must be non-empty whole AES blocks and no longer than a full chunk plus
            // one padding block; this bounds the allocation below before anything is
            // authenticated.
            if (length <= 0 || length % 16 != 0 || length > MaxRecordPlaintext + 16)
            {
                throw new CryptographicException("Bad encrypted record length.");
            }

            byte[] record = new byte[4 + IvLength + length + MacLength];
            Buffer.BlockCopy(header, 0, record, 0, 4);
            // With endAllowed false, an end inside the record throws instead of returning false,
            // so the result needs no check.
            ReadFully(record, 4, record.Length - 4, false);

            // The receive counter advances before the comparison, in step with the sender's
            // post-increment.
            byte[] expected = ComputeMac(receiveMac, receiveSequence++, record, 4 + IvLength + length);
            int difference = 0;
            // OR-ing the XOR of every byte pair visits all 32 bytes whatever they hold, so the
            // time taken does not reveal where a difference lies.
            for (int i = 0; i < MacLength; i++)
            {
                difference |= expected[i] ^ record[4 + IvLength + length + i];
            }
            if (difference != 0)
            {
                throw new CryptographicException("Encrypted record failed its integrity check.");
            }

            byte[] iv = new byte[IvLength];
            Buffer.BlockCopy(record, 4, iv, 0, IvLength);
            // Decryption happens only after the MAC matched; TransformFinalBlock removes the PKCS7
            // padding.
            using (ICryptoTransform decryptor = receiveAes.CreateDecryptor(receiveAes.Key, iv))
            {
                plaintext = decryptor.TransformFinalBlock(record, 4 + IvLength, length);
            }
            plaintextOffset = 0;
            return true;
        }

        /// <summary>
        /// Loops because the inner Read may return fewer bytes than asked. endAllowed lets an end
        /// before the first byte report false; an end after some bytes always throws
        /// EndOfStreamException.
        /// </summary>
        bool ReadFully(byte[] buffer, int offset, int count, bool endAllowed)
        {
            int total = 0;
            while (total < count)
            {
                int n = inner.Read(buffer, offset + total, count - total);
                if (n <= 0)
                {
                    if (total == 0 && endAllowed)
                    {
                        return false;
                    }
                    throw new EndOfStreamException("The connection ended inside an encrypted record.");
                }
                total += n;
            }
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The wrapper owns the inner stream and every cipher, MAC and random object, so
                // disposing it closes the connection as well.
                inner.Dispose();
                sendAes.Dispose();
                receiveAes.Dispose();
                sendMac.Dispose();
                receiveMac.Dispose();
                random.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
