using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

/// <summary>Control to let you choose a color using a color circle.</summary>
public sealed class ColorWheel : ColorControlBase
{
  // 
  //  Define internal events to announce changes in display
  //

  /// <summary>Event raised every time the value changes</summary>
  private event EventHandler EventValueChanged;

  /// <summary>
  /// The Synchronized attribute locks the instance while a handler is added or removed.
  /// </summary>
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
  public void AddChanged(EventHandler value) { this.EventValueChanged += value; }
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
  public void RemoveChanged(EventHandler value) { this.EventValueChanged -= value; }
  //
  void OnValueChanged()
  {
    if (this.EventValueChanged != null)
      this.EventValueChanged(this, null);
  }
  //
  //  Expose set of simple or in-place complex attributes
  //
  //	Color points relative to base color
  public ColorPointList GetColorPoints() { return this.mColorPoints; }
  /// <summary>
  /// Redrawing goes through the debouncer, so many quick changes cause a single repaint.
  /// </summary>
  public void SetColorPoints(ColorPointList value) { this.mColorPoints = value; this.mIndicators.SetCount(value.GetCount()); this.mPostDrawTask.Restart(); }
  private ColorPointList mColorPoints = new ColorPointList();
  //	Base color
  public Color GetBaseColor() { return this.mColor; }
  public void SetBaseColor(Color value) { this.ProcessBaseColor(value); }
  private Color mColor = System.Drawing.Color.Black;
  public ColorPalette GetSwatches() { if (this.mColorList.Count < 1) this.PrepareColorList(); return this.mColorList; }
  private ColorPalette mColorList = new ColorPalette();
  //	Base color defined by Hue/Saturation/Brightness triplet
  public double GetHueOffset() { return this.mBaseHue; }
  private double mBaseHue = 0.0;
  public double GetSaturation() { return this.mBaseSat; }
  private double mBaseSat = 1.0;
  public double GetBrightness() { return this.mBaseVal; }
  private double mBaseVal = 1.0;
  //	Focus handling
  public bool GetFocusOnClick() { return this.mFocusOnClick; }
  public void SetFocusOnClick(bool value) { this.mFocusOnClick = value; }
  private bool mFocusOnClick = true;
  //	Disk shows brightness rather than saturation
  public bool GetShowBrightness() { return this.mShowBrightness; }
  public void SetShowBrightness(bool value) { this.mShowBrightness = value; this.mPostDrawTask.Restart(); }
  private bool mShowBrightness = true;
  //	Nodes drawn on disk
  private NodeList mIndicators = new NodeList();
  public int GetSelectedIndex() { return this.mSelectedIndex; }
  public void SetSelectedIndex(int value) { this.mSelectedIndex = value; this.mPostDrawTask.Restart(); }
  private int mSelectedIndex = 0;
  //  Swatch display
  public bool GetShowSwatches() { return this.mShowSwatches; }
  public void SetShowSwatches(bool value) { this.mShowSwatches = value; this.mPostDrawTask.Restart(); }
  private bool mShowSwatches = true;
  public int GetSwatchSize() { return this.mSwatchSize; }
  public void SetSwatchSize(int value) { this.mSwatchSize = value; this.mPostDrawTask.Restart(); }
  private int mSwatchSize = 20;
  public int GetSwatchSpacing() { return this.mSwatchSpacing; }
  public void SetSwatchSpacing(int value) { this.mSwatchSpacing = value; this.mPostDrawTask.Restart(); }
  private int mSwatchSpacing = 4;
  public int GetMargin() { return this.mSwatchMargin; }
  public void SetMargin(int value) { this.mSwatchMargin = value; this.mPostDrawTask.Restart(); }
  private int mSwatchMargin = 4;
  public AnchorStyles GetSwatchAnchor() { return this.mSwatchAnchor; }
  public void SetSwatchAnchor(AnchorStyles value) { this.mSwatchAnchor = value; this.mPostDrawTask.Restart(); }
  private AnchorStyles mSwatchAnchor = AnchorStyles.Top | AnchorStyles.Right;
  private List<Rectangle> mSwatchRects = new List<Rectangle>();
  private Rectangle mSwatchArea = Rectangle.Empty;  // Area of swatches
  private Rectangle mDiskRect = Rectangle.Empty;  // Actual area of color disk display
  //  Cached disk images
  private Bitmap mSaturationDiskImage;
  private Bitmap mBrightnessDiskImage;

  private Debouncer mPostDrawTask = new Debouncer(10);   // Delayed redraw

  /// <summary>Constructor.</summary>
  public ColorWheel()
    : base()
  {
    this.mPostDrawTask.AddTriggeredHandler(new EventHandler(this.PostDrawTask));
    // There are three default points 120 degrees apart at full relative saturation and brightness;
    // point 0 is the base node.
    this.mColorPoints.AddPoint(0.0, 1.0, 1.0);
    this.mColorPoints.AddPoint(120.0, 1.0, 1.0);
    this.mColorPoints.AddPoint(240.0, 1.0, 1.0);
  }   // ColorWheel


  protected override void OnMouseDown(MouseEventArgs e)
  {
    base.OnMouseDown(e);
    if (this.mFocusOnClick && !this.ContainsFocus)
      this.Focus();
    this.ProcessMouse(e, true);
  }


  protected override void OnMouseMove(MouseEventArgs e)
  {
    base.OnMouseMove(e);
    this.ProcessMouse(e, false);
  }


  //  Redraw once changes have settled
  private void PostDrawTask(object sender, EventArgs e)
  {
    this.Invalidate();
  }   // PostDrawTask


  /// <summary>Handles keys for removing or adding nodes.</summary>
  public bool HandleKey(Keys key)
  {
    if (this.ContainsFocus)
    {
      switch (key)
      {
        case Keys.Back:
        case Keys.Delete:
        // Shift+Delete is listed separately because the combined key value matches neither plain
        // Delete nor Back.
        case Keys.Shift | Keys.Delete:
          this.RemoveSelectedNode();
          return true;
        case Keys.Return:
        case Keys.Space:
          // Return and Space add a node under the mouse, or at a random hue when the mouse is off
          // the disk.
          this.AddNodeAtCursor(true);
          return true;
      }//switch
    }//if
    return false;
  }   // HandleKey


  /// <summary>Removes all nodes except the base one.</summary>
  public void ResetNodes()
  {
    // Keep one node per color point, as a control that has not been given a color has no nodes
    // yet.
    if (this.mColorPoints.GetCount() != this.mIndicators.Count)
      this.mIndicators.SetCount(this.mColorPoints.GetCount());
    // Runs down to index 1, so node 0, the base, is always kept; points and nodes are removed
    // together so their indices stay aligned.
    for (int i = this.mIndicators.Count - 1; i > 0; i--)
    {
      this.mColorPoints.RemovePoint(i);
      this.mIndicators.RemoveAt(i);
    }//for i
    // Assumes at least one color point exists.
    this.mIndicators[0].isSelected = true;
    this.mSelectedIndex = 0;
    this.mPostDrawTask.Restart();
    this.OnValueChanged();
  }   // ResetNodes


  /// <summary>Defines nodes from a set of colors, first one being the base color.</summary>
  public void SetSwatches(ColorPalette palette)
  {
    if ((palette == null) || (palette.Count < 1))
    {
      this.ResetNodes();
      return;
    }//if

    // Points and nodes are rebuilt to the same count, one per palette color.
    this.mColorPoints.Clear();
    this.mColorPoints.AddValues(palette);
    this.mIndicators.Clear();
    for (int i = 0; i < palette.Count; i++)
      this.mIndicators.Add(new ColorNode());
    this.mIndicators[0].isSelected = true;
    this.mSelectedIndex = 0;
    // The first palette color becomes the base and sets the base hue, saturation and brightness.
    this.ProcessBaseColor(palette[0]);
    this.OnValueChanged();
  }   // SetSwatches


  /// <summary>Adds a node at cursor position, or at a random hue if cursor is outside disk.</summary>
  public bool AddNodeAtCursor(bool useRandom)
  {
    double hue = 0.0;
    double val = 1.0;
    Point pt = this.PointToClient(System.Windows.Forms.Cursor.Position);
    if (this.mDiskRect.Contains(pt))
      this.EvaluateClientPoint(pt.X, pt.Y, ref hue, ref val);
    else
    {
      if (!useRandom)
        return false;
      // A fresh Random each call is enough for a single pick; its value modulo 360 gives a
      // whole-degree hue.
      Random random = new Random();
      hue = random.Next() % 360;
      // A random node is placed halfway out from the center.
      val = 0.5;
    }//else
    this.AddNode(hue, val);
    return true;
  }   // AddNodeAtCursor


  /// <summary>Removes selected node, the base node always stays.</summary>
  public bool RemoveSelectedNode()
  {
    if (this.mColorPoints.GetCount() < 2)
      return false;
    // An out-of-range selection is moved to the last node before removal.
    if (this.mSelectedIndex >= this.mColorPoints.GetCount())
      this.mSelectedIndex = this.mIndicators.Count - 1;
    // The base node (index 0) and "no selection" (-1) are never removed.
    if (this.mSelectedIndex < 1)
      return false;

    this.mColorPoints.RemovePoint(this.mSelectedIndex);
    this.mIndicators.RemoveAt(this.mSelectedIndex);
    // Selection moves to the previous node, which is the base node at worst.
    this.mSelectedIndex--;
    for (int i = 0; i < this.mIndicators.Count; i++)
      this.mIndicators[i].isSelected = (i == this.mSelectedIndex);
    this.mPostDrawTask.Restart();
    this.OnValueChanged();
    return true;
  }   // RemoveSelectedNode


  protected override void PaintControl(Graphics gr)
  {
    try
    {
      // A zero-size client area would make the disk and swatch layout degenerate.
      if ((this.ClientSize.Width < 1) || (this.ClientSize.Height < 1))
        return;

      // First make sure node and swatch layout is up to date
      this.PrepareLayout();

      // Draw color picker image
      this.DrawColorPicker(gr);

      // Draw indicators
      this.DrawIndicators(gr);

      // Draw swatches
      this.DrawSwatches(gr);
    }
    catch { }
  }   // PaintControl


  private void DrawColorPicker(Graphics gr)
  {
    try
    {
      double scale = 0.0;
      // Generate image if still needed
      if (this.CreateCache())
      {
        gr.PixelOffsetMode = PixelOffsetMode.HighSpeed;
        gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
        gr.SmoothingMode = SmoothingMode.None;
        // Get used image
        Bitmap image = this.mShowBrightness ? this.mBrightnessDiskImage : this.mSaturationDiskImage;
        gr.DrawImage(image, this.mDiskRect);
        // The division is between integers, so scale is a whole number; it is 0 until the control
        // is at least half the 200 pixel image size, and then no white ring is drawn.
        scale = 2 * Math.Min(this.ClientRectangle.Width, this.ClientSize.Height) / Math.Max(1, image.Width);
      }//if
      //
      // Disk boundary
      gr.SmoothingMode = SmoothingMode.HighQuality;
      if (scale > 0.1)
        using (Pen ringPen = new Pen(Color.White, (float)scale))
          gr.DrawEllipse(ringPen, this.mDiskRect);
      gr.DrawEllipse(Pens.Black, this.mDiskRect);
    }
    catch { }
  }   // DrawColorPicker


  private void DrawIndicators(Graphics gr)
  {
    gr.SmoothingMode = SmoothingMode.HighQuality;
    Pen whitePen = new Pen(System.Drawing.Color.White, 2.0f);
    Pen blackPen = Pens.Black;
    // Actual control coordinates
    int centerX = (this.mDiskRect.Left + this.mDiskRect.Right) / 2;
    int centerY = (this.mDiskRect.Top + this.mDiskRect.Bottom) / 2;
    Point centerPt = new Point(centerX, centerY);

    // Drawn in reverse so the base node, index 0, lands on top of the others.
    for (int i = this.mIndicators.Count - 1; i >= 0; --i)
    {
      ColorNode indicator = this.mIndicators[i];
      //
      // Draw Brush defines interior
      RectangleF rect = new RectangleF(indicator.location.X - indicator.radius, indicator.location.Y - indicator.radius, 2 * indicator.radius, 2 * indicator.radius);
      if ((!indicator.location.IsEmpty) && (indicator.fillBrush != null))
      {
        // Connect to center for easy feedback - note that a "zero " length line is
        // undefined so we choose to not draw anything if connect value is fairly small
        if ((Math.Abs(indicator.location.X - centerPt.X) > 0.5) || (Math.Abs(indicator.location.Y - centerPt.Y) > 0.5))
        {
          try
          {
            LinearGradientBrush lineBrush = new LinearGradientBrush(indicator.location, centerPt, System.Drawing.Color.Black, System.Drawing.Color.White);
            Pen linePen = new Pen(lineBrush);
            //
            // selected item is highlighted via a solid line
            // unselected items only show dotted line
            if (!indicator.isSelected && (i > 0))
            {
              linePen.DashStyle = DashStyle.Dot;
              linePen.DashPattern = new float[]{ 1.5f, 2.0f };
            }//if
            //
            // draw spoke
            gr.DrawLine(linePen, indicator.location, centerPt);
            linePen.Dispose();
            lineBrush.Dispose();
          }
          catch {}
        }//if

        if ((rect.Width > 0) && (rect.Height > 0))
        {
          // Draw indicator interior
          gr.FillEllipse(indicator.fillBrush, rect);
        }

        // Indicate 'position' of swatch using solid edges
        // Draw ellupse twice contracted slightly to avoid overlap
        gr.DrawEllipse(whitePen, rect.X + 1.0f, rect.Y + 1.0f, rect.Width - 2.0f, rect.Height - 2.0f);
        gr.DrawEllipse(blackPen, rect);

        // mark selected swatch with different set of edges
        if (indicator.isSelected)
        {
          // Non selected are only outlined - if selected use a smaller yet darker
          gr.DrawEllipse(blackPen, rect.X + 2.5f, rect.Y + 2.5f, rect.Width - 5f, rect.Height - 5f);
        }//if
      }//if
    }//for i
    whitePen.Dispose();
  }   // DrawIndicators


  private void DrawSwatches(Graphics gr)
  {
    // Not visible if not requested
    if (!this.mShowSwatches)
      return;

    Color borderColor = System.Drawing.SystemColors.ButtonShadow;
    Color areaColor = BackColor;
    Pen selPen = Pens.Black;
    // Draw swatches
    ColorPalette items = this.GetSwatches();
    for (int i = 0; i < this.mSwatchRects.Count; ++i)
    {
      // Layout may hold more rectangles than there are colors; drawing stops at the shorter list.
      if (i >= items.Count)
        return;
      Color color = items[i].GetColor();
      Rectangle rect = this.mSwatchRects[i];
      GraphicsHelper.DrawBorderedCell(gr, rect.Left, rect.Top, rect.Width, rect.Height, color, borderColor, areaColor);
      // Draw solid thin line around entire area if selected
      if (this.mSelectedIndex == i)
        gr.DrawRectangle(selPen, rect);
    }//for i
  }   // DrawSwatches


  private void ProcessMouse(MouseEventArgs e, bool isDown)
  {
    if (e.Button == MouseButtons.None)
      return;

    double hue = 0.0;
    double val = 0.5;
    this.EvaluateClientPoint(e.Location.X, e.Location.Y, ref hue, ref val);

    // A negative selection makes moves act like clicks, so dragging can pick up a node.
    if (isDown || (this.mSelectedIndex < 0))
    {
      // A single click is tested on the swatches before the disk, so a swatch lying over the disk
      // wins.
      if (e.Clicks == 1)
      {
        // single click selects swatch or node
        if (this.mSwatchArea.Contains(e.Location))
        {
          this.SelectSwatch(e);
          return;
        }//if
        if (this.mDiskRect.Contains(e.Location))
        {
          this.SelectNode(e);
          return;
        }//if
      }//if
      else if ((e.Clicks > 1) && this.mDiskRect.Contains(e.Location))
      {
        // multiple clicks add new node
        this.AddNode(hue, val);
        return;
      }//else
    }//if
    else if (this.mDiskRect.Contains(e.Location))
    {
      // dragging moves selected node
      this.MoveSelectedNode(hue, val);
    }//else
  }   // ProcessMouse


  private void SelectSwatch(MouseEventArgs e)
  {
    int index = -1;
    for (int i = 0; i < this.mSwatchRects.Count; i++)
    {
      if (this.mSwatchRects[i].Contains(e.Location))
      {
        index = i;
        break;
      }//if
    }//for i

    for (int i = 0; i < this.mIndicators.Count; i++)
      this.mIndicators[i].isSelected = (i == index);

    // If no swatch was hit, the index is -1 and every node becomes unselected.
    if (index != this.mSelectedIndex)
    {
      this.mSelectedIndex = index;
      this.mPostDrawTask.Restart();
    }//if
  }   // SelectSwatch


  private void SelectNode(MouseEventArgs e)
  {
    int index = -1;
    for (int i = 0; i < this.mIndicators.Count; i++)
    {
      ColorNode node = this.mIndicators[i];
      if (node.location.IsEmpty)
        continue;
      // The integer product can only overflow at extreme distances; e.g. dx 3 and dy 4 give a
      // distance of 5.
      double dist = Math.Sqrt((node.location.X - e.Location.X) * (node.location.X - e.Location.X) + (node.location.Y - e.Location.Y) * (node.location.Y - e.Location.Y));
      if (dist < node.radius)
      {
        index = i;
        break;
      }//if
    }//for i

    for (int i = 0; i < this.mIndicators.Count; i++)
      this.mIndicators[i].isSelected = (i == index);

    if (index != this.mSelectedIndex)
    {
      this.mSelectedIndex = index;
      this.mPostDrawTask.Restart();
    }//if
  }   // SelectNode


  /// <summary>
  /// The new hue is stored as an offset from the base hue, and brightness or saturation as a ratio
  /// to the base. E.g. base brightness 0.5 and a click at 0.4 store 0.8.
  /// </summary>
  private void AddNode(double hue, double val)
  {
    // new node is stored relative to base color
    double dx = hue - this.mBaseHue;
    double vy = 1.0;
    double vz = 1.0;
    if (this.mShowBrightness)
    {
      vy = 1.0;
      // The divisor is at least 0.001 so a black or gray base does not divide by zero.
      vz = val / Math.Max(0.001, this.mBaseVal);
    }//if
    else
    {
      vy = val / Math.Max(0.001, this.mBaseSat);
      vz = 1.0;
    }//else
    this.mColorPoints.AddPoint(dx, vy, vz);
    this.mIndicators.Add(new ColorNode());
    this.mSelectedIndex = this.mIndicators.Count - 1;
    this.mPostDrawTask.Restart();
    this.OnValueChanged();
  }   // AddNode


  private void MoveSelectedNode(double hue, double val)
  {
    // Dependent nodes keep the ratio they do not edit, so moving one on a brightness disk leaves
    // its saturation ratio as it was.
    if (this.mSelectedIndex > 0)
    {
      // dependent node - update relative values
      double dx = 0.0, vy = 1.0, vz = 1.0;
      this.mColorPoints.GetPoint(this.mSelectedIndex, ref dx, ref vy, ref vz);
      dx = hue - this.mBaseHue;
      if (this.mShowBrightness)
        vz = val / Math.Max(0.001, this.mBaseVal);
      else
        vy = val / Math.Max(0.001, this.mBaseSat);
      this.mColorPoints.SetPoint(this.mSelectedIndex, dx, vy, vz);
    }//if
    else
    {
      // base node - update base color
      this.mBaseHue = hue;
      if (this.mShowBrightness)
        this.mBaseVal = val;
      else
        this.mBaseSat = val;
      // Moving the base node moves every dependent node too, since they are stored relative to it.
      this.mColor = ColorConverter.HslToColor(this.mColor.A, this.mBaseHue, this.mBaseSat, this.mBaseVal);
    }//else
    this.OnValueChanged();
    // Fire rather than Restart, so dragging updates without waiting for the mouse to stop.
    this.mPostDrawTask.Fire();
  }   // MoveSelectedNode


  private void ProcessBaseColor(Color color)
  {
    this.mColor = color;
    double hue, sat, val;
    ColorConverter.ColorToHsl(color, out hue, out sat, out val);
    // Only take over hue if color defines it well
    if ((sat >= 0.001) && (val >= 0.001) && (val <= 0.999))
      this.mBaseHue = hue;
    this.mBaseSat = sat;
    this.mBaseVal = val;
    // Keep one node per color point
    if (this.mColorPoints.GetCount() != this.mIndicators.Count)
      this.mIndicators.SetCount(this.mColorPoints.GetCount());
    this.mPostDrawTask.Restart();
  }   // ProcessBaseColor


  private void PrepareLayout()
  {
    this.PrepareIndicators();
    this.PrepareSwatchRects();
  }   // PrepareLayout


  private void PrepareIndicators()
  {
    // Colors of nodes are taken from swatches
    this.PrepareColorList();

    // Disk takes most of the available square area
    int minSize = Math.Min(this.ClientSize.Width, this.ClientSize.Height);
    // The disk is 90% of the shorter side, e.g. 180 pixels in a 200 by 300 control, and is
    // centered.
    int diskSize = minSize * 9 / 10;
    this.mDiskRect = new Rectangle((this.ClientSize.Width - diskSize) / 2, (this.ClientSize.Height - diskSize) / 2, diskSize, diskSize);
    double xCenter = 0.5 * (this.mDiskRect.Left + this.mDiskRect.Right);
    double yCenter = 0.5 * (this.mDiskRect.Top + this.mDiskRect.Bottom);
    double radius = 0.5 * diskSize;

    for (int i = 0; i < this.mIndicators.Count; i++)
    {
      ColorNode node = this.mIndicators[i];
      // Alpha is forced to 255 so the node interior is opaque even if the base color is
      // translucent.
      node.color = Color.FromArgb(255, this.mColorList[i].GetColor());
      if (node.fillBrush != null)
        node.fillBrush.Dispose();
      node.fillBrush = new SolidBrush(node.color);

      double dx = 0.0, vy = 1.0, vz = 1.0;
      this.mColorPoints.GetPoint(i, ref dx, ref vy, ref vz);
      double hue = this.mBaseHue + dx;
      while (hue > 360) hue -= 360;
      while (hue < 0)   hue += 360;
      // The products are clamped because stored ratios can push the result above 1.
      double sat = Math.Max(0.0, Math.Min(1.0, this.mBaseSat * vy));
      double val = Math.Max(0.0, Math.Min(1.0, this.mBaseVal * vz));

      // Position on disk: angle from hue, distance from brightness or saturation
      double angle = 2.0 * Math.PI * hue / 360.0;
      double dist = this.mShowBrightness ? val : sat;
      double x = xCenter + radius * dist * Math.Cos(angle);
      double y = yCenter + radius * dist * Math.Sin(angle);

      node.isSelected = (i == this.mSelectedIndex);
      node.location = new PointF((float)x, (float)y);
      // The base node is drawn larger (8) than dependent nodes (6) so it stands out and is easier
      // to hit.
      node.radius = (i == 0) ? 8 : 6;
    }//for i
  }   // PrepareIndicators


  private void PrepareColorList()
  {
    // Regenerate list to reflect current content
    this.mColorList.Clear();
    //
    for (int i = 0; i < this.mColorPoints.GetCount(); i++)
    {
      double dx = 0.0, vy = 1.0, vz = 1.0;
      this.mColorPoints.GetPoint(i, ref dx, ref vy, ref vz);

      // apply relative values to base color
      double hue = this.mBaseHue + dx;
      while (hue > 360) hue -= 360;
      while (hue < 0)   hue += 360;
      double sat = Math.Max(0.0, Math.Min(1.0, this.mBaseSat * vy));
      double val = Math.Max(0.0, Math.Min(1.0, this.mBaseVal * vz));

      // add new color item with generated color and no texts
      this.mColorList.AddNamed(string.Empty, ColorConverter.HslToColor(this.mColor.A, hue, sat, val));
    }//for i
  }   // PrepareColorList


  private void PrepareSwatchRects()
  {
    this.mSwatchRects.Clear();
    if (!this.mShowSwatches)
      return;

    // Area occupied by swatches along one side of control
    this.mSwatchArea = new Rectangle();
    this.mSwatchArea.Y = this.mSwatchMargin;
    this.mSwatchArea.Width = this.mSwatchSize;
    // The height leaves one pixel plus a margin on both sides.
    this.mSwatchArea.Height = this.ClientSize.Height - 1 - 2 * this.mSwatchMargin;
    if ((this.mSwatchAnchor & AnchorStyles.Left) == AnchorStyles.Left)
      this.mSwatchArea.X = this.mSwatchMargin;
    else if ((this.mSwatchAnchor & AnchorStyles.Right) == AnchorStyles.Right)
      this.mSwatchArea.X = this.ClientSize.Width - 1 - this.mSwatchMargin - this.mSwatchSize;

    // Fill area from top, or from bottom if anchored there
    int x = this.mSwatchArea.Left;
    int y = this.mSwatchArea.Top;
    int step = this.mSwatchSize + this.mSwatchSpacing;
    if ((this.mSwatchAnchor & AnchorStyles.Bottom) == AnchorStyles.Bottom)
    {
      y = this.mSwatchArea.Bottom - this.mSwatchSize;
      // Anchored at the bottom, rows start at the bottom and move upward.
      step *= -1;
    }//if

    // Filling stops when the area is full or every node has a swatch, so extra nodes can be left
    // without one.
    while ((x >= this.mSwatchArea.Left) && (x + this.mSwatchSize <= this.mSwatchArea.Right) &&
           (y >= this.mSwatchArea.Top) && (y + this.mSwatchSize <= this.mSwatchArea.Bottom) &&
           (this.mSwatchRects.Count < this.mIndicators.Count))
    {
      this.mSwatchRects.Add(new Rectangle(x, y, this.mSwatchSize, this.mSwatchSize));
      x += this.mSwatchSize + this.mSwatchSpacing;
      if (x + this.mSwatchSize > this.mSwatchArea.Right)
      {
        x = this.mSwatchArea.Left;
        y += step;
      }//if
    }//while
  }   // PrepareSwatchRects


  private unsafe bool CreateCache()
  {
    Bitmap image = null;
    try
    {
      // Use image that user wants to see (two pre-compiled ones)
      image = this.mShowBrightness ? this.mBrightnessDiskImage : this.mSaturationDiskImage;

      // Make sure needed image is cached
      if (image == null)
      {
        // A fixed 200 pixel image is scaled into the disk rectangle by DrawImage.
        int size = 200;
        if (this.mShowBrightness)
          image = this.mBrightnessDiskImage = new Bitmap(size, size);
        else
          image = this.mSaturationDiskImage = new Bitmap(size, size);

        if (image != null)
        {
          System.Drawing.Imaging.BitmapData data = image.LockBits(new Rectangle(0, 0, size, size), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
          byte* rowPtr = (byte*)data.Scan0;
          // colors used in loop
          int a = 255;
          int r = 0; int g = 0; int b = 0;
          double h = 0.0;
          double v = 0.0;
          double radius = 0.5 * size;
          double xCenter = 0.5 * size;
          double yCenter = 0.5 * size;
          for (int y = 0; y < size; ++y)
          {
            byte* pPixel = rowPtr;
            for (int x = 0; x < size; ++x)
            {
              this.EvaluatePoint(x, y, xCenter, yCenter, radius, ref h, ref v);
              // Pixels outside the circle are left transparent white, so the corners show the
              // background.
              if ((v < 0.0) || (v > 1.0))
              {
                // outside of boundary define background color as well as opacity
                r = g = b = 255; a = 0;
              }
              else
              {
                // Inside active region - Get color at point
                if (this.mShowBrightness)
                  ColorConverter.HslToRgbBytes(h, 0.5, v, out r, out g, out b);
                else
                  ColorConverter.HslToRgbBytes(h, v, 0.5, out r, out g, out b);
                // Fully Opaque inside boundaries
                a = 0xFF;
              }
              //
              // Assign color values
              pPixel[0] = (byte)b; pPixel[1] = (byte)g;  // Colors are set in reverse order
              pPixel[2] = (byte)r; pPixel[3] = (byte)a;  // The same is true for the alpha
              pPixel += 4;
            }//for x
            //
            // Move to start of next row
            rowPtr += data.Stride;
          }//for y
          image.UnlockBits(data);
        }//if
      }//if
    }
    catch { }
    //
    // return true if image usable
    return (null != image);
  }   // CreateCache


  // Defines position on color disk for a point in client coordinates
  private void EvaluateClientPoint(int x, int y, ref double hue, ref double val)
  {
    if (this.mDiskRect.IsEmpty)
    {
      hue = 0.0; val = 0.5;
      return;
    }//if

    // compute delta difference with respect to center
    double xCenter = 0.5 * (this.mDiskRect.Left + this.mDiskRect.Right);
    double yCenter = 0.5 * (this.mDiskRect.Top + this.mDiskRect.Bottom);
    double radius = 0.5 * (this.mDiskRect.Bottom - this.mDiskRect.Top);
    EvaluatePoint(x, y, xCenter, yCenter, radius, ref hue, ref val);
    // Limit radius to what is actually available
    val = Math.Min(1.0, Math.Max(0.0, val));
  }   // EvaluateClientPoint

  private void EvaluatePoint(int x, int y, double xCenter, double yCenter, double radius, ref double hue, ref double val)
  {
    // translate into presumed point
    val = Math.Max(0, Math.Sqrt((x - xCenter) * (x - xCenter) + (y - yCenter) * (y - yCenter)) / radius);

    // get angle
    if (Math.Abs(x - xCenter) < 1E-4)
    {
      // On the vertical axis the angle is set directly, which avoids dividing by zero; y grows
      // downward, so above the center gives 270.
      if (y <= yCenter) hue = 270; else hue = 90;
    }//if
    else
    {
      // The angle is measured clockwise on screen from the +x axis, the same way PrepareIndicators
      // places nodes with cos and sin.
      hue = (x >= xCenter) ? 180.0 * Math.Atan((double)(y - yCenter)/(double)(x - xCenter))/Math.PI
                           : 180 - 180.0 * Math.Atan((double)(y - yCenter)/(double)(xCenter - x))/Math.PI;
    }//else

    // keep angle in range 0 ... 360, whether due to arctan or quadrant
    while (hue < 0) hue += 360;
    while (hue > 360) hue -= 360;
  }   // EvaluatePoint


  //
  // Actual drawing is done from a fixed collection of items rather than
  // the items associated with the actual colors shown
  //
  private sealed class ColorNode
  {
    /// <summary>
    /// This is rebuilt on every layout pass.
    /// </summary>
    public Brush fillBrush;
    public bool isSelected;
    public Color color = Color.White;
    public PointF location = PointF.Empty;
    public int radius = 8;
  }   // End ColorNode

  private sealed class NodeList : List<ColorNode>
  {
    /// <summary>Replaces the nodes with count new ones.</summary>
    public void SetCount(int count)
    {
      this.Clear();
      for (int i = 0; i < count; i++)
        this.Add(new ColorNode());
    }   // SetCount
  }   // End NodeList

}   // End class ColorWheel
