/*
 * A scrollable panel that draws only the items overlapping the visible area. Layout is
 * recalculated lazily: changing the item count or resizing sets a flag on the layout engine, and
 * the next paint runs UpdateLayout before drawing. UpdateLayout also resizes the scroll range from
 * the computed content size. Subclasses draw items by overriding PaintItem and ClearBackground.
 * ScrollToItem and EnsureVisible move the scroll bars so that an item's rectangle comes into view.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

public partial class VirtualScrollPanel : ScrollableControl {
    protected int ItemCount;
    protected LayoutEngine Layout = new LayoutEngine();
    protected ColorScheme Colors = new ColorScheme();

    public VirtualScrollPanel () {
        // With all painting kept in WM_PAINT and double buffering on, clearing and drawing happen
        // together in OnPaint and are shown in one step.
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        this.AutoScroll = true;
    }
    public int GetItemCount () {
        return ItemCount;
    }
    public void SetItemCount (int count) {
        ItemCount = count;
        Layout.SetNeedsLayout(true);
    }
    public LayoutEngine GetLayout () {
        return Layout;
    }
    public ColorScheme GetColors () {
        return Colors;
    }
    protected override void OnResize (EventArgs e) {
        Layout.SetNeedsLayout(true);
        base.OnResize(e);
    }
    /// <summary>
    /// Left empty on purpose, because OnPaint clears the background itself through ClearBackground.
    /// </summary>
    protected override void OnPaintBackground (PaintEventArgs e) {
    }
    protected override void OnPaint (PaintEventArgs e) {
        try {
            this.UpdateLayout();
            Graphics g = e.Graphics;
            // AutoScrollPosition is negative once scrolled, so the shift lets items draw in
            // content coordinates. For example, scrolled 100 down gives Y = -100, making the
            // visible top 100.
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            this.ClearBackground(g);
            int left, top, right, bottom;
            Rectangle itemBounds;
            left = -AutoScrollPosition.X;
            top = -AutoScrollPosition.Y;
            right = left + this.ClientSize.Width;
            bottom = top + this.ClientSize.Height;
            // Every item's bounds are tested, so the cost grows with ItemCount. The overlap test
            // counts touching edges as visible.
            for (int i = 0; i < ItemCount; i++) {
                itemBounds = Layout.GetItemBounds(i);
                if (itemBounds.Bottom >= top && itemBounds.Top <= bottom && itemBounds.Right >= left && itemBounds.Left <= right) {
                    this.PaintItem(g, itemBounds, i);
                }
            }
        } catch {
        }
    }
    protected override void OnScroll (ScrollEventArgs e) {
        base.OnScroll(e);
        // Repaints so that items newly scrolled into view get drawn.
        this.Invalidate();
    }
    public virtual void UpdateLayout () {
        if (Layout.NeedsLayout()) {
            int width, height;
            width = this.ClientSize.Width - 3;
            height = this.ClientSize.Height - 3;
            Layout.Calculate(new Size(width, height), this.ItemCount);
            // The scroll range comes from the layout's content size. The scroll changes are
            // batched between suspend and resume, then laid out once.
            this.SuspendLayout();
            this.AutoScrollMinSize = Layout.GetContentSize();
            Layout.ApplyScroll(this);
            this.ResumeLayout();
            this.PerformLayout();
        }
    }
    /// <summary>
    /// 스크롤 이동.
    /// </summary>
    /// <param name="rect"></param>
    public virtual void EnsureVisible (Rectangle rect) {
        // int.MinValue marks an axis that needs no scrolling.
        int newX = int.MinValue;
        int newY = int.MinValue;
        int viewLeft, viewRight;
        if (this.HorizontalScroll.Enabled) {
            viewLeft = this.HorizontalScroll.Value;
            // Under Mono ClientSize still takes in the scroll bars; LargeChange is the page in view.
            viewRight = viewLeft + Math.Min(this.ClientSize.Width, this.HorizontalScroll.LargeChange);
            // Compares doubled centres. If the view's centre is right of the rectangle's, it
            // scrolls left only when the rectangle starts before the view. For example, view
            // 100..300 and rect 50..80 give newX 50. Otherwise it scrolls right when the rectangle
            // ends past the view: rect 280..350 gives newX 150.
            if (viewLeft + viewRight > rect.Left + rect.Right) {
                if (rect.Left < viewLeft) {
                    newX = HorizontalScroll.Value - (viewLeft - rect.Left);
                }
            } else if (rect.Right > viewRight) {
                newX = HorizontalScroll.Value + (rect.Right - viewRight);
            }
        }
        int viewTop, viewBottom;
        if (this.VerticalScroll.Enabled) {
            viewTop = this.VerticalScroll.Value;
            viewBottom = viewTop + Math.Min(this.ClientSize.Height, this.VerticalScroll.LargeChange);
            if (viewTop + viewBottom > rect.Top + rect.Bottom) {
                if (rect.Top < viewTop) {
                    newY = VerticalScroll.Value - (viewTop - rect.Top);
                }
            } else if (rect.Bottom > viewBottom) {
                newY = VerticalScroll.Value + (rect.Bottom - viewBottom);
            }
        }
        if (newX != int.MinValue) {
            // Clamped to the scroll bar's own range so the assignment stays valid.
            this.HorizontalScroll.Value = Math.Min(this.HorizontalScroll.Maximum, Math.Max(this.HorizontalScroll.Minimum, newX));
        }
        if (newY != int.MinValue) {
            this.VerticalScroll.Value = Math.Min(this.VerticalScroll.Maximum, Math.Max(this.VerticalScroll.Minimum, newY));
        }
        this.Invalidate();
    }
    public virtual void ScrollToItem (int index) {
        // Indexes outside 0..count-1 are ignored.
        if (index < 0 || index >= this.GetItemCount()) {
            return;
        }
        this.EnsureVisible(Layout.GetItemBounds(index));
    }
    protected virtual void ClearBackground (Graphics g) {
        g.Clear(Colors.BackgroundColor);
    }
    /// <summary>
    /// Draws nothing by default. It is called only for visible items, with bounds in content
    /// coordinates.
    /// </summary>
    protected virtual void PaintItem (Graphics g, Rectangle bounds, int index) {

    }
    public sealed partial class LayoutEngine {
        private bool needsLayout;
        private List<Single> columnWidths;
        private int columnCount;
        private int rowCount;
        private int layoutItemCount;
        private Rectangle[] itemBounds;
        /// <summary>
        /// Default margins, spacing and item size, in pixels.
        /// </summary>
        private int marginLeft = 2;
        private int marginTop = 2;
        private int spacingX = 2;
        private int spacingY = 2;
        private int itemWidth = 128;
        private int itemHeight = 32;
        private bool autoSize = true;
        private Point lastScrollPosition = new Point(int.MinValue, int.MinValue);
        private Size contentSize = Size.Empty;
        public LayoutEngine () { }
    }
    public sealed class ColorScheme {
        /// <summary>
        /// ClearBackground fills the control with this colour.
        /// </summary>
        public Color BackgroundColor = SystemColors.Window;
        public Color SelectionColor = SystemColors.Window;
        public Color BorderColor = SystemColors.ButtonShadow;
        public ColorScheme () {}
    }
}
