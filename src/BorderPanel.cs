/*
 * A panel that draws a 3D border around its client area on top of the normal background, and
 * repaints when the style changes or the panel is resized.
 */
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// 境界線付きパネル
/// </summary>
public sealed class BorderPanel : Panel
{
    private Border3DStyle borderStyle = Border3DStyle.Flat;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public BorderPanel()
    {
        // Without ResizeRedraw, a resize repaints only the newly exposed area, so old border edges
        // would stay drawn.
        this.SetStyle(ControlStyles.ResizeRedraw, true);
    }

    /// <summary>
    /// 境界線スタイル取得
    /// </summary>
    public Border3DStyle GetBorderStyle()
    {
        return this.borderStyle;
    }
    /// <summary>
    /// 境界線スタイル設定
    /// </summary>
    public void SetBorderStyle(Border3DStyle value)
    {
        this.borderStyle = value;
        this.Invalidate();
    }

    /// <summary>
    /// 背景描画
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
        base.OnPaintBackground(e);

        ControlPaint.DrawBorder3D(e.Graphics, this.ClientRectangle, this.GetBorderStyle());
    }
}
