/*
 * Pairs a color panel with a vertical hue slider and keeps both in step with the inherited
 * baseColor. A color set from outside enters through OnBaseColorChanged, which sets the panel's
 * alpha and HSV color and then moves the slider. Edits in the panel move the slider and store the
 * panel color in baseColor. Slider moves replace only the hue of the panel's current color, and
 * baseColor is assigned before NotifyColorChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public sealed class HuePickerPanel : NamedColorBase
{
    private ColorPanel colorPanel;

    private GradientSlider hueSlider;

    public HuePickerPanel()
    {
        displayName = "controlToggleCollapser";
        isReadOnly = false;

        InitializeComponent();

        colorPanel.AddColorChanged(new EventHandler(this.OnColorPanelColorChanged));
        hueSlider.AddValueChanged(new EventHandler(this.OnHueSliderValueChanged));
    }

    private void InitializeComponent()
    {
        this.hueSlider = new GradientSlider();
        this.colorPanel = new ColorPanel();
        this.SuspendLayout();
        // 
        // hueSlider
        // 
        this.hueSlider.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
        this.hueSlider.Location = new Point(251, 0);
        this.hueSlider.Name = "arrowsPanel1";
        this.hueSlider.Size = new Size(16, 185);
        this.hueSlider.TabIndex = 0;
        this.hueSlider.Text = "hueInputPanel";
        this.hueSlider.SetPosition(0.0);
        this.hueSlider.SetVertical(true);
        // 
        // colorPanel
        // 
        this.colorPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.colorPanel.SetBorderStyle(Border3DStyle.SunkenOuter);
        this.colorPanel.Location = new Point(0, 0);
        this.colorPanel.Name = "m_BarControl";
        this.colorPanel.Size = new Size(246, 185);
        this.colorPanel.TabIndex = 1;
        this.colorPanel.Text = "barRendition1";
        // 
        // HuePickerPanel
        // 
        this.Controls.Add(this.colorPanel);
        this.Controls.Add(this.hueSlider);
        this.Name = "HuePredictorBox";
        this.Size = new Size(267, 185);
        this.ResumeLayout(false);
    }

    protected override void OnBaseColorChanged(ColorItem item)
    {
        base.OnBaseColorChanged(item);
        colorPanel.SetAlpha(item.GetAlpha());
        SetPanelColor(HsvColor.FromColor(item));
        UpdateHueSlider(colorPanel.GetColor().Hue);
    }

    private void OnColorPanelColorChanged(object sender, EventArgs e)
    {
        UpdateHueSlider(colorPanel.GetColor().Hue);
        baseColor = colorPanel.GetColor().ToColor();
        NotifyColorChanged();
    }

    private void OnHueSliderValueChanged(object sender, EventArgs e)
    {
        // The slider position is clamped to 0..360 and truncated, so 245.8 becomes hue 245.
        int hue = (int)Math.Min(360.0, Math.Max(0.0, hueSlider.GetPosition()));
        HsvColor colorValue = colorPanel.GetColor();
        colorValue.Hue = hue;
        baseColor = colorValue.ToColor();
        NotifyColorChanged();
        SetPanelColor(colorValue);
    }

    private void UpdateHueSlider(int hue)
    {
        // The stops are built once, on first use: seven fully saturated hues at 0, 60, …, 360
        // degrees, each placed at its own degree.
        if (hueSlider.GetStops().Count < 1)
        {
            GradientStopList stops = new GradientStopList();
            for (int stopHue = 0; stopHue <= 360; stopHue += 60)
            {
                stops.Add(new GradientStopList.GradientStop(new HsvColor(stopHue, 100, 100).ToColor(), stopHue));
            }
            hueSlider.SetStops(stops);
        }
        // The position is set only when its integer part differs, so a hue of 200 leaves a slider
        // at 200.7 where it is.
        if (hue != (int)hueSlider.GetPosition())
        {
            hueSlider.SetPosition(hue);
        }
    }

    private void SetPanelColor(HsvColor color)
    {
        colorPanel.SetColor(color);
    }
}
