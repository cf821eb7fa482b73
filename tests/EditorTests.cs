/*
 * Exercises EditorForm hosted by TestUi.ShowView on a context from TestUi.NewContext, whose
 * palette holds 140 colours unless a test clears it. Toolbar buttons are clicked by item name, and
 * the EntryGrid gets mouse events through its protected handlers and keys as pre-processed
 * WM_KEYDOWN messages. A click that opens a modal dialog blocks in that dialog's own message loop.
 * So WhenDialogOpens and WatchDialogs first start a WinForms timer whose Tick runs inside that
 * loop and fills, accepts or cancels the dialog. Each timer is disposed by a using block once the
 * click returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

public class EditorTests
{
    /// <summary>
    /// The Win32 key-down message number that Press uses to build its messages.
    /// </summary>
    private const int WM_KEYDOWN = 0x100;

    [Fact]
    public void ViewShowsTheKnownColoursAndWhatOtherViewsAdded()
    {
        ColorContext context = TestUi.NewContext();
        using (Form host = TestUi.ShowView(new EditorForm(), context))
        {
            EntryGrid grid = GetGrid(host);
            // The grid starts with one item for each of the 140 colours.
            Assert.Equal(140, grid.GetItems().Count);

            // Another view adds a favourite; MainForm hands the context over again when it shows the editor.
            context.GetPalette().Add(new ColorItem("Added", Color.FromArgb(1, 2, 3)));
            EditorForm view = (EditorForm)host.Controls[0];
            // Handing the context over and populating again must show the colour added meanwhile,
            // 141 items in all.
            view.SetColorMaker(context);
            view.Populate();

            Assert.Equal(141, grid.GetItems().Count);
            for (int i = 0; i < grid.GetItems().Count; i++)
            {
                // Each grid item's Value is the palette entry itself at the same index, not a
                // copy.
                Assert.Same(context.GetPalette()[i], grid.GetItems()[i].Value);
            }
        }
    }

    [Fact]
    public void AddPutsTheDialogsColourAtTheTop()
    {
        ColorContext context = TestUi.NewContext();
        using (Form host = TestUi.ShowView(new EditorForm(), context))
        {
            // The timer is started before the click because the click does not return until the
            // dialog has closed.
            using (WhenDialogOpens(delegate(Form dialog)
            {
                // #0A141E is red 10, green 20 and blue 30; accepting adds that colour under the
                // name Mine.
                Fill(dialog, "Mine", "#0A141E");
                dialog.AcceptButton.PerformClick();
            }))
            {
                Click(host, "toolStripButton_Add");
            }

            // The new colour goes in at index 0, and the grid's first item is that same object.
            Assert.Equal(141, context.GetPalette().Count);
            Assert.Equal("Mine", context.GetPalette()[0].GetName());
            Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), context.GetPalette()[0].ToArgb());
            Assert.Same(context.GetPalette()[0], GetGrid(host).GetItems()[0].Value);
        }
    }

    [Fact]
    public void EditChangesTheFirstSelectedColourInPlace()
    {
        ColorContext context = TestUi.NewContext();
        using (Form host = TestUi.ShowView(new EditorForm(), context))
        {
            ColorItem other = context.GetPalette()[7];
            string shownName = null;
            // Rows 3 and 7 are selected, but only the first, row 3, is handed to the dialog.
            GetGrid(host).SetSelectedIndices(new List<int> { 3, 7 });
            string firstName = context.GetPalette()[3].GetName();
            using (WhenDialogOpens(delegate(Form dialog)
            {
                shownName = ((EntryEditDialog)dialog).GetColor().GetName();
                Fill(dialog, "Edited", "#0A141E");
                dialog.AcceptButton.PerformClick();
            }))
            {
                Click(host, "toolStripButton_Edit");
            }

            // The dialog showed the name of entry 3, the palette kept 140 colours, entry 3
            // changed, and entry 7 is still the same object.
            Assert.Equal(firstName, shownName);
            Assert.Equal(140, context.GetPalette().Count);
            Assert.Equal("Edited", context.GetPalette()[3].GetName());
            Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), context.GetPalette()[3].ToArgb());
            Assert.Same(other, context.GetPalette()[7]);

            // The colour text left as the dialog showed it keeps the colour; only the name changes.
            GetGrid(host).SetSelectedIndices(new List<int> { 3 });
            using (WhenDialogOpens(delegate(Form dialog)
            {
                // A null colour leaves the colour text box untouched, so only the name box
                // changes.
                Fill(dialog, "Renamed", null);
                dialog.AcceptButton.PerformClick();
            }))
            {
                Click(host, "toolStripButton_Edit");
            }

            Assert.Equal("Renamed", context.GetPalette()[3].GetName());
            Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), context.GetPalette()[3].ToArgb());
        }
    }

    [Fact]
    public void DeleteRemovesOneSelectedColourWithoutAsking()
    {
        ColorContext context = TestUi.NewContext();
        using (Form host = TestUi.ShowView(new EditorForm(), context))
        {
            ColorItem doomed = context.GetPalette()[5];
            // WatchDialogs lists and cancels any modal form, so an empty list shows that deleting
            // a single row asked nothing.
            GetGrid(host).SetSelectedIndices(new List<int> { 5 });
            List<Form> asked = new List<Form>();
            using (WatchDialogs(asked))
            {
                Click(host, "toolStripButton_Delete");
            }

            Assert.Empty(asked);
            Assert.Equal(139, context.GetPalette().Count);
            Assert.DoesNotContain(doomed, context.GetPalette());
            Assert.Equal(139, GetGrid(host).GetItems().Count);
        }
    }

    [Fact]
    public void ClearOnAnEmptyPaletteAsksNothing()
    {
        ColorContext context = TestUi.NewContext();
        // The palette is empty before the view is shown, so Clear has nothing to remove and must
        // not ask.
        context.GetPalette().Clear();
        using (Form host = TestUi.ShowView(new EditorForm(), context))
        {
            List<Form> asked = new List<Form>();
            using (WatchDialogs(asked))
            {
                Click(host, "toolStripButton_File_Clear");
            }

            Assert.Empty(asked);
            Assert.Empty(context.GetPalette());
            Assert.Empty(GetGrid(host).GetItems());
        }
    }

    [Fact]
    public void UpAndDownMoveTheSelectionOnePlaceAndKeepItSelectedAndInView()
    {
        ColorContext context = TestUi.NewContext();
        using (Form host = TestUi.ShowView(new EditorForm(), context))
        {
            EntryGrid grid = GetGrid(host);
            ColorPalette palette = context.GetPalette();
            ColorItem first = palette[5];
            ColorItem second = palette[6];
            // Rows 5 and 6 move up together, one place each, keeping their order. The selection
            // follows to 4 and 5, and two moves down then take it to 6 and 7.
            grid.SetSelectedIndices(new List<int> { 5, 6 });

            Click(host, "toolStripButton_Up");

            Assert.Same(first, palette[4]);
            Assert.Same(second, palette[5]);
            Assert.Equal(new List<int> { 4, 5 }, grid.GetSelectedIndices());

            Click(host, "toolStripButton_Down");
            Click(host, "toolStripButton_Down");

            Assert.Same(first, palette[6]);
            Assert.Same(second, palette[7]);
            Assert.Equal(new List<int> { 6, 7 }, grid.GetSelectedIndices());

            ColorItem last = palette[139];
            // With the view scrolled to the top, the last row 139 moves up to 138, and the grid
            // must scroll so that row lies fully in view.
            grid.SetScrollOffset(0);
            grid.SetSelectedIndices(new List<int> { 139 });

            Click(host, "toolStripButton_Up");

            Assert.Same(last, palette[138]);
            Assert.True(IsInView(grid, 138));
        }
    }

    [Fact]
    public void UpAtTheTopAndDownAtTheBottomMoveNothing()
    {
        ColorContext context = TestUi.NewContext();
        using (Form host = TestUi.ShowView(new EditorForm(), context))
        {
            EntryGrid grid = GetGrid(host);
            List<ColorItem> before = new List<ColorItem>(context.GetPalette());
            // Row 0 cannot move up, so Up moves neither it nor row 2, and the selection stays as
            // it was.
            grid.SetSelectedIndices(new List<int> { 0, 2 });

            Click(host, "toolStripButton_Up");

            Assert.Equal(before, context.GetPalette());
            Assert.Equal(new List<int> { 0, 2 }, grid.GetSelectedIndices());

            // In the same way, row 139 blocks Down for both 137 and 139.
            grid.SetSelectedIndices(new List<int> { 137, 139 });

            Click(host, "toolStripButton_Down");

            Assert.Equal(before, context.GetPalette());
            Assert.Equal(new List<int> { 137, 139 }, grid.GetSelectedIndices());
        }
    }

    [Fact]
    public void EachOfTheSevenViewStylesDrawsTheList()
    {
        ColorContext context = TestUi.NewContext();
        // A marker colour put first in the palette must appear as an exact pixel in each drawing.
        Color marker = Color.FromArgb(250, 10, 130);
        context.GetPalette().Insert(0, new ColorItem("Marker", marker));
        using (Form host = TestUi.ShowView(new EditorForm(), context))
        {
            EntryGrid grid = GetGrid(host);
            ToolStripDropDownButton view = (ToolStripDropDownButton)GetToolStrip(host).Items["toolStripDropDownButton_View"];
            List<string> drawings = new List<string>();
            // Each item of the View drop-down is clicked in turn, and the grid is drawn to a
            // bitmap after the events are pumped.
            foreach (ToolStripItem item in view.DropDownItems)
            {
                item.PerformClick();
                Application.DoEvents();
                using (Bitmap bitmap = new Bitmap(grid.Width, grid.Height))
                {
                    grid.DrawToBitmap(bitmap, new Rectangle(Point.Empty, grid.Size));
                    Assert.True(Contains(bitmap, marker), item.Name);
                    drawings.Add(Fingerprint(bitmap));
                }
            }

            // Seven distinct fingerprints show that the seven view styles each draw the list
            // differently.
            Assert.Equal(7, new HashSet<string>(drawings).Count);
        }
    }

    [Fact]
    public void TheLoadDropDownAppendsOrReplacesWithTheChosenFile()
    {
        string path = System.IO.Path.Combine(TestFolder.Create(), "colors.txt");
        // The file gives entry a in red and entry c in blue, while the palette holds only b.
        System.IO.File.WriteAllLines(path, new[] { "a=#FF0000", "c=0,0,255" });
        ColorContext context = TestUi.NewContext();
        context.GetPalette().Clear();
        context.GetPalette().Add(new ColorItem("b", Color.Lime));
        using (Form host = TestUi.ShowView(new EditorForm(), context))
        {
            ToolStripDropDownButton load = (ToolStripDropDownButton)GetToolStrip(host).Items["toolStripDropDownButton_File_Load"];

            // Append keeps b in front of the file's entries, giving "bac". Replace then leaves
            // only "ac", and the grid shows the new first entry.
            MainWindowTests.OpenThroughDialog(load.DropDownItems["toolStripMenuItem_File_Load_Append"], path);

            Assert.Equal("bac", Names(context.GetPalette()));
            Assert.Equal(3, GetGrid(host).GetItems().Count);

            MainWindowTests.OpenThroughDialog(load.DropDownItems["toolStripMenuItem_File_Load_Replace"], path);

            Assert.Equal("ac", Names(context.GetPalette()));
            Assert.Same(context.GetPalette()[0], GetGrid(host).GetItems()[0].Value);
        }
    }

    [Fact]
    public void ArrowKeysMoveTheFocusOneRowOrTenAndKeepItInView()
    {
        ColorContext context = TestUi.NewContext();
        using (Form host = TestUi.ShowView(new EditorForm(), context))
        {
            EntryGrid grid = GetGrid(host);
            grid.Focus();
            Application.DoEvents();

            // Moved below the view, the focused row scrolls fully into view above the scroll bar.
            TestUi.Call(grid, "OnMouseDown", LeftButtonAt(grid, 11));
            // Starting from the clicked row 11, five Down presses must end on row 16.
            for (int i = 0; i < 5; i++)
            {
                Press(grid, Keys.Down);
            }
            Assert.Equal(new List<int> { 16 }, grid.GetSelectedIndices());
            Assert.True(IsInView(grid, 16));
            // From row 0, Down moves one row while Right and Left move ten, so the selection goes
            // 1, 11, 1, and Up returns it to 0.
            grid.SetFocusedIndex(0);
            Press(grid, Keys.Down);
            Assert.Equal(new List<int> { 1 }, grid.GetSelectedIndices());
            Press(grid, Keys.Right);
            Assert.Equal(new List<int> { 11 }, grid.GetSelectedIndices());
            Press(grid, Keys.Left);
            Assert.Equal(new List<int> { 1 }, grid.GetSelectedIndices());
            Press(grid, Keys.Up);
            Assert.Equal(new List<int> { 0 }, grid.GetSelectedIndices());

            // In a tile view a row holds several colours: Down goes to the one right below.
            ToolStripDropDownButton view = (ToolStripDropDownButton)GetToolStrip(host).Items["toolStripDropDownButton_View"];
            view.DropDownItems["toolStripMenuItem_View_TileSmall"].PerformClick();
            grid.Focus();
            Press(grid, Keys.Down);
            // below has the same left edge as item 0, and the item before it shares row 0's top,
            // so below is the first item of the second row.
            int below = grid.GetSelectedIndices()[0];
            Assert.True(below > 1);
            Assert.Equal(grid.GetLayout().GetItemBounds(0).Left, grid.GetLayout().GetItemBounds(below).Left);
            Assert.Equal(grid.GetLayout().GetItemBounds(0).Top, grid.GetLayout().GetItemBounds(below - 1).Top);
        }
    }

    [Fact]
    public void EntryGridSelectsByClickAndScrollsTheFocusedItemIntoView()
    {
        ColorContext context = TestUi.NewContext();
        context.GetPalette().Clear();
        for (int i = 0; i < 20; i++)
        {
            // Twenty colours with red i*10 and green 255-i*10, for example (190, 65, 100) for i =
            // 19.
            context.GetPalette().Add(new ColorItem("c" + i, Color.FromArgb(i * 10, 255 - i * 10, 100)));
        }
        using (Form host = TestUi.ShowView(new EditorForm(), context))
        {
            // The host is shrunk to 300 by 120, and events are pumped so the grid takes the new
            // size before it is used.
            host.ClientSize = new Size(300, 120);
            Application.DoEvents();
            EntryGrid grid = GetGrid(host);

            TestUi.Call(grid, "OnMouseDown", LeftButtonAt(grid, 2));
            Application.DoEvents();
            Assert.Equal(new List<int> { 2 }, grid.GetSelectedIndices());

            // Right moves ten rows: from 2 to 12, then toward 22, which stops at the last index
            // 19.
            Press(grid, Keys.Right);
            Press(grid, Keys.Right);

            Assert.Equal(new List<int> { 19 }, grid.GetSelectedIndices());
            Assert.True(IsInView(grid, 19));
        }
    }

    [Fact]
    public void DeletingSeveralAndClearingAskFirstAndNoKeepsThePalette()
    {
        ColorContext context = TestUi.NewContext();
        using (Form host = TestUi.ShowView(new EditorForm(), context))
        {
            List<Form> asked = new List<Form>();
            using (WatchDialogs(asked))
            {
                // Two selected rows make Delete ask once; the watcher cancels, so all 140 colours
                // stay.
                GetGrid(host).SetSelectedIndices(new List<int> { 5, 6 });
                Click(host, "toolStripButton_Delete");
                Assert.Single(asked);
                Assert.Equal(140, context.GetPalette().Count);

                // Clear asks too, the second question, and its cancel also keeps the palette.
                Click(host, "toolStripButton_File_Clear");
                Assert.Equal(2, asked.Count);
                Assert.Equal(140, context.GetPalette().Count);
            }
        }
    }

    [Fact]
    public void EntryDialogStaysOpenOnAnUnreadableOrEmptyColourAndCancelAddsNothing()
    {
        ColorContext context = TestUi.NewContext();
        using (Form host = TestUi.ShowView(new EditorForm(), context))
        {
            bool stayedOpen = false;
            using (WhenDialogOpens(delegate(Form dialog)
            {
                // After Accept, an unreadable colour text and then an empty one must each leave
                // DialogResult at None, meaning the dialog stayed open. Cancel then closes it
                // without adding anything.
                Fill(dialog, "Bad", "nonsense");
                dialog.AcceptButton.PerformClick();
                stayedOpen = dialog.DialogResult == DialogResult.None;
                Fill(dialog, "Bad", string.Empty);
                dialog.AcceptButton.PerformClick();
                stayedOpen &= dialog.DialogResult == DialogResult.None;
                dialog.CancelButton.PerformClick();
            }))
            {
                Click(host, "toolStripButton_Add");
            }

            Assert.True(stayedOpen);
            Assert.Equal(140, context.GetPalette().Count);
            Assert.DoesNotContain(context.GetPalette(), item => item.GetName() == "Bad");
        }
    }

    [Fact]
    public void EnterEditsAndDeleteRemovesTheSelectionWhenTheListHasFocus()
    {
        ColorContext context = TestUi.NewContext();
        using (Form host = TestUi.ShowView(new EditorForm(), context))
        {
            EntryGrid grid = GetGrid(host);
            grid.Focus();
            grid.SetSelectedIndices(new List<int> { 2 });
            using (WhenDialogOpens(delegate(Form dialog)
            {
                Fill(dialog, "Edited", "#0A141E");
                dialog.AcceptButton.PerformClick();
            }))
            {
                // Enter pressed on the focused grid opens the edit dialog for row 2.
                Press(grid, Keys.Return);
            }

            Assert.Equal("Edited", context.GetPalette()[2].GetName());

            // Without a window manager the focus does not come back from the dialog by itself.
            grid.Focus();
            ColorItem doomed = context.GetPalette()[4];
            grid.SetSelectedIndices(new List<int> { 4 });

            // Delete on a single selected row removes it without a question.
            Press(grid, Keys.Delete);

            Assert.Equal(139, context.GetPalette().Count);
            Assert.DoesNotContain(doomed, context.GetPalette());
        }
    }

    [Fact]
    public void DoubleClickEditsTheColourUnderItOrAddsOnEmptySpace()
    {
        ColorContext context = TestUi.NewContext();
        using (Form host = TestUi.ShowView(new EditorForm(), context))
        {
            EntryGrid grid = GetGrid(host);
            using (WhenDialogOpens(delegate(Form dialog)
            {
                Fill(dialog, "Edited", "#0A141E");
                dialog.AcceptButton.PerformClick();
            }))
            {
                // A press and a double click at the centre of row 3 edit that row in place.
                TestUi.Call(grid, "OnMouseDown", LeftButtonAt(grid, 3));
                Application.DoEvents();
                TestUi.Call(grid, "OnMouseDoubleClick", LeftButtonAt(grid, 3));
                Application.DoEvents();
            }

            Assert.Equal(140, context.GetPalette().Count);
            Assert.Equal("Edited", context.GetPalette()[3].GetName());

            using (WhenDialogOpens(delegate(Form dialog)
            {
                Fill(dialog, "Added", "#0A141E");
                dialog.AcceptButton.PerformClick();
            }))
            {
                // The point (2, 2) is taken to be empty space, so a double click there adds a
                // colour at the top instead.
                TestUi.Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
                Application.DoEvents();
                TestUi.Call(grid, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
                Application.DoEvents();
            }

            Assert.Equal(141, context.GetPalette().Count);
            Assert.Equal("Added", context.GetPalette()[0].GetName());
        }
    }

    private static EntryGrid GetGrid(Form host)
    {
        // Controls.Find with true searches all nested controls for the grid's name.
        return (EntryGrid)host.Controls.Find("listViewColors", true)[0];
    }

    private static ToolStrip GetToolStrip(Form host)
    {
        return (ToolStrip)host.Controls.Find("toolStrip", true)[0];
    }

    private static void Click(Form host, string name)
    {
        // DoEvents lets the work queued by the click finish before the test checks.
        GetToolStrip(host).Items[name].PerformClick();
        Application.DoEvents();
    }

    /// <summary>A key as the message loop hands it over: pre-processed from the focused control.</summary>
    private static void Press(Control control, Keys key)
    {
        // The key code goes in wParam, as in a real key-down message.
        Message message = Message.Create(control.Handle, WM_KEYDOWN, (IntPtr)(int)key, IntPtr.Zero);
        control.PreProcessMessage(ref message);
        Application.DoEvents();
    }

    /// <summary>A left button event at the centre of an item in client coordinates.</summary>
    private static MouseEventArgs LeftButtonAt(EntryGrid grid, int index)
    {
        // The layout is brought up to date first so the bounds match what is drawn.
        grid.UpdateLayout();
        Rectangle bounds = grid.GetLayout().GetItemBounds(index);
        // Bounds are in content coordinates. Adding AutoScrollPosition, which is negative when
        // scrolled, turns them into client coordinates: for example, a centre at y 300 with the
        // view scrolled by 200 gives y 100.
        return new MouseEventArgs(MouseButtons.Left, 1, bounds.Left + bounds.Width / 2 + grid.AutoScrollPosition.X, bounds.Top + bounds.Height / 2 + grid.AutoScrollPosition.Y, 0);
    }

    private static bool IsInView(EntryGrid grid, int index)
    {
        Rectangle bounds = grid.GetLayout().GetItemBounds(index);
        // The top of the view in content coordinates is the negated scroll position. The visible
        // height is the smaller of the client height and the scroll bar's LargeChange, and the
        // item must fit fully inside that band.
        int top = -grid.AutoScrollPosition.Y;
        return bounds.Top >= top && bounds.Bottom <= top + Math.Min(grid.ClientSize.Height, grid.VerticalScroll.LargeChange);
    }

    /// <summary>Sets the entry dialog's name and colour text as a user types them; a null colour is left as shown.</summary>
    private static void Fill(Form dialog, string name, string colour)
    {
        foreach (Control control in dialog.Controls)
        {
            // The name box is the TextBox with TabIndex 0; every other TextBox takes the colour
            // text unless colour is null.
            if (control is TextBox && (control.TabIndex == 0 || colour != null))
            {
                control.Text = control.TabIndex == 0 ? name : colour;
            }
        }
    }

    /// <summary>
    /// Runs act once on the next modal form that opens, from a timer that runs in its message loop;
    /// disposing the returned timer drops it if no form opened.
    /// </summary>
    private static Timer WhenDialogOpens(Action<Form> act)
    {
        Timer timer = new Timer();
        // Every 50 ms the tick looks for a modal form among the open ones.
        timer.Interval = 50;
        timer.Tick += delegate
        {
            foreach (Form form in OpenForms())
            {
                if (form.Modal)
                {
                    // The timer is stopped before act runs, so a tick during act cannot run it a
                    // second time.
                    timer.Stop();
                    act(form);
                    return;
                }
            }
        };
        timer.Start();
        return timer;
    }

    /// <summary>Cancels every modal form that opens while the returned timer runs, and lists it in opened.</summary>
    private static Timer WatchDialogs(List<Form> opened)
    {
        Timer timer = new Timer();
        timer.Interval = 50;
        timer.Tick += delegate
        {
            foreach (Form form in OpenForms())
            {
                // A form stays among the open forms until its loop ends, so only forms not yet
                // listed are added and cancelled, and each is counted once.
                if (form.Modal && !opened.Contains(form))
                {
                    opened.Add(form);
                    // Setting DialogResult on a modal form ends its ShowDialog with Cancel.
                    form.DialogResult = DialogResult.Cancel;
                }
            }
        };
        timer.Start();
        return timer;
    }

    private static List<Form> OpenForms()
    {
        // A copy of the open forms, so forms that close while a tick walks the list do not change
        // it.
        List<Form> forms = new List<Form>();
        foreach (Form form in Application.OpenForms)
        {
            forms.Add(form);
        }
        return forms;
    }

    private static string Names(ColorPalette palette)
    {
        string names = string.Empty;
        foreach (ColorItem color in palette)
        {
            // Names are joined in palette order with nothing between them; for example, b, a and c
            // give "bac".
            names += color.GetName();
        }
        return names;
    }

    private static bool Contains(Bitmap bitmap, Color color)
    {
        // Scans every pixel and stops at the first exact ARGB match.
        for (int y = 0; y < bitmap.Height; y++)
        {
            for (int x = 0; x < bitmap.Width; x++)
            {
                if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
                {
                    return true;
                }
            }
        }
        return false;
    }

    private static string Fingerprint(Bitmap bitmap)
    {
        // Samples every second pixel in each direction and folds the ARGB values into one number
        // by multiplying by 31 and adding. Long arithmetic is unchecked by default, so large sums
        // wrap, and only the equality of two fingerprints matters.
        long sum = 0;
        for (int y = 0; y < bitmap.Height; y += 2)
        {
            for (int x = 0; x < bitmap.Width; x += 2)
            {
                sum = sum * 31 + bitmap.GetPixel(x, y).ToArgb();
            }
        }
        return sum.ToString();
    }
}
