using System;
using System.IO;


namespace Cybelio.Common.IO
{    
    /// <summary>
    /// Readers matching BinaryWriterEx. Each nullable value is a flag byte, then the value only
    /// when the flag is 1.
    /// </summary>
    public static class BinaryReaderEx
    {   
        public static Guid ReadGuid(this BinaryReader reader)
        {
            // ReadBytes returns fewer than 16 bytes at end of stream, and the Guid constructor
            // then throws ArgumentException.
            return new Guid(reader.ReadBytes(16));
        }
        public static byte? ReadNullableByte(this BinaryReader reader)
        {
            byte? result = null;
            byte hasValue = reader.ReadByte();
            // Only a flag of exactly 1 means a value follows. Any other flag yields null and
            // consumes nothing more, so the stream stays aligned only if the writer used 0 for
            // absent.
            if (hasValue == 1)
            {
                result = reader.ReadByte();
            }
            return result;
        }
        public static sbyte? ReadNullableSByte(this BinaryReader reader)
        {
            sbyte? result = null;
            byte hasValue = reader.ReadByte();
            if (hasValue == 1)
            {
                result = reader.ReadSByte();
            }
            return result;
        }
        public static bool? ReadNullableBoolean(this BinaryReader reader)
        {
            bool? result = null;
            byte hasValue = reader.ReadByte();
            if (hasValue == 1)
            {
                // Any non-zero byte reads as true, although the writer only emits 0 or 1.
                result = reader.ReadByte() != 0;
            }
            return result;
        }
        public static short? ReadNullableInt16(this BinaryReader reader)
        {
            short? result = null;
            byte hasValue = reader.ReadByte();
            if (hasValue == 1)
            {
                result = reader.ReadInt16();
            }
            return result;
        }
        public static ushort? ReadNullableUInt16(this BinaryReader reader)
        {
            ushort? result = null;
            byte hasValue = reader.ReadByte();
            if (hasValue == 1)
            {
                result = reader.ReadUInt16();
            }
            return result;
        }
        public static int? ReadNullableInt32(this BinaryReader reader)
        {
            int? result = null;
            byte hasValue = reader.ReadByte();
            if (hasValue == 1)
            {
                result = reader.ReadInt32();
            }
            return result;
        }
        public static uint? ReadNullableUInt32(this BinaryReader reader)
        {
            uint? result = null;
            byte hasValue = reader.ReadByte();
            if (hasValue == 1)
            {
                result = reader.ReadUInt32();
            }
            return result;
        }
        public static long? ReadNullableInt64(this BinaryReader reader)
        {
            long? result = null;
            byte hasValue = reader.ReadByte();
            if (hasValue == 1)
            {
                result = reader.ReadInt64();
            }
            return result;
        }
        public static ulong? ReadNullableUInt64(this BinaryReader reader)
        {
            ulong? result = null;
            byte hasValue = reader.ReadByte();
            if (hasValue == 1)
            {
                result = reader.ReadUInt64();
            }
            return result;
        }
        public static string ReadNullableString(this BinaryReader reader)
        {
            string result = null;
            byte hasValue = reader.ReadByte();
            if (hasValue == 1)
            {
                // The string is length-prefixed, as written by BinaryWriter.Write(string).
                result = reader.ReadString();
            }
            return result;
        }
    }
}
