/*
 * Checks ColorContext without a window. It covers what InitializeFolder reads from a folder's
 * settings file or seeds when there is none, the event raised on a colour change, the preset lists
 * found below the palettes folder, and how the context's palettes agree with ColorWheel. Each test
 * uses a new context on a folder from TestFolder.Create, and WriteSettings puts raw text at the
 * path the context reads its settings from.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

public class ContextTests
{
    [Fact]
    public void InitializeFolderWithMissingOrUnreadableSettingsSeedsKnownColors()
    {
        // One folder has no settings file and one has text that is not XML. Both must still
        // initialise, returning true, to the same 140 known colours from AliceBlue to YellowGreen
        // and a first preset list of 3 points.
        string missing = TestFolder.Create();
        string unreadable = TestFolder.Create();
        WriteSettings(unreadable, "not <xml");

        foreach (string folder in new[] { missing, unreadable })
        {
            ColorContext context = new ColorContext();

            Assert.True(context.InitializeFolder(folder));

            Assert.Equal(140, context.GetPalette().Count);
            Assert.Equal(Color.AliceBlue.ToArgb(), context.GetPalette()[0].GetColor().ToArgb());
            Assert.Equal(Color.YellowGreen.ToArgb(), context.GetPalette()[139].GetColor().ToArgb());
            Assert.NotEmpty(context.GetPaletteFiles());
            Assert.Equal(3, context.GetPaletteFiles()[0].GetCount());
        }
    }

    [Fact]
    public void SettingsFileGivesBackColorPaletteScreenAndDialogPlace()
    {
        string folder = TestFolder.Create();
        // The text holds the current colour as the decimal ToArgb of (255, 128, 0), two named
        // entries written as #87CEEB and as 0xFF228B22 with an escaped name, and three more
        // values; the asserts below read back each of them.
        WriteSettings(folder, "<settings>"
            + "<s356898591><CurrentColor>" + Color.FromArgb(255, 128, 0).ToArgb() + "</CurrentColor></s356898591>"
            + "<s356898562><s356906030 s356903887=\"Sky\">#87CEEB</s356906030>"
            + "<s356906030 s356903887=\"Leaf &amp; &lt;Stem&gt;\">0xFF228B22</s356906030></s356898562>"
            + "<s356905224><s356898609>1</s356898609>"
            + "<s356898592><DaH41Vw0fQZJbkLBRJ>2</DaH41Vw0fQZJbkLBRJ>"
            + "<FdGXIfQ1AtQ45MLuvA>40|50</FdGXIfQ1AtQ45MLuvA></s356898592></s356905224>"
            + "</settings>");
        ColorContext context = new ColorContext();

        Assert.True(context.InitializeFolder(folder));

        Assert.Equal(Color.FromArgb(255, 128, 0).ToArgb(), context.GetCurrentColor().GetColor().ToArgb());
        Assert.Equal(2, context.GetPalette().Count);
        Assert.Equal("Sky", context.GetPalette()[0].GetName());
        Assert.Equal(Color.SkyBlue.ToArgb(), context.GetPalette()[0].GetColor().ToArgb());
        // The escaped name comes back as plain text.
        Assert.Equal("Leaf & <Stem>", context.GetPalette()[1].GetName());
        Assert.Equal(Color.ForestGreen.ToArgb(), context.GetPalette()[1].GetColor().ToArgb());
        Assert.Equal(1, context.Store.GetSelectedIndex());
        Assert.Equal(2, context.Store.GetPickerSettings().GetIndex());
        Assert.Equal(new Point(40, 50), context.Store.GetPickerSettings().GetOrigin());
        // The name goes back into an attribute escaped.
        Assert.True(context.Store.Save(context.GetSettingsPath()));
        Assert.Contains("Leaf &amp; &lt;Stem&gt;", File.ReadAllText(context.GetSettingsPath()));
    }

    [Fact]
    public void SetCurrentColorRaisesColorChangedWithTheNewColorReadable()
    {
        ColorContext context = new ColorContext();
        context.InitializeFolder(TestFolder.Create());
        int seen = 0;
        // The handler reads the context rather than the event arguments, so it proves the new
        // colour is stored before the event is raised.
        context.AddColorChangedHandler((sender, e) => seen = context.GetCurrentColor().GetColor().ToArgb());

        context.SetCurrentColor(new ColorItem(Color.Teal));

        Assert.Equal(Color.Teal.ToArgb(), seen);
    }

    [Fact]
    public void InitializeFolderListsPresetFilesBelowThePalettesFolderAfterTheStockLists()
    {
        string folder = TestFolder.Create();
        ColorContext context = new ColorContext();
        context.InitializeFolder(folder);
        // Two files go into a subfolder: one named with the suffix from
        // StringTable.Get(356897816), and one ending in .txt.
        string sub = Path.Combine(context.GetPalettesFolder(), "sub");
        Directory.CreateDirectory(sub);
        File.WriteAllLines(Path.Combine(sub, "warm" + StringTable.Get(356897816)), new[] { "[a]", "s356903887=Warm", "p=0|1|1" });
        File.WriteAllLines(Path.Combine(sub, "other.txt"), new[] { "[b]", "s356903887=Other", "p=0|1|1" });

        // A second InitializeFolder scans again. Only the first file is listed, after the stock
        // lists, so the count is one more and the last name is Warm.
        context.InitializeFolder(folder);

        Assert.Equal(ColorPointList.GetStock().Count + 1, context.GetPaletteFiles().Count);
        Assert.Equal("Warm", context.GetPaletteFiles().Last().GetName());
    }

    [Fact]
    public void FavoritePointsAndStockListsGiveTheColorsTheWheelComputes()
    {
        ColorContext context = new ColorContext();
        context.InitializeFolder(TestFolder.Create());
        // The palette is cut down to three colours so both wheels start from known input.
        context.GetPalette().Clear();
        context.GetPalette().AddColors(new[] { Color.FromArgb(200, 60, 40), Color.FromArgb(40, 180, 90), Color.FromArgb(30, 50, 140) });
        using (ColorWheel wheel = new ColorWheel())
        using (ColorWheel stockWheel = new ColorWheel())
        {
            wheel.SetSwatches(context.GetPalette());
            stockWheel.SetBaseColor(Color.FromArgb(200, 60, 40));

            // The favourite points must give exactly the wheel's swatches. Each of those colours
            // may differ from the palette colour at the same index by at most 1 in each channel.
            ColorPalette favorites = context.GetFavoritePoints().CreatePalette(context.GetPalette()[0].GetColor());
            // The first stock list, built from base (200, 60, 40), must match a wheel given the
            // same base.
            ColorPalette stock = context.GetPaletteFiles()[0].CreatePalette(Color.FromArgb(200, 60, 40));

            Assert.Equal(wheel.GetSwatches().Select(item => item.GetColor().ToArgb()), favorites.Select(item => item.GetColor().ToArgb()));
            for (int i = 0; i < favorites.Count; i++)
            {
                Color expected = context.GetPalette()[i].GetColor();
                Color actual = favorites[i].GetColor();
                Assert.True(Math.Abs(expected.R - actual.R) <= 1 && Math.Abs(expected.G - actual.G) <= 1 && Math.Abs(expected.B - actual.B) <= 1, expected + " " + actual);
            }
            Assert.Equal(stockWheel.GetSwatches().Select(item => item.GetColor().ToArgb()), stock.Select(item => item.GetColor().ToArgb()));
        }
    }

    private static void WriteSettings(string folder, string text)
    {
        // A throwaway context on the folder supplies the settings path, which is then overwritten
        // with the text.
        ColorContext context = new ColorContext();
        context.InitializeFolder(folder);
        File.WriteAllText(context.GetSettingsPath(), text);
    }
}
