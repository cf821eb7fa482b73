using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// 統一された Microsoft Office ツールバー、メニュー、およびステータス バーを表現する、<see cref="T:System.Windows.Forms.ProfessionalColorTable"/> を表します。
/// デザインを指定
/// </summary>
public sealed class TransparentColorTable : ProfessionalColorTable {
    #region コンストラクタ

    /// <summary>コンストラクタ</summary>
    public TransparentColorTable() {
    }

    #endregion

    #region 公開プロパティ

    /// <summary>オーバーフロー ボタンの開始色</summary>
    /// <value>オーバーフロー ボタンの開始色。</value>
    /// <returns>オーバーフロー ボタンの開始色。</returns>
    public override Color OverflowButtonGradientBegin {
        // All gradient colours are transparent so the strip shows the parent's back colour instead
        // of the Office gradient.
        get {
            return Color.Transparent;
        }
    }

    /// <summary>オーバーフロー ボタンの終了色</summary>
    /// <value>オーバーフロー ボタンの終了色。</value>
    /// <returns>オーバーフロー ボタンの終了色。</returns>
    public override Color OverflowButtonGradientEnd {
        get {
            return Color.Transparent;
        }
    }

    /// <summary>オーバーフロー ボタンの中間色</summary>
    /// <value>オーバーフロー ボタンの中間色。</value>
    /// <returns>オーバーフロー ボタンの中間色。</returns>
    public override Color OverflowButtonGradientMiddle {
        get {
            return Color.Transparent;
        }
    }

    /// <summary>ツールストリーム背景色</summary>
    /// <value>ツール ストリーム背景の色</value>
    /// <returns>ツール ストリーム背景の色</returns>
    public override Color ToolStripDropDownBackground {
        get {
            return Color.Transparent;
        }
    }

    /// <summary>ToolStrip の開始色</summary>
    /// <value>ツール バーの開始色</value>
    /// <returns>ツール バーの開始色</returns>
    public override Color ToolStripGradientBegin {
        get {
            return Color.Transparent;
        }
    }

    /// <summary>ToolStrip の終了色</summary>
    /// <value>ツール バーの終了色。</value>
    /// <returns>ツール バーの終了色。</returns>
    public override Color ToolStripGradientEnd {
        get {
            return Color.Transparent;
        }
    }

    /// <summary>ToolStrip の中間色</summary>
    /// <value>ツール バーの中間色</value>
    /// <returns>ツール バーの中間色</returns>
    public override Color ToolStripGradientMiddle {
        get {
            return Color.Transparent;
        }
    }

    #endregion
}

/// <summary>
/// 統一された Microsoft Office ツール バーを表現する、<see cref="T:System.Windows.Forms.ToolStripProfessionalRenderer"/> を表します。
/// レンダリング方法を指定
/// </summary>
public sealed class PlainToolStripRenderer : ToolStripProfessionalRenderer {
    #region コンストラクタ

    /// <summary>新しいインスタンス</summary>
    public PlainToolStripRenderer() {
        ColorTable.UseSystemColors = true;
        RoundedEdges = false;
    }

    #endregion

    #region クラスメソッド

    /// <summary>
    /// 適切な <see cref="M:System.Windows.Forms.ToolStripRenderer.RenderToolStripBackground(System.Windows.Forms.ToolStripRenderEventArgs)"/> イベントを発生させます。
    /// <see cref="M:System.Windows.Forms.ToolStripProfessionalRenderer.RenderToolStripBackground(System.Windows.Forms.ToolStripRenderEventArgs)"/> メソッドをオーバーライドすると、ツールストラップの背景レンダリングをカスタマイズできます。
    /// </summary>
    /// <param name="e"><see cref="T:System.Windows.Forms.ToolStripRenderEventHandler"/> にアタッチされたイベント ハンドラ デリゲートに渡す、<see cref="T:System.Windows.Forms.ToolStripRenderEventArgs"/>。</param>
    protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e) {
        // ツールストラン以外は、元の処理を実施
        if (e.ToolStrip.GetType() != typeof(ToolStrip)) {
            base.OnRenderToolStripBackground(e);
            return;
        }

        // 背景色をクリア
        Rectangle rc = e.ToolStrip.ClientRectangle;
        e.Graphics.FillRectangle(SystemBrushes.Control, rc);
    }

    /// <summary>
    /// 適切な <see cref="M:System.Windows.Forms.ToolStripRenderer.RenderToolStripBorder(System.Windows.Forms.ToolStripRenderEventArgs)"/> イベントを発生させます。
    /// <see cref="M:System.Windows.Forms.ToolStripProfessionalRenderer.RenderToolStripBorder(System.Windows.Forms.ToolStripRenderEventArgs)"/> メソッドをオーバーライドすると、ツールストラップの境界線のレンダリングをカスタマイズできます。
    /// </summary>
    /// <param name="e"><see cref="T:System.Windows.Forms.ToolStripRenderEventHandler"/> にアタッチされたイベント ハンドラ デリゲートに渡す、<see cref="T:System.Windows.Forms.ToolStripRenderEventArgs"/>。</param>
    protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e) {
        // ツールストラン以外は、元の処理を実施
        if (e.ToolStrip.GetType() != typeof(ToolStrip)) {
            base.OnRenderToolStripBorder(e);
            return;
        }

        // 境界線を表示
        Rectangle rc = e.ToolStrip.ClientRectangle;
        // Two lines give an etched edge: shadow one pixel above the highlight at the bottom of the
        // client area.
        e.Graphics.DrawLine(SystemPens.ButtonShadow, rc.Left, rc.Bottom - 2, rc.Right, rc.Bottom - 2);
        e.Graphics.DrawLine(SystemPens.ButtonHighlight, rc.Left, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
    }

    #endregion
}

/// <summary>
/// 統一された Microsoft Office ツール バーを表現する、<see cref="T:System.Windows.Forms.ToolStripProfessionalRenderer"/> を表します。
/// レンダリング方法を指定
/// </summary>
public sealed class BackgroundToolStripRenderer : ToolStripProfessionalRenderer {
    private Color StripBackColor = SystemColors.Control;

    /// <summary>コンストラクタ</summary>
    /// <param name="StripBackColor">ストリップの背景色</param>
    public BackgroundToolStripRenderer(Color StripBackColor)
        : base(new TransparentColorTable()) {
        this.StripBackColor = StripBackColor;
        RoundedEdges = false;
        ColorTable.UseSystemColors = true;
    }

    /// <summary>描画色を変更</summary>
    /// <param name="e">描画イベント</param>
    protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e) {
        // Non-drop-down strips get no border at all; drop-down menus keep the default border.
        if (!e.ToolStrip.IsDropDown) {
            e.Graphics.ResetClip();
            return;
        }
        base.OnRenderToolStripBorder(e);
    }

    /// <summary>背景描画！</summary>
    /// <param name="e">描画イベント</param>
    protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e) {
        // The stored colour is reapplied on every paint so the strip matches the colour captured
        // when the renderer was created.
        e.ToolStrip.BackColor = StripBackColor;
        base.OnRenderToolStripBackground(e);
    }
}
