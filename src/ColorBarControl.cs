using System.Drawing;
using System.Drawing.Drawing2D;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

/// <summary>This control displays a color wheel and a grid of colors related to the selected color.</summary>
public sealed partial class ColorBarControl : ColorControlBase
{
    /// <summary>Create a <see cref="ColorBarControl"/> instance.</summary>
    public ColorBarControl()
    {
        // Hover changes only restart the debouncer; its tick handler is the only place that calls
        // Invalidate, so a burst of mouse events that change hover state ends in one repaint.
        myMouseDebouncer.AddTriggeredHandler(new EventHandler(HandleMouseDebouncerTick));

        // Create the stuff being drawn.
        myPieceTypes.Add(new Ring(0.48, 0.82, 0, 360, 0, 12)); // Color "faces".
        // The rings are used by position everywhere: 0 faces, 1 liners, 2 inner. Segment i of
        // every ring must share its angles with segment i of the others, so all three rings need
        // the same segment count.
        myPieceTypes.Add(new Ring(0.82, 1.00, 0, 360, 0, 12)); // Color "liners".
        myPieceTypes.Add(new Ring(0.30, 0.48, 0, 360, 0, 12)); // Inner colors.

        // Create the grid stuff.
        myGridColumnLines.CreateColumns(columnCount, false);
        // DesignGridMap reads line col + 1 and row + 1, so these lists must hold at least
        // columnCount + 1 and rowCount + 1 lines.
        myGridRowLines.CreateColumns(rowCount, true);
        // Cells are stored row by row, so cell (col, row) is at index col + row * columnCount.
        // With 3 columns and 9 rows that is 27 cells.
        myGridCells.ResizeGrid(columnCount, rowCount);
    }
    #region Color
    /// <summary>This method adds a handler that is called when the user picks a color.</summary>
    /// <param name="handler">The handler to add.</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddColorChanged(EventHandler handler)
    {
         // Synchronized locks this instance, so two threads that subscribe at once cannot lose
         // each other's handler.
         myColorChanged += handler;
    }

    /// <summary>This method removes a handler that is called when the user picks a color.</summary>
    /// <param name="handler">The handler to remove.</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveColorChanged(EventHandler handler)
    {
         myColorChanged -= handler;
    }

    private void OnColorChanged()
    {
        // With no subscribers the delegate is null. Handlers receive null args, not
        // EventArgs.Empty.
        if (myColorChanged != null)
        {
            myColorChanged(this, null);
        }
    }

    /// <summary>This method gets the current color.</summary>
    /// <returns>The current color.</returns>
    public Color GetSelectedColor()
    {
        return SelectedColor;
    }

    /// <summary>This method selects the current color.</summary>
    /// <param name="color">The color.</param>
    public void SelectColor(Color color)
    {
        // This only rebuilds the wheel and grid. ColorChanged is raised only for picks made with
        // the mouse, never here.
        RebuildFromColor(color);
    }

    /// <summary>This method tells whether a mouse click gives me the focus.</summary>
    /// <returns>True if a click takes the focus.</returns>
    public bool GetFocusOnClick()
    {
        return myFocusOnClick;
    }

    /// <summary>This method sets whether a mouse click gives me the focus.</summary>
    /// <param name="focusOnClick">True if a click takes the focus.</param>
    public void SetFocusOnClick(bool focusOnClick)
    {
        myFocusOnClick = focusOnClick;
    }

    /// <summary>This method handles mouse presses.</summary>
    /// <param name="args">The <see cref="MouseEventArgs"/> instance that describes the event.</param>
    protected override void OnMouseDown(MouseEventArgs args)
    {
        base.OnMouseDown(args);
        // ContainsFocus covers child controls too, so a click does not pull focus away from a
        // focused child.
        if (myFocusOnClick && !ContainsFocus)
        {
            Focus();
        }
        // Only a press passes true, so only a press can pick a color. Moves just update hover.
        MouseDebounce(args, true);
    }

    /// <summary>This method handles mouse moves.</summary>
    /// <param name="args">The <see cref="MouseEventArgs"/> instance that describes the event.</param>
    protected override void OnMouseMove(MouseEventArgs args)
    {
        base.OnMouseMove(args);
        MouseDebounce(args, false);
    }

    /// <summary>This method sets the current color and rebuilds the related colors.</summary>
    /// <param name="color">The color.</param>
    public void RebuildFromColor(Color color)
    {
        // Set this before drawing, because DrawColorMapBackground reads its alpha.
        SelectedColor = color;

        double hue;
        double sat;
        double lum;
        ColorConverter.ColorToHsl(color, out hue, out sat, out lum);

        // Create the colors to use.
        double h;
        // Ring 0's count drives all three rings, since index i is read from each one.
        int pieceCount = myPieceTypes[0].Segments.Count;
        WheelSegment f;
        WheelSegment l;
        WheelSegment t;
        for (int i = 0; i < pieceCount; i++)
        {
            f = myPieceTypes[0].Segments[i]; // Face.
            l = myPieceTypes[1].Segments[i]; // Liner.
            t = myPieceTypes[2].Segments[i]; // Inner.

            // Each segment shifts the hue by 360 * i / count. With 12 segments, hue 350 and i = 1
            // give 380, which wraps to 20.
            h = hue + (360d * i / pieceCount);
            while (h >= 360)
            {
                h -= 360;
            }

            // Segment 0 keeps the exact input color, so the selected face matches it without HSL
            // rounding.
            f.SegmentColor = i == 0 ? color : ColorConverter.HslToColor(color.A, h, sat, lum);
            f.Brush?.Dispose();
            f.Brush = new SolidBrush(f.SegmentColor);
            f.IsHovered = false;
            // Clearing the geometry makes MouseDebounce skip this segment until DesignColorMap
            // rebuilds it on the next paint.
            f.HitPolygon = null;
            f.InnerArc = null;
            f.OuterArc = null;

            // Liners get 0.1 more saturation, clamped at 1, so 0.95 becomes 1.0. Inner segments
            // get 0.1 less, clamped at 0.
            l.SegmentColor = ColorConverter.HslToColor(color.A, h, Math.Min(1, sat + 0.1), lum);
            l.Brush?.Dispose();
            l.Brush = new SolidBrush(l.SegmentColor);
            l.IsHovered = false;
            l.HitPolygon = null;
            l.InnerArc = null;
            l.OuterArc = null;

            t.SegmentColor = ColorConverter.HslToColor(color.A, h, Math.Max(0, sat - 0.1), lum);
            t.Brush?.Dispose();
            t.Brush = new SolidBrush(t.SegmentColor);
            t.IsHovered = false;
            t.HitPolygon = null;
            t.InnerArc = null;
            t.OuterArc = null;
        }

        // An empty rectangle makes mouse hit tests skip the wheel until DesignMe lays it out
        // again.
        myColorRectangle = Rectangle.Empty;
        myColorCenter = Point.Empty;

        // Create the grid stuff.
        double lightnessStep = -0.15;
        double hueStep = 10;
        int centerCol = columnCount / 2;
        int centerRow = rowCount / 2;
        int gridIndex = 0;
        double cellHue;
        double rowLightness;
        for (int row = 0; row < rowCount; row++)
        {
            // Each row away from the middle changes lightness by -0.15. With 9 rows the middle is
            // row 4, so row 0 gets lum + 0.6 and row 8 gets lum - 0.6, both clamped to 0..1.
            rowLightness = lum + (lightnessStep * (row - centerRow));
            rowLightness = Math.Max(0, Math.Min(1, rowLightness));

            for (int col = 0; col < columnCount; col++)
            {
                // Each column shifts the hue by 10 degrees, so 3 columns give -10, 0 and +10. The
                // shift can be negative, which is why both wraps are needed: hue 5 in column 0
                // gives -5, which becomes 355.
                cellHue = hue + (hueStep * (col - centerCol));
                while (cellHue < 0)
                {
                    cellHue += 360;
                }
                while (cellHue >= 360)
                {
                    cellHue -= 360;
                }

                Swatch cell = myGridCells[gridIndex];
                // The center cell keeps the exact input color. It is the cell DrawGridMapPaths
                // always outlines.
                if (col == centerCol && row == centerRow)
                {
                    cell.SwatchColor = color;
                }
                else
                {
                    cell.SwatchColor = ColorConverter.HslToColor(color.A, cellHue, sat, rowLightness);
                }
                cell.Brush?.Dispose();
                cell.Brush = new SolidBrush(cell.SwatchColor);
                cell.IsHovered = false;
                // Cells with empty bounds are skipped by drawing and hit tests until DesignGridMap
                // sets them.
                cell.Bounds = RectangleF.Empty;

                ++gridIndex;
            }
        }

        // Reset the map rectangle and draw this time.
        myGridRectangle = Rectangle.Empty;
        // The repaint comes later, from the debouncer tick.
        this.myMouseDebouncer.Restart();
    }
    #endregion

    #region Draw and Size
    /// <summary>This method draws me.</summary>
    /// <param name="graphics">The <see cref="Graphics"/> instance to draw on.</param>
    protected override void PaintControl(Graphics graphics)
    {
        try
        {
            // Exit if not visible.
            // A zero-size client area, for example while minimized, has nothing to lay out.
            if (ClientSize.Width < 1 || ClientSize.Height < 1)
            {
                return;
            }

            // Layout is recomputed from ClientSize on every paint. RebuildFromColor clears all
            // geometry, so this call must come before any drawing.
            DesignMe();
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            DrawColorMap(graphics);
            DrawGridMap(graphics);
        }
        catch { }
    }
    /// <summary>This method draws the color rings.</summary>
    /// <param name="graphics">The <see cref="Graphics"/> instance to draw on.</param>
    private void DrawColorMap(Graphics graphics)
    {
        // Exit if not the right size.
        if (myColorRectangle.IsEmpty)
        {
            return;
        }

        // Draw the background.
        DrawColorMapBackground(graphics);

        // Draw the paths.
        DrawColorMapPaths(graphics);

        // Draw the linerPaths.
        DrawColorMapLiners(graphics);
    }

    /// <summary>This method draws the background on behalf of <see cref="DrawColorMap"/>.</summary>
    /// <param name="graphics">The <see cref="Graphics"/> instance to draw on.</param>
    private void DrawColorMapBackground(Graphics graphics)
    {
        // Use a hatch brush.
        HatchBrush hatchBrush = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.LightGray, Color.White);

        foreach (Ring pieceType in myPieceTypes)
        {
            foreach (WheelSegment piece in pieceType.Segments)
            {
                if (piece.Brush is null)
                    continue;
            
                // The checkerboard is drawn only under translucent colors, so the transparency
                // shows through.
                if (SelectedColor.A < 255)
                {
                    graphics.FillPolygon(hatchBrush, piece.HitPolygon);
                }
                graphics.FillPolygon(piece.Brush, piece.HitPolygon);
            }
        }
        hatchBrush.Dispose();
    }

    /// <summary>This method draws the paths on behalf of <see cref="DrawColorMap"/>.</summary>
    /// <param name="graphics">The <see cref="Graphics"/> instance to draw on.</param>
    private void DrawColorMapPaths(Graphics graphics)
    {
        // Use a white pen.
        Pen whitePen = new Pen(Color.White, 4);

        foreach (Ring pieceType in myPieceTypes)
        {
            foreach (WheelSegment piece in pieceType.Segments)
            {
                if (piece.IsHovered && piece.HitPolygon != null)
                {
                    graphics.DrawPolygon(whitePen, piece.HitPolygon);
                }
            }
        }

        // Face segment 0 always holds the selected color, so it is always outlined.
        WheelSegment emphasis = myPieceTypes[0].Segments[0];
        if (emphasis.HitPolygon != null)
        {
            graphics.DrawPolygon(whitePen, emphasis.HitPolygon);
        }
        whitePen.Dispose();
    }

    /// <summary>This method draws the liners on behalf of <see cref="DrawColorMap"/>.</summary>
    /// <param name="graphics">The <see cref="Graphics"/> instance to draw on.</param>
    private void DrawColorMapLiners(Graphics graphics)
    {
        Pen blackPen = Pens.Black;
        // Starting at 1 skips the face ring. Its arcs are covered by the edges of the liner and
        // inner rings.
        for (int i = 1; i < myPieceTypes.Count; i++)
        {
            foreach (WheelSegment piece in myPieceTypes[i].Segments)
            {
                graphics.DrawLines(blackPen, piece.InnerArc);
                graphics.DrawLines(blackPen, piece.OuterArc);
            }
        }

        int pieceCount = myPieceTypes[0].Segments.Count;
        for (int i = 0; i < pieceCount; i++)
        {
            WheelSegment inner = myPieceTypes[2].Segments[i];
            WheelSegment liner = myPieceTypes[1].Segments[i];
            // InnerArc[0] of an inner segment is its start angle at radius 0.30. The last OuterArc
            // point of a liner segment is the same angle at radius 1.00. This line is the radial
            // divider across all three rings.
            graphics.DrawLine(blackPen, inner.InnerArc[0], liner.OuterArc[liner.OuterArc.Length - 1]);
        }
    }

    /// <summary>This method draws the grid on behalf of <see cref="PaintControl"/>.</summary>
    /// <param name="graphics">The <see cref="Graphics"/> instance to draw on.</param>
    private void DrawGridMap(Graphics graphics)
    {
        // Exit if not the right size.
        if (myGridRectangle.IsEmpty)
        {
            return;
        }

        // Draw the background.
        DrawGridMapBackground(graphics);

        // Draw the paths.
        DrawGridMapPaths(graphics);

        // Draw the grid.
        DrawGridMapGrid(graphics);
    }

    /// <summary>This method draws the background on behalf of <see cref="DrawGridMap"/>.</summary>
    /// <param name="graphics">The <see cref="Graphics"/> instance to draw on.</param>
    private void DrawGridMapBackground(Graphics graphics)
    {
        // Use a hatch brush.
        HatchBrush hatchBrush = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.LightGray, Color.White);

        foreach (Swatch cell in myGridCells)
        {
            if (cell.Brush is null || cell.Bounds.IsEmpty)
            {
                continue;
            }

            graphics.FillRectangle(hatchBrush, cell.Bounds);
            graphics.FillRectangle(cell.Brush, cell.Bounds);
        }
        hatchBrush.Dispose();
    }

    /// <summary>This method draws the paths on behalf of <see cref="DrawGridMap"/>.</summary>
    /// <param name="graphics">The <see cref="Graphics"/> instance to draw on.</param>
    private void DrawGridMapPaths(Graphics graphics)
    {
        // Use a white pen.
        Pen whitePen = new Pen(Color.White, 4);

        foreach (Swatch cell in myGridCells)
        {
            if (cell.IsHovered && !cell.Bounds.IsEmpty)
            {
                graphics.DrawRectangle(whitePen, cell.Bounds.X, cell.Bounds.Y, cell.Bounds.Width, cell.Bounds.Height);
            }
        }

        // Center cell: column 3 / 2 = 1, row 9 / 2 = 4, so index 1 + 4 * 3 = 13.
        Swatch emphasis = myGridCells[(columnCount / 2) + ((rowCount / 2) * columnCount)];
        if (!emphasis.Bounds.IsEmpty)
        {
            graphics.DrawRectangle(whitePen, emphasis.Bounds.X, emphasis.Bounds.Y, emphasis.Bounds.Width, emphasis.Bounds.Height);
        }
        whitePen.Dispose();
    }

    /// <summary>This method draws the grid on behalf of <see cref="DrawGridMap"/>.</summary>
    /// <param name="graphics">The <see cref="Graphics"/> instance to draw on.</param>
    private void DrawGridMapGrid(Graphics graphics)
    {
        Pen  blackPen = Pens.Black;

        foreach (GridLine row in myGridRowLines)
        {
            // Right - 1 keeps the line inside the rectangle.
            graphics.DrawLine(blackPen, myGridRectangle.Left, row.Position, myGridRectangle.Right - 1, row.Position);
        }
        foreach (GridLine col in myGridColumnLines)
        {
            graphics.DrawLine(blackPen, col.Position, myGridRectangle.Top, col.Position, myGridRectangle.Bottom - 1);
        }
    }

    /// <summary>This method redraws me when the mouse debouncer fires.</summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="args">An <see cref="EventArgs"/> instance that contains the event data.</param>
    private void HandleMouseDebouncerTick(object sender, EventArgs args)
    {
        Invalidate();
    }

    /// <summary>This method handles mouse move and mouse down events. The goal is
    /// to update to correct highlight state of the color elements and also to
    /// notify event subscribers when the color changes.</summary>
    /// <param name="args">The <see cref="MouseEventArgs"/> instance that describes the event.</param>
    /// <param name="isMouseDown">True if a mouse button was pressed.</param>
    private void MouseDebounce(MouseEventArgs args, bool isMouseDown)
    {
        // To avoid multiple bitmap creation and drawing, record the
        // notion of changes and do nothing if there are no changes.
        bool isChanged = false;
        Point location = args.Location;

        // Handle the "From Color Spectrum" items.
        if (!myColorRectangle.IsEmpty && myColorRectangle.Contains(location))
        {
            foreach (Ring pieceType in myPieceTypes)
            {
                int pieceCount = pieceType.Segments.Count;
                for (int i = 0; i < pieceCount; i++)
                {
                    WheelSegment piece = pieceType.Segments[i];

                    // Highlight the colors.
                    if (piece.HitPolygon == null)
                    {
                        continue;
                    }
                    PointF innerStart = piece.InnerArc[0];
                    PointF outerEnd = piece.OuterArc[0];
                    // InnerArc[0] is the start angle at the inner radius, and OuterArc[0] is the
                    // end angle at the outer radius. These are the two opposite corners of the
                    // segment.
                    if (LocationInPolygon(location, myColorCenter, innerStart, outerEnd))
                    {
                        if (!piece.IsHovered)
                        {
                            isChanged = true;
                            piece.IsHovered = true;
                        }

                        if (isMouseDown)
                        {
                            if (args.Button != MouseButtons.None)
                            {
                                // Update the color center.
                                myMouseDebouncer.Cancel();
                                // This rotates the wheel so the clicked segment's position becomes
                                // the home of segment 0. For i = 3 of 12 it adds 90 degrees.
                                // SelectColor then puts the picked color in segment 0 at that
                                // angle.
                                myColorAngle += (360 * i) / pieceCount;
                                if (myColorAngle > 360)
                                {
                                    myColorAngle -= 360;
                                }

                                // React to the color selection.
                                SelectColor(piece.SegmentColor);
                                OnColorChanged();
                                // Return so that one press picks only one color. The rebuild has
                                // already cleared hover state and restarted the debouncer.
                                return;
                            }
                        }

                        // Skip the un-hover step below for the segment under the mouse.
                        continue;
                    }

                    if (piece.IsHovered)
                    {
                        isChanged = true;
                        piece.IsHovered = false;
                    }
                }
            }
        }
        else
        {
            foreach (Ring pieceType in myPieceTypes)
            {
                foreach (WheelSegment piece in pieceType.Segments)
                {
                    if (piece.IsHovered)
                    {
                        piece.IsHovered = false;
                        isChanged = true;
                    }
                }
            }
        }

        // Handle the "From Color Grid" items.
        if (!myGridRectangle.IsEmpty && myGridRectangle.Contains(location))
        {
            foreach (Swatch cell in myGridCells)
            {
                if (cell.Bounds.IsEmpty)
                {
                    continue;
                }

                bool isInCell = cell.Bounds.Contains(location);
                if (isInCell != cell.IsHovered)
                {
                    cell.IsHovered = isInCell;
                    isChanged = true;
                }

                if (isInCell && isMouseDown && args.Button != MouseButtons.None)
                {
                    // React to the color selection.
                    myMouseDebouncer.Cancel();
                    SelectColor(cell.SwatchColor);
                    OnColorChanged();
                    return;
                }
            }
        }
        else
        {
            foreach (Swatch cell in myGridCells)
            {
                if (cell.IsHovered)
                {
                    cell.IsHovered = false;
                    isChanged = true;
                }
            }
        }

        // Moves that stay within the same piece change nothing and cause no repaint.
        if (isChanged)
        {
            myMouseDebouncer.Restart();
        }
    }
    /// <summary>This method checks the layout.</summary>
    private void DesignMe()
    {

        #region Design the big rest of the map.

        // Design the color circles.
        double width = Math.Min(ClientSize.Width, ClientSize.Height);
        // Example: a 400 x 200 client gives width 200, margin 10 and radius 90, so the center is
        // (100, 100) and the rectangle is (10, 10, 180, 180).
        double margin = 0.05 * width;
        double diameter = 0.9 * width;
        double radius = 0.5 * diameter;

        double centerX = margin + radius;
        double centerY = margin + radius;
        myColorCenter = new Point((int)centerX, (int)centerY);
        myColorRectangle = new Rectangle((int)(myColorCenter.X - radius), (int)(myColorCenter.Y - radius), (int)(2 * radius), (int)(2 * radius));

        // Design the grid cells.
        double gridTop = margin * 2;
        // Continuing the example: rows span 20..180, so rowHeight is about 17.8. The grid starts
        // at 190 + 20 = 210. The column width is min(23.1, (400 - 10 - 210) / 3 = 60) = 23.1,
        // raised to 30. The grid then ends at 300.
        double gridBottom = ClientSize.Height - (2 * margin);
        double rowHeight = (gridBottom - gridTop) / rowCount;
        double gridLeft = myColorRectangle.Right + (2 * margin);
        double columnWidth = Math.Max(30, Math.Min(1.3 * rowHeight, (ClientSize.Width - margin - gridLeft) / columnCount));
        double gridRight = gridLeft + (columnCount * columnWidth);
        // Columns are at least 30 wide, so if the grid does not fit it is dropped entirely and
        // only the wheel is drawn.
        if (gridRight > ClientSize.Width - margin)
        {
            myGridRectangle = Rectangle.Empty;
        }
        else
        {
            myGridRectangle = new Rectangle((int)gridLeft, (int)gridTop, (int)(gridRight - gridLeft), (int)(gridBottom - gridTop));
        }

        // Center the drawing.
        int left = myColorRectangle.Left;
        int top = myColorRectangle.Top;
        int right = myColorRectangle.Right;
        int bottom = myColorRectangle.Bottom;
        if (!myGridRectangle.IsEmpty)
        {
            right = myGridRectangle.Right;
        }
        // This centers the combined wheel-and-grid box. In the example, left 10 and right 300 give
        // offsetX = (400 - 310) / 2 = 45, and top 10 and bottom 190 give offsetY = 0.
        int offsetX = (ClientSize.Width - (left + right)) / 2;
        int offsetY = (ClientSize.Height - (top + bottom)) / 2;
        myColorRectangle.X += offsetX;
        myColorRectangle.Y += offsetY;
        myColorCenter.X += offsetX;
        myColorCenter.Y += offsetY;
        if (!myGridRectangle.IsEmpty)
        {
            myGridRectangle.X += offsetX;
            myGridRectangle.Y += offsetY;
        }

        #endregion

        // Create the stuff needed to draw the colors.
        DesignColorMap();

        // Create the grid stuff.
        DesignGridMap();
    }

    /// <summary>This method checks the layout of the color rings on behalf of <see cref="DesignMe"/>.</summary>
    private void DesignColorMap()
    {
        // Exit if not the right size.
        if (myColorRectangle.IsEmpty)
        {
            return;
        }

        // Design the "liners".
        double centerX = myColorCenter.X;
        double centerY = myColorCenter.Y;
        // Width / 2 is integer division, so 181 gives 90.
        double R = myColorRectangle.Width / 2;

        double totalAngle = 0;
        int sections;
        double innerRadians;
        double outerRadians;
        List<PointF> innerPoints;
        int stepsI;
        List<PointF> outerPoints;
        int stepsO;
        double x;
        double y;
        List<PointF> outline;
        foreach (Ring pieceType in myPieceTypes)
        {
            // Backing off half of 360 / count centers segment 0 on myColorAngle, provided segments
            // are 360 / count wide starting at 0. With 12 segments, -90 becomes -105. Screen y
            // grows downward, so -90 points straight up.
            totalAngle = myColorAngle - (360d / (2 * pieceType.Segments.Count));

            sections = pieceType.Segments.Count;
            for (int i = 0; i < sections; i++)
            {
                WheelSegment piece = pieceType.Segments[i];

                // Create the "inside wall" of the piece.
                stepsI = (int)Math.Max(2, piece.EndAngle - piece.StartAngle);
                innerPoints = new List<PointF>();
                for (int j = 0; j <= stepsI; j++)
                {
                    innerRadians = (totalAngle + piece.StartAngle + ((piece.EndAngle - piece.StartAngle) * j / stepsI)) * 2 * Math.PI / 360;
                    x = centerX + (R * Math.Cos(innerRadians) * pieceType.InnerRatio);
                    y = centerY + (R * Math.Sin(innerRadians) * pieceType.InnerRatio);
                    innerPoints.Add(new PointF((float)x, (float)y));
                }

                // Create the "outside wall" of the piece.
                stepsO = (int)Math.Max(2, piece.EndAngle - piece.StartAngle);
                outerPoints = new List<PointF>();
                // The outer wall runs from end to start, so the inner points followed by the outer
                // points trace the outline without crossing.
                for (int j = stepsO; j >= 0; --j)
                {
                    outerRadians = (totalAngle + piece.StartAngle + ((piece.EndAngle - piece.StartAngle) * j / stepsO)) * 2 * Math.PI / 360;
                    x = centerX + (R * Math.Cos(outerRadians) * pieceType.OuterRatio);
                    y = centerY + (R * Math.Sin(outerRadians) * pieceType.OuterRatio);
                    outerPoints.Add(new PointF((float)x, (float)y));
                }

                outline = new List<PointF>();
                outline.AddRange(innerPoints);
                outline.AddRange(outerPoints);

                // The hit test and the liner drawing depend on this orientation: InnerArc goes start
                // to end at the inner radius, and OuterArc goes end to start at the outer radius.
                piece.InnerArc = innerPoints.ToArray();
                piece.OuterArc = outerPoints.ToArray();
                piece.HitPolygon = outline.ToArray();
            }
        }
    }

    /// <summary>This method checks the layout of the grid on behalf of <see cref="DesignMe"/>.</summary>
    private void DesignGridMap()
    {
        // Exit if not the right size.
        if (myGridRectangle.IsEmpty)
        {
            return;
        }

        // Design the grid lines.
        foreach (GridLine lineRow in myGridRowLines)
        {
            // Scaling by Height - 1 puts fraction 1.0 on the last row inside the rectangle. Height
            // 160 gives Top + 159.
            lineRow.Position = (int)(myGridRectangle.Top + (lineRow.Fraction * (myGridRectangle.Height - 1)));
        }
        foreach (GridLine lineCol in myGridColumnLines)
        {
            lineCol.Position = (int)(myGridRectangle.Left + (lineCol.Fraction * (myGridRectangle.Width - 1)));
        }

        // Design the grid orientation.
        int cellIndex = 0;
        for (int row = 0; row < rowCount; row++)
        {
            for (int col = 0; col < columnCount; col++)
            {
                Swatch cell = myGridCells[cellIndex];
                cell.Bounds = new RectangleF();
                // Each cell spans from line col to line col + 1. Both come from the same integer
                // positions, so cells tile without gaps.
                cell.Bounds.X = myGridColumnLines[col].Position;
                cell.Bounds.Width = myGridColumnLines[col + 1].Position - myGridColumnLines[col].Position;
                cell.Bounds.Y = myGridRowLines[row].Position;
                cell.Bounds.Height = myGridRowLines[row + 1].Position - myGridRowLines[row].Position;
                ++cellIndex;
            }
        }
    }
    #endregion

    #region Utility
    /// <summary>This method checks to see if the candidate is inside the region.</summary>
    /// <param name="candidate">The stuff to look for.</param>
    /// <param name="center">The center of the circle.</param>
    /// <param name="start">The center of wedge center.</param>
    /// <param name="stop">The center of wedge edge.</param>
    /// <returns>True if we think the point is in the region.</returns>
    private bool LocationInPolygon(Point candidate, Point center, PointF start, PointF stop)
    {
        double lenCenterToCandidate = Math.Sqrt(
            ((candidate.X - center.X) * (candidate.X - center.X)) +
            ((candidate.Y - center.Y) * (candidate.Y - center.Y))
        );
        double lenCenterToStart = Math.Sqrt(
            ((start.X - center.X) * (start.X - center.X)) +
            ((start.Y - center.Y) * (start.Y - center.Y))
        );
        double lenCenterToStop = Math.Sqrt(
            ((stop.X - center.X) * (stop.X - center.X)) +
            ((stop.Y - center.Y) * (stop.Y - center.Y))
        );

        // Note that quick exit for "outside circles."
        if (lenCenterToCandidate < lenCenterToStart || lenCenterToCandidate > lenCenterToStop)
        {
            return false;
        }

        // Knowing the lengths between all three points, we can find
        // the angles between the points.
        double a = AngleFromRadiusLengths(center, start, candidate);
        double b = AngleFromRadiusLengths(center, stop, candidate);
        double c = AngleFromRadiusLengths(center, stop, start);
        // The candidate lies inside the wedge when the angle start-to-candidate plus
        // candidate-to-stop equals start-to-stop, within 0.0001 radians. This holds only for
        // wedges narrower than 180 degrees.
        if (a + b - c < .0001)
        {
            return true;
        }

        return false;
    }

    /// <summary>This method gets the angle between points of an triangle.</summary>
    /// <param name="center">Circle outside vertex.</param>
    /// <param name="a">Vertex for end of leg.</param>
    /// <param name="b">Vertex for end of leg.</param>
    /// <returns>Angle in radians at the center.</returns>
    private double AngleFromRadiusLengths(Point center, PointF a, PointF b)
    {
        // We need three sides of a triangle to do this.
        double lenAB = Math.Sqrt(
            ((a.X - b.X) * (a.X - b.X)) +
            ((a.Y - b.Y) * (a.Y - b.Y))
        );
        double lenAC = Math.Sqrt(
            ((center.X - a.X) * (center.X - a.X)) +
            ((center.Y - a.Y) * (center.Y - a.Y))
        );
        double lenBC = Math.Sqrt(
            ((b.X - center.X) * (b.X - center.X)) +
            ((b.Y - center.Y) * (b.Y - center.Y))
        );

        // This is the law of cosines. The 1e-07 floor avoids dividing by zero when a point sits on
        // the center.
        return Math.Acos(((lenAC * lenAC) + (lenBC * lenBC) - (lenAB * lenAB)) / Math.Max(1e-07, 2 * lenAC * lenBC));
    }

    /// <summary>This method gets the angle between points of an triangle.</summary>
    /// <param name="center">Circle outside vertex.</param>
    /// <param name="a">Vertex for end of leg.</param>
    /// <param name="b">Vertex for end of leg.</param>
    /// <returns>Angle in radians.</returns>
    private double AngleFromRadiusLengths(Point center, PointF a, Point b)
    {
        return AngleFromRadiusLengths(center, a, new PointF(b.X, b.Y));
    }
    #endregion

    #region CLASS: WheelSegment
    /// <summary>This class defines a piece of the color wheel.</summary>
    private sealed class WheelSegment
    {
        /// <summary>Inside angle in decimal degree.</summary>
        public double StartAngle;

        /// <summary>Drawing brush for color.</summary>
        public Brush Brush;

        /// <summary>Outside angle in decimal degree.</summary>
        public double EndAngle = 16;

        /// <summary>Is mouse hovering.</summary>
        public bool IsHovered;

        /// <summary>Drawing liner one.</summary>
        public PointF[] InnerArc;

        /// <summary>Drawing liner two.</summary>
        public PointF[] OuterArc;

        /// <summary>Drawing path.</summary>
        public PointF[] HitPolygon;

        /// <summary>Color to use.</summary>
        public Color SegmentColor = Color.Empty;
    }
    #endregion

    #region CLASS: SegmentList
    /// <summary>This class holds the pieces of one ring.</summary>
    private sealed partial class SegmentList
        : List<WheelSegment>
    {
    }
    #endregion

    #region CLASS: Ring
    /// <summary>This class defines a ring of the color circle.</summary>
    private sealed class Ring
    {
        public double InnerRatio = .4;
        public double OuterRatio = .7;
        public SegmentList Segments = new SegmentList();

        /// <summary>Create a <see cref="Ring"/> instance empty.</summary>
        public Ring()
        {
        }

        /// <summary>Create a <see cref="Ring"/> instance.</summary>
        /// <param name="innerRatio">Inside radial percent of full circle.</param>
        /// <param name="outerRatio">Outside radial percent of full circle.</param>
        public Ring(double innerRatio, double outerRatio, double start, double stop, int octave, int count)
        {
            InnerRatio = innerRatio;
            OuterRatio = outerRatio;

            Segments.Create(start, stop, octave, count);
        }
    }
    #endregion

    #region CLASS: RingList
    /// <summary>This class holds all the rings.</summary>
    private sealed class RingList
        : List<Ring>
    {
    }
    #endregion

    #region CLASS: GridLine
    /// <summary>This class holds the positions of the lines in the mini chart.</summary>
    private sealed class GridLine
    {
        /// <summary>Relative position: 0.0=left/top, 1.0=right/bottom.</summary>
        public double Fraction;

        /// <summary>Screen position.</summary>
        public int Position;
    }
    #endregion

    #region CLASS: GridLineList
    /// <summary>This class holds all the stuff.</summary>
    private sealed partial class GridLineList
        : List<GridLine>
    {
    }
    #endregion

    #region CLASS: Swatch
    /// <summary>This class holds one color.</summary>
    private sealed class Swatch
    {
        /// <summary>Drawing brush.</summary>
        public Brush Brush;

        /// <summary>Highlight state.</summary>
        public bool IsHovered;

        /// <summary>Drawing color.</summary>
        public Color SwatchColor = Color.Empty;

        /// <summary>Drawing rectangle.</summary>
        public RectangleF Bounds = RectangleF.Empty;
    }
    #endregion

    #region CLASS: SwatchList
    /// <summary>This class holds all the stuff.</summary>
    private sealed class SwatchList
        : List<Swatch>
    {
        /// <summary>This method creates the <see cref="Swatch"/> instances of the grid.</summary>
        /// <param name="numberColumns">The number of columns wide.</param>
        /// <param name="numberRows">The number of rows high.</param>
        public void ResizeGrid(int numberColumns, int numberRows)
        {
            // Clear first so that resizing replaces the cells instead of appending to them.
            Clear();
            for (int row = 0; row < numberRows; row++)
            {
                for (int col = 0; col < numberColumns; col++)
                {
                    Add(new Swatch());
                }
            }
        }
    }
    #endregion

    #region Private Data Members
    private readonly RingList myPieceTypes = new RingList();
    private readonly GridLineList myGridRowLines = new GridLineList();
    private readonly GridLineList myGridColumnLines = new GridLineList();
    private readonly SwatchList myGridCells = new SwatchList();
    private readonly Debouncer myMouseDebouncer = new Debouncer(50);
    private EventHandler myColorChanged;
    protected Color SelectedColor = Color.Black;
    private bool myFocusOnClick = true;
    private Rectangle myColorRectangle = Rectangle.Empty;
    private Point myColorCenter = Point.Empty;
    /// <summary>
    /// -90 degrees points up on screen, so segment 0 starts at the top.
    /// </summary>
    private double myColorAngle = -90;
    /// <summary>
    /// The center cell is (columnCount / 2, rowCount / 2). Odd counts give a true center: for 3 x 9
    /// that is (1, 4).
    /// </summary>
    private int columnCount = 3;
    private int rowCount = 9;
    private Rectangle myGridRectangle = Rectangle.Empty;
    #endregion
}
