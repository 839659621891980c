/*
 * Pins the binary format of the BinaryWriter and BinaryReader extensions. A Guid and each nullable
 * integral type, bool and string round-trip with edge values and nulls, a nullable int has a fixed
 * byte layout, and a Guid read from too few bytes throws.
 */
using System;
using System.IO;
using Cybelio.Common.IO;
using Xunit;

namespace Cybelio.Common.Tests
{
    public class BinaryFormatTests
    {
        [Fact]
        public void NullablesAndGuidsRoundTrip()
        {
            Guid guid = Guid.NewGuid();
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(guid);
            writer.WriteNullable((byte?)200);
            writer.WriteNullable((sbyte?)-5);
            writer.WriteNullable((bool?)true);
            writer.WriteNullable((short?)-300);
            writer.WriteNullable((ushort?)60000);
            writer.WriteNullable((int?)-70000);
            // Above int.MaxValue, so it only round-trips if the unsigned value is kept whole.
            writer.WriteNullable((uint?)4000000000);
            writer.WriteNullable((long?)long.MinValue);
            writer.WriteNullable((ulong?)ulong.MaxValue);
            writer.WriteNullable("text");
            // The empty string must come back as empty, not as null, so the two stay distinct in
            // the stream.
            writer.WriteNullable("");
            writer.WriteNullable((byte?)null);
            writer.WriteNullable((sbyte?)null);
            writer.WriteNullable((bool?)null);
            writer.WriteNullable((short?)null);
            writer.WriteNullable((ushort?)null);
            writer.WriteNullable((int?)null);
            writer.WriteNullable((uint?)null);
            writer.WriteNullable((long?)null);
            writer.WriteNullable((ulong?)null);
            writer.WriteNullable((string)null);
            // Pushes any buffered bytes into the stream before it is rewound and read.
            writer.Flush();

            stream.Position = 0;
            BinaryReader reader = new BinaryReader(stream);
            Assert.Equal(guid, reader.ReadGuid());
            Assert.Equal((byte?)200, reader.ReadNullableByte());
            Assert.Equal((sbyte?)-5, reader.ReadNullableSByte());
            Assert.Equal(true, reader.ReadNullableBoolean());
            Assert.Equal((short?)-300, reader.ReadNullableInt16());
            Assert.Equal((ushort?)60000, reader.ReadNullableUInt16());
            Assert.Equal(-70000, reader.ReadNullableInt32());
            Assert.Equal(4000000000u, reader.ReadNullableUInt32());
            Assert.Equal(long.MinValue, reader.ReadNullableInt64());
            Assert.Equal(ulong.MaxValue, reader.ReadNullableUInt64());
            Assert.Equal("text", reader.ReadNullableString());
            Assert.Equal("", reader.ReadNullableString());
            Assert.Null(reader.ReadNullableByte());
            Assert.Null(reader.ReadNullableSByte());
            Assert.Null(reader.ReadNullableBoolean());
            Assert.Null(reader.ReadNullableInt16());
            Assert.Null(reader.ReadNullableUInt16());
            Assert.Null(reader.ReadNullableInt32());
            Assert.Null(reader.ReadNullableUInt32());
            Assert.Null(reader.ReadNullableInt64());
            Assert.Null(reader.ReadNullableUInt64());
            Assert.Null(reader.ReadNullableString());
            // Proves each read took exactly as many bytes as its write produced, with nothing left
            // over.
            Assert.Equal(stream.Length, stream.Position);
        }

        [Fact]
        public void NullableIntHasFlagByteThenLittleEndianValue()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.WriteNullable((int?)5);
            writer.WriteNullable((int?)null);
            writer.Flush();

            // Worked through: 5 becomes a flag byte 1 followed by 5, 0, 0, 0 in little-endian
            // order, and null is a single 0 byte with no value bytes after it.
            Assert.Equal(new byte[] { 1, 5, 0, 0, 0, 0 }, stream.ToArray());
        }

        [Fact]
        public void ReadGuidWithTooFewBytesThrows()
        {
            // A Guid needs 16 bytes; with only 15 the read throws ArgumentException.
            BinaryReader reader = new BinaryReader(new MemoryStream(new byte[15]));

            Assert.Throws<ArgumentException>(() => reader.ReadGuid());
        }
    }
}
