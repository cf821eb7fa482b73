/*
 * Holds one color scheme's saved state and reads and writes it as an XML section. The state is
 * options, a palette, a selected index, picker position, main form layout and an extra section.
 * ReadXml clears the options and palette before refilling them from named children, so a read
 * replaces those two rather than merging. WriteXml appends every part in a fixed order, with
 * literal tags taken from StringTable around each part.
 */
using System.Text;
using System.Xml;

public sealed class ColorSchemeSettings : XmlHelper.XmlSection {
  private int selectedIndex;

  private OptionStore options = new OptionStore();
  private ColorPalette palette = new ColorPalette();
  private PositionSettings pickerSettings = new PositionSettings();
  private LayoutSettings mainFormSettings = new LayoutSettings();
  /// <summary>
  /// ExtraNode is filled from the child of the same name on read and written back on write, so
  /// content this class does not interpret is carried through.
  /// </summary>
  public XmlHelper.XmlSection ExtraNode = new XmlHelper.XmlSection(StringTable.GetString(356898027));

  public ColorSchemeSettings() {
  }

  public OptionStore GetOptions() {
    return options;
  }

  public ColorPalette GetPalette() {
    return palette;
  }

  public int GetSelectedIndex() {
    return selectedIndex;
  }

  public void SetSelectedIndex(int index) {
    selectedIndex = index;
  }

  public PositionSettings GetPickerSettings() {
    return pickerSettings;
  }

  public LayoutSettings GetMainFormSettings() {
    return mainFormSettings;
  }

  public override bool ReadXml(XmlNode node) {
    // Children and FindChild depend on the base read having parsed the node. When it fails,
    // nothing here is touched.
    if (!base.ReadXml(node)) return false;

    GetOptions().Clear();
    GetOptions().LoadFrom(Children.Find(StringTable.GetString(356898591)));

    GetPalette().Clear();
    // copyName is false, so the stored palette's name attribute is not applied to this palette.
    new PaletteSerializer().ReadPalette(Children.Find(StringTable.GetString(356898562)), palette, false);

    XmlHelper.XmlSection section = FindChild(StringTable.GetString(356905224), null, true, false);
    // When the child is absent, selectedIndex and the picker and main form settings keep their
    // previous values rather than being reset.
    if (section != null) {
      // A missing or unparsable index becomes 0.
      selectedIndex = ValueConverter.ParseInt(section.GetValue(StringTable.GetString(356898609)), 0);
      GetPickerSettings().LoadFields(section.Children.Find(StringTable.GetString(356898592)));
      GetMainFormSettings().LoadFields(section.Children.Find(StringTable.GetString(356898646)));
    }

    ExtraNode.CopyFrom(Children.Find(StringTable.GetString(356898027)));

    return true;
  }

  public override bool WriteXml(StringBuilder builder) {
    builder.AppendLine(StringTable.GetString(356898631));
    builder.AppendLine(StringTable.GetString(356898679));
    GetOptions().WriteTo(builder);
    builder.AppendLine(StringTable.GetString(356898712));

    builder.AppendLine(StringTable.GetString(356898690));
    // writeHeader is false because the enclosing tags are written by the lines around this call.
    new PaletteSerializer().WritePalette(palette, builder, false);
    builder.AppendLine(StringTable.GetString(356898743));

    builder.AppendLine(StringTable.GetString(356898777));
    builder.AppendLine(XmlHelper.WrapElement(StringTable.GetString(356898609), selectedIndex));
    builder.AppendLine(StringTable.GetString(356898763));

    GetPickerSettings().WriteTo(builder);

    builder.AppendLine(StringTable.GetString(356898815));
    builder.AppendLine(StringTable.GetString(356898784));
    GetMainFormSettings().WriteTo(builder);

    builder.AppendLine(StringTable.GetString(356898327));
    builder.AppendLine(StringTable.GetString(356898363));
    ExtraNode.WriteXml(builder);
    builder.AppendLine(StringTable.GetString(356898346));

    return true;
  }
}
