using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

public partial class VirtualScrollPanel
{
    /// <summary>
    /// Lays the panel's items out in a grid of equal cells, row by row, as many columns as fit
    /// the width; the margin goes round the grid and the spacing between the cells.
    /// </summary>
    public sealed partial class LayoutEngine
    {
        public void SetNeedsLayout(bool value)
        {
            needsLayout = value;
        }

        public bool NeedsLayout()
        {
            return needsLayout;
        }

        /// <summary>
        /// Computes the bounds of itemCount items for a view of clientSize and the size of the
        /// whole grid. Example: width 200, margin 2, spacing 2 and item width 48 give
        /// (200 - 4 + 2) / 50 = 3 columns.
        /// </summary>
        public void Calculate(Size clientSize, int itemCount)
        {
            columnCount = Math.Max(1, (clientSize.Width - 2 * marginLeft + spacingX) / (itemWidth + spacingX));
            rowCount = (itemCount + columnCount - 1) / columnCount;
            layoutItemCount = itemCount;
            itemBounds = new Rectangle[itemCount];
            for (int i = 0; i < itemCount; i++)
            {
                int column = i % columnCount;
                int row = i / columnCount;
                itemBounds[i] = new Rectangle(
                    marginLeft + column * (itemWidth + spacingX),
                    marginTop + row * (itemHeight + spacingY),
                    itemWidth, itemHeight);
            }
            int columns = Math.Min(columnCount, itemCount);
            contentSize = new Size(
                2 * marginLeft + columns * itemWidth + Math.Max(0, columns - 1) * spacingX,
                2 * marginTop + rowCount * itemHeight + Math.Max(0, rowCount - 1) * spacingY);
            needsLayout = false;
        }

        /// <summary>
        /// Bounds of an item in scrolled (content) coordinates; empty for an index the last
        /// Calculate did not cover.
        /// </summary>
        public Rectangle GetItemBounds(int index)
        {
            if (index < 0 || index >= layoutItemCount)
            {
                return Rectangle.Empty;
            }
            return itemBounds[index];
        }

        public Size GetContentSize()
        {
            return contentSize;
        }

        /// <summary>
        /// Remembers the control's scroll position so that the next layout can restore it.
        /// </summary>
        public void SaveScrollPosition(ScrollableControl control)
        {
            // AutoScrollPosition reads negative and is set with positive values.
            lastScrollPosition = new Point(-control.AutoScrollPosition.X, -control.AutoScrollPosition.Y);
        }

        /// <summary>
        /// Restores the position SaveScrollPosition stored, once.
        /// </summary>
        public void ApplyScroll(ScrollableControl control)
        {
            if (lastScrollPosition.X == int.MinValue)
            {
                return;
            }
            control.AutoScrollPosition = lastScrollPosition;
            lastScrollPosition = new Point(int.MinValue, int.MinValue);
        }

        public void SetItemWidth(int width)
        {
            itemWidth = width;
            needsLayout = true;
        }

        public void SetItemHeight(int height)
        {
            itemHeight = height;
            needsLayout = true;
        }

        /// <summary>
        /// Sets the margin round the grid, the same on every side.
        /// </summary>
        public void SetItemMargin(int margin)
        {
            marginLeft = margin;
            marginTop = margin;
            needsLayout = true;
        }

        public int GetItemMargin()
        {
            return marginLeft;
        }

        /// <summary>
        /// Widths of the text columns the list styles draw inside an item.
        /// </summary>
        public void SetColumnWidths(List<float> widths)
        {
            columnWidths = widths;
        }

        public List<float> GetColumnWidths()
        {
            return columnWidths;
        }
    }
}
