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
        EndianAwareReader reader = null;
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
            reader = new EndianAwareReader(stream);

            // Read the version. A swapped version number means the
            // file must be read with the other byte order.
            short version = reader.ReadInt16();
            // Version 0 is accepted and read like version 1, with no names after the colors.
            if (version == 0 || version == 1 || version == 2)
            {
                reader.SetBigEndian(false);
            }
            else if (version == 0x0100)
            {
                // Version 1 with the other byte order.
                version = 1;
                reader.SetBigEndian(true);
            }
            else if (version == 0x0200)
            {
                // Version 2 with the other byte order.
                version = 2;
                reader.SetBigEndian(true);
            }
            else
            {
                return false;
            }

            // Get the count of colors.
            short colorCount = reader.ReadInt16();

            // Get the colors.
            for (int i = 0; i < colorCount; i++)
            {
                ColorItem item = ReadOneColor(reader, 2 == version);
                // Unsupported color types give null and are skipped. Their bytes, including any
                // name, have already been read, so the next record stays aligned.
                if (item != null)
                {
                    palette.AddNamed(item.GetName(), item.GetColor());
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
                if (reader != null)
                {
                    reader.Close();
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
    /// <param name="reader">The reader positioned at the color.</param>
    /// <param name="isVersion2">True if a color name follows the color.</param>
    /// <returns>Value or null if not able to read a color.</returns>
    private ColorItem ReadOneColor(EndianAwareReader reader, bool isVersion2)
    {
        // Read the native color.
        System.Drawing.Color color = System.Drawing.Color.Empty;
        // Every record holds five 16-bit values whatever the color space. Unused values are still
        // read to keep the stream aligned.
        short colorSpace = reader.ReadInt16();
        short colorA = reader.ReadInt16();
        short colorB = reader.ReadInt16();
        short colorC = reader.ReadInt16();
        short colorD = reader.ReadInt16();

        #region Analyze
        if (colorSpace == 0)
        {
            // RGB.
            int red = (int)((ushort)colorA / 256.0);
            int green = (int)((ushort)colorB / 256.0);
            int blue = (int)((ushort)colorC / 256.0);

            color = System.Drawing.Color.FromArgb(red, green, blue);
        }
        else if (colorSpace == 1)
        {
            // HSB.
            double hue = ((ushort)colorA) / 182.04; // Actually 182.0444444444444444444444444444444444444444444
            double saturation = ((ushort)colorB) / 65535.0;
            double brightness = ((ushort)colorC) / 65535.0;

            color = ColorConverter.HsvToColor(255, hue, saturation, brightness);
        }
        else if (7 == colorSpace || 2 == colorSpace)
        {
            // Not supported.
        }
        else if (8 == colorSpace)
        {
            // Grayscale.
            int gray = Math.Min(255, (int)((ushort)colorA / 39.0625));
            color = System.Drawing.Color.FromArgb(gray, gray, gray);
        }
        else if (9 == colorSpace)
        {
            // CMYK.
            double cyan = ((ushort)colorA) / 10000.0;
            double magenta = ((ushort)colorB) / 10000.0;
            double yellow = ((ushort)colorC) / 10000.0;
            double black = ((ushort)colorD) / 10000.0;

            color = ColorConverter.CmykToColor(255, cyan, magenta, yellow, black);
        }
        #endregion

        // Version 2.x has the name of the color internal to the palette.
        string colorName = color.Name;
        if (isVersion2)
        {
            // The name is read even when the color is unsupported, so the next record stays
            // aligned.
            colorName = ReadColorName(reader);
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
    /// <param name="reader">The reader positioned at the color name.</param>
    private string ReadColorName(EndianAwareReader reader)
    {
        // Skip "checksum".
        reader.ReadInt16();

        // Get the length of the string in characters of two bytes each.
        short colorNameLength = reader.ReadInt16();

        // Sanity check the color name length.
        if (colorNameLength < 1)
        {
            // A length of zero or less throws. LoadPalette catches this, and the whole file then
            // adds nothing.
            throw new IOException();
        }

        // Get the color name. Length is byte length, 2x number of characters.
        byte[] bytes = reader.ReadBytes(2 * colorNameLength);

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
