/*
 * Lets the user load an image file or capture the screen, shows it in a zoomable view, and reads
 * the color of the pixel under a mouse-placed picker. The toolbar has a file button, a
 * desktop-capture button and a zoom menu, and each one acts directly on RectColorSelector. When
 * the picker moves, the pixel's color is stored in the inherited baseColor, then ColorPicked is
 * raised, then NotifyColorChanged is called. ImageLoaded is raised after a file load, including a
 * failed one that clears the image, and after a successful screen capture.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

/// <summary>ズーム表示付きカラーピッカー</summary>
public sealed class ImageViewerForm : NamedColorBase {
    private BorderPanel ZoomablePreview;
    private ZoomableImageView RectColorSelector;
    private ToolStrip ToolStripBase;
    private ToolStripButton ToolStripButtonRefresh;
    private ToolStripButton ToolStripButtonRefreshDesktop;
    private ToolStripDropDownButton ToolStripDropDownButtonMagnification;
    private ToolStripMenuItem ToolStripMenuItemZOOM25;
    private ToolStripMenuItem ToolStripMenuItemZOOM50;
    private ToolStripMenuItem ToolStripMenuItemZOOM100;
    private ToolStripMenuItem ToolStripMenuItemZOOM200;
    private ToolStripMenuItem ToolStripMenuItemZOOM400;
    private ToolStripMenuItem ToolStripMenuItemZOOM1000;
    private ToolStripMenuItem ToolStripMenuItemZOOM2000;
    private EventHandler colorPicked;
    private EventHandler imageLoaded;
    private OpenFileDialog OpenFileDialog_ColorMap;

    /// <summary>コンストラクタ</summary>
    public ImageViewerForm() {
        // The controls are created here, so the handlers below can only be attached after this
        // call.
        InitializeComponent();

        // リフレッシュ
        ToolStripButtonRefresh.Click += (sender, e) => ToolStripButtonRefresh_Click(sender, e);

        // ディスクトップ
        ToolStripButtonRefreshDesktop.Click += (sender, e) => ToolStripButtonRefreshDesktop_Click(sender, e);

        // 倍率
        ToolStripDropDownButtonMagnification.DropDownItemClicked += (sender, e) => ToolStripDropDownButtonMagnification_DropDownItemClicked(sender, e);

        // ピッカー位置変更
        RectColorSelector.AddPositionChangedHandler((sender, e) => RectColorSelector_PositionChanged(sender, e));
    }

    /// <summary>初期化</summary>
    private void InitializeComponent() {
        this.ToolStripBase = new System.Windows.Forms.ToolStrip();
        this.ZoomablePreview = new BorderPanel();
        this.RectColorSelector = new ZoomableImageView();
        this.ToolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
        this.ToolStripButtonRefreshDesktop = new System.Windows.Forms.ToolStripButton();
        this.ToolStripDropDownButtonMagnification = new System.Windows.Forms.ToolStripDropDownButton();
        this.ToolStripMenuItemZOOM25 = new System.Windows.Forms.ToolStripMenuItem();
        this.ToolStripMenuItemZOOM50 = new System.Windows.Forms.ToolStripMenuItem();
        this.ToolStripMenuItemZOOM100 = new System.Windows.Forms.ToolStripMenuItem();
        this.ToolStripMenuItemZOOM200 = new System.Windows.Forms.ToolStripMenuItem();
        this.ToolStripMenuItemZOOM400 = new System.Windows.Forms.ToolStripMenuItem();
        this.ToolStripMenuItemZOOM1000 = new System.Windows.Forms.ToolStripMenuItem();
        this.ToolStripMenuItemZOOM2000 = new System.Windows.Forms.ToolStripMenuItem();
        this.ToolStripBase.SuspendLayout();
        this.ZoomablePreview.SuspendLayout();
        this.SuspendLayout();
        // 
        // ToolStripBase
        // 
        this.ToolStripBase.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.ToolStripBase.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.ToolStripButtonRefresh,
        this.ToolStripButtonRefreshDesktop,
        this.ToolStripDropDownButtonMagnification});
        this.ToolStripBase.Location = new System.Drawing.Point(0, 0);
        this.ToolStripBase.Name = "ToolStripBase";
        this.ToolStripBase.Size = new System.Drawing.Size(419, 25);
        this.ToolStripBase.TabIndex = 1;
        this.ToolStripBase.Text = "toolStrip1";
        // 
        // ZoomablePreview
        // 
        this.ZoomablePreview.SetBorderStyle(System.Windows.Forms.Border3DStyle.Flat);
        this.ZoomablePreview.Controls.Add(this.RectColorSelector);
        this.ZoomablePreview.Dock = System.Windows.Forms.DockStyle.Fill;
        this.ZoomablePreview.Location = new System.Drawing.Point(0, 25);
        this.ZoomablePreview.Name = "ZoomablePreview";
        this.ZoomablePreview.Padding = new System.Windows.Forms.Padding(1);
        this.ZoomablePreview.Size = new System.Drawing.Size(419, 279);
        this.ZoomablePreview.TabIndex = 4;
        // 
        // RectColorSelector
        // 
        this.RectColorSelector.AutoScroll = true;
        this.RectColorSelector.Dock = System.Windows.Forms.DockStyle.Fill;
        this.RectColorSelector.SetImage(null);
        this.RectColorSelector.Location = new System.Drawing.Point(1, 1);
        this.RectColorSelector.Name = "RectColorSelector";
        this.RectColorSelector.SetSelectedPoint(new System.Drawing.Point(0, 0));
        this.RectColorSelector.Size = new System.Drawing.Size(417, 277);
        this.RectColorSelector.TabIndex = 0;
        this.RectColorSelector.SetZoomPercent(100);
        // 
        // ToolStripButtonRefresh
        // 
        this.ToolStripButtonRefresh.Image = ImageResources.GetImageResource3();
        this.ToolStripButtonRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.ToolStripButtonRefresh.Name = "ToolStripButtonRefresh";
        this.ToolStripButtonRefresh.Size = new System.Drawing.Size(163, 22);
        this.ToolStripButtonRefresh.Text = "最新の画像に取替え";
        // 
        // ToolStripButtonRefreshDesktop
        // 
        this.ToolStripButtonRefreshDesktop.Image = ImageResources.GetImageResource6();
        this.ToolStripButtonRefreshDesktop.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.ToolStripButtonRefreshDesktop.Name = "ToolStripButtonRefreshDesktop";
        this.ToolStripButtonRefreshDesktop.Size = new System.Drawing.Size(153, 22);
        this.ToolStripButtonRefreshDesktop.Text = "ディスクトップ切替え";
        // 
        // ToolStripDropDownButtonMagnification
        // 
        this.ToolStripDropDownButtonMagnification.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        this.ToolStripDropDownButtonMagnification.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.ToolStripMenuItemZOOM25,
        this.ToolStripMenuItemZOOM50,
        this.ToolStripMenuItemZOOM100,
        this.ToolStripMenuItemZOOM200,
        this.ToolStripMenuItemZOOM400,
        this.ToolStripMenuItemZOOM1000,
        this.ToolStripMenuItemZOOM2000});
        this.ToolStripDropDownButtonMagnification.Image = ImageResources.GetImageResource5();
        this.ToolStripDropDownButtonMagnification.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.ToolStripDropDownButtonMagnification.Name = "ToolStripDropDownButtonMagnification";
        this.ToolStripDropDownButtonMagnification.Size = new System.Drawing.Size(68, 22);
        this.ToolStripDropDownButtonMagnification.Text = "表示倍率";
        // 
        // ToolStripMenuItemZOOM25
        // 
        this.ToolStripMenuItemZOOM25.Name = "ToolStripMenuItemZOOM25";
        this.ToolStripMenuItemZOOM25.Size = new System.Drawing.Size(108, 22);
        this.ToolStripMenuItemZOOM25.Text = "25%";
        // 
        // ToolStripMenuItemZOOM50
        // 
        this.ToolStripMenuItemZOOM50.Name = "ToolStripMenuItemZOOM50";
        this.ToolStripMenuItemZOOM50.Size = new System.Drawing.Size(108, 22);
        this.ToolStripMenuItemZOOM50.Text = "50%";
        // 
        // ToolStripMenuItemZOOM100
        // 
        this.ToolStripMenuItemZOOM100.Name = "ToolStripMenuItemZOOM100";
        this.ToolStripMenuItemZOOM100.Size = new System.Drawing.Size(108, 22);
        this.ToolStripMenuItemZOOM100.Text = "100%";
        // 
        // ToolStripMenuItemZOOM200
        // 
        this.ToolStripMenuItemZOOM200.Name = "ToolStripMenuItemZOOM200";
        this.ToolStripMenuItemZOOM200.Size = new System.Drawing.Size(108, 22);
        this.ToolStripMenuItemZOOM200.Text = "200%";
        // 
        // ToolStripMenuItemZOOM400
        // 
        this.ToolStripMenuItemZOOM400.Name = "ToolStripMenuItemZOOM400";
        this.ToolStripMenuItemZOOM400.Size = new System.Drawing.Size(108, 22);
        this.ToolStripMenuItemZOOM400.Text = "400%";
        // 
        // ToolStripMenuItemZOOM1000
        // 
        this.ToolStripMenuItemZOOM1000.Name = "ToolStripMenuItemZOOM1000";
        this.ToolStripMenuItemZOOM1000.Size = new System.Drawing.Size(108, 22);
        this.ToolStripMenuItemZOOM1000.Text = "1000%";
        // 
        // ToolStripMenuItemZOOM2000
        // 
        this.ToolStripMenuItemZOOM2000.Name = "ToolStripMenuItemZOOM2000";
        this.ToolStripMenuItemZOOM2000.Size = new System.Drawing.Size(108, 22);
        this.ToolStripMenuItemZOOM2000.Text = "2000%";
        // 
        // ImageViewerForm
        // 
        this.Controls.Add(this.ZoomablePreview);
        this.Controls.Add(this.ToolStripBase);
        this.Name = "E_ColorPicker";
        this.Size = new System.Drawing.Size(419, 304);
        this.ToolStripBase.ResumeLayout(false);
        this.ToolStripBase.PerformLayout();
        this.ZoomablePreview.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #region イベント処理

    /// <summary>色取得イベントのハンドラを追加する</summary>
    /// <param name="handler">ハンドラ</param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddColorPickedHandler(EventHandler handler) {
        // Synchronized locks on this instance for each add or remove call. The events pass null as
        // their EventArgs.
        colorPicked += handler;
    }

    /// <summary>色取得イベントのハンドラを削除する</summary>
    /// <param name="handler">ハンドラ</param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveColorPickedHandler(EventHandler handler) {
        colorPicked -= handler;
    }

    /// <summary>色取得イベント</summary>
    protected void OnColorPicked() {
        if (colorPicked != null)
            colorPicked(this, null);
    }

    /// <summary>画像読込みイベントのハンドラを追加する</summary>
    /// <param name="handler">ハンドラ</param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddImageLoadedHandler(EventHandler handler) {
        imageLoaded += handler;
    }

    /// <summary>画像読込みイベントのハンドラを削除する</summary>
    /// <param name="handler">ハンドラ</param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveImageLoadedHandler(EventHandler handler) {
        imageLoaded -= handler;
    }

    /// <summary>画像読込みイベント</summary>
    protected void OnImageLoaded() {
        if (imageLoaded != null)
            imageLoaded(this, null);
    }

    #endregion

    #region 公開メソッド

    /// <summary>ピッカーの位置を求める</summary>
    /// <returns>ピッカーの位置</returns>
    public Point GetSelectedPoint() {
        // These pass straight through to the view. The view clamps the point, and setting it
        // raises PositionChanged, which in turn picks a color here.
        return RectColorSelector.GetSelectedPoint();
    }

    /// <summary>ピッカーの位置を設定する</summary>
    /// <param name="value">ピッカーの位置</param>
    public void SetSelectedPoint(Point value) {
        RectColorSelector.SetSelectedPoint(value);
    }

    /// <summary>画像を求める</summary>
    /// <returns>画像</returns>
    public Bitmap GetImage() {
        return RectColorSelector.GetImage();
    }

    #endregion

    #region 実装

    /// <summary>背景色の設定変更後の処理を行う</summary>
    /// <param name="e">背景色</param>
    protected override void OnBackColorChanged(EventArgs e) {
        base.OnBackColorChanged(e);
        // The toolbar takes this control's background color, and a new BackgroundToolStripRenderer
        // is built from it so the strip is painted in that color.
        this.ToolStripBase.BackColor = this.BackColor;
        this.ToolStripBase.Renderer = new BackgroundToolStripRenderer(this.ToolStripBase.BackColor);
    }

    /// <summary>リフレッシュ！</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント</param>
    private void ToolStripButtonRefresh_Click(object sender, EventArgs e) {
        // The dialog is created on the first click and kept in the field for later clicks.
        if (OpenFileDialog_ColorMap == null) {
            OpenFileDialog_ColorMap = new OpenFileDialog();
            OpenFileDialog_ColorMap.Title = "色を取得する画像ファイル";
            OpenFileDialog_ColorMap.Filter = "画像ファイル(bmp, png, jpg, gif, emf)|*.bmp;*.png;*.jpg;*.gif;*.emf";
        }

        // If the dialog is cancelled, the current image and color stay as they are.
        if (OpenFileDialog_ColorMap.ShowDialog() != DialogResult.OK) {
            return;
        }

        Bitmap bmp = null;
        try {
            Image img = Image.FromFile(OpenFileDialog_ColorMap.FileName);
            // An image that is not a Bitmap, such as a metafile from an .emf file, is drawn into a
            // new Bitmap of the same size so that GetPixel can be used. The source image is then
            // disposed.
            if (!(img is Bitmap)) {
                bmp = new Bitmap(img.Width, img.Height);
                Graphics g = Graphics.FromImage(bmp);
                g.DrawImage(img, 0, 0, img.Width, img.Height);
                g.Dispose();
                img.Dispose();
            } else {
                bmp = (Bitmap)img;
            }
        } catch {
            // Any load error clears the image. SetImage(null) empties the view, and ImageLoaded is
            // still raised below.
            bmp = null;
        }
        // The view holds the bitmap from here on and returns it through GetImage.
        RectColorSelector.SetImage(bmp);
        OnImageLoaded();
    }

    /// <summary>リフレッシュディスクトップ！</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント</param>
    private void ToolStripButtonRefreshDesktop_Click(object sender, EventArgs e) {
        // ActiveForm is null when none of this application's forms has focus; in that case nothing
        // is hidden.
        Form form = Form.ActiveForm;
        try {
            // The active form, if there is one, is hidden first so it does not appear in its own
            // screen capture.
            if (form != null) form.Hide(); // フォームを非表示にする。
            // The form is hidden, its messages are pumped, the UI thread waits one second, and
            // messages are pumped again. This lets the screen redraw without the form before the
            // copy. The UI does not respond during that second.
            Application.DoEvents(); // フォームの表示が消えるまで処理を中断する。
            System.Threading.Thread.Sleep(1000); // スクリーンショットをとるように処理を猶予する。
            Application.DoEvents(); // 猶予中に落ちないように行う。

            // Takes the bounds of the screen that contains (0,0) and copies that area from the
            // screen origin. Other monitors are not included.
            Rectangle rc = Screen.GetBounds(Point.Empty);
            Bitmap picbmp = new Bitmap(rc.Width, rc.Height);
            Graphics g = Graphics.FromImage(picbmp);
            g.CopyFromScreen(Point.Empty, Point.Empty, rc.Size);
            g.Dispose();
            RectColorSelector.SetImage(picbmp);

            // The form is shown again and ImageLoaded is raised only after a successful capture.
            // The catch only shows the form again.
            if (form != null) form.Show(); // フォームを表示する。
            OnImageLoaded();
        } catch {
            // A failed capture still brings the hidden form back.
            if (form != null) form.Show();
        }
    }

    /// <summary>ズーム！</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント</param>
    private void ToolStripDropDownButtonMagnification_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e) {
        // An item that matches none of the fields falls back to 100%.
        int zoom = 100;
        if (e.ClickedItem == ToolStripMenuItemZOOM25) zoom = 25;
        else if (e.ClickedItem == ToolStripMenuItemZOOM50) zoom = 50;
        else if (e.ClickedItem == ToolStripMenuItemZOOM100) zoom = 100;
        else if (e.ClickedItem == ToolStripMenuItemZOOM200) zoom = 200;
        else if (e.ClickedItem == ToolStripMenuItemZOOM400) zoom = 400;
        else if (e.ClickedItem == ToolStripMenuItemZOOM1000) zoom = 1000;
        else if (e.ClickedItem == ToolStripMenuItemZOOM2000) zoom = 2000;

        // The view may clamp this value or change it when it fits the image size, so the zoom in
        // effect can differ from the menu item.
        RectColorSelector.SetZoomPercent(zoom);
    }

    /// <summary>ピッカー位置変更！</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント</param>
    private void RectColorSelector_PositionChanged(object sender, EventArgs e) {
        // With no image there is no pixel to read, so no event is raised.
        if (RectColorSelector.GetImage() == null) {
            return;
        }
        // The view keeps the selected point inside the image, so GetPixel gets valid coordinates.
        // ColorPicked is raised before the general color-changed notification.
        baseColor = (ColorItem)RectColorSelector.GetImage().GetPixel(
            RectColorSelector.GetSelectedPoint().X, RectColorSelector.GetSelectedPoint().Y);
        OnColorPicked();
        NotifyColorChanged();
    }

    #endregion
}
