using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Double-buffered base of the drawn colour controls: OnPaint hands the graphics to PaintControl
/// and then draws the 3D border, if one was set, over the edge.
/// </summary>
public class ColorControlBase : Control
{
    /// <summary>
    /// Read by the subclasses before they react to the mouse.
    /// </summary>
    protected bool MouseEnabled = true;

    private Border3DStyle borderStyle = Border3DStyle.Flat;

    /// <summary>
    /// No border is drawn until SetBorderStyle is called.
    /// </summary>
    private bool borderVisible;

    public ColorControlBase()
    {
        this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        this.SetStyle(ControlStyles.UserPaint, true);
        // The subclasses lay themselves out from ClientSize while painting, so a resize repaints.
        this.SetStyle(ControlStyles.ResizeRedraw, true);
    }

    public void SetBorderStyle(Border3DStyle style)
    {
        this.borderStyle = style;
        this.borderVisible = true;
        this.Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        this.PaintControl(e.Graphics);
        if (this.borderVisible)
        {
            ControlPaint.DrawBorder3D(e.Graphics, this.ClientRectangle, this.borderStyle);
        }
    }

    /// <summary>
    /// Draws the control's content; called on every paint.
    /// </summary>
    protected virtual void PaintControl(Graphics g)
    {
    }
}
