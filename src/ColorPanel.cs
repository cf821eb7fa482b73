using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

/// <summary>
/// Saturation-by-value square at the current hue: saturation runs 0 to 100 from left to right and
/// value 100 to 0 from top to bottom; dragging in it picks saturation and value.
/// </summary>
public class ColorPanel : ColorControlBase
{
    private EventHandler colorChanged;

    private int hue;

    private int saturation;

    private int value = 100;

    /// <summary>
    /// Alpha the square is painted with over a checkerboard; the picked colour itself has none.
    /// </summary>
    private int alpha = 255;

    public void AddColorChanged(EventHandler handler)
    {
        colorChanged += handler;
    }

    public HsvColor GetColor()
    {
        return new HsvColor(hue, saturation, value);
    }

    public void SetColor(HsvColor color)
    {
        hue = color.Hue;
        saturation = color.Saturation;
        value = color.Value;
        Invalidate();
    }

    public void SetAlpha(int alpha)
    {
        this.alpha = alpha;
        Invalidate();
    }

    protected override void PaintControl(Graphics g)
    {
        Rectangle rect = ClientRectangle;
        if (rect.Width < 1 || rect.Height < 1)
        {
            return;
        }
        GraphicsHelper.FillCheckerboardRectangle(g, rect);
        // White to the full hue across, then black fading in downwards; the brush rectangles are one
        // pixel larger so the gradients do not wrap at the edges.
        Rectangle brushRect = Rectangle.Inflate(rect, 1, 1);
        Color fullHue = new HsvColor(hue, 100, 100).ToColor();
        using (LinearGradientBrush across = new LinearGradientBrush(brushRect, Color.FromArgb(alpha, Color.White), Color.FromArgb(alpha, fullHue), LinearGradientMode.Horizontal))
        {
            g.FillRectangle(across, rect);
        }
        using (LinearGradientBrush down = new LinearGradientBrush(brushRect, Color.FromArgb(0, Color.Black), Color.FromArgb(alpha, Color.Black), LinearGradientMode.Vertical))
        {
            g.FillRectangle(down, rect);
        }
        int x = rect.Left + (rect.Width - 1) * saturation / 100;
        int y = rect.Top + (rect.Height - 1) * (100 - value) / 100;
        Color markColor = GetColor().ToColor().GetBrightness() > 0.5 ? Color.Black : Color.White;
        using (Pen pen = new Pen(markColor))
        {
            g.DrawEllipse(pen, x - 3, y - 3, 7, 7);
        }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        if (!MouseEnabled) return;
        PickColor(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if (!MouseEnabled) return;
        PickColor(e);
    }

    /// <summary>
    /// Takes saturation and value from the mouse position, clamped to the square, while a button
    /// is held.
    /// </summary>
    private void PickColor(MouseEventArgs e)
    {
        if (e.Button == MouseButtons.None || ClientSize.Width < 2 || ClientSize.Height < 2)
        {
            return;
        }
        int x = Math.Max(0, Math.Min(ClientSize.Width - 1, e.X));
        int y = Math.Max(0, Math.Min(ClientSize.Height - 1, e.Y));
        saturation = 100 * x / (ClientSize.Width - 1);
        value = 100 - 100 * y / (ClientSize.Height - 1);
        Invalidate();
        if (colorChanged != null)
        {
            colorChanged(this, EventArgs.Empty);
        }
    }
}
