using System.Collections.Generic;
using System.IO;
using System;

/// <summary>This class reads binary color swatch files into a <see cref="ColorPalette"/>.</summary>
public sealed class ColorNameMatcher
{
    #region Read
    /// <summary>This method reads a binary color swatch file.</summary>
    /// <param name="name">File name.</param>
    /// <param name="set">Where to write to.</param>
    /// <returns>True if successful.</returns>
    /// <remarks>
    /// Version 1 files hold the colors only; version 2 files also hold a name for each color.
    /// </remarks>
    public bool LoadPalette(string name, ColorPalette set)
    {
        // Declare state and assume failure.
        Stream stream = null;
        EndianAwareReader @byte = null;
        ColorPalette palette = new ColorPalette();
        bool isSuccess = false;

        try
        {
            // Open the file.
            stream = new FileStream(name, FileMode.Open, FileAccess.Read);
            if (stream is null)
            {
                return false;
            }
            @byte = new EndianAwareReader(stream);

            // Read the version. A swapped version number means the
            // file must be read with the other byte order.
            short signature = @byte.ReadInt16();
            // Version 0 is accepted and read like version 1, with no names after the colors.
            if (signature == 0 || signature == 1 || signature == 2)
            {
                @byte.SetBigEndian(false);
            }
            else if (signature == 0x0100)
            {
                // Version 1 with the other byte order.
                signature = 1;
                @byte.SetBigEndian(true);
            }
            else if (signature == 0x0200)
            {
                // Version 2 with the other byte order.
                signature = 2;
                @byte.SetBigEndian(true);
            }
            else
            {
                return false;
            }

            // Get the count of colors.
            short colorCount = @byte.ReadInt16();

            // Get the colors.
            for (int i = 0; i < colorCount; i++)
            {
                ColorItem pair = ReadOneColor(@byte, 2 == signature);
                // Unsupported color types give null and are skipped. Their bytes, including any
                // name, have already been read, so the next record stays aligned.
                if (pair != null)
                {
                    palette.AddNamed(pair.GetName(), pair.GetColor());
                }
            }
            // Colors are collected in a scratch palette first, so a read that throws partway adds
            // nothing to set. A zero or negative count, or colors that are all unsupported, give
            // false.
            set.AddRange(palette);
            isSuccess = 0 < palette.Count;
        }
        catch
        {
            // Tolerate errors quietly.
            isSuccess = false;
        }
        finally
        {
            // Close whatever got opened.
            try
            {
                // The reader is closed before the stream. A second close that throws is swallowed.
                if (@byte != null)
                {
                    @byte.Close();
                }
                if (stream != null)
                {
                    stream.Close();
                }
            }
            catch
            {
                // Tolerate disposal issues quietly.
            }
        }

        return isSuccess;
    }

    /// <summary>This method reads one color of the file.</summary>
    /// <param name="byte">The reader positioned at the color.</param>
    /// <param name="isVersion2">True if a color name follows the color.</param>
    /// <returns>Value or null if not able to read a color.</returns>
    private ColorItem ReadOneColor(EndianAwareReader @byte, bool isVersion2)
    {
        // Read the native color.
        System.Drawing.Color color = System.Drawing.Color.Empty;
        // Every record holds five 16-bit values whatever the color space. Unused values are still
        // read to keep the stream aligned.
        short colorFlags = @byte.ReadInt16();
        short colorA = @byte.ReadInt16();
        short colorB = @byte.ReadInt16();
        short colorC = @byte.ReadInt16();
        short colorD = @byte.ReadInt16();

        #region Analyze
        if (colorFlags == 0)
        {
            // RGB.
            int A = (int)((ushort)colorA / 256.0);
            int B = (int)((ushort)colorB / 256.0);
            int C = (int)((ushort)colorC / 256.0);

            color = System.Drawing.Color.FromArgb(A, B, C);
        }
        else if (colorFlags == 1)
        {
            // HSB.
            double A = ((ushort)colorA) / 182.04; // Actually 182.0444444444444444444444444444444444444444444
            double B = ((ushort)colorB) / (double)65535;
            double C = ((ushort)colorC) / (double)65535;

            color = ColorConverter.HsvToColor(255, A, B, C);
        }
        else if (7 == colorFlags || 2 == colorFlags)
        {
            // Not supported.
        }
        else if (8 == colorFlags)
        {
            // Grayscale.
            int A = Math.Min(255, (int)((ushort)colorA / 39.0625));
            color = System.Drawing.Color.FromArgb(A, A, A);
        }
        else if (9 == colorFlags)
        {
            // CMYK.
            double A = ((ushort)colorA) / (double)10000;
            double B = ((ushort)colorB) / (double)10000;
            double C = ((ushort)colorC) / (double)10000;
            double D = ((ushort)colorD) / (double)10000;

            color = ColorConverter.CmykToColor(255, A, B, C, D);
        }
        #endregion

        // Version 2.x has the name of the color internal to the palette.
        string colorName = color.Name;
        if (isVersion2)
        {
            // The name is read even when the color is unsupported, so the next record stays
            // aligned.
            colorName = ReadColorName(@byte);
        }
        // Color.Empty marks an unsupported color type. The check comes after the name has been
        // consumed.
        if (color.IsEmpty)
        {
            return null;
        }
        return new ColorItem(colorName, color);
    }

    /// <summary>This method reads a color name.</summary>
    /// <param name="byte">The reader positioned at the color name.</param>
    private string ReadColorName(EndianAwareReader @byte)
    {
        // Skip "checksum".
        @byte.ReadInt16();

        // Get the length of the string in characters of two bytes each.
        short colorNameLength = @byte.ReadInt16();

        // Sanity check the color name length.
        if (colorNameLength < 1)
        {
            // A length of zero or less throws. LoadPalette catches this, and the whole file then
            // adds nothing.
            throw new IOException();
        }

        // Get the color name. Length is byte length, 2x number of characters.
        byte[] bytes = @byte.ReadBytes((int)(2 * colorNameLength));

        // Check length to make sure we got what we wanted.
        if (bytes.Length != 2 * colorNameLength)
        {
            throw new IOException();
        }

        // Convert into .NET string and return.
        string name = string.Empty;
        try
        {
            // Encoding.Unicode is UTF-16 little-endian; for a big-endian file ReadBytes has already
            // swapped each byte pair.
            name = System.Text.Encoding.Unicode.GetString(bytes);
        }
        catch
        {
            name = string.Empty;
        }

        return name;
    }
    #endregion
}
