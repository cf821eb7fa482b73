using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

public sealed class CustomToolStripRenderer : ToolStripProfessionalRenderer
{
    public Color CheckedBackColor = SystemColors.Window;
    public Color TabOutlineColor = SystemColors.ButtonShadow;
    public Color BorderColor = SystemColors.ButtonShadow;
    int tabTopMargin = 2;

    public CustomToolStripRenderer()
    {
        RoundedEdges = false;
    }

    protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
    {
        base.OnRenderToolStripBackground(e);
        Point[] array;
        GraphicsPath path;
        // Every item on the strip must be a ToolbarToggleButton, because this loop casts each one
        // and throws InvalidCastException on any other type.
        foreach (ToolbarToggleButton item in e.ToolStrip.Items)
        {
            if (item.Checked && item.Visible)
            {
                array = GetTabOutline(e.ToolStrip, item);
                path = new GraphicsPath();
                path.AddLines(array);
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
        Pen penh = new Pen(BorderColor);
        Point[] array = null;
        // Only the last checked item's outline is kept, so only one tab gets an outline and a gap
        // in the bottom border.
        foreach (ToolbarToggleButton item in e.ToolStrip.Items)
        {
            if (item.Checked)
            {
                array = GetTabOutline(e.ToolStrip, item);
            }
        }
        if (array != null)
        {
            Pen pen = new Pen(TabOutlineColor);
            e.Graphics.DrawLine(penh, array[0].X, array[0].Y, 0, array[0].Y);
            e.Graphics.DrawLines(pen, array);
            // Repaints the base between the tab's two legs in the fill color, so the selected tab
            // opens into the area below it.
            using (Pen fillPen = new Pen(CheckedBackColor))
            {
                e.Graphics.DrawLine(fillPen, array[0].X + 1, array[0].Y, array[array.Length - 1].X - 1, array[array.Length - 1].Y);
            }
            e.Graphics.DrawLine(penh, array[array.Length - 1].X, array[array.Length - 1].Y, e.ToolStrip.ClientSize.Width, array[array.Length - 1].Y);
            pen.Dispose();
        }
        else
        {
            e.Graphics.DrawLine(penh, 0, e.ToolStrip.Bottom - 1, e.ToolStrip.ClientSize.Width, e.ToolStrip.Bottom - 1);
        }
        penh.Dispose();
    }

    /// <summary>
    /// Left empty so the default hover and pressed button backgrounds are not drawn.
    /// </summary>
    protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
    {
    }

    protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
    {
        int num = 1;
        if (!e.Item.IsOnOverflow && e.Item is ToolbarToggleButton && !(e.Item as ToolbarToggleButton).Checked)
        {
            num = 2;
        }
        Rectangle rectangle = e.TextRectangle;
        rectangle.Offset(0, num);
        e = new ToolStripItemTextRenderEventArgs(e.Graphics, e.Item, e.Text, rectangle, e.TextColor, e.TextFont, e.TextFormat);
        base.OnRenderItemText(e);
    }

    protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
    {
        int num = 1;
        int num2 = 0;
        if (!e.Item.IsOnOverflow && e.Item is ToolbarToggleButton && !(e.Item as ToolbarToggleButton).Checked)
        {
            num = 2;
        }
        if (e.Item.DisplayStyle == ToolStripItemDisplayStyle.Image)
        {
            num2 = 1;
        }
        // After this, num is 0 for checked or overflow items and 1 for unchecked ones, so images
        // drop one pixel less than text.
        num--;
        Rectangle rectangle = e.ImageRectangle;
        rectangle.Offset(num2, num);
        e = new ToolStripItemImageRenderEventArgs(e.Graphics, e.Item, e.Image, rectangle);
        base.OnRenderItemImage(e);
    }

    Rectangle GetTabBounds(ToolStrip toolStripMenuPanel, ToolbarToggleButton toolStripDropDown)
    {
        toolStripMenuPanel.PointToClient(Cursor.Position);
        if (toolStripDropDown.Checked)
        {
            Rectangle bounds = toolStripDropDown.Bounds;
            // With Height 25 and tabTopMargin 2, the tab spans Y 2 to 24, so its bottom lands on
            // the strip's last pixel row.
            return new Rectangle(bounds.Left, tabTopMargin, toolStripDropDown.Bounds.Width, toolStripMenuPanel.Height - tabTopMargin - 1);
        }
        return new Rectangle(toolStripDropDown.Bounds.Left, toolStripMenuPanel.Top + tabTopMargin + 1, toolStripMenuPanel.Width, toolStripMenuPanel.Height - tabTopMargin - 1);
    }

    Point[] GetTabOutline(ToolStrip toolStripMenuPanel, ToolbarToggleButton toolStripDropDown)
    {
        Rectangle rectangle = GetTabBounds(toolStripMenuPanel, toolStripDropDown);
        // Runs bottom-left, up, across and down to bottom-right. The top corners are cut by one
        // pixel, and the first and last points anchor the border lines.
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
