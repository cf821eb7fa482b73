/*
 * Shows a bitmap scaled by a zoom percentage over a checkerboard, inside a scrollable area, and
 * marks one selected pixel with a crosshair. ZoomBitmap works out zoomedRect, the scaled image
 * rectangle, whenever the image or zoom changes. OnPaint uses zoomedRect to draw and
 * MouseDownOrMove uses it to map the mouse back to pixels. Pressing, dragging or releasing a mouse
 * button moves the picker, hides the cursor while the button is held, and raises PositionChanged
 * through SetSelectedPoint. Ctrl+wheel zooms in or out by a factor of 1.5.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

/// <summary>変更可能な画像表示エリア</summary>
public sealed class ZoomableImageView : ScrollableControl {
    #region プロパティ

    /// <summary>ビットマップの幅を取得</summary>
    /// <returns>ビットマップの幅を取得</returns>
    public int GetImageWidth() {
        return imageWidth;
    }

    /// <summary>ビットマップの高さを取得</summary>
    /// <returns>ビットマップの高さを取得</returns>
    public int GetImageHeight() {
        return imageHeight;
    }

    /// <summary>ピッカーの位置を取得</summary>
    /// <returns>ピッカーの位置</returns>
    public Point GetSelectedPoint() {
        return pick;
    }

    /// <summary>ピッカーの位置を設定</summary>
    /// <param name="value">ピッカーの位置</param>
    public void SetSelectedPoint(Point value) {
        // With no image, the point goes back to the origin and no event is raised.
        if (editBitmap == null) {
            pick = new Point(0, 0);
            return;
        }
        // The point is clamped to the image. PositionChanged is raised on every call while an
        // image is set, even if the point does not move.
        pick.X = Math.Max(0, Math.Min(value.X, imageWidth - 1));
        pick.Y = Math.Max(0, Math.Min(value.Y, imageHeight - 1));
        OnPositionChanged();
        this.Invalidate();
    }

    /// <summary>ズーム率を取得</summary>
    /// <returns>ズーム率を取得</returns>
    public int GetZoomPercent() {
        return zoom;
    }

    /// <summary>ズーム率を設定</summary>
    /// <param name="value">ズーム率</param>
    public void SetZoomPercent(int value) {
        // The floor is 3%. ZoomBitmap may then change zoom again to fit its size limits.
        zoom = Math.Max(3, value);
        ZoomBitmap();
    }

    #endregion

    #region コンストラクタ

    /// <summary>コンストラクタ</summary>
    public ZoomableImageView() {
        // Painting is double-buffered and redone on resize, because the picture depends on the
        // client size and the scroll offset.
        this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        this.SetStyle(ControlStyles.ResizeRedraw, true);
        this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        this.AutoScroll = true;
    }

    #endregion

    #region イベント処理

    /// <summary>ピッカー位置変更イベントのハンドラを追加</summary>
    /// <param name="handler">ハンドラ</param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddPositionChangedHandler(EventHandler handler) {
        positionChanged += handler;
    }

    /// <summary>ピッカー位置変更イベントのハンドラを削除</summary>
    /// <param name="handler">ハンドラ</param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemovePositionChangedHandler(EventHandler handler) {
        positionChanged -= handler;
    }

    /// <summary>ピッカー位置変更イベント</summary>
    protected void OnPositionChanged() {
        if (positionChanged != null)
            positionChanged(this, null);
    }

    #endregion

    #region 公開メソッド

    /// <summary>編集ビットマップの参照を取得</summary>
    /// <returns>編集ビットマップ</returns>
    public Bitmap GetImage() {
        return editBitmap;
    }

    /// <summary>編集ビットマップの参照を設定</summary>
    /// <param name="value">編集ビットマップ</param>
    public void SetImage(Bitmap value) {
        try {
            // The current bitmap is passed to BitmapHelper.DisposeBitmap before the field is
            // replaced.
            BitmapHelper.DisposeBitmap(ref editBitmap, true);
            editBitmap = value;
            if (editBitmap != null) {
                imageWidth = editBitmap.Width;
                imageHeight = editBitmap.Height;
                // The starting zoom fits the image into about 80% of the client area, between 100%
                // and 1000%. For a 417×277 client and a 32×32 image: min(1042, 692) = 692%. A
                // 1920×1080 image works out to 17%, which is raised to 100%.
                int value_zoom = Math.Min(1000, Math.Min(80 * this.ClientSize.Width / imageWidth, 80 * this.ClientSize.Height / imageHeight));
                zoom = Math.Max(100, value_zoom);
                ZoomBitmap();
                return;
            }
        } catch {
        }
        // For a null image or a failed load, the sizes become 0. ZoomBitmap then returns at once,
        // so the scroll size stays as it was.
        editBitmap = null;
        this.imageHeight = this.imageWidth = 0;
        ZoomBitmap();
    }

    #endregion

    /// <summary>背景ペイント！</summary>
    /// <param name="e">ペイント</param>
    protected override void OnPaintBackground(PaintEventArgs e) { }

    /// <summary>ペイント！</summary>
    /// <param name="e">ペイント</param>
    protected override void OnPaint(PaintEventArgs e) {
        try {
            Graphics g = e.Graphics;
            // AutoScrollPosition is zero or negative, so this transform lets everything below be
            // drawn in content coordinates.
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            // The checkerboard covers the client area or the scrollable content, whichever is
            // larger.
            GraphicsHelper.FillCheckerboard(g, 0, 0,
                Math.Max(this.ClientRectangle.Width, this.AutoScrollMinSize.Width),
                Math.Max(this.ClientRectangle.Height, this.AutoScrollMinSize.Height));
            // A scaled image of 4 px or less on either side is not drawn, and neither is the
            // picker.
            if (editBitmap != null && zoomedRect.Width > 4 && zoomedRect.Height > 4) {
                // Bilinear filtering is used when the image is shrunk. Nearest-neighbor is used
                // when it is enlarged, so each pixel shows as a sharp block.
                g.InterpolationMode = (imageWidth > zoomedRect.Width)
                    ? InterpolationMode.Bilinear
                    : InterpolationMode.NearestNeighbor;
                g.SmoothingMode = SmoothingMode.HighSpeed;
                // HighQuality pixel offset lines up the edges of the nearest-neighbor blocks with
                // zoomedRect. The offset is then reset for the outline and the crosshair.
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                GraphicsHelper.FillCheckerboardRectangle(g, zoomedRect);
                g.DrawImage(editBitmap, zoomedRect);
                g.PixelOffsetMode = PixelOffsetMode.Default;


                // 境界線表示
                g.DrawRectangle(Pens.Black, zoomedRect.Left - 1, zoomedRect.Top - 1, zoomedRect.Width + 1, zoomedRect.Height + 1);

                 // ピッカー表示
                int pickerXZoom = (int)(zoomedRect.Left + zoomedRect.Width * (0.5 + pick.X) / Math.Max(1, imageWidth));
                // The crosshair goes through the center of the selected pixel. For a
                // 100-pixel-wide image drawn 400 px wide at left 3, pick.X = 10 gives 3 + 400 ×
                // 10.5 / 100 = 45.
                int pickerYZoom = (int)(zoomedRect.Top + zoomedRect.Height * (0.5 + pick.Y) / Math.Max(1, imageHeight));
                int markScale = 2;
                Pen pen = new Pen(Color.Black); pen.DashStyle = DashStyle.Dot;
                // Each arm is drawn as a solid white line under a black dotted line, so it shows
                // on any color. The arms stop markScale pixels short of the center, where the
                // square marker goes.
                g.DrawLine(Pens.White, zoomedRect.Left, pickerYZoom, pickerXZoom - markScale, pickerYZoom);
                g.DrawLine(Pens.White, zoomedRect.Right, pickerYZoom, pickerXZoom + markScale, pickerYZoom);
                g.DrawLine(pen, zoomedRect.Left, pickerYZoom, pickerXZoom - markScale - 1, pickerYZoom);
                g.DrawLine(pen, zoomedRect.Right, pickerYZoom, pickerXZoom + markScale + 1, pickerYZoom);
                g.DrawLine(Pens.White, pickerXZoom, zoomedRect.Top, pickerXZoom, pickerYZoom - markScale);
                g.DrawLine(Pens.White, pickerXZoom, zoomedRect.Bottom, pickerXZoom, pickerYZoom + markScale);
                g.DrawLine(pen, pickerXZoom, zoomedRect.Top, pickerXZoom, pickerYZoom - markScale - 1);
                g.DrawLine(pen, pickerXZoom, zoomedRect.Bottom, pickerXZoom, pickerYZoom + markScale + 1);
                pen.Dispose();
                // A white square with a black frame one pixel outside it marks the selected pixel.
                g.DrawRectangle(Pens.White, pickerXZoom - markScale, pickerYZoom - markScale, 2 * markScale, 2 * markScale);
                g.DrawRectangle(Pens.Black, pickerXZoom - markScale - 1, pickerYZoom - markScale - 1, 2 * markScale + 2, 2 * markScale + 2);
            }
        } catch {
        }
    }

    /// <summary>マウス下！</summary>
    /// <param name="e">マウス</param>
    protected override void OnMouseDown(MouseEventArgs e) {
        base.OnMouseDown(e);
        MouseDownOrMove(e);
    }

    /// <summary>マウス上！</summary>
    /// <param name="e">マウス</param>
    protected override void OnMouseUp(MouseEventArgs e) {
        // Mouse-up also goes through the picker logic, so the position where the button is
        // released is picked. Since no button is held then, the cursor is also shown again.
        base.OnMouseUp(e);
        MouseDownOrMove(e);
    }

    /// <summary>マウス移動！</summary>
    /// <param name="e">マウス</param>
    protected override void OnMouseMove(MouseEventArgs e) {
        base.OnMouseMove(e);
        MouseDownOrMove(e);
    }

    /// <summary>マウスフォーカス離れ！</summary>
    /// <param name="e">マウス</param>
    protected override void OnMouseLeave(EventArgs e) {
        base.OnMouseLeave(e);
        // Cursor.Show and Cursor.Hide calls are counted, so isCursorVisible keeps them paired.
        // This restores the cursor if it leaves the control while hidden.
        if (!isCursorVisible) {
            isCursorVisible = true;
            Cursor.Show();
        }
    }

    /// <summary>マウスホイール！</summary>
    /// <param name="e">マウス</param>
    protected override void OnMouseWheel(MouseEventArgs e) {
        if ((ModifierKeys & Keys.Control) == Keys.Control) {
            // Integer steps: 100 → 150 → 225 going in, and 100 → 66 going out. SetZoomPercent then
            // applies the 3% floor and the size limits.
            if ((e.Delta > 0))
                SetZoomPercent(GetZoomPercent() * 15 / 10);
            else
                SetZoomPercent(GetZoomPercent() * 10 / 15);
        } else {
            base.OnMouseWheel(e);
        }
    }

    /// <summary>スクロール</summary>
    /// <param name="se">マウス</param>
    protected override void OnScroll(ScrollEventArgs se) {
        base.OnScroll(se);
        // The drawing depends on the scroll offset, so the control is redrawn after each scroll.
        this.Invalidate();
    }

    /// <summary>編集ビットマップからズーム表示用のビットマップを更新する</summary>
    private void ZoomBitmap() {
        if (editBitmap == null) return;

        // 表示サイズを求める
        double ratio = zoom / 100.0;
        // The larger scaled side is capped at 16000 px. For a 4000×100 image at 1000%, 40000 is
        // too large, so the ratio becomes 4 and the result is 16000×400.
        double zoomedWidth = ratio * imageWidth;
        double zoomedHeight = ratio * imageHeight;

        // 表示サイズは最大16000に制限する
        int max = 16000;
        if (zoomedWidth > max) {
            ratio = Math.Min(ratio, (double)max / imageWidth);
        }
        if (zoomedHeight > max) {
            ratio = Math.Min(ratio, (double)max / imageHeight);
        }
        zoomedWidth = Math.Max(1, ratio * imageWidth);
        zoomedHeight = Math.Max(1, ratio * imageHeight);

        // 最低サイズをチェックする
        int min = 16;
        // The smaller scaled side is raised to at least 16 px. An 8×8 image at 100% becomes ratio
        // 2. This check runs after the cap, so the minimum wins if the two conflict.
        if (zoomedWidth < min) {
            ratio = Math.Max(ratio, (double)min / imageWidth);
        }
        if (zoomedHeight < min) {
            ratio = Math.Max(ratio, (double)min / imageHeight);
        }
        zoomedWidth = Math.Max(1, ratio * imageWidth);
        zoomedHeight = Math.Max(1, ratio * imageHeight);

        // The adjusted ratio is written back (truncated), so GetZoomPercent reports the zoom
        // actually in use.
        zoom = (int)(ratio * 100);
        zoomedRect = new Rectangle(this.Margin.Left, this.Margin.Top, (int)zoomedWidth, (int)zoomedHeight);

        // スクロールバーを更新
        this.SuspendLayout();
        this.AutoScrollOffset = new Point(0, 0);
        // Every zoom change scrolls back to the top-left.
        this.AutoScrollPosition = new Point(0, 0);
        // The extra pixel leaves room for the outline drawn one pixel outside zoomedRect.
        this.AutoScrollMinSize = new Size(zoomedRect.Right + this.Margin.Right + 1, zoomedRect.Bottom + this.Margin.Bottom + 1);
        this.ResumeLayout();
        this.PerformLayout();
        this.Invalidate();
    }

    /// <summary>
    /// マウスボタンが押された状態でマウスを移動したとき
    /// または　マウスボタンが押されたとき
    /// </summary>
    /// <param name="e">マウス</param>
    private void MouseDownOrMove(MouseEventArgs e) {
        // With no image, or no button held, the only job is to make sure the cursor is visible.
        if (editBitmap == null || e.Button == MouseButtons.None) {
            // マウスボタンが押されていない場合
            if (!isCursorVisible) {
                Cursor.Show();
                isCursorVisible = true;
            }
        } else {
            // マウスボタンが押されている場合
            this.Focus();
            // カーソルを隠す
            if (isCursorVisible) {
                Cursor.Hide();
                isCursorVisible = false;
            }

            // 新しいピッカー位置
            int newPickerX = (imageWidth * (e.Location.X - this.AutoScrollPosition.X - zoomedRect.Left))
                    / Math.Max(1, zoomedRect.Width);
            // This is the inverse of the mapping in OnPaint. Subtracting AutoScrollPosition (which
            // is not positive) adds the scroll distance. For a 100 px image drawn 400 px wide at
            // left 3, with no scroll, mouse x 45 gives 100 × 42 / 400 = 10.
            int newPickerY = (imageHeight * (e.Location.Y - this.AutoScrollPosition.Y - zoomedRect.Top))
                    / Math.Max(1, zoomedRect.Height);
            newPickerX = Math.Max(0, Math.Min(imageWidth - 1, newPickerX));
            newPickerY = Math.Max(0, Math.Min(imageHeight - 1, newPickerY));


            // The point is set only when the pixel changes, so a drag within one pixel raises no
            // repeated events.
            if (pick.X != newPickerX || pick.Y != newPickerY) {
                SetSelectedPoint(new Point(newPickerX, newPickerY));
            }
        }
    }
    private EventHandler positionChanged;
    private Bitmap editBitmap;
    private int imageWidth;
    private int imageHeight;
    /// <summary>
    /// The selected pixel in image coordinates. It stays inside the image while an image is set.
    /// </summary>
    private Point pick = new Point(0, 0);
    /// <summary>
    /// The zoom percentage. ZoomBitmap overwrites it with the value it actually applies.
    /// </summary>
    private int zoom = 100;
    /// <summary>
    /// The scaled image rectangle in content coordinates, rebuilt by ZoomBitmap and shared by
    /// painting and hit-testing.
    /// </summary>
    private Rectangle zoomedRect = new Rectangle(0, 0, 100, 100);
    /// <summary>
    /// Tracks whether this control has hidden the cursor, so Show and Hide stay paired.
    /// </summary>
    private bool isCursorVisible = true;
}
