/*
 * Exercises the colour program's main window end to end through its real WinForms controls. Each
 * test opens a context on a new settings folder, reaches private fields by name through
 * TestUi.Field, and drives menu items, sliders, keys and mouse handlers. It then checks the shown
 * view, the current colour, the favourites or the stored layout. Every test body sits in
 * try/finally so CloseAll closes both screens and disposes the kept views even when an assertion
 * fails. The helpers at the end share opening, view lookup, mode-menu clicks, driving the file
 * dialog and reading check marks.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class MainWindowTests
{
    /// <summary>
    /// The three arrays are parallel: index i names the menu item, the toolbar button and the
    /// control type of one view, so index 2 is menuItemMF, updateButtonMF and
    /// ColorNavigatorControl.
    /// </summary>
    private static readonly string[] MenuItemNames = { "menuItemLH", "menuItemRH", "menuItemMF", "menuItemColorPicker", "menuItemSwatches" };
    private static readonly string[] ButtonNames = { "updateButtonLH", "updateButtonRH", "updateButtonMF", "updateButtonCP", "updateButtonSW" };
    private static readonly Type[] ViewTypes = { typeof(ColorMixerControl), typeof(ColorEntryControl), typeof(ColorNavigatorControl), typeof(ColorPickerControl), typeof(EditorForm) };

    [Fact]
    public void EachViewShowsByMenuAndByToolbarWithOneButtonChecked()
    {
        ColorContext context = OpenContext();
        try
        {
            // The window and its content panel are private fields, read by name; the panel is
            // expected to hold exactly one view at a time.
            MainForm form = TestUi.Field<MainForm>(context, "myScreenMgr");
            Panel content = TestUi.Field<Panel>(form, "panelConentArea");
            // Each round starts from the mixer, so every click below switches to another view.
            foreach (string[] names in new[] { MenuItemNames, ButtonNames })
            {
                foreach (int index in new[] { 1, 2, 3, 4, 0 })
                {
                    // Both passes use the same index, so a menu item and its toolbar button must
                    // lead to the same view type.
                    TestUi.Field<ToolStripItem>(form, names[index]).PerformClick();
                    TestUi.Pump();

                    // Assert.Single fails if the previous view was left in the panel next to the
                    // new one.
                    Assert.IsType(ViewTypes[index], Assert.Single(content.Controls.Cast<Control>()));
                    // Checked must return just this index for the buttons and for the menu items,
                    // so the two sets stay in step whichever one was clicked.
                    Assert.Equal(new[] { index }, Checked(form, ButtonNames));
                    Assert.Equal(new[] { index }, Checked(form, MenuItemNames));
                }
            }
        }
        finally
        {
            CloseAll(context);
        }
    }

    [Fact]
    public void FavoritesShowsTheColourDialogInsteadOfTheWindow()
    {
        ColorContext context = OpenContext();
        try
        {
            MainForm form = TestUi.Field<MainForm>(context, "myScreenMgr");

            TestUi.Field<ToolStripItem>(form, "menuItemFavorites").PerformClick();
            TestUi.Pump();

            // The dialog is read from the context after the click; NotNull comes first so a dialog
            // that never opened fails clearly instead of throwing on Visible.
            ColorPickerForm dialog = TestUi.Field<ColorPickerForm>(context, "myScreenColor");
            Assert.NotNull(dialog);
            Assert.True(dialog.Visible);
            Assert.False(form.Visible);
        }
        finally
        {
            CloseAll(context);
        }
    }

    [Fact]
    public void ClosingStoresViewLocationAndSizeWritesSettingsAndRaisesSaved()
    {
        ColorContext context = OpenContext();
        try
        {
            MainForm form = TestUi.Field<MainForm>(context, "myScreenMgr");
            bool saved = false;
            // The flag only turns true if the saved event is raised while the form closes.
            context.AddSavedHandler((sender, e) => saved = true);
            // updateButtonMF is index 2 in ButtonNames, which is the value GetIndex must return
            // after closing.
            TestUi.Field<ToolStripItem>(form, "updateButtonMF").PerformClick();
            form.Location = new Point(30, 40);
            form.Size = new Size(600, 450);
            TestUi.Pump();

            // Nothing is pumped after Close, so the stored layout, the settings file and the saved
            // event are all expected to be done by the time Close returns.
            form.Close();

            LayoutSettings layout = context.Store.GetMainFormSettings();
            Assert.Equal(2, layout.GetIndex());
            Assert.Equal(new Point(30, 40), layout.GetOrigin());
            Assert.Equal(new Size(600, 450), layout.GetExtent());
            Assert.True(File.Exists(context.GetSettingsPath()));
            Assert.True(saved);
        }
        finally
        {
            CloseAll(context);
        }
    }

    [Fact]
    public void OpeningRestoresTheStoredViewLocationAndSize()
    {
        string folder = TestFolder.Create();
        ColorContext context = new ColorContext();
        context.InitializeFolder(folder);
        // The layout is set before ShowViewerView so the window has to read it on opening; index 1
        // is the entry view and the button updateButtonRH.
        context.Store.GetMainFormSettings().SetIndex(1);
        context.Store.GetMainFormSettings().SetOrigin(new Point(25, 35));
        context.Store.GetMainFormSettings().SetExtent(new Size(620, 460));
        try
        {
            context.ShowViewerView();
            TestUi.Pump();

            MainForm form = TestUi.Field<MainForm>(context, "myScreenMgr");
            Assert.IsType<ColorEntryControl>(Assert.Single(TestUi.Field<Panel>(form, "panelConentArea").Controls.Cast<Control>()));
            Assert.Equal(new[] { 1 }, Checked(form, ButtonNames));
            Assert.Equal(new Point(25, 35), form.Location);
            Assert.Equal(new Size(620, 460), form.Size);
        }
        finally
        {
            CloseAll(context);
        }
    }

    [Fact]
    public void MixerRedGreenBlueSlidersGiveThePreviewAndTheHue()
    {
        ColorContext context = OpenContext();
        try
        {
            ColorMixerControl mixer = Mixer(context);

            // Each slider is set on its own; together they build orange (255, 128, 0), and the
            // preview and the context must follow without any pump.
            TestUi.Field<ChannelSlider>(mixer, "slider_Red").Value = 255;
            TestUi.Field<ChannelSlider>(mixer, "slider_Green").Value = 128;
            TestUi.Field<ChannelSlider>(mixer, "slider_Blue").Value = 0;

            Color orange = Color.FromArgb(255, 128, 0);
            double hue, saturation, lightness;
            // Saturation and lightness come back as fractions and are scaled by 100 for the
            // percentage sliders; the int casts truncate, so a hue of 30.9 would have to show as
            // 30, not 31.
            ColorConverter.ColorToHsl(orange, out hue, out saturation, out lightness);
            Assert.Equal(orange.ToArgb(), TestUi.Field<ColorSwatch>(mixer, "colorPreview").GetColor().ToArgb());
            Assert.Equal(orange.ToArgb(), ((Color)context.GetCurrentColor()).ToArgb());
            Assert.Equal((decimal)(int)hue, TestUi.Field<ChannelSlider>(mixer, "slider_Hue").Value);
            Assert.Equal((decimal)(int)(100 * saturation), TestUi.Field<ChannelSlider>(mixer, "slider_Saturation").Value);
            Assert.Equal((decimal)(int)(100 * lightness), TestUi.Field<ChannelSlider>(mixer, "slider_Light_Level").Value);

            // The intensity slider keeps the colour's HSV hue and saturation.
            TestUi.Field<ChannelSlider>(mixer, "slider_Light_Intensity").Value = 50;
            // Intensity 50 halves the HSV value while hue and saturation stay, so red 255 becomes
            // 128, green 128 becomes 64 and blue stays 0.
            Assert.Equal(Color.FromArgb(128, 64, 0).ToArgb(), ((Color)context.GetCurrentColor()).ToArgb());
        }
        finally
        {
            CloseAll(context);
        }
    }

    [Fact]
    public void EachModeItemShowsItsPicker()
    {
        ColorContext context = OpenContext();
        try
        {
            ColorMixerControl mixer = Mixer(context);
            ColorMenuStrip modeMenu = TestUi.Field<ColorMenuStrip>(mixer, "modeMenu");
            Panel palettePanel = TestUi.Field<Panel>(mixer, "palettePanel");
            SaturationBrightnessPicker gradient = TestUi.Field<SaturationBrightnessPicker>(mixer, "colorWheel");
            // The modes line up with menuItem1 to menuItem7; items 8 and 9 show other pickers, not
            // a gradient mode.
            GradientMode[] modes = { GradientMode.Red, GradientMode.Green, GradientMode.Blue, GradientMode.Hue, GradientMode.Saturation, GradientMode.Lightness, GradientMode.Brightness };

            // Items 1 to 7 reuse the one gradient control and only change its mode; item 8 must
            // show a SaturationPicker and item 9 a ColorBarControl.
            for (int i = 1; i <= 9; i++)
            {
                ToolStripItem item = TestUi.Field<ToolStripItem>(mixer, "menuItem" + i);
                ClickModeItem(modeMenu, item);

                Control shown = Assert.Single(palettePanel.Controls.Cast<Control>());
                // The clicked item must also become the menu's selected item, not only change the
                // panel.
                Assert.Same(item, modeMenu.GetSelectedItem());
                if (i <= 7)
                {
                    Assert.Same(gradient, shown);
                    Assert.Equal(modes[i - 1], gradient.GetMode());
                }
                else
                {
                    Assert.IsType(i == 8 ? typeof(SaturationPicker) : typeof(ColorBarControl), shown);
                }
            }
        }
        finally
        {
            CloseAll(context);
        }
    }

    [Fact]
    public void PickingInTheGradientBarAndPadChangesPreviewAndSliders()
    {
        ColorContext context = OpenContext();
        try
        {
            ColorMixerControl mixer = Mixer(context);
            ColorMenuStrip modeMenu = TestUi.Field<ColorMenuStrip>(mixer, "modeMenu");
            ColorSwatch preview = TestUi.Field<ColorSwatch>(mixer, "colorPreview");
            // The red and green sliders give a known starting colour before any picker is clicked.
            TestUi.Field<ChannelSlider>(mixer, "slider_Red").Value = 255;
            TestUi.Field<ChannelSlider>(mixer, "slider_Green").Value = 128;
            SaturationBrightnessPicker gradient = TestUi.Field<SaturationBrightnessPicker>(mixer, "colorWheel");
            ColorBarControl bar = TestUi.Field<ColorBarControl>(mixer, "colorBar");
            SaturationPicker pad = TestUi.Field<SaturationPicker>(mixer, "saturationPad");

            foreach (Control picker in new Control[] { gradient, bar, pad })
            {
                // The hue mode (menuItem4, modes[3]) shows the gradient, menuItem9 shows the bar
                // and menuItem8 shows the pad.
                ClickModeItem(modeMenu, TestUi.Field<ToolStripItem>(mixer, picker == gradient ? "menuItem4" : picker == bar ? "menuItem9" : "menuItem8"));
                // The fixed hue is read after the mode switch, so it is the value the hue gradient
                // shows before the pick.
                double hueBefore = gradient.GetFixedValue();
                Color before = preview.GetColor();
                // The bar is picked on its colour ring, left of the middle; the others left of their middle.
                Point point = new Point(picker.ClientSize.Width / 5, picker.ClientSize.Height / 2);
                if (picker == bar)
                {
                    // The centre of the colour area, moved left by a third of the colour
                    // rectangle's width.
                    point = TestUi.Field<Point>(bar, "myColorCenter");
                    point.X -= TestUi.Field<Rectangle>(bar, "myColorRectangle").Width / 3;
                }
                // OnMouseDown is called directly with a single left click, and nothing is pumped,
                // so the pick must reach the preview at once.
                TestUi.Call(picker, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));

                Color after = preview.GetColor();
                // Each pick has to change the colour, update the context and move the red, green
                // and blue sliders to the picked values.
                Assert.NotEqual(before.ToArgb(), after.ToArgb());
                Assert.Equal(after.ToArgb(), ((Color)context.GetCurrentColor()).ToArgb());
                Assert.Equal(new decimal[] { after.R, after.G, after.B }, new[] { TestUi.Field<ChannelSlider>(mixer, "slider_Red").Value, TestUi.Field<ChannelSlider>(mixer, "slider_Green").Value, TestUi.Field<ChannelSlider>(mixer, "slider_Blue").Value });
                if (picker == gradient)
                {
                    // The picked colour is not fed back into the gradient: its fixed hue stays.
                    Assert.Equal(hueBefore, gradient.GetFixedValue());
                }
            }
        }
        finally
        {
            CloseAll(context);
        }
    }

    [Fact]
    public void EnterAddsTheColourToTheFavourites()
    {
        ColorContext context = OpenContext();
        try
        {
            ColorMixerControl mixer = Mixer(context);
            TestUi.Field<ChannelSlider>(mixer, "slider_Red").Value = 255;
            TestUi.Field<ChannelSlider>(mixer, "slider_Green").Value = 128;
            // The count is taken before Enter so exactly one new favourite is measured.
            int count = context.GetPalette().Count;
            // A slider inside the mixer holds focus when Enter reaches the mixer's
            // ProcessDialogKey.
            TestUi.Field<ChannelSlider>(mixer, "slider_Hue").Focus();
            TestUi.Pump();

            // True means the mixer handled Enter itself.
            Assert.True((bool)TestUi.Call(mixer, "ProcessDialogKey", Keys.Enter));

            Assert.Equal(count + 1, context.GetPalette().Count);
            // The new favourite is expected at index 0, ahead of the existing ones.
            Assert.Equal(Color.FromArgb(255, 128, 0).ToArgb(), ((Color)context.GetPalette()[0]).ToArgb());
        }
        finally
        {
            CloseAll(context);
        }
    }

    [Fact]
    public void ImageViewPicksTheClickedAndTheTypedPixelAndMovesByArrowKey()
    {
        string folder = TestFolder.Create();
        string path = Path.Combine(folder, "known.png");
        // The array is indexed [x, y] to match SetPixel, giving a bitmap 3 pixels wide and 2 high.
        Color[,] pixels =
        {
            { Color.FromArgb(255, 0, 0), Color.FromArgb(18, 52, 86) },
            { Color.FromArgb(0, 255, 0), Color.FromArgb(171, 205, 239) },
            { Color.FromArgb(0, 0, 255), Color.FromArgb(255, 255, 0) },
        };
        using (Bitmap bitmap = new Bitmap(3, 2))
        {
            for (int x = 0; x < 3; x++)
            {
                for (int y = 0; y < 2; y++)
                {
                    bitmap.SetPixel(x, y, pixels[x, y]);
                }
            }
            // PNG is lossless, so every pixel reads back with the exact value written.
            bitmap.Save(path, ImageFormat.Png);
        }
        ColorContext context = OpenContext();
        try
        {
            ColorEntryControl entry = EntryView(context);
            ImageViewerForm viewer = TestUi.Field<ImageViewerForm>(entry, "imageViewer");
            ZoomableImageView image = TestUi.Field<ZoomableImageView>(viewer, "RectColorSelector");
            NumericUpDown fieldX = TestUi.Field<NumericUpDown>(entry, "numericUpDown1");
            NumericUpDown fieldY = TestUi.Field<NumericUpDown>(entry, "numericUpDown2");

            // After loading, the coordinate fields run up to width - 1 and height - 1, and pixel
            // (0, 0) is picked first.
            OpenThroughDialog(TestUi.Field<ToolStripButton>(viewer, "ToolStripButtonRefresh"), path);
            Assert.Equal(2, fieldX.Maximum);
            Assert.Equal(1, fieldY.Maximum);
            AssertShows(context, entry, pixels[0, 0]);

            Rectangle shown = TestUi.Field<Rectangle>(image, "zoomedRect");
            // Half the shown width over 3 columns is 1.5 and three quarters of the height over 2
            // rows is 1.5, so the click lands in pixel (1, 1).
            TestUi.Call(image, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, shown.Left + shown.Width / 2, shown.Top + shown.Height * 3 / 4, 0));
            Assert.Equal(new decimal[] { 1, 1 }, new[] { fieldX.Value, fieldY.Value });
            AssertShows(context, entry, pixels[1, 1]);

            // Typing coordinates picks a pixel too: (2, 0) is blue.
            fieldX.Value = 2;
            fieldY.Value = 0;
            AssertShows(context, entry, pixels[2, 0]);

            image.Focus();
            TestUi.Pump();
            Message message = new Message();
            // Left arrow, with the image focused, moves x from 2 to 1 and picks the new pixel.
            Assert.True((bool)TestUi.Call(entry, "ProcessCmdKey", message, Keys.Left));
            Assert.Equal(1, fieldX.Value);
            AssertShows(context, entry, pixels[1, 0]);

            // The desktop button captures the screen, with or without an active form to hide.
            TestUi.Field<ToolStripButton>(viewer, "ToolStripButtonRefreshDesktop").PerformClick();
            // The capture is expected to be as wide as the screen that holds point (0, 0), and the
            // main window must be visible again afterwards.
            Assert.Equal(Screen.GetBounds(Point.Empty).Width, image.GetImageWidth());
            Assert.True(TestUi.Field<MainForm>(context, "myScreenMgr").Visible);
        }
        finally
        {
            CloseAll(context);
        }
    }

    [Fact]
    public void ImageViewWithoutImageIgnoresArrowKeysAndPicks()
    {
        ColorContext context = OpenContext();
        try
        {
            Color teal = Color.FromArgb(0, 128, 128);
            // Teal is set before the entry view opens, so it is the colour that must survive the
            // ignored click and key.
            context.SetCurrentColor((ColorItem)teal);
            ColorEntryControl entry = EntryView(context);
            ZoomableImageView image = TestUi.Field<ZoomableImageView>(TestUi.Field<ImageViewerForm>(entry, "imageViewer"), "RectColorSelector");

            // With no image loaded, a click at (20, 20) must not pick anything.
            TestUi.Call(image, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 20, 20, 0));
            image.Focus();
            TestUi.Pump();
            Message message = new Message();
            // False means the arrow key was not handled, and the fields stay at 0.
            Assert.False((bool)TestUi.Call(entry, "ProcessCmdKey", message, Keys.Right));

            Assert.Equal(0, TestUi.Field<NumericUpDown>(entry, "numericUpDown1").Value);
            Assert.Equal(0, TestUi.Field<NumericUpDown>(entry, "numericUpDown2").Value);
            AssertShows(context, entry, teal);
        }
        finally
        {
            CloseAll(context);
        }
    }

    [Fact]
    public void SliderFocusSelectsItsModeAndCtrlTabMovesToTheNextMode()
    {
        ColorContext context = OpenContext();
        try
        {
            ColorMixerControl mixer = Mixer(context);
            ColorMenuStrip modeMenu = TestUi.Field<ColorMenuStrip>(mixer, "modeMenu");
            SaturationBrightnessPicker gradient = TestUi.Field<SaturationBrightnessPicker>(mixer, "colorWheel");

            // Giving a slider focus selects its mode: red gives menuItem1 and intensity gives
            // menuItem7 with brightness.
            TestUi.Field<ChannelSlider>(mixer, "slider_Red").Focus();
            TestUi.Pump();
            Assert.Same(TestUi.Field<ToolStripItem>(mixer, "menuItem1"), modeMenu.GetSelectedItem());
            Assert.Equal(GradientMode.Red, gradient.GetMode());

            TestUi.Field<ChannelSlider>(mixer, "slider_Light_Intensity").Focus();
            TestUi.Pump();
            Assert.Same(TestUi.Field<ToolStripItem>(mixer, "menuItem7"), modeMenu.GetSelectedItem());
            Assert.Equal(GradientMode.Brightness, gradient.GetMode());

            // Ctrl+Tab goes on to the pad, then past the separator to the bar, then round to red.
            foreach (string next in new[] { "menuItem8", "menuItem9", "menuItem1" })
            {
                // Control and Tab are combined flags; the mixer must report the key as handled.
                Assert.True((bool)TestUi.Call(mixer, "ProcessDialogKey", Keys.Control | Keys.Tab));
                Assert.Same(TestUi.Field<ToolStripItem>(mixer, next), modeMenu.GetSelectedItem());
            }
            // Once the selection wraps back to red, the panel shows the gradient again.
            Assert.Same(gradient, Assert.Single(TestUi.Field<Panel>(mixer, "palettePanel").Controls.Cast<Control>()));
        }
        finally
        {
            CloseAll(context);
        }
    }

    [Fact]
    public void ASliderChangeIsNotWrittenBackIntoTheSlidersItCameFrom()
    {
        ColorContext context = OpenContext();
        try
        {
            ColorMixerControl mixer = Mixer(context);
            ChannelSlider hue = TestUi.Field<ChannelSlider>(mixer, "slider_Hue");
            // Full saturation and half lightness are set before the hue, so the hue change alone
            // makes the colour.
            TestUi.Field<ChannelSlider>(mixer, "slider_Saturation").Value = 100;
            TestUi.Field<ChannelSlider>(mixer, "slider_Light_Level").Value = 50;

            // Hue 28 comes back from its colour as 27.88, which would move the slider to 27.
            hue.Value = 28;

            // The expected colour uses hue 28, saturation 1 and lightness 0.5, matching the slider
            // values 28, 100 and 50.
            Color expected = ColorConverter.HslToColor(255, 28, 1, 0.5);
            Assert.Equal(28, hue.Value);
            Assert.Equal(100, TestUi.Field<ChannelSlider>(mixer, "slider_Saturation").Value);
            Assert.Equal(50, TestUi.Field<ChannelSlider>(mixer, "slider_Light_Level").Value);
            Assert.Equal(expected.ToArgb(), TestUi.Field<ColorSwatch>(mixer, "colorPreview").GetColor().ToArgb());
            Assert.Equal(new decimal[] { expected.R, expected.G, expected.B }, new[] { TestUi.Field<ChannelSlider>(mixer, "slider_Red").Value, TestUi.Field<ChannelSlider>(mixer, "slider_Green").Value, TestUi.Field<ChannelSlider>(mixer, "slider_Blue").Value });
        }
        finally
        {
            CloseAll(context);
        }
    }

    [Fact]
    public void ColourTextAndTheActionBarSetTheColour()
    {
        ColorContext context = OpenContext();
        try
        {
            ColorMixerControl mixer = Mixer(context);
            ColorSwatch preview = TestUi.Field<ColorSwatch>(mixer, "colorPreview");
            ColorSwatchStrip text = TestUi.Field<ColorSwatchStrip>(mixer, "swatchStrip");
            Message message = new Message();

            // Enter in the text strip parses the hex text; #00FF00 is lime, so the green slider
            // goes to 255.
            text.Text = "#00FF00";
            TestUi.Call(text, "ProcessCmdKey", message, Keys.Enter);
            Assert.Equal(Color.Lime.ToArgb(), preview.GetColor().ToArgb());
            Assert.Equal(255, TestUi.Field<ChannelSlider>(mixer, "slider_Green").Value);

            // Text that does not parse leaves the colour as it was.
            text.Text = "no colour";
            TestUi.Call(text, "ProcessCmdKey", message, Keys.Enter);
            Assert.Equal(Color.Lime.ToArgb(), preview.GetColor().ToArgb());

            // A click on the third favourite makes it the current colour.
            ColorActionBar actions = TestUi.Field<ColorActionBar>(mixer, "myColorSelector");
            SwatchPanel swatches = TestUi.Field<SwatchPanel>(actions, "swatchPanel");
            TestUi.Pump();
            // mColorBoundaries holds one rectangle per shown favourite; they are read after the
            // pump, and index 2 is the third.
            Rectangle third = TestUi.Field<System.Collections.Generic.List<Rectangle>>(swatches, "mColorBoundaries")[2];
            // The click goes to the middle of the third rectangle.
            TestUi.Call(swatches, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, third.Left + third.Width / 2, third.Top + third.Height / 2, 0));
            Color chosen = (Color)context.GetPalette()[2];
            Assert.Equal(chosen.ToArgb(), preview.GetColor().ToArgb());
            Assert.Equal(chosen.ToArgb(), ((Color)context.GetCurrentColor()).ToArgb());
            // Only the chosen favourite gets the inner ring.
            using (Bitmap bitmap = new Bitmap(swatches.Width, swatches.Height))
            {
                // The panel is drawn to a bitmap so the ring can be checked pixel by pixel.
                swatches.DrawToBitmap(bitmap, new Rectangle(Point.Empty, swatches.Size));
                // One pixel inside the chosen swatch's corner must be the ButtonShadow ring
                // colour.
                Assert.Equal(SystemColors.ButtonShadow.ToArgb(), bitmap.GetPixel(third.Left + 1, third.Top + 1).ToArgb());
                // The same offset in the first swatch must still show that favourite's own colour,
                // so it has no ring.
                Assert.Equal(((Color)context.GetPalette()[0]).ToArgb(), bitmap.GetPixel(TestUi.Field<System.Collections.Generic.List<Rectangle>>(swatches, "mColorBoundaries")[0].Left + 1, third.Top + 1).ToArgb());
            }

            // The add button takes the current colour.
            actions.PerformDefaultAction();
            // The default action inserts the current colour as favourite 0.
            Assert.Equal(chosen.ToArgb(), ((Color)context.GetPalette()[0]).ToArgb());
        }
        finally
        {
            CloseAll(context);
        }
    }

    [Fact]
    public void CopyAndPasteCarryTheCurrentColourThroughTheClipboard()
    {
        ColorContext context = OpenContext();
        try
        {
            MainForm form = TestUi.Field<MainForm>(context, "myScreenMgr");
            ColorSwatch preview = TestUi.Field<ColorSwatch>(Mixer(context), "colorPreview");
            // The colour 0x33, 0x66, 0x99 copies as "0xFF336699": alpha FF first, then red, green
            // and blue in hex.
            context.SetCurrentColor((ColorItem)Color.FromArgb(0x33, 0x66, 0x99));

            TestUi.Field<ToolStripItem>(form, "menuItemCopy").PerformClick();
            Assert.Equal("0xFF336699", Clipboard.GetText());

            // "#FF8000" is red FF = 255, green 80 = 128, blue 00 = 0.
            Clipboard.SetText("#FF8000");
            TestUi.Field<ToolStripItem>(form, "menuItemPaste").PerformClick();
            Assert.Equal(Color.FromArgb(255, 128, 0).ToArgb(), ((Color)context.GetCurrentColor()).ToArgb());
            Assert.Equal(Color.FromArgb(255, 128, 0).ToArgb(), preview.GetColor().ToArgb());

            // Text that is no colour, and no text at all, change nothing.
            Clipboard.SetText("zz");
            TestUi.Field<ToolStripItem>(form, "menuItemPaste").PerformClick();
            // After Clear the clipboard holds no text, so this paste finds nothing to read.
            Clipboard.Clear();
            TestUi.Field<ToolStripItem>(form, "menuItemPaste").PerformClick();
            Assert.Equal(Color.FromArgb(255, 128, 0).ToArgb(), ((Color)context.GetCurrentColor()).ToArgb());
        }
        finally
        {
            CloseAll(context);
        }
    }

    /// <summary>Starts a context on a new folder and shows the main window as the program does.</summary>
    private static ColorContext OpenContext()
    {
        ColorContext context = new ColorContext();
        // Each context gets a fresh folder, so no stored layout or favourites carry over from
        // another test.
        context.InitializeFolder(TestFolder.Create());
        context.ShowViewerView();
        TestUi.Pump();
        return context;
    }

    private static ColorMixerControl Mixer(ColorContext context)
    {
        // No click is needed: the tests that use this rely on the mixer (viewLH) being the view
        // shown on opening.
        return TestUi.Field<ColorMixerControl>(TestUi.Field<MainForm>(context, "myScreenMgr"), "viewLH");
    }

    private static ColorEntryControl EntryView(ColorContext context)
    {
        MainForm form = TestUi.Field<MainForm>(context, "myScreenMgr");
        // updateButtonRH is index 1, so the entry view is shown before its field is returned.
        TestUi.Field<ToolStripItem>(form, "updateButtonRH").PerformClick();
        TestUi.Pump();
        return TestUi.Field<ColorEntryControl>(form, "viewRH");
    }

    private static void ClickModeItem(ColorMenuStrip modeMenu, ToolStripItem item)
    {
        // The drop-down is opened around the click and closed after it, as a user's click would
        // do.
        modeMenu.ShowDropDown();
        item.PerformClick();
        modeMenu.HideDropDown();
        TestUi.Pump();
    }

    /// <summary>Clicks the open button and, once the file dialog shows, types the path and presses Open.</summary>
    internal static void OpenThroughDialog(ToolStripItem openButton, string path)
    {
        // PerformClick on the open button blocks while the modal dialog runs, so this timer polls
        // every 100 ms from inside that loop.
        Timer timer = new Timer();
        timer.Interval = 100;
        timer.Tick += (sender, e) =>
        {
            // The file dialog is expected to show up among Application.OpenForms as a modal form;
            // until it does, the tick does nothing.
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
            if (dialog == null)
            {
                return;
            }
            // Stopping first keeps later ticks from acting again while the dialog closes.
            timer.Stop();
            // The file name box is taken to be the first combo box with the DropDown style.
            ComboBox fileName = TestUi.Descendants(dialog).OfType<ComboBox>().First(box => box.DropDownStyle == ComboBoxStyle.DropDown);
            fileName.Text = path;
            ((Button)dialog.AcceptButton ?? TestUi.Descendants(dialog).OfType<Button>().First(button => button.Text == "Open")).PerformClick();
        };
        timer.Start();
        openButton.PerformClick();
        // By this point the modal dialog has closed, because PerformClick only returns after it.
        timer.Dispose();
        TestUi.Pump();
    }

    private static void AssertShows(ColorContext context, ColorEntryControl entry, Color color)
    {
        Assert.Equal(color.ToArgb(), TestUi.Field<ColorSwatch>(entry, "colorPreview").GetColor().ToArgb());
        Assert.Equal(color.ToArgb(), ((Color)context.GetCurrentColor()).ToArgb());
    }

    private static int[] Checked(MainForm form, string[] names)
    {
        // Returns the indices whose items are checked, in order; an empty array means none is
        // checked.
        return Enumerable.Range(0, names.Length).Where(i =>
        {
            ToolStripItem item = TestUi.Field<ToolStripItem>(form, names[i]);
            // Toolbar entries are ToolStripButton and menu entries ToolStripMenuItem; any other
            // item type throws InvalidCastException.
            return item is ToolStripButton ? ((ToolStripButton)item).Checked : ((ToolStripMenuItem)item).Checked;
        }).ToArray();
    }

    /// <summary>
    /// Closes both screens and disposes the views the window keeps but does not show: left to the
    /// finalizer, Mono's tool strip text boxes in them throw on the finalizer thread.
    /// </summary>
    private static void CloseAll(ColorContext context)
    {
        MainForm window = TestUi.Field<MainForm>(context, "myScreenMgr");
        // The favourites dialog field is null if it never opened, and an already disposed form is
        // skipped.
        foreach (Control control in new Control[] { TestUi.Field<ColorPickerForm>(context, "myScreenColor"), window })
        {
            if (control != null && !control.IsDisposed)
            {
                ((Form)control).Close();
                control.Dispose();
            }
        }
        // The view fields are disposed whether or not they are shown, because one of them may
        // still sit in the content panel.
        foreach (string view in new[] { "viewLH", "viewRH", "viewMF", "viewColerPicker", "viewSwatches" })
        {
            // A null window leaves nothing to read the views from.
            Control control = window == null ? null : TestUi.Field<Control>(window, view);
            if (control != null)
            {
                control.Dispose();
            }
        }
        TestUi.Pump();
    }
}
