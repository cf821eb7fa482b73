/*
 * Tests that the palette, preset, settings and XML loaders read their file formats, and that a
 * failed load returns false and leaves its target as it was. Each test writes its data into a
 * folder from TestFolder.Create. It then reads the data back through ColorPalette, PresetFile,
 * ColorSchemeSettings or XmlHelper.XmlSection and checks the result. The Swatches helper builds
 * binary swatch files in code, so both versions and both byte orders are covered without stored
 * fixture files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

public class PaletteFileTests
{
    [Fact]
    public void TextPaletteFileGivesItsNamedColors()
    {
        string path = Path.Combine(TestFolder.Create(), "colors.txt");
        // The lines are an s356903887 entry, a hex colour, a line that is not a colour and an
        // R,G,B colour. The assertions expect only the two colours as entries and the s356903887
        // value as the palette name, so the odd line is skipped without failing the load.
        File.WriteAllLines(path, new[] { "s356903887=Mine", "Red=#FF0000", "not a colour line", "Blue=0,0,255" });
        ColorPalette palette = new ColorPalette();

        Assert.True(palette.LoadTextFile(path));

        Assert.Equal(new[] { "Red", "Blue" }, palette.Select(item => item.GetName()));
        Assert.Equal(new[] { Color.Red.ToArgb(), Color.Blue.ToArgb() }, palette.Select(item => item.GetColor().ToArgb()));
        Assert.Equal("Mine", palette.GetPaletteName());
    }

    [Fact]
    public void BinarySwatchFilesOfBothVersionsInBothByteOrdersGiveTheirColors()
    {
        string folder = TestFolder.Create();
        // Four files are written: versions 1 and 2, each in little- and big-endian order.
        foreach (bool bigEndian in new[] { false, true })
        {
            foreach (int version in new[] { 1, 2 })
            {
                string path = Path.Combine(folder, "v" + version + bigEndian + ".aco");
                File.WriteAllBytes(path, Swatches(version, bigEndian, Color.FromArgb(255, 0, 0), "Red", Color.FromArgb(0, 0, 255), "Blue"));
                ColorPalette palette = new ColorPalette();

                Assert.True(palette.LoadSwatchFile(path));

                Assert.Equal(new[] { Color.Red.ToArgb(), Color.Blue.ToArgb() }, palette.Select(item => item.GetColor().ToArgb()));
                // Names are only checked for version 2, because Swatches writes names only in that
                // version.
                if (version == 2)
                {
                    Assert.Equal(new[] { "Red", "Blue" }, palette.Select(item => item.GetName()));
                }
            }
        }
    }

    [Fact]
    public void PresetFileGivesItsSections()
    {
        string path = Path.Combine(TestFolder.Create(), "presets.txt");
        // The "[empty]" section has a name but no points, and the result is expected to leave it
        // out. In "[two]", "p=40|1" has only two fields and "p=x|1|1" is not numeric; both are
        // expected to be dropped, leaving 30 and 2.5E-05, hence a count of 2.
        File.WriteAllLines(path, new[]
        {
            "[one]", "s356903887=Pair", "p=0|1|1", "p=180|0.5|0.75",
            "[empty]", "s356903887=Nothing",
            "[two]", "s356903887=Single", "p=30|1|1", "p=40|1", "p=x|1|1", "p=2.5E-05|1|1",
        });
        List<ColorPointList> sections = new List<ColorPointList>();

        Assert.True(new PresetFile().LoadSections(path, sections));

        Assert.Equal(new[] { "Pair", "Single" }, sections.Select(section => section.GetName()));
        Assert.Equal(2, sections[0].GetCount());
        Assert.Equal(2, sections[1].GetCount());
        double hue = 0, saturation = 0, value = 0;
        // GetPoint fills the three ref variables; index 1 of the first section is its second
        // point, 180|0.5|0.75.
        sections[0].GetPoint(1, ref hue, ref saturation, ref value);
        Assert.Equal(new[] { 180, 0.5, 0.75 }, new[] { hue, saturation, value });
        // A very small position is written with an exponent.
        sections[1].GetPoint(1, ref hue, ref saturation, ref value);
        Assert.Equal(2.5E-05, hue);
    }

    [Fact]
    public void EmptyOrGarbledFilesGiveFalseAndLeaveThePaletteAsItWas()
    {
        string folder = TestFolder.Create();
        string empty = Path.Combine(folder, "empty");
        string garbled = Path.Combine(folder, "garbled");
        string truncated = Path.Combine(folder, "truncated");
        string missing = Path.Combine(folder, "missing");
        File.WriteAllBytes(empty, new byte[0]);
        // The garbled file is a short fixed byte sequence that none of the four loaders is
        // expected to accept.
        File.WriteAllBytes(garbled, new byte[] { 0x3C, 0x00, 0x7A, 0x7A, 0x0A, 0x01, 0x02, 0xFF, 0x3D, 0x7C });
        byte[] swatches = Swatches(2, true, Color.Red, "Red", Color.Blue, "Blue");
        // The truncated file is a valid big-endian version 2 swatch file without its last three
        // bytes, so the final name ends partway through a character. A loader must report false
        // here rather than return the part it could read.
        File.WriteAllBytes(truncated, swatches.Take(swatches.Length - 3).ToArray());

        // The missing path is never written, so each loader must also return false for a file that
        // does not exist.
        foreach (string path in new[] { empty, garbled, truncated, missing })
        {
            // Each target is first given one olive "Kept" entry, and the settings also get an
            // olive current colour. The assertions after the loads can then detect whether a
            // failed load cleared or overwrote anything.
            ColorPalette palette = new ColorPalette();
            palette.AddNamed("Kept", Color.Olive);
            List<ColorPointList> sections = new List<ColorPointList>();
            ColorSchemeSettings settings = new ColorSchemeSettings();
            settings.GetPalette().AddNamed("Kept", Color.Olive);
            settings.GetOptions().SetCurrentColor(new ColorItem(Color.Olive));

            Assert.False(palette.LoadTextFile(path), path);
            Assert.False(palette.LoadSwatchFile(path), path);
            Assert.False(new PresetFile().LoadSections(path, sections), path);
            Assert.False(settings.Load(path), path);

            Assert.Equal("Kept", palette.Single().GetName());
            Assert.Empty(sections);
            Assert.Equal("Kept", settings.GetPalette().Single().GetName());
            Assert.Equal(Color.Olive.ToArgb(), settings.GetOptions().GetCurrentColor().GetColor().ToArgb());
        }
    }

    [Fact]
    public void XmlSectionSavesAndLoadsNameTextAttributesAndChildren()
    {
        string path = Path.Combine(TestFolder.Create(), "section.xml");
        File.WriteAllText(path, "<root kind=\"test\"><group><item id=\"1\">first</item></group><value>42</value></root>");
        // The file is loaded, copied into a second section with CopyFrom and saved over itself,
        // then loaded again. The assertions therefore check that the copy and the save keep the
        // name, the attributes, the text and the children.
        XmlHelper.XmlSection read = new XmlHelper.XmlSection();
        Assert.True(read.Load(path));
        XmlHelper.XmlSection copy = new XmlHelper.XmlSection();
        copy.CopyFrom(read);
        Assert.True(copy.Save(path));

        XmlHelper.XmlSection section = new XmlHelper.XmlSection();
        Assert.True(section.Load(path));

        Assert.Equal("root", section.Name);
        // With true as its second argument, the upper-case "KIND" still finds the lower-case
        // attribute. GetValue("Value") likewise returns the text of the lower-case <value> child.
        Assert.Equal("test", section.Attributes.GetValueByName("KIND", true, null));
        Assert.Equal("42", section.GetValue("Value"));
        Assert.Null(section.GetValue("missing"));
        // With its last argument false, FindChild does not find "item", which sits under <group>;
        // with true it does, so that argument decides whether the search goes below the direct
        // children.
        Assert.Null(section.FindChild("item", null, true, false));
        XmlHelper.XmlSection item = section.FindChild("item", null, true, true);
        Assert.Equal("first", item.Value);
        Assert.Equal("1", item.Attributes.GetValueByName("id", false, null));
        Assert.Null(section.Children.Find("missing"));
    }

    /// <summary>Builds a binary swatch file of two RGB colours, with names in version 2.</summary>
    private static byte[] Swatches(int version, bool bigEndian, Color first, string firstName, Color second, string secondName)
    {
        List<byte> bytes = new List<byte>();
        // write emits a 16-bit value as two bytes, low byte first, and reverses the pair for
        // big-endian. For example, version 2 gives 02 00 in little-endian and 00 02 in big-endian.
        Action<int> write = number =>
        {
            byte[] pair = { (byte)(number & 0xFF), (byte)((number >> 8) & 0xFF) };
            bytes.AddRange(bigEndian ? pair.Reverse() : pair);
        };
        // The header is the version followed by the entry count of 2.
        write(version);
        write(2);
        foreach (Tuple<Color, string> entry in new[] { Tuple.Create(first, firstName), Tuple.Create(second, secondName) })
        {
            // Each entry is a zero, then R, G and B scaled by 257 into the 0–65535 range, then
            // another zero; for example, 255 * 257 = 65535, written FF FF.
            write(0);
            write(entry.Item1.R * 257);
            write(entry.Item1.G * 257);
            write(entry.Item1.B * 257);
            write(0);
            // Version 2 then adds a zero, the name length, and one 16-bit unit per character of
            // the name.
            if (version == 2)
            {
                write(0);
                write(entry.Item2.Length);
                foreach (char letter in entry.Item2)
                {
                    write(letter);
                }
            }
        }
        return bytes.ToArray();
    }
}
