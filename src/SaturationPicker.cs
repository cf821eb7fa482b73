/*
 * Draws a square in which x maps to hue 0–360 and y maps to saturation from 100 at the top to 0 at
 * the bottom, always at full HSV value. The square is rendered pixel by pixel into a cached
 * bitmap, which is rebuilt only when the client size changes. Pressing or dragging the mouse picks
 * the color under the pointer, keeps the existing alpha, stores the position and raises
 * ColorChanged. SetSelectedColor sets the position to the never sentinel, so the next paint works
 * out the marker position from the color itself.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

/// <summary>
/// 色相と彩度を四角形表示する
/// Hue（色相）0～360 Saturation（彩度）0～100
/// </summary>
public sealed class SaturationPicker : ColorControlBase {
    #region コンストラクタ

    /// <summary>コンストラクタ</summary>
    public SaturationPicker() {
    }

    #endregion

    #region 定数変数

    /// <summary>ピッカー位置がまだ求められていないことを示す値</summary>
    private static Point never = new Point(-1000, -1000);

    #endregion

    #region 変数

    /// <summary>色変更イベント</summary>
    private EventHandler colorChanged;

    /// <summary>色相と彩度の描画済み画像</summary>
    private Bitmap buffer;

    /// <summary>選択色</summary>
    private Color color = Color.White;

    /// <summary>ピッカー位置</summary>
    private Point location = never;

    #endregion

    #region イベント処理

    /// <summary>色変更イベントのハンドラを追加</summary>
    /// <param name="handler">ハンドラ</param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddColorChangedHandler(EventHandler handler) {
        // Synchronized locks on this instance. ColorChanged passes null as its EventArgs.
        colorChanged += handler;
    }

    /// <summary>色変更イベントのハンドラを削除</summary>
    /// <param name="handler">ハンドラ</param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveColorChangedHandler(EventHandler handler) {
        colorChanged -= handler;
    }

    /// <summary>色変更イベント</summary>
    private void OnColorChanged() {
        if (colorChanged != null)
            colorChanged(this, null);
    }

    #endregion

    #region 公開メソッド

    /// <summary>色の取得</summary>
    /// <returns>選択色</returns>
    public Color GetSelectedColor() {
        return color;
    }

    /// <summary>色の設定</summary>
    /// <param name="value">選択色</param>
    public void SetSelectedColor(Color value) {
        color = value;
        // Setting the sentinel makes DrawPointer work out the marker position from the new color
        // on the next paint.
        location = never;
        Invalidate();
    }

    #endregion

    #region 仮想メンバ

    /// <summary>高解像度描画</summary>
    /// <param name="g">イメージ描画デファイス</param>
    protected override void PaintControl(Graphics g) {
        try {
            // A client area of zero size has nothing to draw.
            if (ClientSize.Width < 1 || ClientSize.Height < 1) {
                return;
            }
            DrawHueBitmap(g);
            DrawPointer(g);
        } catch {
        }
    }

    /// <summary>マウスボタン下げ！</summary>
    /// <param name="e">マウスボタン</param>
    protected override void OnMouseDown(MouseEventArgs e) {
        base.OnMouseDown(e);
        if (!MouseEnabled) return;
        PickColor(e);
    }

    /// <summary>マウス移動！</summary>
    /// <param name="e">マウスボタン</param>
    protected override void OnMouseMove(MouseEventArgs e) {
        base.OnMouseMove(e);
        if (!MouseEnabled) return;
        PickColor(e);
    }

    #endregion

    #region 実装

    /// <summary>色相と彩度の画像を描画する（サイズが変わったら作り直す）</summary>
    /// <param name="g">イメージ描画デファイス</param>
    private void DrawHueBitmap(Graphics g) {
        try {
            // The buffer depends on the client size, so a resize throws it away and rebuilds it.
            // The rebuild calls SetPixel for every pixel, which is why the result is cached.
            if (buffer != null && (buffer.Width != ClientSize.Width || buffer.Height != ClientSize.Height)) {
                buffer.Dispose();
                GC.SuppressFinalize(buffer);
                GC.Collect();
                buffer = null;
            }
            if (buffer == null) {
                buffer = new Bitmap(ClientSize.Width, ClientSize.Height);
                for (int y = 0; y < buffer.Height; y++) {
                    for (int x = 0; x < buffer.Width; x++) {
                        buffer.SetPixel(x, y, GetHueColor(x, y));
                    }
                }
            }
            // The cached square is drawn over the whole client rectangle on each paint.
            g.DrawImage(buffer, ClientRectangle);
        } catch {
        }
    }

    /// <summary>ピッカーを描画する</summary>
    /// <param name="g">イメージ描画デファイス</param>
    private void DrawPointer(Graphics g) {
        // Until a buffer exists, the marker's pixel size is unknown.
        if (buffer == null) {
            return;
        }
        int x = location.X;
        int y = location.Y;
        if (location == never) {
            // 選択色から位置を求める
            HsvColor hsv = HsvColor.FromColor(color);
            // This is the inverse of GetHueColor. For a 247×185 buffer, hue 180 gives x = 246 ×
            // 180 / 360 = 123 and saturation 50 gives y = 184 × 50 / 100 = 92. The result is
            // cached in location.
            x = (buffer.Width - 1) * hsv.Hue / 360;
            y = (buffer.Height - 1) * (100 - hsv.Saturation) / 100;
            location.X = x;
            location.Y = y;
        }
        if (location != never) {
            int markScale = 2;
            // GetBrightness returns a lightness from 0 to 1. A black marker is used on light
            // colors and a white one on dark colors, so the marker stays visible.
            Color markColor = color.GetBrightness() > 0.5 ? Color.Black : Color.White;
            using (Pen pen = new Pen(markColor)) {
                g.DrawRectangle(pen, x - markScale, y - markScale, 2 * markScale + 1, 2 * markScale + 1);
            }
        }
    }

    /// <summary>マウス位置の色を選択する</summary>
    /// <param name="e">マウスボタン</param>
    private void PickColor(MouseEventArgs e) {
        if (e.Button == MouseButtons.None || buffer == null) {
            return;
        }
        // The pointer position is clamped to the buffer, so dragging outside the square picks
        // colors along its edge.
        int x = Math.Max(0, Math.Min(buffer.Width - 1, e.X));
        int y = Math.Max(0, Math.Min(buffer.Height - 1, e.Y));
        Color hueColor = GetHueColor(x, y);
        // Only the RGB values are replaced; the alpha the color already had is kept.
        color = Color.FromArgb(color.A, hueColor);
        location = new Point(x, y);
        OnColorChanged();
        Invalidate();
    }

    /// <summary>位置に対応する色を求める</summary>
    /// <param name="x">横位置（色相）</param>
    /// <param name="y">縦位置（彩度）</param>
    /// <returns>色</returns>
    private Color GetHueColor(int x, int y) {
        // Integer mapping. In a 247×185 buffer, (123, 92) gives hue 360 × 123 / 246 = 180 and
        // saturation 100 − 100 × 92 / 184 = 50, with value fixed at 100.
        int hue = 360 * x / (buffer.Width - 1);
        int saturation = 100 - 100 * y / (buffer.Height - 1);
        int value = 100;
        return new HsvColor(hue, saturation, value).ToColor();
    }

    #endregion
}
