using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

/// <summary>Simple <b>Control</b> representing a color gradient.</summary>
public sealed class GradientSlider : Control
{
  //
  //  Event drive on value changes
  //
  private event EventHandler EventValueChanged;
  //
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
  public void AddValueChanged(EventHandler value) { EventValueChanged += value; }
  //
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
  public void RemoveValueChanged(EventHandler value) { EventValueChanged -= value; }
  //
  protected void OnValueChanged() { if (EventValueChanged != null) EventValueChanged(this, null); }
  //
  public double GetPosition() { return mValue; }
  /// <summary>
  /// Setting the position does not raise the value-changed event; only mouse input does, so
  /// programmatic updates never echo back to listeners.
  /// </summary>
  public void SetPosition(double value) { mValue = value; Invalidate(); }
  private double mValue = 0.0;
  //
  //  Rectangle occupied by color ramp
  //
  private Rectangle mGradientRect = new Rectangle();
  //
  //  Chain of colors composing gradient
  //
  public GradientStopList GetStops() { return mGradient; }
  /// <summary>
  /// The list is kept by reference, so later edits to it show only after the next repaint.
  /// </summary>
  public void SetStops(GradientStopList value) { mGradient = value; Invalidate(); }
  private GradientStopList mGradient = new GradientStopList();
  //
  //  Orientation of ramp
  //
  public bool IsVertical() { return mIsVertical; }
  public void SetVertical(bool value) { mIsVertical = value; Invalidate(); }
  private bool mIsVertical = true;
  //
  //  Style for border
  //
  public Border3DStyle GetBorderStyle() { return mBorderStyle; }
  public void SetBorderStyle(Border3DStyle value) { mBorderStyle = value; Invalidate(); }
  private Border3DStyle mBorderStyle = Border3DStyle.SunkenOuter;

  //
  //  Size of cursor
  //
  private int mCursorSize = 0;
  /// <summary>
  /// Starts at int.MinValue so the first mouse event never matches it and always updates the value.
  /// </summary>
  private int mLastCursorPos = int.MinValue;  // Last cursor position along ramp


  /// <summary>Constructor.</summary>
  public GradientSlider()
    : base()
  {
    // Double buffering together with painting only in WM_PAINT keeps the ramp and cursor from
    // flickering while dragging.
    this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
    this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
  }   	// GradientSlider


  /// <summary>Redraws control area.</summary>
  protected override void OnPaint(PaintEventArgs e)
  {
    base.OnPaint(e);

    // The ramp rectangle is only computed for the vertical layout; horizontal mode keeps whatever
    // rectangle was last set.
    if (mIsVertical)
    {
      // Keep width positive and set size of cursor
      this.mCursorSize = (this.ClientSize.Width * 3) / 4;
      //
      // Determine client area taking into account requested extra width
      this.mGradientRect.X = this.ClientRectangle.X;
      this.mGradientRect.Y = this.ClientRectangle.Y;
      this.mGradientRect.Width = this.mCursorSize;
      this.mGradientRect.Height = this.ClientRectangle.Height;
    }//if

    // Draw checkerboard behind transparent colors
    this.DrawBackground(e.Graphics);

    // Draw gradient
    this.DrawGradient(e.Graphics);

    // The border is drawn after the gradient so the fill does not cover it.
    this.DrawBorder(e.Graphics);     // Draw border around control

    // The cursor is drawn last so it stays on top of ramp and border.
    this.DrawCursor(e.Graphics); 	   // Draw cursor
  }   // OnPaint


  protected override void OnMouseDown(MouseEventArgs e)
  {
    base.OnMouseDown(e);

    // Clicking and dragging both go through the same path, so a press alone already moves the
    // cursor.
    this.ProcessMouse(e);
  }


  protected override void OnMouseMove(MouseEventArgs e)
  {
    base.OnMouseMove(e);

    this.ProcessMouse(e);
  }


  /// <summary>Fills ramp area with checkerboard pattern.</summary>
  private void DrawBackground(Graphics gr)
  {
    GraphicsHelper.FillCheckerboardRectangle(gr, this.mGradientRect);
  }   // DrawBackground


  /// <summary>Actually draws gradient.</summary>
  private void DrawGradient(Graphics gr)
  {
    // nothing to do if no valid gradient
    if (this.mGradient.Count < 1)
      return;

    Brush gBrush = null;

    if (this.mGradient.Count < 2)
    {
      // trivial case - single color for ramp
      gBrush = new SolidBrush(this.mGradient[0].Color);
    }//if
    else
    {
      // define gradient colors for range of positions in control client space
      LinearGradientBrush gradientBrush = new LinearGradientBrush(this.mGradientRect, this.mGradient[0].Color, this.mGradient[this.mGradient.Count - 1].Color, this.mIsVertical ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal);
      // compose color blend to map data values into desired colors
      double posMin = 0, posMax = 1;
      // Positions are normalized into 0..1 for ColorBlend; e.g. stops at 10, 30 and 50 map to 0,
      // 0.5 and 1.
      if (this.mGradient.GetMinMaxPos(ref posMin, ref posMax))
      {
        // valid gradient range - define interpolation rule
        double range = Math.Max(0.0001, posMax - posMin);
        // Generate color blend object
        ColorBlend blend = new ColorBlend(this.mGradient.Count);
        for (int i = 0; i < this.mGradient.Count; i++)
        {
          // Range is at least 0.0001 so stops that all share one position do not divide by zero.
          blend.Positions[i] = (float)((this.mGradient[i].Position - posMin) / range);
          blend.Colors[i] = this.mGradient[i].Color;
        }//for i
        gradientBrush.InterpolationColors = blend;
      }//if
      // Without a valid min/max the brush keeps a plain two-color blend of first and last stop.
      gBrush = gradientBrush;
    }//else

    // finally fill the appropriate client area
    using (gBrush)
    {
      gr.FillRectangle(gBrush, this.mGradientRect);
    }

  }   // DrawGradient


  /// <summary>Draw border with optional 3-D effect.</summary>
  private void DrawBorder(Graphics gr)
  {
    // Standard 3-D border is drawn around ramp
    ControlPaint.DrawBorder3D(gr, this.mGradientRect, this.GetBorderStyle());
  }   // DrawBorder


  /// <summary>Draws pickup indicator w.r.t. current data value.</summary>
  private void DrawCursor(Graphics gr)
  {

    // Return if no data
    Point[] aTriangle = new Point[3];
    double posMin = 0.0, posMax = 1.0;
    // Nothing is drawn when the stops define no range, so the cursor is hidden for an empty
    // gradient.
    if (!this.mGradient.GetMinMaxPos(ref posMin, ref posMax))
      return;

    if (this.mIsVertical)
    {
      // One pixel is kept at each end of the ramp; e.g. a height of 102 maps values onto rows
      // Top+1 to Top+101.
      this.mLastCursorPos = (int)(this.mGradientRect.Top + 1 + (this.mGradientRect.Height - 2) * (this.mValue - posMin) / Math.Max(0.0001, posMax - posMin));
      // The cursor is a triangle pointing left from the right edge, with its tip at the value's
      // row.
      aTriangle[0] = new Point(this.ClientRectangle.Right, this.mLastCursorPos - this.mCursorSize / 2);
      aTriangle[1] = new Point(this.ClientRectangle.Right - this.mCursorSize, this.mLastCursorPos);
      aTriangle[2] = new Point(this.ClientRectangle.Right, this.mLastCursorPos + this.mCursorSize / 2);
    }//if

    gr.SmoothingMode = SmoothingMode.AntiAlias;
    using (SolidBrush brush = new SolidBrush(this.ForeColor))
    {
      gr.FillPolygon(brush, aTriangle);
    }
    gr.DrawPolygon(SystemPens.ButtonHighlight, aTriangle);

  }   // DrawCursor


  private void ProcessMouse(MouseEventArgs e)
  {
    // Plain hover without a pressed button must not change the value.
    if (e.Button == MouseButtons.None)
      return;

    // value defined by position relaive to area occupied by gradient bar
    int cursorPos = int.MinValue;
    if (this.mIsVertical)
      cursorPos = Math.Min(this.mGradientRect.Bottom - 1, Math.Max(this.mGradientRect.Top + 1, e.Y));
    // This is compared with the row stored by the last paint, so a repeated event at the same row
    // neither fires the event nor repaints.
    if (cursorPos == this.mLastCursorPos)
      return;  // mouse events are often repeated

    // Find cursor position within ramp value region
    double pos = 0;
    if (this.mIsVertical)
      pos = (double)(cursorPos - this.mGradientRect.Top - 1) / Math.Max(1, (this.mGradientRect.Height - 2));

    // Translate into data space
    double posMin = 0;
    double posMax = 1;
    if (!this.mGradient.GetMinMaxPos(ref posMin, ref posMax))
      return;
    // With posMin 10 and posMax 50, a fraction of 0.25 gives a value of 20.
    mValue = posMin + pos * (posMax - posMin);

    // Notify about change of position
    OnValueChanged();
    Invalidate();
  }   // ProcessMouse

}   // End class GradientSlider
