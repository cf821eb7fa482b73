/*
 * Converts color palettes to and from XML. Two readers share one logic, one over a raw XmlNode and
 * one over an XmlHelper.XmlSection. The writers append text lines to a StringBuilder. Each reader
 * parses into a scratch palette and copies into the target only when at least one entry parsed, so
 * the target is left unchanged by empty input and by a failed read. Any exception returns false.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Security;
using System.Text;
using System.Windows.Forms;
using System.Xml;

public sealed class PaletteSerializer {
  public PaletteSerializer() {
  }

  public bool ReadPaletteXml(XmlNode node, ColorPalette target, bool copyName) {
    if (node == null) return false;

    ColorPalette palette = new ColorPalette();
    string name, value;
    Color color;

    try {
      palette.SetPaletteName(XmlHelper.GetAttributeValue(node, StringTable.GetString(356903887), string.Empty));

      foreach (XmlNode child in node.ChildNodes) {
        // Element names match case-insensitively. Other children are skipped, and so are entries
        // whose text TryParseColor rejects.
        if (string.Compare(child.Name, StringTable.GetString(356906030), true) == 0) {
          name = XmlHelper.GetAttributeValue(child, StringTable.GetString(356903887), string.Empty);
          value = child.InnerText;
          color = Color.Empty;
          if (ColorConverter.TryParseColor(value, out color)) palette.AddNamed(name, color);
        }
      }

      if (palette.Count > 0) {
        // Parsed entries are appended to the target, not substituted for its contents.
        target.AddRange(palette);
        // The name is copied only when asked for and non-empty, so an unnamed source does not
        // blank the target's name.
        if (copyName && !string.IsNullOrEmpty(palette.GetPaletteName())) target.SetPaletteName(palette.GetPaletteName());
        return true;
      }
    } catch { }

    return false;
  }

  /// <summary>
  /// Same steps as ReadPaletteXml, but reading attributes and values through XmlSection instead of
  /// XmlNode.
  /// </summary>
  public bool ReadPalette(XmlHelper.XmlSection section, ColorPalette target, bool copyName) {
    if (section == null) return false;

    ColorPalette palette = new ColorPalette();
    string name, value;
    Color color;

    try {
      palette.SetPaletteName(section.Attributes.GetValueByName(StringTable.GetString(356903887), true, string.Empty));

      foreach (XmlHelper.XmlSection child in section.Children) {
        if (string.Compare(child.Name, StringTable.GetString(356906030), true) == 0) {
          name = child.Attributes.GetValueByName(StringTable.GetString(356903887), true, string.Empty);
          value = child.Value;
          color = Color.Empty;
          if (ColorConverter.TryParseColor(value, out color)) palette.AddNamed(name, color);
        }
      }

      if (palette.Count > 0) {
        target.AddRange(palette);
        if (copyName && !string.IsNullOrEmpty(palette.GetPaletteName())) target.SetPaletteName(palette.GetPaletteName());
        return true;
      }
    } catch { }

    return false;
  }

  public bool WritePaletteList(List<ColorPalette> palettes, StringBuilder builder) {
    try {
      foreach (ColorPalette palette in palettes) {
        // Output stops at the first palette that fails, and the lines already appended stay in the
        // builder.
        if (!WritePalette(palette, builder, true)) return false;
      }

      return true;
    } catch { }

    return false;
  }

  /// <summary>
  /// With writeHeader false only the entry lines are written, for callers that supply their own
  /// enclosing element. Names are escaped, since they are written inside XML attributes.
  /// </summary>
  public bool WritePalette(ColorPalette palette, StringBuilder builder, bool writeHeader) {
    try {
      if (writeHeader) {
        if (!string.IsNullOrEmpty(palette.GetPaletteName())) builder.AppendLine(StringTable.GetString(356897836) + SecurityElement.Escape(palette.GetPaletteName()) + StringTable.GetString(356897878));
        else builder.AppendLine(StringTable.GetString(356897871));
      }

      for (int index = 0; index < palette.Count; index++) {
        // The name attribute is written only when the entry has a name. Each entry's line is
        // finished by the color text and a closing tag.
        if (!string.IsNullOrEmpty(palette[index].GetName())) builder.Append(StringTable.GetString(356897919) + SecurityElement.Escape(palette[index].GetName()) + StringTable.GetString(356897878));
        else builder.Append(StringTable.GetString(356897891));
        builder.AppendLine(ValueConverter.FormatColor(palette[index].GetColor(), true) + StringTable.GetString(356897949));
      }

      if (writeHeader) builder.AppendLine(StringTable.GetString(356897932));
      return true;
    } catch { }
    return false;
  }
}
