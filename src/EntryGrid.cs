using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Grid of the colours of one ColorPalette. The palette is kept by reference and RebuildItems rebuilds
/// the items from it. The view style decides what an item shows: "" the swatch alone, "large" a wide
/// swatch over the name, "grayed" the swatch beside the name in grey text, "spacegray" the swatch
/// over the name on a dark tile, "content" the swatch beside the name and colour code, "silly" a row
/// whose columns (the layout's column widths) hold the swatch, name, colour code, red, green and blue.
/// </summary>
public class EntryGrid : SwatchBase
{
    private ColorPalette palette;
    private string viewStyle = string.Empty;
    private int imageSize = 1;
    /// <summary>
    /// The item that keys move from and that Shift+click selects from.
    /// </summary>
    private int focusedIndex;
    private StringFormat textFormat = new StringFormat(StringFormatFlags.NoWrap);

    public EntryGrid()
    {
        BackColor = SystemColors.Window;
        textFormat.LineAlignment = StringAlignment.Center;
        textFormat.Trimming = StringTrimming.EllipsisCharacter;
    }

    public void SetPalette(ColorPalette palette)
    {
        this.palette = palette;
    }

    /// <summary>
    /// Rebuilds the items from the palette after it or the view settings changed; the selection is
    /// dropped.
    /// </summary>
    public void RebuildItems()
    {
        List<SwatchItem> newItems = new List<SwatchItem>();
        if (palette != null)
        {
            foreach (ColorItem color in palette)
            {
                newItems.Add(new SwatchItem(color));
            }
        }
        GetLayout().SetItemHeight(GetRowHeight());
        SetItems(newItems, false, true);
    }

    public void SetViewStyle(string style)
    {
        viewStyle = style;
    }

    /// <summary>
    /// 1 for small swatches (16 pixels), 2 for large ones (24 pixels); applied by RebuildItems.
    /// </summary>
    public void SetImageSize(int size)
    {
        imageSize = size;
    }

    public void SetScrollOffset(int offset)
    {
        AutoScrollPosition = new Point(0, offset);
    }

    public void SetFocusedIndex(int index)
    {
        focusedIndex = index;
        Invalidate();
    }

    /// <summary>
    /// The selected palette entries themselves (not copies), in palette order.
    /// </summary>
    public ColorPalette GetSelectedColors()
    {
        ColorPalette selected = new ColorPalette();
        foreach (int index in GetSelectedIndices())
        {
            selected.Add((ColorItem)items[index].Value);
        }
        return selected;
    }

    /// <summary>
    /// Selects exactly the given indices; null selects nothing. No change event is raised.
    /// </summary>
    public void SetSelectedIndices(List<int> indices)
    {
        ClearSelection();
        if (indices != null)
        {
            foreach (int index in indices)
            {
                items[index].IsSelected = true;
            }
        }
        Invalidate();
    }

    /// <summary>
    /// Moves the focus by a number of rows (negative moves up), stopping at the first and last
    /// item, selects the focused item alone and scrolls it into view. False when the grid is empty.
    /// </summary>
    public bool AdvanceRows(int rows)
    {
        if (items.Count == 0)
        {
            return false;
        }
        UpdateLayout();
        // A row holds the items that share the first item's top edge.
        int columns = 1;
        while (columns < items.Count && GetLayout().GetItemBounds(columns).Top == GetLayout().GetItemBounds(0).Top)
        {
            columns++;
        }
        int index = Math.Max(0, Math.Min(items.Count - 1, focusedIndex + rows * columns));
        SelectAt(index);
        ScrollToItem(index);
        return true;
    }

    /// <summary>
    /// The layout is brought up to date first, so an item added since the last paint is found.
    /// </summary>
    public override void ScrollToItem(int index)
    {
        UpdateLayout();
        base.ScrollToItem(index);
    }

    /// <summary>
    /// Ctrl+click toggles one item, Shift+click selects the range from the focused item; a plain
    /// click selects the one item. The clicked item becomes the focused one, except with Shift.
    /// </summary>
    protected override void SelectAt(int index)
    {
        bool control = (ModifierKeys & Keys.Control) == Keys.Control;
        bool shift = (ModifierKeys & Keys.Shift) == Keys.Shift;
        if (index < 0 || !(control || shift))
        {
            base.SelectAt(index);
            if (index >= 0)
            {
                focusedIndex = index;
            }
            return;
        }
        if (control)
        {
            items[index].IsSelected = !items[index].IsSelected;
            focusedIndex = index;
        }
        else
        {
            int anchor = Math.Min(focusedIndex, items.Count - 1);
            ClearSelection();
            for (int i = Math.Min(anchor, index); i <= Math.Max(anchor, index); i++)
            {
                items[i].IsSelected = true;
            }
        }
        Invalidate();
        OnSelectionChanged();
    }

    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        Invalidate();
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        Invalidate();
    }

    protected override void PaintItem(Graphics g, Rectangle bounds, int index)
    {
        SwatchItem item = items[index];
        ColorItem color = (ColorItem)item.Value;
        string name = color.GetName();
        string code = ColorConverter.ToHexString(color.GetColor(), true);
        int swatch = GetSwatchSize();
        int textHeight = Font.Height;
        Color textColor = ForeColor;
        Color grayColor = SystemColors.GrayText;

        if (item.IsSelected)
        {
            using (SolidBrush brush = new SolidBrush(Colors.SelectionColor))
            {
                g.FillRectangle(brush, bounds);
            }
            textColor = SystemColors.HighlightText;
            grayColor = SystemColors.HighlightText;
        }

        switch (viewStyle)
        {
            case "large":
                DrawSwatch(g, color, bounds.Left + 2, bounds.Top + 2, bounds.Width - 4, swatch);
                DrawText(g, name, textColor, new Rectangle(bounds.Left, bounds.Top + swatch + 4, bounds.Width, textHeight), StringAlignment.Center);
                break;
            case "grayed":
                DrawSwatch(g, color, bounds.Left + 2, bounds.Top + 2, swatch, swatch);
                DrawText(g, name, grayColor, new Rectangle(bounds.Left + swatch + 6, bounds.Top, bounds.Width - swatch - 6, bounds.Height), StringAlignment.Near);
                break;
            case "spacegray":
                if (!item.IsSelected)
                {
                    g.FillRectangle(Brushes.DimGray, bounds);
                    textColor = Color.White;
                }
                DrawSwatch(g, color, bounds.Left + (bounds.Width - swatch) / 2, bounds.Top + 4, swatch, swatch);
                DrawText(g, name, textColor, new Rectangle(bounds.Left, bounds.Top + swatch + 6, bounds.Width, textHeight), StringAlignment.Center);
                break;
            case "content":
                DrawSwatch(g, color, bounds.Left + 2, bounds.Top + (bounds.Height - swatch) / 2, swatch, swatch);
                DrawText(g, name, textColor, new Rectangle(bounds.Left + swatch + 6, bounds.Top + 2, bounds.Width - swatch - 6, textHeight), StringAlignment.Near);
                DrawText(g, code, grayColor, new Rectangle(bounds.Left + swatch + 6, bounds.Top + 2 + textHeight, bounds.Width - swatch - 6, textHeight), StringAlignment.Near);
                break;
            case "silly":
                string[] texts = { null, name, code, color.GetRed().ToString(), color.GetGreen().ToString(), color.GetBlue().ToString() };
                List<float> widths = GetLayout().GetColumnWidths();
                int x = bounds.Left + 2;
                for (int i = 0; i < widths.Count && i < texts.Length && x < bounds.Right; i++)
                {
                    int width = (int)widths[i];
                    if (i == 0)
                    {
                        // The first column holds the swatch; a width of 0 means the swatch's own.
                        DrawSwatch(g, color, x, bounds.Top + (bounds.Height - swatch) / 2, swatch, swatch);
                        width = Math.Max(width, swatch + 4);
                    }
                    else
                    {
                        DrawText(g, texts[i], textColor, new Rectangle(x, bounds.Top, Math.Min(width, bounds.Right - x), bounds.Height), StringAlignment.Near);
                    }
                    x += width;
                }
                break;
            default:
                DrawSwatch(g, color, bounds.Left + 2, bounds.Top + 2, bounds.Width - 4, bounds.Height - 4);
                break;
        }

        if (index == hotIndex)
        {
            g.DrawRectangle(SystemPens.HotTrack, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
        }
        if (index == focusedIndex && Focused)
        {
            ControlPaint.DrawFocusRectangle(g, bounds);
        }
    }

    private int GetSwatchSize()
    {
        return 8 + 8 * imageSize;
    }

    /// <summary>
    /// Item height for the view style: the swatch plus room for the lines of text the style shows.
    /// </summary>
    private int GetRowHeight()
    {
        int swatch = GetSwatchSize();
        int textHeight = Font.Height;
        switch (viewStyle)
        {
            case "large":
                return swatch + textHeight + 6;
            case "grayed":
                return swatch + 4;
            case "spacegray":
                return swatch + textHeight + 8;
            case "content":
                return Math.Max(swatch, 2 * textHeight) + 4;
            case "silly":
                return Math.Max(swatch, textHeight) + 4;
            default:
                return swatch;
        }
    }

    private void DrawSwatch(Graphics g, ColorItem color, int x, int y, int width, int height)
    {
        GraphicsHelper.DrawCell(g, x, y, width - 1, height - 1, true, color.GetColor(), Colors.BorderColor);
    }

    private void DrawText(Graphics g, string text, Color color, Rectangle area, StringAlignment alignment)
    {
        textFormat.Alignment = alignment;
        using (SolidBrush brush = new SolidBrush(color))
        {
            g.DrawString(text, Font, brush, area, textFormat);
        }
    }
}
