/*
 * Paints a palette as square colour cells and lets a left click select one. Every paint recomputes
 * the cell rectangles into mColorBoundaries, and clicks are hit-tested against them, so a
 * rectangle's index equals its palette entry's index. Appearance setters store the value and
 * restart a debouncer whose trigger invalidates the control. A changed selection from a click
 * repaints and raises the selection event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

public sealed class SwatchPanel : Control
{
    private EventHandler selectionChanged;
    private ColorPalette mColorCollection = new ColorPalette();
    /// <summary>
    /// Rebuilt on every paint; entry i is the cell of palette entry i, and entries past the last
    /// painted cell have no rectangle.
    /// </summary>
    private List<Rectangle> mColorBoundaries = new List<Rectangle>();
    private int mSelectedIndex = -1;
    private Color mBorderColor = Color.Transparent;
    private Color mOuterBorderColor = SystemColors.ButtonShadow;
    private Color mInnerBorderColor = SystemColors.ButtonShadow;
    private int mPadding = 2;
    private int mSpacing = 2;
    private Debouncer mRepaintDebouncer = new Debouncer(10);

    public SwatchPanel()
    {
        // OnPaint redraws the whole surface into a double buffer; ResizeRedraw is needed because
        // the cell size depends on the client size.
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.ResizeRedraw, true);

        mRepaintDebouncer.AddTriggeredHandler(OnRepaintDebouncerTriggered);
    }

    /// <summary>
    /// Synchronized locks the instance while the handler is combined or removed.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddSelectionChanged(EventHandler value)
    {
        selectionChanged += value;
    }

    [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveSelectionChanged(EventHandler value)
    {
        selectionChanged -= value;
    }

    protected void OnSelectionChanged()
    {
        // Copying the delegate first means a handler removed between the check and the call cannot
        // make it null; handlers receive null event args.
        var del = selectionChanged;
        if (del != null)
            del(this, null);
    }

    public ColorPalette GetItems()
    {
        return mColorCollection;
    }

    public void SetItems(ColorPalette value)
    {
        // A new palette drops the old rectangles and selection, because old indexes would point at
        // other colours; the next paint rebuilds the rectangles.
        mColorCollection = value;
        mColorBoundaries.Clear();
        mSelectedIndex = -1;
        mRepaintDebouncer.RestartWithFlag(false);
    }

    public int GetSelectedIndex()
    {
        return mSelectedIndex;
    }

    public void SetSelectedIndex(int index)
    {
        // Stores the index only: no repaint and no selection event.
        mSelectedIndex = index;
    }

    public Color GetBorderColor()
    {
        return mBorderColor;
    }

    public void SetBorderColor(Color value)
    {
        mBorderColor = value;
        mRepaintDebouncer.Restart();
    }

    public Color GetOuterBorderColor()
    {
        return mOuterBorderColor;
    }

    public void SetOuterBorderColor(Color value)
    {
        mOuterBorderColor = value;
        mRepaintDebouncer.Restart();
    }

    public Color GetInnerBorderColor()
    {
        return mInnerBorderColor;
    }

    public void SetInnerBorderColor(Color value)
    {
        mInnerBorderColor = value;
        mRepaintDebouncer.Restart();
    }

    public int GetPadding()
    {
        return mPadding;
    }

    public void SetPadding(int value)
    {
        // Negative values clamp to zero.
        mPadding = Math.Max(0, value);
        mRepaintDebouncer.Restart();
    }

    public int GetSpacing()
    {
        return mSpacing;
    }

    public void SetSpacing(int value)
    {
        mSpacing = Math.Max(0, value);
        mRepaintDebouncer.Restart();
    }

    private void OnRepaintDebouncerTriggered(object sender, EventArgs e)
    {
        Invalidate();
    }

    /// <summary>
    /// PaintBackground inside OnPaint clears the whole surface, so the separate erase step is
    /// skipped.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
        // don't allow this to draw since we always completly recreate the surface area
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        // Draw background
        PaintBackground(e.Graphics);
        this.PaintMainContent(e.Graphics);
        this.PaintBorder(e.Graphics);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);

        // only allow left clicks here to work
        if (e.Button == MouseButtons.Left)
        {
            Point mouseLocation = e.Location;
            // A click outside every cell, such as in the spacing, leaves -1 and so clears the
            // selection.
            int newIndex = -1;

            // iterate through our boundaries to find out which one is being
            // encompased by this mouse click
            for (int i = 0; i < mColorBoundaries.Count; i++)
            {
                if (mColorBoundaries[i].Contains(mouseLocation))
                {
                    newIndex = i;
                    break;
                }
            }

            // check if its the color we don't already have selected
            if (newIndex != mSelectedIndex)
            {
                mSelectedIndex = newIndex;
                Invalidate();
                OnSelectionChanged();
            }
        }
    }

    private void PaintBackground(Graphics graphics)
    {
        graphics.Clear(BackColor);
    }

    private void PaintBorder(Graphics graphics)
    {
        // An empty or fully transparent border colour draws nothing.
        if (mBorderColor.IsEmpty || mBorderColor.A < 1)
            return;

        // Width and height less one keep the right and bottom edges inside the client area, since
        // DrawRectangle covers width plus one pixels.
        using (Pen pen = new Pen(mBorderColor))
            graphics.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
    }

    private void PaintMainContent(Graphics graphics)
    {
        mColorBoundaries.Clear();

        // dont paint if there is no color collection
        if (mColorCollection == null)
            return;

        // Wider than tall, the cell size follows the height, else the width. E.g. 200 by 40 with
        // padding 2: areaWidth 198, areaHeight 38, cellSize 36; cells start at x 2, 40, 78, 116
        // and 154, the sixth would end at 228 past 198, so it wraps to y 40, which is past 38, and
        // painting stops after five cells.
        bool isWide = ClientSize.Width > ClientSize.Height;

        int topMargin = mPadding;
        int leftMargin = mPadding;

        int areaWidth = ClientSize.Width - mPadding;
        int areaHeight = ClientSize.Height - mPadding;
        // Max keeps a tiny control's negative size at zero, which the next check rejects.
        int cellSize = Math.Max(0, isWide ? areaHeight - topMargin : areaWidth - leftMargin);
        if (cellSize < 1)
            return;

        // keep track of the temporary left and top edges
        int tl = leftMargin, tt = topMargin;

        Pen outerBorderPen = null;
        // A pen exists only for a colour with alpha above 1; a null pen skips that outline.
        if (!mOuterBorderColor.IsEmpty && mOuterBorderColor.A > 1)
            outerBorderPen = new Pen(mOuterBorderColor);

        // The inner border marks only the selected cell, drawn one pixel inside its outline.
        Pen innerBorderPen = null;
        if (!mInnerBorderColor.IsEmpty && mInnerBorderColor.A > 1)
            innerBorderPen = new Pen(mInnerBorderColor);

        for (int i = 0; i < mColorCollection.Count; i++)
        {
            Color c = mColorCollection[i].GetColor();

            // check to see if we are needing a linebreak
            if ((tl + cellSize) > areaWidth)
            {
                tl = leftMargin;
                tt += cellSize + mSpacing;
                // Entries that fall below the area get no rectangle, so they are neither painted
                // nor clickable.
                if (tt > areaHeight)
                    break;
            }

            // store the boundaries for later (to be used for selection picking with the mouse
            mColorBoundaries.Add(new Rectangle(tl, tt, cellSize, cellSize));

            // draw transparency, only if needed
            if (c.A < 255)
                GraphicsHelper.FillCheckerboard(graphics, tl, tt, cellSize, cellSize);

            // draw the color on top, only if needed
            if (c.A > 0)
                using (SolidBrush brush = new SolidBrush(c))
                    graphics.FillRectangle(brush, tl, tt, cellSize, cellSize);

            // draw the inner color over the selected color
            if (innerBorderPen != null && i == mSelectedIndex)
                graphics.DrawRectangle(innerBorderPen, tl + 1, tt + 1, cellSize - 3, cellSize - 3);

            // draw the outline of each color
            if (outerBorderPen != null)
                graphics.DrawRectangle(outerBorderPen, tl, tt, cellSize - 1, cellSize - 1);

            // offset our size for the next color
            tl += cellSize + mSpacing;
        }

        // One pair of pens serves every cell, so they are disposed once after the loop.
        if (outerBorderPen != null)
            outerBorderPen.Dispose();
        if (innerBorderPen != null)
            innerBorderPen.Dispose();
    }
}
