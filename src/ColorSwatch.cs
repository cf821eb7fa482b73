/*
 * Paints one colour over its whole client area, with a checkerboard beneath when alpha is below
 * 255 so the transparency shows, then an optional 3D border on top. Each setter stores its value
 * and invalidates, so the next paint uses it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Shows one colour, over a checkerboard when the colour is not fully opaque, inside an optional
/// 3D border.
/// </summary>
public class ColorSwatch : Control
{
    private Color color;
    private Border3DStyle borderStyle = Border3DStyle.Flat;
    private bool borderVisible = true;

    public ColorSwatch()
    {
        // ResizeRedraw repaints on every resize, since the fill and border span the whole client
        // area.
        this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
    }

    public Color GetColor()
    {
        return this.color;
    }

    public void SetColor(Color value)
    {
        this.color = value;
        this.Invalidate();
    }

    public void SetBorderStyle(Border3DStyle style)
    {
        this.borderStyle = style;
        this.Invalidate();
    }

    public void SetBorderVisible(bool visible)
    {
        this.borderVisible = visible;
        this.Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        Rectangle rect = this.ClientRectangle;
        if (this.color.A < 255)
        {
            GraphicsHelper.FillCheckerboardRectangle(e.Graphics, rect);
        }
        using (SolidBrush brush = new SolidBrush(this.color))
        {
            e.Graphics.FillRectangle(brush, rect);
        }
        if (this.borderVisible)
        {
            // Drawn after the fill so the border stays on top of the colour.
            ControlPaint.DrawBorder3D(e.Graphics, rect, this.borderStyle);
        }
    }
}
