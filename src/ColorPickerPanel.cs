/*
 * Edits a color with two linked controls: a square that picks hue and saturation, and a vertical
 * gradient slider that sets the HSV value (brightness). Both controls write into the inherited
 * baseColor and then call NotifyColorChanged. The slider always takes hue and saturation from the
 * square and replaces only the value. After any change from the square, and after the base color
 * is set from outside, UpdateLightnessSlider redraws the slider's gradient and moves its thumb to
 * match baseColor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>RGB色相と明度設定！</summary>
public sealed class ColorPickerPanel : NamedColorBase {
    private SaturationPicker HueSelector;
    private GradientSlider LightnessSelector;

    /// <summary>コントラクタ</summary>
    public ColorPickerPanel() {
        displayName = ("HueAndLightnessSelector#0fvzvSaM");
        isReadOnly = false;

        // 基本部品作成
        InitializeComponent();

        // 色相更新
        HueSelector.AddColorChangedHandler(new EventHandler(HueSelector_ValueChanged));

        // 明度更新
        LightnessSelector.AddValueChanged(new EventHandler(LightnessSelector_ValueChanged));
    }

    /// <summary>基本色セット後の動作</summary>
    /// <param name="color">基本色</param>
    protected override void OnBaseColorChanged(ColorItem color) {
        // Runs the base handling first, so baseColor already holds the new color when the square
        // and the slider read it.
        base.OnBaseColorChanged(color);
        HueSelector.SetSelectedColor(baseColor);
        UpdateLightnessSlider();
    }

    /// <summary>色相変更！</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント</param>
    private void HueSelector_ValueChanged(object sender, EventArgs e) {
        // The square's picked color becomes the base color, and the slider is then restyled around
        // the new hue.
        baseColor = HueSelector.GetSelectedColor();
        NotifyColorChanged();
        UpdateLightnessSlider();
    }

    /// <summary>明度変更！</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント</param>
    void LightnessSelector_ValueChanged(object sender, EventArgs e) {
        double position = LightnessSelector.GetPosition();
        // Hue and saturation come from the square's color, not from baseColor, so each slider move
        // starts from the square's choice and replaces only Value.
        HsvColor hsb = HsvColor.FromColor(HueSelector.GetSelectedColor());
        // Slider position 0 is the top and gives full value; 1 is the bottom and gives 0. For
        // example, 0.25 gives 100 - 25 = 75, and the result is clamped to 0–100.
        hsb.Value = (int)Math.Min(100.0, Math.Max(0.0, 100.0 - 100.0 * position));
        baseColor = hsb.ToColor();
        NotifyColorChanged();
    }

    /// <summary>明度設定</summary>
    private void UpdateLightnessSlider() {
        HsvColor hsb = HsvColor.FromColor(baseColor);
        int lightness = hsb.Value;

        // The gradient runs from the current hue at full value (stop 0.0, top) to value 0 (stop
        // 1.0, bottom). Both stops keep baseColor's alpha.
        GradientStopList stops = new GradientStopList();
        hsb.Value = 100;
        stops.Add(new GradientStopList.GradientStop(Color.FromArgb(baseColor.GetAlpha(), hsb.ToColor()), 0.0));
        hsb.Value = 0;
        stops.Add(new GradientStopList.GradientStop(Color.FromArgb(baseColor.GetAlpha(), hsb.ToColor()), 1.0));

        LightnessSelector.SetStops(stops);
        // This is the inverse of the mapping in LightnessSelector_ValueChanged: a value of 75 puts
        // the thumb at (100 - 75) / 100 = 0.25.
        LightnessSelector.SetPosition((100 - lightness) / 100.0);
    }

    /// <summary>基本部品生成</summary>
    private void InitializeComponent() {
        LightnessSelector = new GradientSlider();
        HueSelector = new SaturationPicker();
        SuspendLayout();
        // 
        // LightnessSelector
        // 
        LightnessSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Right)));
        LightnessSelector.Location = new System.Drawing.Point(251, 0);
        LightnessSelector.Name = ("trackBar_Lightness");
        LightnessSelector.Size = new System.Drawing.Size(16, 185);
        LightnessSelector.TabIndex = 0;
        LightnessSelector.Text = "ColorLightnessBar#P3TiAyzb";
        LightnessSelector.SetPosition(0.0);
        LightnessSelector.SetVertical(true);
        // 
        // HueSelector
        // 
        HueSelector.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        HueSelector.SetBorderStyle(System.Windows.Forms.Border3DStyle.SunkenOuter);
        HueSelector.Location = new System.Drawing.Point(0, 0);
        HueSelector.Name = ("ColorSquareSelector");
        HueSelector.Size = new System.Drawing.Size(246, 185);
        HueSelector.TabIndex = 1;
        HueSelector.Text = "CSquareSelector";
        //
        // ColorAndBrightnessSelector
        //
        Controls.Add(HueSelector);
        Controls.Add(LightnessSelector);
        Name = ("ColorAndBrightnessSelector");
        Size = new System.Drawing.Size(267, 185);
        ResumeLayout(false);
    }
}
