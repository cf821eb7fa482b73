/*
 * UI tests for ColorNavigatorControl and ColorPickerControl, each shown in a form through TestUi.
 * The tests reach private fields by name and call protected handlers such as OnMouseDown and
 * ProcessCmdKey directly instead of sending real input. A shared ColorContext holds the current
 * colour, the favourites palette and the stored point sets. The tests check that clicks, keys,
 * slider values and wheel commands change that context and the linked views together. TestUi.Pump
 * is called after each simulated input, before anything is checked. The helpers at the end turn
 * grid contents into comparable lists and compute click points from layout rectangles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

public class PaletteViewTests
{
    [Fact]
    public void NavigatorShowsEachBuiltInSet()
    {
        ColorNavigatorControl view = new ColorNavigatorControl();
        using (Form form = TestUi.ShowView(view, TestUi.NewContext()))
        {
            ComboBox sets = TestUi.Field<ComboBox>(Selector(view), "paletteComboBox");
            ColorPalette known = new ColorPalette();
            known.AddKnownColors();
            ColorPalette professional = new ColorPalette();
            professional.AddProfessionalColors();
            ColorPalette system = new ColorPalette();
            system.AddSystemColors();
            ColorPalette standard = new ColorPalette();
            standard.AddStandardColors();
            // The combo box entries are expected in this order: known, professional, system and
            // standard colours, at indices 0 to 3.
            ColorPalette[] builtIn = new ColorPalette[] { known, professional, system, standard };

            for (int i = 0; i < builtIn.Length; i++)
            {
                sets.SelectedIndex = i;
                // Describe reduces each colour to a "name=ARGB" string, so both the content and
                // the order of the shown grid must match the built-in set.
                Assert.Equal(Describe(builtIn[i]), Describe(Shown(view)));
            }
        }
    }

    [Fact]
    public void ChoosingAColourInTheNavigatorMakesItThePreviewAndTheCurrentColour()
    {
        ColorContext context = TestUi.NewContext();
        ColorNavigatorControl view = new ColorNavigatorControl();
        using (Form form = TestUi.ShowView(view, context))
        {
            // The colour at grid index 5 is read before the click. The click must then copy that
            // colour into the context, the colorPreview swatch and the label2 text.
            ColorItem chosen = Shown(view)[5];

            ClickItem(Grid(view), 5);

            Assert.Equal(chosen.ToArgb(), context.GetCurrentColor().ToArgb());
            Assert.Equal(chosen.ToArgb(), TestUi.Field<ColorSwatch>(view, "colorPreview").GetColor().ToArgb());
            Assert.Equal(chosen.GetName(), TestUi.Field<Label>(view, "label2").Text);
        }
    }

    [Fact]
    public void SortingByNameOrdersTheShownColoursAndLeavesTheLoadedSet()
    {
        ColorNavigatorControl view = new ColorNavigatorControl();
        using (Form form = TestUi.ShowView(view, TestUi.NewContext()))
        {
            // Index 1 selects the professional colours.
            TestUi.Field<ComboBox>(Selector(view), "paletteComboBox").SelectedIndex = 1;
            List<string> loaded = Describe(Shown(view));

            // After the name sort, the shown names must equal a copy sorted with string.Compare.
            // The NotEqual check confirms that this set was not already in name order, so the sort
            // really changed something.
            TestUi.Field<ToolStripMenuItem>(Selector(view), "nameSortMenuItem").PerformClick();

            List<string> names = new List<string>();
            foreach (ColorItem color in Shown(view))
            {
                names.Add(color.GetName());
            }
            List<string> sorted = new List<string>(names);
            sorted.Sort(string.Compare);
            Assert.Equal(sorted, names);
            Assert.NotEqual(loaded, Describe(Shown(view)));

            // A layout size redraws the shown copy, still sorted.
            List<string> byName = Describe(Shown(view));
            TestUi.Field<ToolStripMenuItem>(Selector(view), "size16MenuItem").PerformClick();
            Assert.Equal(byName, Describe(Shown(view)));

            // Choosing no sort must bring back the loaded order exactly, so sorting works on the
            // shown copy and leaves the loaded set unchanged.
            TestUi.Field<ToolStripMenuItem>(Selector(view), "noSortMenuItem").PerformClick();
            Assert.Equal(loaded, Describe(Shown(view)));
        }
    }

    [Fact]
    public void FilterKeepsOnlyMatchingColoursAndAnEmptyFilterShowsAll()
    {
        ColorNavigatorControl view = new ColorNavigatorControl();
        using (Form form = TestUi.ShowView(view, TestUi.NewContext()))
        {
            TextBoxBase filter = TestUi.Field<ToolStripTextBox>(Selector(view), "filterTextBox").TextBox;
            List<string> loaded = Describe(Shown(view));
            // Counts the KnownColor values from AliceBlue to YellowGreen whose names contain
            // "blue" in any case. This gives the number of colours the filter is expected to keep.
            int blues = 0;
            foreach (KnownColor known in Enum.GetValues(typeof(KnownColor)))
            {
                if (known >= KnownColor.AliceBlue && known <= KnownColor.YellowGreen && known.ToString().ToLowerInvariant().Contains("blue"))
                {
                    blues++;
                }
            }

            // The mixed-case text checks that the filter ignores case.
            filter.Text = "bLuE";

            Assert.Equal(blues, Shown(view).Count);
            foreach (ColorItem color in Shown(view))
            {
                Assert.Contains("blue", color.GetName().ToLowerInvariant());
            }

            filter.Text = string.Empty;
            Assert.Equal(loaded, Describe(Shown(view)));

            // Choosing another set clears the filter.
            filter.Text = "blue";
            TestUi.Field<ComboBox>(Selector(view), "paletteComboBox").SelectedIndex = 3;
            Assert.Equal(string.Empty, filter.Text);
            // After the switch, the standard set at index 3 is shown in full, 16 colours, with no
            // filter applied.
            Assert.Equal(16, Shown(view).Count);
        }
    }

    [Fact]
    public void EnterInTheNavigatorAddsTheChosenColourToTheFavourites()
    {
        ColorContext context = TestUi.NewContext();
        ColorNavigatorControl view = new ColorNavigatorControl();
        using (Form form = TestUi.ShowView(view, context))
        {
            int count = context.GetPalette().Count;
            // The colour at index 7 is chosen by a click. Pressing Enter must be handled by the
            // grid, and the same ColorItem instance must be inserted at the front of the
            // favourites.
            ColorItem chosen = Shown(view)[7];
            ClickItem(Grid(view), 7);

            Assert.True(PressKey(Grid(view), Keys.Enter));

            Assert.Equal(count + 1, context.GetPalette().Count);
            Assert.Same(chosen, context.GetPalette()[0]);
        }
    }

    [Fact]
    public void HueSaturationAndLightnessSlidersSetTheColour()
    {
        ColorContext context = TestUi.NewContext();
        // The current colour starts at black, so a change made by the sliders is visible.
        context.SetCurrentColor((ColorItem)Color.Black);
        ColorPickerControl view = new ColorPickerControl();
        using (Form form = TestUi.ShowView(view, context))
        {
            // The program's hue curve puts pure green at 180.
            TestUi.Field<ChannelSlider>(view, "hueSlider").Value = 180;
            TestUi.Field<ChannelSlider>(view, "saturationSlider").Value = 100;
            TestUi.Field<ChannelSlider>(view, "lightnessSlider").Value = 50;

            Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), context.GetCurrentColor().ToArgb());
            Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), TestUi.Field<ColorSwatch>(view, "colorSwatch").GetColor().ToArgb());
            // Setting hue, saturation and lightness must also update the alpha, red, green and
            // blue sliders, in that order; alpha stays at 255.
            Assert.Equal(new decimal[] { 255, 0, 255, 0 }, Sliders(view, "alphaSlider", "redSlider", "greenSlider", "blueSlider"));
        }
    }

    [Fact]
    public void HexWithEnterSetsAllSlidersAndLeavingTheShownTextChangesNothing()
    {
        ColorContext context = TestUi.NewContext();
        context.SetCurrentColor((ColorItem)Color.FromArgb(0xC8, 0x66, 0x99));
        ColorPickerControl view = new ColorPickerControl();
        using (Form form = TestUi.ShowView(view, context))
        {
            ColorSwatchStrip hex = TestUi.Field<ColorSwatchStrip>(view, "hexInput");
            // OnLeave is called while the box still holds the text it was given for the current
            // colour; leaving without an edit must not change that colour.
            hex.Focus();
            TestUi.Call(hex, "OnLeave", EventArgs.Empty);
            Assert.Equal(Color.FromArgb(0xC8, 0x66, 0x99).ToArgb(), context.GetCurrentColor().ToArgb());

            hex.Focus();
            // The new hex text only takes effect when Enter is pressed, and PressKey must report
            // the key as handled.
            hex.Text = "#336699";

            Assert.True(PressKey(hex, Keys.Enter));

            Assert.Equal(Color.FromArgb(0x33, 0x66, 0x99).ToArgb(), context.GetCurrentColor().ToArgb());
            Assert.Equal(Color.FromArgb(0x33, 0x66, 0x99).ToArgb(), TestUi.Field<ColorSwatch>(view, "colorSwatch").GetColor().ToArgb());
            // Hue 210 on the program's curve is 240; saturation 0.5 and lightness 0.4 are shown
            // truncated, and the saturation computes a hair under 0.5.
            Assert.Equal(new decimal[] { 255, 0x33, 0x66, 0x99, 240, 49, 40 },
                Sliders(view, "alphaSlider", "redSlider", "greenSlider", "blueSlider", "hueSlider", "saturationSlider", "lightnessSlider"));
        }
    }

    [Fact]
    public void UnparsableHexChangesNothing()
    {
        ColorContext context = TestUi.NewContext();
        context.SetCurrentColor((ColorItem)Color.FromArgb(0x33, 0x66, 0x99));
        ColorPickerControl view = new ColorPickerControl();
        using (Form form = TestUi.ShowView(view, context))
        {
            string[] all = { "alphaSlider", "redSlider", "greenSlider", "blueSlider", "hueSlider", "saturationSlider", "lightnessSlider" };
            decimal[] before = Sliders(view, all);
            ColorSwatchStrip hex = TestUi.Field<ColorSwatchStrip>(view, "hexInput");
            hex.Focus();
            // The last digit is not hex. The result of the Enter press is not asserted; only that
            // the colour and all seven sliders are unchanged.
            hex.Text = "#33669Z";

            PressKey(hex, Keys.Enter);

            Assert.Equal(Color.FromArgb(0x33, 0x66, 0x99).ToArgb(), context.GetCurrentColor().ToArgb());
            Assert.Equal(before, Sliders(view, all));
        }
    }

    [Fact]
    public void WheelAddsRemovesAndResetsNodes()
    {
        ColorContext context = TestUi.NewContext();
        ColorPickerControl view = new ColorPickerControl();
        using (Form form = TestUi.ShowView(view, context))
        {
            PaletteToolbar toolbar = TestUi.Field<PaletteToolbar>(view, "paletteToolbar");
            // The wheel starts with three nodes. selectButton adds one and removeButton removes
            // one again.
            Assert.Equal(3, toolbar.GetActiveView().Count);

            TestUi.Field<ToolStripButton>(toolbar, "selectButton").PerformClick();
            TestUi.Pump();
            Assert.Equal(4, toolbar.GetActiveView().Count);

            TestUi.Field<ToolStripButton>(toolbar, "removeButton").PerformClick();
            TestUi.Pump();
            Assert.Equal(3, toolbar.GetActiveView().Count);

            // The base node stays.
            TestUi.Field<ColorWheel>(toolbar, "colorWheel").SetSelectedIndex(0);
            TestUi.Field<ToolStripButton>(toolbar, "removeButton").PerformClick();
            TestUi.Pump();
            Assert.Equal(3, toolbar.GetActiveView().Count);

            // favColorsItem resets the wheel to its single base node.
            TestUi.Field<ToolStripMenuItem>(toolbar, "favColorsItem").PerformClick();
            TestUi.Pump();
            Assert.Equal(1, toolbar.GetActiveView().Count);

            // The second command loads the favourites as nodes, each drawn on the disk.
            TestUi.Field<ToolStripMenuItem>(toolbar, "favPartItem").PerformClick();
            TestUi.Pump();
            Assert.Equal(context.GetPalette().Count, toolbar.GetActiveView().Count);
            // mIndicators is the wheel's own list of drawn nodes, so its count must also equal the
            // number of favourites.
            ICollection nodes = TestUi.Field<ICollection>(TestUi.Field<ColorWheel>(toolbar, "colorWheel"), "mIndicators");
            Assert.Equal(context.GetPalette().Count, nodes.Count);
        }
        // A wheel that was never given a colour resets to its base node too.
        using (ColorWheel fresh = new ColorWheel())
        {
            // ResetNodes on a wheel that was never shown still leaves exactly one node.
            fresh.ResetNodes();
            Assert.Single(TestUi.Field<ICollection>(fresh, "mIndicators"));
        }
    }

    [Fact]
    public void ChoosingASetInThePanelLoadsItsPointsIntoTheWheel()
    {
        ColorContext context = TestUi.NewContext();
        ColorPointList saved = new ColorPointList();
        saved.SetName("five");
        // Five points at hues 0, 60, 120, 180 and 240, with full saturation and value, are stored
        // at the front of the context's point sets.
        for (int i = 0; i < 5; i++)
        {
            saved.AddPoint(i * 60.0, 1.0, 1.0);
        }
        context.GetPaletteFiles().Insert(0, saved);
        ColorPickerControl view = new ColorPickerControl();
        using (Form form = TestUi.ShowView(view, context))
        {
            PaletteToolbar toolbar = TestUi.Field<PaletteToolbar>(view, "paletteToolbar");
            ColorWheel wheel = TestUi.Field<ColorWheel>(toolbar, "colorWheel");
            SwatchPaletteControl panel = TestUi.Field<SwatchPaletteControl>(toolbar, "swatchPalette");

            BorderPanel holder = TestUi.Field<BorderPanel>(toolbar, "partsHolder");
            // loadPartItem puts the swatch panel in partsHolder. Clicking item 1 picks the stored
            // "five" set, puts the wheel back in the holder and loads its five points as nodes.
            TestUi.Field<ToolStripMenuItem>(toolbar, "loadPartItem").PerformClick();
            TestUi.Pump();
            Assert.Same(panel, holder.Controls[0]);
            // The panel lists the wheel's own points first, then the stored sets.
            ClickItem(panel, 1);

            Assert.Same(wheel, holder.Controls[0]);
            Assert.Equal(5, wheel.GetColorPoints().GetCount());
            Assert.Equal(5, toolbar.GetActiveView().Count);
        }
    }

    [Fact]
    public void ActionBarAddsTheWheelColoursToTheFavourites()
    {
        ColorContext context = TestUi.NewContext();
        context.SetCurrentColor((ColorItem)Color.Blue);
        ColorPickerControl view = new ColorPickerControl();
        using (Form form = TestUi.ShowView(view, context))
        {
            int count = context.GetPalette().Count;
            // The wheel's nodes are recorded before the add button is pressed. The favourites must
            // grow by three, and their first three entries must match those nodes in order.
            List<string> wheel = Describe(TestUi.Field<PaletteToolbar>(view, "paletteToolbar").GetActiveView());

            TestUi.Field<Button>(TestUi.Field<ColorActionBar>(view, "actionBar"), "addButton").PerformClick();

            Assert.Equal(count + 3, context.GetPalette().Count);
            Assert.Equal(wheel, Describe(context.GetPalette()).GetRange(0, 3));
            // The base node is the current colour.
            Assert.Equal(Color.Blue.ToArgb(), context.GetPalette()[0].ToArgb());
        }
    }

    [Fact]
    public void ClickingAFavouriteChoosesItInBothViews()
    {
        ColorContext context = TestUi.NewContext();
        // The favourite at index 2 is read before the click, so its red, green and blue values can
        // be checked against both the context and the sliders.
        Color favourite = context.GetPalette()[2].GetColor();
        ColorPickerControl sliders = new ColorPickerControl();
        using (Form form = TestUi.ShowView(sliders, context))
        {
            ClickFavourite(sliders, 2);

            Assert.Equal(favourite.ToArgb(), context.GetCurrentColor().ToArgb());
            Assert.Equal(new decimal[] { favourite.R, favourite.G, favourite.B }, Sliders(sliders, "redSlider", "greenSlider", "blueSlider"));
        }

        // The current colour is reset to black, so the navigator's change to favourite 4 can be
        // seen.
        context.SetCurrentColor((ColorItem)Color.Black);
        favourite = context.GetPalette()[4].GetColor();
        ColorNavigatorControl navigator = new ColorNavigatorControl();
        using (Form form = TestUi.ShowView(navigator, context))
        {
            ClickFavourite(navigator, 4);

            Assert.Equal(favourite.ToArgb(), context.GetCurrentColor().ToArgb());
            Assert.Equal(favourite.ToArgb(), TestUi.Field<ColorSwatch>(navigator, "colorPreview").GetColor().ToArgb());

            // Delete in the palette selector removes the chosen favourite.
            int count = context.GetPalette().Count;
            Assert.True(PressKey(Grid(navigator), Keys.Delete));
            Assert.Equal(count - 1, context.GetPalette().Count);
            Assert.NotEqual(favourite.ToArgb(), context.GetPalette()[4].ToArgb());
        }
    }

    [Fact]
    public void DraggingTheBaseNodeChangesTheColour()
    {
        ColorContext context = TestUi.NewContext();
        context.SetCurrentColor((ColorItem)Color.Red);
        ColorPickerControl view = new ColorPickerControl();
        using (Form form = TestUi.ShowView(view, context))
        {
            ColorWheel wheel = TestUi.Field<ColorWheel>(TestUi.Field<PaletteToolbar>(view, "paletteToolbar"), "colorWheel");
            // mDiskRect gives the disk's bounds; its centre is the midpoint of each side pair.
            Rectangle disk = TestUi.Field<Rectangle>(wheel, "mDiskRect");
            Point center = new Point((disk.Left + disk.Right) / 2, (disk.Top + disk.Bottom) / 2);
            // Red sits at hue 0 on the rim of the saturation disk; half way up is hue 270 at half
            // saturation.
            Point target = new Point(center.X, center.Y - disk.Height / 4);

            // The mouse goes down two pixels inside the right rim at centre height, where the red
            // base node sits. It then moves to a quarter of the disk height above the centre.
            TestUi.Call(wheel, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, disk.Right - 2, center.Y, 0));
            TestUi.Call(wheel, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, target.X, target.Y, 0));
            TestUi.Pump();

            Color current = context.GetCurrentColor().GetColor();
            double hue, saturation, lightness;
            // ColorToHsl converts the result back so the expected hue of 270, saturation of 0.5
            // and lightness of 0.5 can be checked with some tolerance: about ±3 degrees and a few
            // hundredths.
            ColorConverter.ColorToHsl(current, out hue, out saturation, out lightness);
            Assert.InRange(hue, 267, 273);
            Assert.InRange(saturation, 0.47, 0.53);
            Assert.InRange(lightness, 0.48, 0.52);
            Assert.Equal(new decimal[] { current.R, current.G, current.B }, Sliders(view, "redSlider", "greenSlider", "blueSlider"));
        }
    }

    /// <summary>
    /// Redraws the action bar's swatch panel, then takes the cell rectangle at the given index from
    /// mColorBoundaries and clicks the cell's centre.
    /// </summary>
    private static void ClickFavourite(PickerControlBase view, int index)
    {
        SwatchPanel panel = TestUi.Field<SwatchPanel>(TestUi.Field<ColorActionBar>(view, "actionBar"), "swatchPanel");
        panel.Refresh();
        Rectangle cell = TestUi.Field<List<Rectangle>>(panel, "mColorBoundaries")[index];
        Click(panel, new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2));
    }

    /// <summary>
    /// Returns the values of the named sliders in the order their names are given.
    /// </summary>
    private static decimal[] Sliders(ColorPickerControl view, params string[] names)
    {
        decimal[] values = new decimal[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            values[i] = TestUi.Field<ChannelSlider>(view, names[i]).Value;
        }
        return values;
    }

    /// <summary>
    /// Turns each colour into a "name=ARGB" string, so two palettes compare equal only when their
    /// names, colours and order all match.
    /// </summary>
    private static List<string> Describe(ColorPalette palette)
    {
        List<string> list = new List<string>();
        foreach (ColorItem color in palette)
        {
            list.Add(color.GetName() + "=" + color.ToArgb());
        }
        return list;
    }

    /// <summary>
    /// Builds a palette from the grid's items, so it reflects what is shown after sorting and
    /// filtering rather than the loaded set.
    /// </summary>
    private static ColorPalette Shown(ColorNavigatorControl view)
    {
        ColorPalette shown = new ColorPalette();
        foreach (SwatchItem item in Grid(view).GetItems())
        {
            shown.Add((ColorItem)item.Value);
        }
        return shown;
    }

    private static EntryGrid Grid(ColorNavigatorControl view)
    {
        return TestUi.Field<EntryGrid>(Selector(view), "entryGrid");
    }

    /// <summary>
    /// UpdateLayout runs first so the item bounds match the current content. The bounds are in
    /// content coordinates, and adding AutoScrollPosition (zero or negative when scrolled) converts
    /// them to client points. For example, an item centred at y 300 with the view scrolled by 200
    /// gives y 300 - 200 = 100.
    /// </summary>
    private static void ClickItem(SwatchBase panel, int index)
    {
        panel.UpdateLayout();
        Rectangle bounds = panel.GetLayout().GetItemBounds(index);
        Click(panel, new Point(bounds.X + bounds.Width / 2 + panel.AutoScrollPosition.X, bounds.Y + bounds.Height / 2 + panel.AutoScrollPosition.Y));
    }

    /// <summary>
    /// Sends a left-button down and up at the same point, then pumps before returning.
    /// </summary>
    private static void Click(Control control, Point location)
    {
        TestUi.Call(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, location.X, location.Y, 0));
        TestUi.Call(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, location.X, location.Y, 0));
        TestUi.Pump();
    }

    /// <summary>
    /// Focuses the control and asserts that it has focus before calling ProcessCmdKey directly with
    /// an empty Message and the key. It returns whether the control reported the key as handled.
    /// </summary>
    private static bool PressKey(Control focused, Keys key)
    {
        focused.Focus();
        TestUi.Pump();
        Assert.True(focused.Focused);
        Message message = new Message();
        bool handled = (bool)TestUi.Call(focused, "ProcessCmdKey", message, key);
        TestUi.Pump();
        return handled;
    }

    /// <summary>
    /// Every navigator test reaches the combo box, the grid and the menu items through this
    /// paletteSelector field.
    /// </summary>
    private static PaletteSelector Selector(ColorNavigatorControl view)
    {
        return TestUi.Field<PaletteSelector>(view, "paletteSelector");
    }
}
