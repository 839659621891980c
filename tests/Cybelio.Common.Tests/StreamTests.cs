/*
 * Checks that BinaryOutputStream writes its version as a 4-byte little-endian header before the
 * data, and that BinaryInputStream reads the whole stream including that header. It also checks
 * that disposing either stream closes the wrapped one and that a null stream is refused.
 */
using System;
using System.IO;
using Cybelio.Common.IO;
using Xunit;

namespace Cybelio.Common.Tests
{
    public class StreamTests
    {
        [Fact]
        public void OutputStreamWritesVersionHeaderThenData()
        {
            MemoryStream target = new MemoryStream();
            // Distinct header bytes show the order: 0x01020304 is written as 4, 3, 2, 1, and
            // Position is already 4.
            BinaryOutputStream output = new BinaryOutputStream(target, 0x01020304);
            Assert.Equal(4, output.Position);
            // Offset 1 and count 2 take 8 and 7 from the array.
            output.Write(new byte[] { 9, 8, 7 }, 1, 2);
            output.WriteByte(6);
            output.Dispose();

            Assert.Equal(new byte[] { 4, 3, 2, 1, 8, 7, 6 }, target.ToArray());
            Assert.False(target.CanWrite);
        }

        [Fact]
        public void InputStreamReadsWhatOutputStreamWrote()
        {
            MemoryStream target = new MemoryStream();
            using (BinaryOutputStream output = new BinaryOutputStream(target, 2))
            {
                output.Write(new byte[] { 10, 20, 30 }, 0, 3);
            }

            MemoryStream source = new MemoryStream(target.ToArray());
            BinaryInputStream input = new BinaryInputStream(source);
            // 7 is the 4-byte header plus 3 data bytes; seeking to 4 skips the header.
            Assert.Equal(7, input.Length);
            Assert.Equal(4, input.Seek(4, SeekOrigin.Begin));
            Assert.Equal(10, input.ReadByte());
            byte[] buffer = new byte[4];
            // Only 2 bytes remain, so Read returns 2 and leaves the last two buffer slots at 0.
            Assert.Equal(2, input.Read(buffer, 0, 4));
            Assert.Equal(new byte[] { 20, 30, 0, 0 }, buffer);
            Assert.Equal(7, input.Position);
            Assert.Equal(-1, input.ReadByte());
            input.Dispose();

            Assert.False(source.CanRead);
        }

        [Fact]
        public void NullStreamIsRefused()
        {
            Assert.Throws<ArgumentNullException>(() => new BinaryOutputStream(null, 1));
            Assert.Throws<ArgumentNullException>(() => new BinaryInputStream(null));
        }
    }
}
