/*
 * Reads binary data as BinaryReader does, but when the big-endian flag is set it reverses the byte
 * order of 16-bit reads and of each byte pair that ReadBytes returns.
 */
using System;
using System.IO;


public sealed class EndianAwareReader : BinaryReader
{
    private bool bigEndian = false;
    private byte[] buffer = new byte[2];

    public EndianAwareReader(Stream s)
        : base(s)
    {
    }

    public bool GetBigEndian()
    {
        return bigEndian;
    }

    public void SetBigEndian(bool value)
    {
        bigEndian = value;
    }

    public override Int16 ReadInt16()
    {
        if (!bigEndian)
            return base.ReadInt16();

        if (2 != base.Read(buffer, 0, 2))
            throw new System.IO.EndOfStreamException();

        // Big-endian input 0x01 0x02 becomes 0x02 0x01, which BitConverter on a little-endian
        // machine reads as 258.
        Array.Reverse(buffer);
        return BitConverter.ToInt16(buffer, 0);
    }

    public override byte[] ReadBytes(int count)
    {
        byte[] bytes = base.ReadBytes(count);
        if (!bigEndian)
            return bytes;

        // Swaps pairs only, so an odd trailing byte stays where it is; 5 bytes swap 0-1 and 2-3.
        for (int i = 0; i + 1 < bytes.Length; i += 2)
            Array.Reverse(bytes, i, 2);

        return bytes;
    }
}
