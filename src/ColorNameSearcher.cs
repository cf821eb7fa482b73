using System.Collections.Generic;
using System.Drawing;
using System.IO;

/// <summary>This class reads and writes color palettes as text files.</summary>
public sealed class ColorNameSearcher
{
    #region Read/Write
    /// <summary>This method reads a text color file.</summary>
    /// <param name="name">A <see cref="string"/> instance to use.</param>
    /// <param name="colors">A <see cref="ColorPalette"/> instance to use.</param>
    /// <param name="isNameKept">True to take over the palette name from the file.</param>
    /// <returns>True if successful.</returns>
    public bool ReadPalette(string name, ColorPalette colors, bool isNameKept)
    {
        ColorPalette filePalette = new ColorPalette();
        try
        {
            string[] lines = File.ReadAllLines(name);
            Color color = Color.Empty;
            foreach (var line in lines)
            {
                // Lines without '=' are ignored, and so are lines that start with it, since the
                // name must not be empty.
                int index = line.IndexOf('=');
                if (index >= 1)
                {
                    string left = line.Substring(0, index);
                    // The value is everything after the first '=', so the value may contain '='
                    // but the name cannot.
                    string right = line.Substring(index + 1);
                    // A line is taken as the palette name only when its value does not parse as a
                    // color. The key match ignores case.
                    if (ColorConverter.TryParseColor(right, out color))
                    {
                        filePalette.AddNamed(left, color);
                    }
                    else if (string.Compare(left, StringTable.Get(356903887), true) == 0)
                    {
                        filePalette.SetPaletteName(right);
                    }
                }
            }
            // A file with a name but no colors returns false and changes nothing.
            if (filePalette.Count > 0)
            {
                colors.AddRange(filePalette);
                // An empty name in the file never overwrites the existing one.
                if (isNameKept && !string.IsNullOrEmpty(filePalette.GetPaletteName()))
                {
                    colors.SetPaletteName(filePalette.GetPaletteName());
                }
                return true;
            }
        }
        catch { }

        return false;
    }

    /// <summary>This method writes palettes to file.</summary>
    /// <param name="name">Where to store the data.</param>
    /// <param name="palettes">Source of the color data.</param>
    /// <returns>True if successful. Ignorable.</returns>
    public bool WritePalettes(string name, List<ColorPalette> palettes)
    {
        try
        {
            List<string> lines = new List<string>();
            foreach (ColorPalette palette in palettes)
            {
                // Palettes are separated by a blank line, with none before the first.
                if (lines.Count > 0)
                {
                    lines.Add(string.Empty);
                }
                lines.Add(StringTable.Get(356897792));
                if (!string.IsNullOrEmpty(palette.GetPaletteName()))
                {
                    lines.Add(StringTable.Get(356897840) + palette.GetPaletteName());
                }
                for (int i = 0; i < palette.Count; i++)
                {
                    lines.Add(palette[i].GetName() + StringTable.Get(356903918) + ValueConverter.FormatColor(palette[i].GetColor(), true));
                }
            }
            // All lines are written at once. Any exception returns false.
            File.WriteAllLines(name, lines.ToArray());
            return true;
        }
        catch { }
        return false;
    }

    /// <summary>This method writes one palette to file.</summary>
    /// <param name="name">The file name to use.</param>
    /// <param name="colors">Source of the color data.</param>
    /// <returns>True if successful.</returns>
    public bool WritePalette(string name, ColorPalette colors)
    {
        List<ColorPalette> palettes = new List<ColorPalette>();
        palettes.Add(colors);
        return WritePalettes(name, palettes);
    }
    #endregion
}
