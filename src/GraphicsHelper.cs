using System.Drawing;

/// <summary>
/// Static drawing helpers for cells that may be partly transparent.
/// </summary>
public sealed class GraphicsHelper
{
    public GraphicsHelper()
    {
    }

    public static void FillCheckerboardRectangle(Graphics graphics, Rectangle bounds)
    {
        FillCheckerboard(graphics, bounds.X, bounds.Y, bounds.Width, bounds.Height);
    }

    public static void FillCheckerboard(Graphics graphics, int x, int y, int width, int height)
    {
        // Partly transparent colours drawn over this light-grey and white pattern show their
        // transparency.
        using (System.Drawing.Drawing2D.HatchBrush brush = new System.Drawing.Drawing2D.HatchBrush(
            System.Drawing.Drawing2D.HatchStyle.LargeCheckerBoard,
            Color.LightGray, Color.White))
        {
            graphics.FillRectangle(brush, x, y, width, height);
        }
    }
    /// <summary>
    /// Paints the specified color into the specified graphics context.
    /// </summary>
    public static void DrawCell(Graphics graphics, int x, int y, int width, int height, bool paintTransparency, Color innerColor, Color outerColor)
    {
        // The checkerboard is drawn only when asked for and when the colour is not fully opaque.
        if (paintTransparency && innerColor.A < 255)
            FillCheckerboard(graphics, x, y, width, height);

        // draw the inner color over the main color, if the color is not empty
        if (!innerColor.IsEmpty)
            using (SolidBrush brush = new SolidBrush(innerColor))
            {
                graphics.FillRectangle(brush, x, y, width, height);
            }

        // draw the outline color over the main color, if the color is not empty
        if (!outerColor.IsEmpty)
            using (Pen pen = new Pen(outerColor))
            {
                graphics.DrawRectangle(pen, x, y, width, height);
            }
    }

    /// <summary>
    /// Paints the specified color into the specified graphics context.
    /// </summary>
    public static void DrawBorderedCell(Graphics graphics, int x, int y, int width, int height, Color innerColor, Color outerColor, Color middleColor)
    {
        // Unlike DrawCell, the checkerboard is drawn whenever the colour is not fully opaque, with
        // no flag to turn it off.
        if (innerColor.A < 255)
            FillCheckerboard(graphics, x, y, width, height);

        // draw the inner color over the main color, if the color is not empty
        if (!innerColor.IsEmpty)
            using (SolidBrush brush = new SolidBrush(innerColor))
            {
                graphics.FillRectangle(brush, x, y, width, height);
            }

        // draw the middle color over the main color, if the color is not empty
        if (!middleColor.IsEmpty)
            using (Pen pen = new Pen(middleColor))
            {
                graphics.DrawRectangle(pen, x + 1, y + 1, width - 2, height - 2);
            }

        // draw the outline color over the main color, if the color is not empty
        if (!outerColor.IsEmpty)
            using (Pen pen = new Pen(outerColor))
            {
                graphics.DrawRectangle(pen, x, y, width, height);
            }
    }
}
