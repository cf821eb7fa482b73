/*
 * A borderless toolstrip text box that paints its own frame and highlights it while the mouse is
 * over it or it has focus. Mouse and focus overrides set hoverState through SetHoverState. Each
 * actual change invalidates the owning strip, so OnPaint draws the new border color.
 */
using System;
using System.Windows.Forms;

public sealed class HoverToolStripTextBox : ToolStripTextBox {
  /// <summary>
  /// -1 is not a value SetHoverState is passed, so the first call is always a change and causes a
  /// repaint. The other values are 0 for idle and 1 for highlighted.
  /// </summary>
  private int hoverState = -1;

  public HoverToolStripTextBox() {
    Padding = new Padding(2);
    Margin = new Padding(4, 0, 1, 0);

    BorderStyle = System.Windows.Forms.BorderStyle.None;
  }

  protected override void OnPaint(PaintEventArgs e) {
    ProfessionalColorTable colorTable = new ProfessionalColorTable();
    // When the owning strip uses a professional renderer, its color table is used so the frame
    // matches the strip.
    if (Owner != null && Owner.Renderer != null && Owner.Renderer is ToolStripProfessionalRenderer) colorTable = ((ToolStripProfessionalRenderer)Owner.Renderer).ColorTable;

    System.Drawing.Color fillColor = System.Drawing.SystemColors.Window;
    System.Drawing.Color borderColor = hoverState == 1 || Focused ? colorTable.ButtonSelectedHighlightBorder : colorTable.SeparatorDark;

    using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(fillColor)) {
      // The frame is inset 2 pixels from the top and is 5 pixels shorter than the bounds. For
      // example, a box 22 high gets a frame 17 high.
      e.Graphics.FillRectangle(brush, 0, 2, Bounds.Width - 1, Bounds.Height - 5);
    }
    using (System.Drawing.Pen pen = new System.Drawing.Pen(borderColor)) {
      e.Graphics.DrawRectangle(pen, 0, 2, Bounds.Width - 1, Bounds.Height - 5);
    }
  }

  protected override void OnMouseLeave(EventArgs e) {
    base.OnMouseLeave(e);
    // A focused box keeps its highlight when the mouse leaves, and OnLostFocus clears it later.
    if (!Focused) SetHoverState(0);
  }

  protected override void OnMouseEnter(EventArgs e) {
    base.OnMouseEnter(e);
    SetHoverState(1);
  }

  protected override void OnMouseHover(EventArgs e) {
    base.OnMouseHover(e);
    SetHoverState(1);
  }

  protected override void OnGotFocus(EventArgs e) {
    base.OnGotFocus(e);
    SetHoverState(1);
  }

  protected override void OnLostFocus(EventArgs e) {
    base.OnLostFocus(e);
    SetHoverState(0);
  }

  private void SetHoverState(int state) {
    if (state != hoverState) {
      hoverState = state;
      // Without an owner the state still changes, but nothing is redrawn.
      if (Owner != null) Owner.Invalidate();
    }
  }
}
