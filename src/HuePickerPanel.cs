using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Pairs a color panel with a vertical hue slider running 0 to 360 and keeps the two in step in
/// both directions.
/// </summary>
public sealed class HuePickerPanel : NamedColorBase
{
    private ColorPanel m_BarControl;

    private GradientSlider m_ArrowsPanel;

    public HuePickerPanel()
    {
        displayName = "controlToggleCollapser";
        isReadOnly = false;

        InitializeComponent();

        m_BarControl.AddColorChanged(new EventHandler(this.OnDrag));
        m_ArrowsPanel.AddValueChanged(new EventHandler(this.OnArrowsMouseClick));
    }

    private void InitializeComponent()
    {
        this.m_ArrowsPanel = new GradientSlider();
        this.m_BarControl = new ColorPanel();
        this.SuspendLayout();
        // 
        // m_ArrowsPanel
        // 
        this.m_ArrowsPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
        this.m_ArrowsPanel.Location = new Point(251, 0);
        this.m_ArrowsPanel.Name = "arrowsPanel1";
        this.m_ArrowsPanel.Size = new Size(16, 185);
        this.m_ArrowsPanel.TabIndex = 0;
        this.m_ArrowsPanel.Text = "hueInputPanel";
        this.m_ArrowsPanel.SetPosition(0.0);
        this.m_ArrowsPanel.SetVertical(true);
        // 
        // m_BarControl
        // 
        this.m_BarControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.m_BarControl.SetBorderStyle(Border3DStyle.SunkenOuter);
        this.m_BarControl.Location = new Point(0, 0);
        this.m_BarControl.Name = "m_BarControl";
        this.m_BarControl.Size = new Size(246, 185);
        this.m_BarControl.TabIndex = 1;
        this.m_BarControl.Text = "barRendition1";
        // 
        // HuePickerPanel
        // 
        this.Controls.Add(this.m_BarControl);
        this.Controls.Add(this.m_ArrowsPanel);
        this.Name = "HuePredictorBox";
        this.Size = new Size(267, 185);
        this.ResumeLayout(false);
    }

    protected override void OnBaseColorChanged(ColorItem item)
    {
        base.OnBaseColorChanged(item);
        m_BarControl.SetAlpha(item.GetAlpha());
        // The panel is updated before the slider so that the slider reads the hue the panel now
        // holds.
        SetPanelColor(HsvColor.FromColor((Color)item));
        UpdateHueSlider(m_BarControl.GetColor().Hue);
    }

    private void OnDrag(object sender, EventArgs e)
    {
        UpdateHueSlider(m_BarControl.GetColor().Hue);
        baseColor = (ColorItem)m_BarControl.GetColor().ToColor();
        NotifyColorChanged();
    }

    private void OnArrowsMouseClick(object sender, EventArgs e)
    {
        // The slider position is clamped to 0 through 360 and cut to a whole-degree hue.
        int hue = (int)Math.Min(360.0, Math.Max(0.0, m_ArrowsPanel.GetPosition()));
        HsvColor colorValue = m_BarControl.GetColor();
        colorValue.Hue = hue;
        baseColor = (ColorItem)colorValue.ToColor();
        NotifyColorChanged();
        SetPanelColor(colorValue);
    }

    /// <summary>
    /// Builds the rainbow stops only once, at 0, 60, …, 360 degrees, then moves the slider only
    /// when the whole-degree hue has changed, so the slider is not re-set on every update.
    /// </summary>
    private void UpdateHueSlider(int hue)
    {
        if (m_ArrowsPanel.GetStops().Count < 1)
        {
            GradientStopList stops = new GradientStopList();
            for (int stopHue = 0; stopHue <= 360; stopHue += 60)
            {
                stops.Add(new GradientStopList.GradientStop(new HsvColor(stopHue, 100, 100).ToColor(), (double)stopHue));
            }
            m_ArrowsPanel.SetStops(stops);
        }
        if (hue != (int)m_ArrowsPanel.GetPosition())
        {
            m_ArrowsPanel.SetPosition((double)hue);
        }
    }

    private void SetPanelColor(HsvColor color)
    {
        m_BarControl.SetColor(color);
    }
}
