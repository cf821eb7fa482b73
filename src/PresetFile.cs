/*
 * Reads and writes plain text preset files made of sections of HSL points, each point a hue
 * offset, saturation and lightness. LoadSections appends parsed sections to the caller's list.
 * SaveSections writes every list with a header line, an optional name line and one line per point,
 * with a blank line between sections. SaveSection wraps a single list for SaveSections. Any
 * exception is caught and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

public sealed class PresetFile {
  public PresetFile() {
  }

  /// <summary>
  /// A line holding both brackets starts a new section; the previous one is kept only if it
  /// gathered points, so empty or name-only sections are dropped. A file that gives no section
  /// returns false.
  /// </summary>
  public bool LoadSections(string path, List<ColorPointList> sections) {
    string[] lines;
    ColorPointList section;
    int separator;
    string key, value;
    string[] parts;
    double hueOffset, saturation, lightness;
    int count;

    try {
      lines = File.ReadAllLines(path);
      // The starting count is kept because sections are appended. For example, a list of 2 plus 3
      // parsed sections gives 5 > 2, so the result is true.
      count = sections.Count;

      section = new ColorPointList();
      foreach (string line in lines) {
        // A bracket line does not skip the rest of the loop, so it is also checked for an '='
        // pair.
        if (line.IndexOf('[') >= 0 && line.IndexOf(']') >= 0) {
          if (section.GetCount() > 0) sections.Add(section);
          section = new ColorPointList();
        }

        separator = line.IndexOf('=');
        // Requiring an index of at least 1 means the key is non-empty. Lines starting with '=' or
        // lacking one are ignored.
        if (separator >= 1) {
          key = line.Substring(0, separator);
          // Only the first '=' splits the line, and any later ones stay in the value.
          value = line.Substring(separator + 1);

          if (string.Compare(key, StringTable.GetString(356903887), true) == 0) {
            // The name key matches case-insensitively. A second name line in the same section
            // overwrites the first.
            section.SetName(value);
          } else if (value.IndexOf('|') >= 0) {
            parts = value.Split('|');
            // Only exactly three fields make a point. "0.1|0.5|0.8" adds (0.1, 0.5, 0.8), while
            // "1|2" or "1|2|3|4" is skipped, as is any line with a field that fails to parse. The
            // key of a point line is not read.
            if (parts != null && parts.Length == 3) {
              hueOffset = 0;
              saturation = 1;
              lightness = 1;
              if (TryParseDouble(parts[0], out hueOffset) && TryParseDouble(parts[1], out saturation) && TryParseDouble(parts[2], out lightness)) section.AddPoint(hueOffset, saturation, lightness);
            }
          }
        }
      }

      if (section.GetCount() > 0) sections.Add(section);

      return sections.Count > count;
    } catch { }

    return false;
  }

  public bool SaveSections(string path, List<ColorPointList> sections) {
    List<string> lines;
    double hueOffset, saturation, lightness;
    int index;

    try {
      lines = new List<string>();

      // These starting values only give the ref arguments of GetPoint something to hold.
      hueOffset = 0;
      saturation = 1;
      lightness = 1;

      foreach (ColorPointList section in sections) {
        // The blank line separates sections and is not written before the first.
        if (lines.Count > 0) lines.Add(string.Empty);

        lines.Add(StringTable.GetString(356897981));

        if (!string.IsNullOrEmpty(section.GetName())) lines.Add(StringTable.GetString(356897840) + section.GetName());

        for (index = 0; index < section.GetCount(); index++) {
          section.GetPoint(index, ref hueOffset, ref saturation, ref lightness);
          // Invariant formatting always writes '.' as the decimal point, matching what
          // TryParseDouble reads back regardless of the user's culture.
          lines.Add(StringTable.GetString(356898010) + hueOffset.ToString(NumberFormatInfo.InvariantInfo) + StringTable.GetString(356903584) + saturation.ToString(NumberFormatInfo.InvariantInfo) + StringTable.GetString(356903584) + lightness.ToString(NumberFormatInfo.InvariantInfo));
        }
      }

      // WriteAllLines replaces any existing file at path.
      File.WriteAllLines(path, lines.ToArray());

      return true;
    } catch { }

    return false;
  }

  public bool SaveSection(string path, ColorPointList section) {
    List<ColorPointList> sections = new List<ColorPointList>();

    sections.Add(section);

    return SaveSections(path, sections);
  }

  /// <summary>
  /// Uses invariant culture with NumberStyles.Number and exponents, so thousands separators and
  /// the exponent notation that SaveSections writes for very small or large values are accepted.
  /// </summary>
  private bool TryParseDouble(string text, out double value) {
    // On a failed parse the value is left at 0.
    value = 0;

    try {
      if (double.TryParse(text, NumberStyles.Number | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo, out value)) return true;
    } catch { }

    return false;
  }
}
