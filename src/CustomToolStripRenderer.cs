/*
 * Draws a tool strip whose checked ToolbarToggleButton looks like a tab. The background pass fills
 * each visible checked button's tab shape, and the border pass draws that shape's outline joined
 * to a bottom baseline. Both passes get their shape from GetTabOutline, which builds on
 * GetTabBounds. Unchecked buttons get no button background, and their text and images sit lower
 * than those of checked buttons.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

public sealed class CustomToolStripRenderer : ToolStripProfessionalRenderer
{
    public Color CheckedBackColor = SystemColors.Window;
    public Color TabOutlineColor = SystemColors.ButtonShadow;
    public Color BorderColor = SystemColors.ButtonShadow;
    /// <summary>
    /// Gap in pixels between the strip's top edge and a checked tab's top edge.
    /// </summary>
    int tabTopMargin = 2;

    public CustomToolStripRenderer()
    {
        // Turns off the base renderer's rounded strip corners so the square baseline meets the tab
        // outline cleanly.
        RoundedEdges = false;
    }

    protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
    {
        base.OnRenderToolStripBackground(e);
        Point[] outline;
        GraphicsPath path;
        foreach (ToolbarToggleButton item in e.ToolStrip.Items)
        {
            if (item.Checked && item.Visible)
            {
                outline = GetTabOutline(e.ToolStrip, item);
                path = new GraphicsPath();
                // The six outline points make an outline that is open at the bottom, and FillPath
                // closes it to fill the tab's area.
                path.AddLines(outline);
                using (SolidBrush brush = new SolidBrush(CheckedBackColor))
                {
                    e.Graphics.FillPath(brush, path);
                }
                path.Dispose();
            }
        }
    }

    protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
    {
        base.OnRenderToolStripBorder(e);
        Pen borderPen = new Pen(BorderColor);
        Point[] outline = null;
        // If several items are checked, the outline of the last one is used.
        foreach (ToolbarToggleButton item in e.ToolStrip.Items)
        {
            if (item.Checked)
            {
                outline = GetTabOutline(e.ToolStrip, item);
            }
        }
        if (outline != null)
        {
            Pen outlinePen = new Pen(TabOutlineColor);
            // Baseline from the tab's left foot back to the strip's left edge.
            e.Graphics.DrawLine(borderPen, outline[0].X, outline[0].Y, 0, outline[0].Y);
            e.Graphics.DrawLines(outlinePen, outline);
            using (Pen fillPen = new Pen(CheckedBackColor))
            {
                // Overdraws the tab's bottom between its feet in the fill color, so the tab shows
                // no line below it and looks joined to the area beneath.
                e.Graphics.DrawLine(fillPen, outline[0].X + 1, outline[0].Y, outline[outline.Length - 1].X - 1, outline[outline.Length - 1].Y);
            }
            // Baseline from the tab's right foot to the strip's right edge.
            e.Graphics.DrawLine(borderPen, outline[outline.Length - 1].X, outline[outline.Length - 1].Y, e.ToolStrip.ClientSize.Width, outline[outline.Length - 1].Y);
            outlinePen.Dispose();
        }
        else
        {
            e.Graphics.DrawLine(borderPen, 0, e.ToolStrip.Bottom - 1, e.ToolStrip.ClientSize.Width, e.ToolStrip.Bottom - 1);
        }
        borderPen.Dispose();
    }

    /// <summary>
    /// Left empty so hover and pressed highlights are never painted over the tab fill.
    /// </summary>
    protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
    {
    }

    protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
    {
        int offsetY = 1;
        // Unchecked buttons on the strip drop 2 pixels and all other items drop 1, so a checked
        // tab's label sits higher, like a raised tab.
        if (!e.Item.IsOnOverflow && e.Item is ToolbarToggleButton && !(e.Item as ToolbarToggleButton).Checked)
        {
            offsetY = 2;
        }
        Rectangle rectangle = e.TextRectangle;
        rectangle.Offset(0, offsetY);
        // A new event args object is built so the base renderer draws the text in the shifted
        // rectangle.
        e = new ToolStripItemTextRenderEventArgs(e.Graphics, e.Item, e.Text, rectangle, e.TextColor, e.TextFont, e.TextFormat);
        base.OnRenderItemText(e);
    }

    protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
    {
        int offsetY = 1;
        int offsetX = 0;
        if (!e.Item.IsOnOverflow && e.Item is ToolbarToggleButton && !(e.Item as ToolbarToggleButton).Checked)
        {
            offsetY = 2;
        }
        if (e.Item.DisplayStyle == ToolStripItemDisplayStyle.Image)
        {
            // Image-only items also shift 1 pixel to the right.
            offsetX = 1;
        }
        // After this, offsetY is 0 for checked or overflow items and 1 for unchecked ones, so images
        // drop one pixel less than text.
        offsetY--;
        Rectangle rectangle = e.ImageRectangle;
        rectangle.Offset(offsetX, offsetY);
        e = new ToolStripItemImageRenderEventArgs(e.Graphics, e.Item, e.Image, rectangle);
        base.OnRenderItemImage(e);
    }

    Rectangle GetTabBounds(ToolStrip toolStrip, ToolbarToggleButton button)
    {
        toolStrip.PointToClient(Cursor.Position);
        if (button.Checked)
        {
            // For a strip 25 pixels high, this gives Y 2 and height 22, so the bottom is row 24,
            // the strip's last pixel row.
            return new Rectangle(button.Bounds.Left, tabTopMargin, button.Bounds.Width, toolStrip.Height - tabTopMargin - 1);
        }
        return new Rectangle(button.Bounds.Left, toolStrip.Top + tabTopMargin + 1, toolStrip.Width, toolStrip.Height - tabTopMargin - 1);
    }

    Point[] GetTabOutline(ToolStrip toolStrip, ToolbarToggleButton button)
    {
        Rectangle rectangle = GetTabBounds(toolStrip, button);
        // The points trace up the left side, cut each top corner with a one-pixel diagonal and
        // come down the right side to the bottom.
        return new Point[6]
        {
            new Point(rectangle.Left, rectangle.Bottom),
            new Point(rectangle.Left, rectangle.Top + 1),
            new Point(rectangle.Left + 1, rectangle.Top),
            new Point(rectangle.Right - 1, rectangle.Top),
            new Point(rectangle.Right, rectangle.Top + 1),
            new Point(rectangle.Right, rectangle.Bottom)
        };
    }
}
