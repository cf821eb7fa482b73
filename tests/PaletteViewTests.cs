using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class PaletteViewTests
{
    [Fact]
    public void NavigatorShowsEachBuiltInSet()
    {
        ColorNavigatorControl view = new ColorNavigatorControl();
        using (Form form = ShowView(view, NewContext()))
        {
            ComboBox sets = Field<ComboBox>(Selector(view), "paletteComboBox");
            ColorPalette known = new ColorPalette();
            known.AddKnownColors();
            ColorPalette professional = new ColorPalette();
            professional.AddProfessionalColors();
            ColorPalette system = new ColorPalette();
            system.AddSystemColors();
            ColorPalette standard = new ColorPalette();
            standard.AddStandardColors();
            ColorPalette[] builtIn = new ColorPalette[] { known, professional, system, standard };

            for (int i = 0; i < builtIn.Length; i++)
            {
                sets.SelectedIndex = i;
                Assert.Equal(Describe(builtIn[i]), Describe(Shown(view)));
            }
        }
    }

    [Fact]
    public void ChoosingAColourInTheNavigatorMakesItThePreviewAndTheCurrentColour()
    {
        ColorContext context = NewContext();
        ColorNavigatorControl view = new ColorNavigatorControl();
        using (Form form = ShowView(view, context))
        {
            ColorItem chosen = Shown(view)[5];

            ClickItem(Grid(view), 5);

            Assert.Equal(chosen.ToArgb(), context.GetCurrentColor().ToArgb());
            Assert.Equal(chosen.ToArgb(), Field<ColorSwatch>(view, "colorPreview").GetColor().ToArgb());
            Assert.Equal(chosen.GetName(), Field<Label>(view, "label2").Text);
        }
    }

    [Fact]
    public void SortingByNameOrdersTheShownColoursAndLeavesTheLoadedSet()
    {
        ColorNavigatorControl view = new ColorNavigatorControl();
        using (Form form = ShowView(view, NewContext()))
        {
            Field<ComboBox>(Selector(view), "paletteComboBox").SelectedIndex = 1;
            List<string> loaded = Describe(Shown(view));

            Field<ToolStripMenuItem>(Selector(view), "nameSortMenuItem").PerformClick();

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
            Field<ToolStripMenuItem>(Selector(view), "size16MenuItem").PerformClick();
            Assert.Equal(byName, Describe(Shown(view)));

            Field<ToolStripMenuItem>(Selector(view), "noSortMenuItem").PerformClick();
            Assert.Equal(loaded, Describe(Shown(view)));
        }
    }

    [Fact]
    public void FilterKeepsOnlyMatchingColoursAndAnEmptyFilterShowsAll()
    {
        ColorNavigatorControl view = new ColorNavigatorControl();
        using (Form form = ShowView(view, NewContext()))
        {
            TextBoxBase filter = Field<ToolStripTextBox>(Selector(view), "filterTextBox").TextBox;
            List<string> loaded = Describe(Shown(view));
            int blues = 0;
            foreach (KnownColor known in Enum.GetValues(typeof(KnownColor)))
            {
                if (known >= KnownColor.AliceBlue && known <= KnownColor.YellowGreen && known.ToString().ToLowerInvariant().Contains("blue"))
                {
                    blues++;
                }
            }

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
            Field<ComboBox>(Selector(view), "paletteComboBox").SelectedIndex = 3;
            Assert.Equal(string.Empty, filter.Text);
            Assert.Equal(16, Shown(view).Count);
        }
    }

    [Fact]
    public void EnterInTheNavigatorAddsTheChosenColourToTheFavourites()
    {
        ColorContext context = NewContext();
        ColorNavigatorControl view = new ColorNavigatorControl();
        using (Form form = ShowView(view, context))
        {
            int count = context.GetPalette().Count;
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
        ColorContext context = NewContext();
        context.SetCurrentColor((ColorItem)Color.Black);
        ColorPickerControl view = new ColorPickerControl();
        using (Form form = ShowView(view, context))
        {
            // The program's hue curve puts pure green at 180.
            Field<ChannelSlider>(view, "hueSlider").Value = 180;
            Field<ChannelSlider>(view, "saturationSlider").Value = 100;
            Field<ChannelSlider>(view, "lightnessSlider").Value = 50;

            Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), context.GetCurrentColor().ToArgb());
            Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), Field<ColorSwatch>(view, "colorSwatch").GetColor().ToArgb());
            Assert.Equal(new decimal[] { 255, 0, 255, 0 }, Sliders(view, "alphaSlider", "redSlider", "greenSlider", "blueSlider"));
        }
    }

    [Fact]
    public void HexWithEnterSetsAllSliders()
    {
        ColorContext context = NewContext();
        ColorPickerControl view = new ColorPickerControl();
        using (Form form = ShowView(view, context))
        {
            ColorSwatchStrip hex = Field<ColorSwatchStrip>(view, "hexInput");
            hex.Focus();
            hex.Text = "#336699";

            Assert.True(PressKey(hex, Keys.Enter));

            Assert.Equal(Color.FromArgb(0x33, 0x66, 0x99).ToArgb(), context.GetCurrentColor().ToArgb());
            Assert.Equal(Color.FromArgb(0x33, 0x66, 0x99).ToArgb(), Field<ColorSwatch>(view, "colorSwatch").GetColor().ToArgb());
            // Hue 210 on the program's curve is 240; saturation 0.5 and lightness 0.4 are shown
            // truncated, and the saturation computes a hair under 0.5.
            Assert.Equal(new decimal[] { 255, 0x33, 0x66, 0x99, 240, 49, 40 },
                Sliders(view, "alphaSlider", "redSlider", "greenSlider", "blueSlider", "hueSlider", "saturationSlider", "lightnessSlider"));
        }
    }

    [Fact]
    public void UnparsableHexChangesNothing()
    {
        ColorContext context = NewContext();
        context.SetCurrentColor((ColorItem)Color.FromArgb(0x33, 0x66, 0x99));
        ColorPickerControl view = new ColorPickerControl();
        using (Form form = ShowView(view, context))
        {
            string[] all = { "alphaSlider", "redSlider", "greenSlider", "blueSlider", "hueSlider", "saturationSlider", "lightnessSlider" };
            decimal[] before = Sliders(view, all);
            ColorSwatchStrip hex = Field<ColorSwatchStrip>(view, "hexInput");
            hex.Focus();
            hex.Text = "#33669Z";

            PressKey(hex, Keys.Enter);

            Assert.Equal(Color.FromArgb(0x33, 0x66, 0x99).ToArgb(), context.GetCurrentColor().ToArgb());
            Assert.Equal(before, Sliders(view, all));
        }
    }

    [Fact]
    public void WheelAddsRemovesAndResetsNodes()
    {
        ColorContext context = NewContext();
        ColorPickerControl view = new ColorPickerControl();
        using (Form form = ShowView(view, context))
        {
            PaletteToolbar toolbar = Field<PaletteToolbar>(view, "paletteToolbar");
            Assert.Equal(3, toolbar.GetActiveView().Count);

            Field<ToolStripButton>(toolbar, "selectButton").PerformClick();
            Pump();
            Assert.Equal(4, toolbar.GetActiveView().Count);

            Field<ToolStripButton>(toolbar, "removeButton").PerformClick();
            Pump();
            Assert.Equal(3, toolbar.GetActiveView().Count);

            // The base node stays.
            Field<ColorWheel>(toolbar, "colorWheel").SetSelectedIndex(0);
            Field<ToolStripButton>(toolbar, "removeButton").PerformClick();
            Pump();
            Assert.Equal(3, toolbar.GetActiveView().Count);

            Field<ToolStripMenuItem>(toolbar, "favColorsItem").PerformClick();
            Pump();
            Assert.Equal(1, toolbar.GetActiveView().Count);

            // The second command loads the favourites as nodes, each drawn on the disk.
            Field<ToolStripMenuItem>(toolbar, "favPartItem").PerformClick();
            Pump();
            Assert.Equal(context.GetPalette().Count, toolbar.GetActiveView().Count);
            ICollection nodes = Field<ICollection>(Field<ColorWheel>(toolbar, "colorWheel"), "mIndicators");
            Assert.Equal(context.GetPalette().Count, nodes.Count);
        }
    }

    [Fact]
    public void ChoosingASetInThePanelLoadsItsPointsIntoTheWheel()
    {
        ColorContext context = NewContext();
        ColorPointList saved = new ColorPointList();
        saved.SetName("five");
        for (int i = 0; i < 5; i++)
        {
            saved.AddPoint(i * 60.0, 1.0, 1.0);
        }
        context.GetPaletteFiles().Insert(0, saved);
        ColorPickerControl view = new ColorPickerControl();
        using (Form form = ShowView(view, context))
        {
            PaletteToolbar toolbar = Field<PaletteToolbar>(view, "paletteToolbar");
            ColorWheel wheel = Field<ColorWheel>(toolbar, "colorWheel");
            SwatchPaletteControl panel = Field<SwatchPaletteControl>(toolbar, "swatchPalette");

            BorderPanel holder = Field<BorderPanel>(toolbar, "partsHolder");
            Field<ToolStripMenuItem>(toolbar, "loadPartItem").PerformClick();
            Pump();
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
        ColorContext context = NewContext();
        context.SetCurrentColor((ColorItem)Color.Blue);
        ColorPickerControl view = new ColorPickerControl();
        using (Form form = ShowView(view, context))
        {
            int count = context.GetPalette().Count;
            List<string> wheel = Describe(Field<PaletteToolbar>(view, "paletteToolbar").GetActiveView());

            Field<Button>(Field<ColorActionBar>(view, "actionBar"), "addButton").PerformClick();

            Assert.Equal(count + 3, context.GetPalette().Count);
            Assert.Equal(wheel, Describe(context.GetPalette()).GetRange(0, 3));
            // The base node is the current colour.
            Assert.Equal(Color.Blue.ToArgb(), context.GetPalette()[0].ToArgb());
        }
    }

    [Fact]
    public void ClickingAFavouriteChoosesItInBothViews()
    {
        ColorContext context = NewContext();
        Color favourite = context.GetPalette()[2].GetColor();
        ColorPickerControl sliders = new ColorPickerControl();
        using (Form form = ShowView(sliders, context))
        {
            ClickFavourite(sliders, 2);

            Assert.Equal(favourite.ToArgb(), context.GetCurrentColor().ToArgb());
            Assert.Equal(new decimal[] { favourite.R, favourite.G, favourite.B }, Sliders(sliders, "redSlider", "greenSlider", "blueSlider"));
        }

        context.SetCurrentColor((ColorItem)Color.Black);
        favourite = context.GetPalette()[4].GetColor();
        ColorNavigatorControl navigator = new ColorNavigatorControl();
        using (Form form = ShowView(navigator, context))
        {
            ClickFavourite(navigator, 4);

            Assert.Equal(favourite.ToArgb(), context.GetCurrentColor().ToArgb());
            Assert.Equal(favourite.ToArgb(), Field<ColorSwatch>(navigator, "colorPreview").GetColor().ToArgb());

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
        ColorContext context = NewContext();
        context.SetCurrentColor((ColorItem)Color.Red);
        ColorPickerControl view = new ColorPickerControl();
        using (Form form = ShowView(view, context))
        {
            ColorWheel wheel = Field<ColorWheel>(Field<PaletteToolbar>(view, "paletteToolbar"), "colorWheel");
            Rectangle disk = Field<Rectangle>(wheel, "mDiskRect");
            Point center = new Point((disk.Left + disk.Right) / 2, (disk.Top + disk.Bottom) / 2);
            // Red sits at hue 0 on the rim of the saturation disk; half way up is hue 270 at half
            // saturation.
            Point target = new Point(center.X, center.Y - disk.Height / 4);

            Call(wheel, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, disk.Right - 2, center.Y, 0));
            Call(wheel, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, target.X, target.Y, 0));
            Pump();

            Color current = context.GetCurrentColor().GetColor();
            double hue, saturation, lightness;
            ColorConverter.ColorToHsl(current, out hue, out saturation, out lightness);
            Assert.InRange(hue, 267, 273);
            Assert.InRange(saturation, 0.47, 0.53);
            Assert.InRange(lightness, 0.48, 0.52);
            Assert.Equal(new decimal[] { current.R, current.G, current.B }, Sliders(view, "redSlider", "greenSlider", "blueSlider"));
        }
    }

    private static void ClickFavourite(PickerControlBase view, int index)
    {
        SwatchPanel panel = Field<SwatchPanel>(Field<ColorActionBar>(view, "actionBar"), "swatchPanel");
        panel.Refresh();
        Rectangle cell = Field<List<Rectangle>>(panel, "mColorBoundaries")[index];
        Click(panel, new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2));
    }

    private static decimal[] Sliders(ColorPickerControl view, params string[] names)
    {
        decimal[] values = new decimal[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            values[i] = Field<ChannelSlider>(view, names[i]).Value;
        }
        return values;
    }

    private static List<string> Describe(ColorPalette palette)
    {
        List<string> list = new List<string>();
        foreach (ColorItem color in palette)
        {
            list.Add(color.GetName() + "=" + color.ToArgb());
        }
        return list;
    }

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
        return Field<EntryGrid>(Selector(view), "entryGrid");
    }

    private static void ClickItem(SwatchBase panel, int index)
    {
        panel.UpdateLayout();
        Rectangle bounds = panel.GetLayout().GetItemBounds(index);
        Click(panel, new Point(bounds.X + bounds.Width / 2 + panel.AutoScrollPosition.X, bounds.Y + bounds.Height / 2 + panel.AutoScrollPosition.Y));
    }

    private static void Click(Control control, Point location)
    {
        Call(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, location.X, location.Y, 0));
        Call(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, location.X, location.Y, 0));
        Pump();
    }

    private static bool PressKey(Control focused, Keys key)
    {
        focused.Focus();
        Pump();
        Assert.True(focused.Focused);
        Message message = new Message();
        bool handled = (bool)Call(focused, "ProcessCmdKey", message, key);
        Pump();
        return handled;
    }

    private static ColorContext NewContext()
    {
        ColorContext context = new ColorContext();
        Assert.True(context.InitializeFolder(TestFolder.Create()));
        return context;
    }

    private static Form ShowView(PickerControlBase view, ColorContext context)
    {
        Form form = new Form();
        form.ClientSize = new Size(521, 350);
        form.Show();
        view.SetColorMaker(context);
        view.Bounds = form.ClientRectangle;
        view.Dock = DockStyle.Fill;
        view.Populate();
        form.Controls.Add(view);
        Pump();
        return form;
    }

    private static PaletteSelector Selector(ColorNavigatorControl view)
    {
        return Field<PaletteSelector>(view, "paletteSelector");
    }

    private static void Pump()
    {
        for (int i = 0; i < 10; i++)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    private static T Field<T>(object owner, string name)
    {
        for (Type type = owner.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
            if (field != null)
            {
                return (T)field.GetValue(owner);
            }
        }
        throw new MissingFieldException(owner.GetType().Name, name);
    }

    private static object Call(object owner, string name, params object[] args)
    {
        for (Type type = owner.GetType(); type != null; type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (method != null)
            {
                return method.Invoke(owner, args);
            }
        }
        throw new MissingMethodException(owner.GetType().Name, name);
    }
}
