using System;
using System.IO;


namespace Cybelio.Common.IO
{   
    /// <summary>
    /// Writers for the format read by BinaryReaderEx. Field order and types must match the reading
    /// side exactly, because nothing in the data identifies them.
    /// </summary>
    public static class BinaryWriterEx
    {   
        public static void Write(this BinaryWriter writer, Guid value)
        {
            // ToByteArray gives 16 bytes. Write(byte[]) adds no length prefix, so the reader must
            // ask for exactly 16.
            writer.Write(value.ToByteArray());
        }
        public static void WriteNullable(this BinaryWriter writer, byte? value)
        {
            // Present values take one flag byte plus the value. For example, int? 5 becomes 01 05
            // 00 00 00 (5 bytes), and null becomes 00 (1 byte).
            if (value.HasValue)
            {
                writer.Write((byte)1);
                writer.Write(value.Value);
            }
            else
            {
                writer.Write((byte)0);
            }
        }
        public static void WriteNullable(this BinaryWriter writer, sbyte? value)
        {
            if (value.HasValue)
            {
                writer.Write((byte)1);
                writer.Write(value.Value);
            }
            else
            {
                writer.Write((byte)0);
            }
        }
        public static void WriteNullable(this BinaryWriter writer, bool? value)
        {
            if (value.HasValue)
            {
                writer.Write((byte)1);
                // Stored as a full byte, so bool? uses 2 bytes when present.
                writer.Write(value.Value ? (byte)1 : (byte)0);
            }
            else
            {
                writer.Write((byte)0);
            }
        }
        public static void WriteNullable(this BinaryWriter writer, short? value)
        {
            if (value.HasValue)
            {
                writer.Write((byte)1);
                writer.Write(value.Value);
            }
            else
            {
                writer.Write((byte)0);
            }
        }
        public static void WriteNullable(this BinaryWriter writer, ushort? value)
        {
            if (value.HasValue)
            {
                writer.Write((byte)1);
                writer.Write(value.Value);
            }
            else
            {
                writer.Write((byte)0);
            }
        }
        public static void WriteNullable(this BinaryWriter writer, int? value)
        {
            if (value.HasValue)
            {
                writer.Write((byte)1);
                writer.Write(value.Value);
            }
            else
            {
                writer.Write((byte)0);
            }
        }
        public static void WriteNullable(this BinaryWriter writer, uint? value)
        {
            if (value.HasValue)
            {
                writer.Write((byte)1);
                writer.Write(value.Value);
            }
            else
            {
                writer.Write((byte)0);
            }
        }
        public static void WriteNullable(this BinaryWriter writer, long? value)
        {
            if (value.HasValue)
            {
                writer.Write((byte)1);
                writer.Write(value.Value);
            }
            else
            {
                writer.Write((byte)0);
            }
        }
        public static void WriteNullable(this BinaryWriter writer, ulong? value)
        {
            if (value.HasValue)
            {
                writer.Write((byte)1);
                writer.Write(value.Value);
            }
            else
            {
                writer.Write((byte)0);
            }
        }
        
        public static void WriteNullable(this BinaryWriter writer, string value)
        {
            // Only null writes flag 0. Every other string, empty included, writes flag 1 followed
            // by a length-prefixed string.
            if (value != null)
            {
                writer.Write((byte)1);
                writer.Write(value);
            }
            else
            {
                writer.Write((byte)0);
            }
        }

    }
}
