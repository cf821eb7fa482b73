/*
 * Drives the colour picker dialog through its own controls and checks that the swatch, the page on
 * show and the context's current colour agree after each change. Controls are reached by type with
 * TestUi.Find or by private field name with TestUi.Field. Every test builds a new ColorContext on
 * a fresh folder and opens the dialog through it with Open or Show, which take the newest
 * ColorPickerForm from Application.OpenForms. Each dialog is closed and disposed in a finally
 * block so that no form stays listed for the next test. AssertShows, Swatch, Menu and ShownPage
 * give all tests one way to read the colour, the page menu and the page on show.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class ColorDialogTests
{
    [Fact]
    public void ChannelSlidersSetSwatchShownPageAndContext()
    {
        ColorContext context;
        ColorPickerForm form = Open(out context);
        try
        {
            // With no stored colour the other channels read 0 and alpha reads 255, so red 200
            // alone must give the opaque colour (255, 200, 0, 0).
            TestUi.Field<ChannelSlider>(form, "redSlider").Value = 200;
            AssertShows(form, context, Color.FromArgb(255, 200, 0, 0));

            // Each channel is set on its own. After the last one, all three views show alpha 100,
            // green 150 and blue 50, with red 200 kept from before.
            TestUi.Field<ChannelSlider>(form, "alphaSlider").Value = 100;
            TestUi.Field<ChannelSlider>(form, "greenSlider").Value = 150;
            TestUi.Field<ChannelSlider>(form, "blueSlider").Value = 50;
            AssertShows(form, context, Color.FromArgb(100, 200, 150, 50));
        }
        finally
        {
            Close(form);
        }
    }

    [Fact]
    public void ChannelSliderTrackBarAndValueFollowEachOtherAndTheFieldGetsTheKeysBack()
    {
        ColorContext context;
        ColorPickerForm form = Open(out context);
        try
        {
            ChannelSlider red = TestUi.Field<ChannelSlider>(form, "redSlider");

            // The slider and its drop-down's track bar follow each other both ways. The track bar
            // at 90 gives a Value of 90m and a swatch red of 90, and a Value of 30 moves the track
            // bar back to 30.
            red.GetDropDown().GetTrackBar().Value = 90;
            Assert.Equal(90m, red.Value);
            Assert.Equal(90, Swatch(form).R);

            red.Value = 30;
            Assert.Equal(30, red.GetDropDown().GetTrackBar().Value);

            // F4 opens the drop-down on its track bar; once it closes, the field has the focus again.
            red.Focus();
            // ProcessCmdKey is reached through TestUi.Call with an empty Message; it must return
            // true to report F4 as handled.
            Assert.True((bool)TestUi.Call(red, "ProcessCmdKey", new Message(), Keys.F4));
            // Pumping lets the drop-down show, after which the focus has left the field.
            TestUi.Pump();
            Assert.False(red.ContainsFocus);
            red.GetDropDown().Close();
            TestUi.Pump();
            Assert.True(red.ContainsFocus);
        }
        finally
        {
            Close(form);
        }
    }

    [Fact]
    public void PageMenuShowsEachOfSixPagesAndCtrlTabCyclesThem()
    {
        ColorContext context;
        ColorPickerForm form = Open(out context);
        try
        {
            // Menu is the first item of the dialog's tool strip; each of its drop-down items holds
            // a page in Tag.
            ColorMenuStrip menu = Menu(form);
            // Green 120 moves the colour off its start value, so the check on each page below
            // compares a colour that had to be carried over.
            TestUi.Field<ChannelSlider>(form, "greenSlider").Value = 120;
            Assert.Equal(6, menu.DropDownItems.Count);
            // Clicking each item in turn must show the page from its Tag, move the menu's selected
            // index to i, and show the swatch colour on that page.
            for (int i = 0; i < 6; i++)
            {
                menu.DropDownItems[i].PerformClick();
                NamedColorBase page = ShownPage(form);
                Assert.Same(menu.DropDownItems[i].Tag, page);
                Assert.Equal(i, menu.GetSelectedIndex());
                Assert.Equal(Swatch(form).ToArgb(), page.GetColor().ToArgb());
            }

            // The focus sits on the list of the last page, index 5, so Ctrl+Tab has to wrap around
            // to index 0.
            TestUi.Find<ColorListBox>(ShownPage(form)).Focus();
            PressCtrlTab(form);
            Assert.Equal(0, menu.GetSelectedIndex());
            Assert.Same(menu.DropDownItems[0].Tag, ShownPage(form));
            // The keys stay with the dialog when the page that held the focus goes.
            Assert.True(ShownPage(form).ContainsFocus);
            // A second press moves on from 0 to 1 rather than wrapping again.
            PressCtrlTab(form);
            Assert.Equal(1, menu.GetSelectedIndex());
            Assert.Same(menu.DropDownItems[1].Tag, ShownPage(form));
        }
        finally
        {
            Close(form);
        }
    }

    [Fact]
    public void ChoosingListEntrySetsSwatchAndSlidersKeepingAlpha()
    {
        ColorContext context;
        ColorPickerForm form = Open(out context);
        try
        {
            // Alpha is set to 100 first so the checks can see it survive the choice of an entry.
            TestUi.Field<ChannelSlider>(form, "alphaSlider").Value = 100;
            // Pages 3 to 5 each hold a ColorListBox; on each one, the entry before the last is
            // chosen.
            for (int i = 3; i < 6; i++)
            {
                Menu(form).DropDownItems[i].PerformClick();
                ListBox list = TestUi.Find<ColorListBox>(ShownPage(form));
                list.SelectedIndex = list.Items.Count - 2;
                Color entry = ((ColorListBox.ColorItem)list.SelectedItem).Color;

                // The entry's red, green and blue come with the slider's alpha of 100, so swatch
                // and context hold Color.FromArgb(100, entry). The three channel sliders take the
                // entry's values and the alpha slider stays at 100.
                Assert.Equal(Color.FromArgb(100, entry).ToArgb(), Swatch(form).ToArgb());
                Assert.Equal(Color.FromArgb(100, entry).ToArgb(), context.GetCurrentColor().ToArgb());
                Assert.Equal((decimal)entry.R, TestUi.Field<ChannelSlider>(form, "redSlider").Value);
                Assert.Equal((decimal)entry.G, TestUi.Field<ChannelSlider>(form, "greenSlider").Value);
                Assert.Equal((decimal)entry.B, TestUi.Field<ChannelSlider>(form, "blueSlider").Value);
                Assert.Equal(100m, TestUi.Field<ChannelSlider>(form, "alphaSlider").Value);
            }
        }
        finally
        {
            Close(form);
        }
    }

    [Fact]
    public void ListSelectsEntryOfDialogColourAndNothingForOtherColours()
    {
        ColorContext context;
        ColorPickerForm form = Open(out context);
        try
        {
            // Page 5 is shown, and its fourth entry, index 3, is the colour to match.
            Menu(form).DropDownItems[5].PerformClick();
            ListBox list = TestUi.Find<ColorListBox>(ShownPage(form));
            Color entry = ((ColorListBox.ColorItem)list.Items[3]).Color;

            // Only once all three channel sliders hold the entry's values must the list select the
            // entry with that colour.
            TestUi.Field<ChannelSlider>(form, "redSlider").Value = entry.R;
            TestUi.Field<ChannelSlider>(form, "greenSlider").Value = entry.G;
            TestUi.Field<ChannelSlider>(form, "blueSlider").Value = entry.B;
            Assert.Equal(entry.ToArgb(), ((ColorListBox.ColorItem)list.SelectedItem).Color.ToArgb());

            // XOR with 1 changes red by exactly one, for example 255 to 254 or 10 to 11. The
            // selection must then clear to -1 while the swatch takes the new red.
            TestUi.Field<ChannelSlider>(form, "redSlider").Value = entry.R ^ 1;
            Assert.Equal(-1, list.SelectedIndex);
            Assert.Equal(Color.FromArgb(entry.R ^ 1, entry.G, entry.B).ToArgb(), Swatch(form).ToArgb());
        }
        finally
        {
            Close(form);
        }
    }

    [Fact]
    public void DraggingOnFirstTwoPagesChangesSwatch()
    {
        ColorContext context;
        ColorPickerForm form = Open(out context);
        try
        {
            // Red 200 and green 100 give a start colour that each drag below must move away from.
            TestUi.Field<ChannelSlider>(form, "redSlider").Value = 200;
            TestUi.Field<ChannelSlider>(form, "greenSlider").Value = 100;
            NamedColorBase page = ShownPage(form);
            // The page is repainted before the mouse events are sent to its controls.
            page.Refresh();
            // On page 0 the saturation picker and the gradient slider are each dragged; the
            // numbers are the press point in the control's client coordinates.
            AssertDragChangesSwatch(form, TestUi.Find<SaturationPicker>(page), 150, 20);
            AssertDragChangesSwatch(form, TestUi.Find<GradientSlider>(page), 8, 60);

            // Page 1 holds a ColorPanel and a gradient slider, which are dragged the same way.
            Menu(form).DropDownItems[1].PerformClick();
            page = ShownPage(form);
            page.Refresh();
            ColorPanel panel = TestUi.Find<ColorPanel>(page);
            AssertDragChangesSwatch(form, panel, 40, 70);
            AssertDragChangesSwatch(form, TestUi.Find<GradientSlider>(page), 8, 80);

            // Moving over the panel with no button held picks nothing.
            Color before = Swatch(form);
            TestUi.Call(panel, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 1, 150, 10, 0));
            Assert.Equal(before, Swatch(form));
        }
        finally
        {
            Close(form);
        }
    }

    [Fact]
    public void TypedColourTextSetsSwatchOnlyWhenItParses()
    {
        ColorContext context;
        ColorPickerForm form = Open(out context);
        try
        {
            // Page 2 is the text page, with its TextBox.
            Menu(form).DropDownItems[2].PerformClick();
            TextBox text = TestUi.Find<TextBox>(ShownPage(form));

            // Six hex digits give the opaque colour (255, 255, 128, 0), since 0x80 is 128.
            text.Text = "#FF8000";
            AssertShows(form, context, Color.FromArgb(255, 255, 128, 0));

            // Text that does not parse leaves all three views on the last colour, and so does an
            // empty text below.
            text.Text = "zz";
            AssertShows(form, context, Color.FromArgb(255, 255, 128, 0));

            text.Text = string.Empty;
            AssertShows(form, context, Color.FromArgb(255, 255, 128, 0));

            // The text page carries its own alpha, so typed alpha replaces the slider's.
            text.Text = "#80FF8000";
            // The leading 80 is alpha 0x80, that is 128, in front of the same red, green and blue.
            AssertShows(form, context, Color.FromArgb(0x80, 255, 128, 0));
        }
        finally
        {
            Close(form);
        }
    }

    [Fact]
    public void ActionButtonHidesDialogAndOpensMainWindow()
    {
        ColorContext context;
        ColorPickerForm form = Open(out context);
        MainForm main = null;
        try
        {
            // The dialog's action button is the first Button found in it; DoEvents lets the main
            // window open after the click.
            TestUi.Find<Button>(form).PerformClick();
            Application.DoEvents();

            // Single requires exactly one MainForm to be open.
            main = Application.OpenForms.OfType<MainForm>().Single();
            Assert.True(main.Visible);
            Assert.False(form.Visible);
            // The store's selected index is 1 once the main window has been opened this way.
            Assert.Equal(1, context.Store.GetSelectedIndex());
        }
        finally
        {
            // The main window is a form of its own, so it is disposed apart from the dialog.
            if (main != null)
            {
                main.Dispose();
            }
            Close(form);
        }
    }

    [Fact]
    public void ClosingStoresPageAndPositionWritesSettingsAndRaisesSaved()
    {
        ColorContext context;
        ColorPickerForm form = Open(out context);
        // saved counts how many times the Saved handler runs.
        int saved = 0;
        context.AddSavedHandler(delegate { saved++; });
        Menu(form).DropDownItems[4].PerformClick();
        form.Location = new Point(120, 90);
        // The location is read back so the check compares with what the form holds after the set.
        Point location = form.Location;

        // Closing is the act under test, so the form is closed here rather than in a finally
        // block. Afterwards the page index, the position, the settings file and exactly one Saved
        // event must all be there.
        form.Close();
        form.Dispose();

        Assert.Equal(4, context.Store.GetPickerSettings().GetIndex());
        Assert.Equal(location, context.Store.GetPickerSettings().GetOrigin());
        Assert.True(File.Exists(context.GetSettingsPath()));
        Assert.Equal(1, saved);
    }

    [Fact]
    public void OpeningShowsStoredColourPageAndPositionAndIgnoresUnknownPage()
    {
        // The colour with alpha 128, page 4 and the origin are stored before ShowEditorView opens
        // the dialog, which must then show all three.
        ColorContext context = new ColorContext();
        context.InitializeFolder(TestFolder.Create());
        context.SetCurrentColor(Color.FromArgb(128, 10, 20, 30));
        context.Store.GetPickerSettings().SetIndex(4);
        context.Store.GetPickerSettings().SetOrigin(new Point(150, 70));
        ColorPickerForm form = Show(context);
        try
        {
            Assert.Equal(4, Menu(form).GetSelectedIndex());
            Assert.Equal(new Point(150, 70), form.Location);
            AssertShows(form, context, Color.FromArgb(128, 10, 20, 30));
            Assert.Equal(128m, TestUi.Field<ChannelSlider>(form, "alphaSlider").Value);
        }
        finally
        {
            Close(form);
        }

        // A stored page index of 6 lies outside the six pages 0 to 5, so the dialog must fall back
        // to page 0.
        ColorContext other = new ColorContext();
        other.InitializeFolder(TestFolder.Create());
        other.Store.GetPickerSettings().SetIndex(6);
        form = Show(other);
        try
        {
            Assert.Equal(0, Menu(form).GetSelectedIndex());
            Assert.Same(Menu(form).DropDownItems[0].Tag, ShownPage(form));
        }
        finally
        {
            Close(form);
        }
    }

    /// <summary>Starts the dialog as the program does on a first start.</summary>
    private static ColorPickerForm Open(out ColorContext context)
    {
        // A fresh folder keeps settings written by one test out of the next.
        context = new ColorContext();
        context.InitializeFolder(TestFolder.Create());
        // ShowCurrentView opens the dialog, which becomes the newest ColorPickerForm among the
        // open forms.
        context.ShowCurrentView();
        return Application.OpenForms.OfType<ColorPickerForm>().Last();
    }

    private static ColorPickerForm Show(ColorContext context)
    {
        // ShowEditorView opens the dialog from what the given context already holds.
        context.ShowEditorView();
        return Application.OpenForms.OfType<ColorPickerForm>().Last();
    }

    private static void Close(Form form)
    {
        form.Close();
        form.Dispose();
    }

    /// <summary>
    /// Colours are compared by ToArgb because Color equality also compares names, so a known colour
    /// would not equal the same channels built from numbers.
    /// </summary>
    private static void AssertShows(ColorPickerForm form, ColorContext context, Color expected)
    {
        Assert.Equal(expected.ToArgb(), Swatch(form).ToArgb());
        Assert.Equal(expected.ToArgb(), ShownPage(form).GetColor().ToArgb());
        Assert.Equal(expected.ToArgb(), context.GetCurrentColor().ToArgb());
    }

    /// <summary>
    /// Presses the left button at (x, y) and moves by (2, 3) with it held, as a drag, then requires
    /// the swatch to differ. For example, a press at (150, 20) moves to (152, 23).
    /// </summary>
    private static void AssertDragChangesSwatch(ColorPickerForm form, Control control, int x, int y)
    {
        Color before = Swatch(form);
        TestUi.Call(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        TestUi.Call(control, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 1, x + 2, y + 3, 0));
        Assert.NotEqual(before.ToArgb(), Swatch(form).ToArgb());
    }

    private static void PressCtrlTab(Form form)
    {
        // ProcessDialogKey must return true to show that the dialog took Ctrl+Tab.
        Assert.True((bool)TestUi.Call(form, "ProcessDialogKey", Keys.Control | Keys.Tab));
    }

    private static Color Swatch(ColorPickerForm form)
    {
        return TestUi.Find<ColorSwatch>(form).GetColor();
    }

    private static ColorMenuStrip Menu(ColorPickerForm form)
    {
        return (ColorMenuStrip)TestUi.Find<ToolStrip>(form).Items[0];
    }

    /// <summary>The page inside the dialog's page panel; the panel must hold exactly one.</summary>
    private static NamedColorBase ShownPage(ColorPickerForm form)
    {
        // Any page found leads to its parent panel; Assert.Single fails the test if the panel
        // holds more than one control.
        Control panel = TestUi.Find<NamedColorBase>(form).Parent;
        Assert.Single(panel.Controls.Cast<Control>());
        return (NamedColorBase)panel.Controls[0];
    }
}
