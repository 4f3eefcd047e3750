using System;
using System.IO;

namespace Game.IO
{
    /// <summary>
    /// 7-bit encoded ints (the same layout as BinaryWriter's own, which net48 keeps protected):
    /// seven bits a byte, low bits first, the top bit set on every byte but the last.
    /// </summary>
    public static class SerilaseEx
    {
        public static int Read7BitEncodedInt(this BinaryReader reader)
        {
            int value = 0;
            int shift = 0;
            byte b;
            do
            {
                if (shift == 35)
                {
                    throw new FormatException("bad 7-bit encoded int");
                }
                b = reader.ReadByte();
                value |= (b & 0x7F) << shift;
                shift += 7;
            }
            while ((b & 0x80) != 0);
            return value;
        }

        public static void Write7BitEncodedInt(this BinaryWriter writer, int value)
        {
            uint v = (uint)value;
            while (v >= 0x80)
            {
                writer.Write((byte)(v | 0x80));
                v >>= 7;
            }
            writer.Write((byte)v);
        }
    }
}
