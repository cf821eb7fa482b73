/*
 * A Windows Forms color picker that keeps several views of one color in step: a swatch, a palette
 * toolbar, numeric alpha, RGB and HSL sliders, and a hex text box. Each edit handler builds a
 * Color from its own inputs and passes it to ApplyColor. ApplyColor stores the color in
 * colorSource and refreshes only the views flagged for it, normally skipping the view the edit
 * came from. The action bar reads its working set through GetSelectedColors and sends picked
 * colors back through OnActionBarColor, while SetContext and LoadCurrentColor bring in the palette
 * and current color from outside.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class ColorPickerControl : PickerControlBase {
  private IContainer components;
  private Panel viewPanel;
  private ColorSwatch colorSwatch;
  private Panel actionPanel;
  private Panel channelPanel;
  private ColorActionBar actionBar;
  private Label bottomSeparator;
  private PaletteToolbar paletteToolbar;
  private Label saturationLabel;
  private Label lightnessLabel;
  private Label hueLabel;
  private Label blueLabel;
  private Label greenLabel;
  private Label redLabel;
  private Label alphaLabel;
  private ChannelSlider redSlider;
  private ColorSwatchStrip hexInput;
  private Label hexSeparator;
  private ChannelSlider greenSlider;
  private Label hslSeparator;
  private ChannelSlider saturationSlider;
  private ChannelSlider blueSlider;
  private ChannelSlider lightnessSlider;
  private ChannelSlider alphaSlider;
  private ChannelSlider hueSlider;

  public ColorPickerControl() {
    InitializeComponent();

    // Alpha and RGB run 0 to 255, so a tick every 15 gives 17 steps. Hue runs to 360, so 18 gives
    // 20 steps. Saturation and lightness are percentages ticked every 5.
    alphaSlider.GetDropDown().Configure(45, 150, true);
    alphaSlider.GetDropDown().GetTrackBar().TickFrequency = 15;
    redSlider.GetDropDown().Configure(45, 150, true);
    redSlider.GetDropDown().GetTrackBar().TickFrequency = 15;
    greenSlider.GetDropDown().Configure(45, 150, true);
    greenSlider.GetDropDown().GetTrackBar().TickFrequency = 15;
    blueSlider.GetDropDown().Configure(45, 150, true);
    blueSlider.GetDropDown().GetTrackBar().TickFrequency = 15;
    hueSlider.GetDropDown().Configure(45, 150, true);
    hueSlider.GetDropDown().GetTrackBar().TickFrequency = 18;
    saturationSlider.GetDropDown().Configure(45, 150, true);
    saturationSlider.GetDropDown().GetTrackBar().TickFrequency = 5;
    lightnessSlider.GetDropDown().Configure(45, 150, true);
    lightnessSlider.GetDropDown().GetTrackBar().TickFrequency = 5;

    // Each slider group has its own handler, so ApplyColor can leave the edited group alone and
    // rebuild the other ones from the new color.
    alphaSlider.ValueChanged += new EventHandler(OnAlphaChanged);
    redSlider.ValueChanged += new EventHandler(OnRgbChanged);
    greenSlider.ValueChanged += new EventHandler(OnRgbChanged);
    blueSlider.ValueChanged += new EventHandler(OnRgbChanged);
    hueSlider.ValueChanged += new EventHandler(OnHslChanged);
    lightnessSlider.ValueChanged += new EventHandler(OnHslChanged);
    saturationSlider.ValueChanged += new EventHandler(OnHslChanged);

    hexInput.SetHint(StringTable.GetString(356905246));
    hexInput.SetCommitHandler(new EventHandler(OnHexCommitted));

    actionBar.AddColorChosenHandler(new EventHandler(OnActionBarColor));
    // The action bar asks GetSelectedColors for the colors to act on, instead of holding its own
    // copy of the selection.
    actionBar.SetSelectionProvider(new ColorActionBar.ActionHandler(GetSelectedColors));

    paletteToolbar.AddColorChanged(new EventHandler(OnPaletteColorPicked));
  }

  protected override void Dispose(bool disposing) {
    if (disposing && components != null) components.Dispose();
    base.Dispose(disposing);
  }

  /// <summary>
  /// Until a color is pushed in, the designer values stand: alpha, red, green and blue sliders at
  /// 255, saturation and lightness at 100, and swatch and toolbar set to black.
  /// </summary>
  private void InitializeComponent() {
    viewPanel = new Panel();
    paletteToolbar = new PaletteToolbar();
    colorSwatch = new ColorSwatch();
    actionPanel = new Panel();
    actionBar = new ColorActionBar();
    channelPanel = new Panel();
    bottomSeparator = new Label();
    saturationLabel = new Label();
    lightnessLabel = new Label();
    hueLabel = new Label();
    blueLabel = new Label();
    greenLabel = new Label();
    redLabel = new Label();
    alphaLabel = new Label();
    redSlider = new ChannelSlider();
    hexInput = new ColorSwatchStrip();
    hexSeparator = new Label();
    greenSlider = new ChannelSlider();
    hslSeparator = new Label();
    saturationSlider = new ChannelSlider();
    blueSlider = new ChannelSlider();
    lightnessSlider = new ChannelSlider();
    alphaSlider = new ChannelSlider();
    hueSlider = new ChannelSlider();
    viewPanel.SuspendLayout();
    actionPanel.SuspendLayout();
    channelPanel.SuspendLayout();
    ((ISupportInitialize)(redSlider)).BeginInit();
    ((ISupportInitialize)(greenSlider)).BeginInit();
    ((ISupportInitialize)(saturationSlider)).BeginInit();
    ((ISupportInitialize)(blueSlider)).BeginInit();
    ((ISupportInitialize)(lightnessSlider)).BeginInit();
    ((ISupportInitialize)(alphaSlider)).BeginInit();
    ((ISupportInitialize)(hueSlider)).BeginInit();
    this.SuspendLayout();
    // 
    // viewPanel
    // 
    viewPanel.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom
                | AnchorStyles.Left)
                | AnchorStyles.Right);
    viewPanel.Controls.Add(this.paletteToolbar);
    viewPanel.Location = new Point(101, 3);
    viewPanel.Name = StringTable.GetString(356905266);
    viewPanel.Size = new Size(417, 306);
    viewPanel.TabIndex = 0;
    // 
    // paletteToolbar
    // 
    paletteToolbar.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom
                | AnchorStyles.Left)
                | AnchorStyles.Right);
    paletteToolbar.Location = new Point(0, 2);
    paletteToolbar.SetContext(null);
    paletteToolbar.Name = StringTable.GetString(356905612);
    paletteToolbar.SetColor(Color.Black);
    paletteToolbar.Size = new Size(417, 301);
    paletteToolbar.TabIndex = 0;
    paletteToolbar.TabStop = false;
    // 
    // colorSwatch
    // 
    colorSwatch.SetBorderStyle(Border3DStyle.Flat);
    colorSwatch.Location = new Point(3, 3);
    colorSwatch.Name = StringTable.GetString(356905419);
    colorSwatch.SetColor(Color.Black);
    colorSwatch.SetBorderVisible(true);
    colorSwatch.Size = new Size(89, 73);
    colorSwatch.TabIndex = 0;
    colorSwatch.TabStop = false;
    colorSwatch.Text = StringTable.GetString(356905470);
    // 
    // actionPanel
    // 
    actionPanel.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
    actionPanel.Controls.Add(this.actionBar);
    actionPanel.Location = new Point(3, 315);
    actionPanel.Name = StringTable.GetString(356905452);
    actionPanel.Padding = new Padding(3);
    actionPanel.Size = new Size(515, 32);
    actionPanel.TabIndex = 2;
    // 
    // actionBar
    // 
    actionBar.Dock = DockStyle.Fill;
    actionBar.Location = new Point(3, 3);
    actionBar.Name = StringTable.GetString(356904979);
    actionBar.Size = new Size(509, 26);
    actionBar.TabIndex = 0;
    actionBar.TabStop = false;
    // 
    // channelPanel
    // 
    channelPanel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)));
    channelPanel.Controls.Add(this.saturationLabel);
    channelPanel.Controls.Add(this.lightnessLabel);
    channelPanel.Controls.Add(this.hueLabel);
    channelPanel.Controls.Add(this.blueLabel);
    channelPanel.Controls.Add(this.greenLabel);
    channelPanel.Controls.Add(this.redLabel);
    channelPanel.Controls.Add(this.alphaLabel);
    channelPanel.Controls.Add(this.redSlider);
    channelPanel.Controls.Add(this.hexInput);
    channelPanel.Controls.Add(this.hexSeparator);
    channelPanel.Controls.Add(this.greenSlider);
    channelPanel.Controls.Add(this.hslSeparator);
    channelPanel.Controls.Add(this.saturationSlider);
    channelPanel.Controls.Add(this.blueSlider);
    channelPanel.Controls.Add(this.lightnessSlider);
    channelPanel.Controls.Add(this.alphaSlider);
    channelPanel.Controls.Add(this.hueSlider);
    channelPanel.Controls.Add(this.bottomSeparator);
    channelPanel.Controls.Add(this.colorSwatch);
    channelPanel.Location = new Point(3, 3);
    channelPanel.Name = StringTable.GetString(356904973);
    channelPanel.Size = new Size(96, 306);
    channelPanel.TabIndex = 0;
    // 
    // bottomSeparator
    // 
    bottomSeparator.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left))));
    bottomSeparator.BorderStyle = BorderStyle.Fixed3D;
    bottomSeparator.Location = new Point(4, 302);
    bottomSeparator.Name = StringTable.GetString(356905401);
    bottomSeparator.Size = new Size(89, 1);
    bottomSeparator.TabIndex = 0;
    // 
    // saturationLabel
    // 
    saturationLabel.AutoSize = true;
    saturationLabel.Location = new Point(8, 243);
    saturationLabel.Name = StringTable.GetString(356905009);
    saturationLabel.Size = new Size(13, 13);
    saturationLabel.TabIndex = 14;
    saturationLabel.Text = StringTable.GetString(356904999);
    // 
    // lightnessLabel
    // 
    lightnessLabel.AutoSize = true;
    lightnessLabel.Location = new Point(8, 219);
    lightnessLabel.Name = StringTable.GetString(356905055);
    lightnessLabel.Size = new Size(14, 13);
    lightnessLabel.TabIndex = 12;
    lightnessLabel.Text = StringTable.GetString(356905037);
    // 
    // hueLabel
    // 
    hueLabel.AutoSize = true;
    hueLabel.Location = new Point(8, 195);
    hueLabel.Name = StringTable.GetString(356905029);
    hueLabel.Size = new Size(15, 13);
    hueLabel.TabIndex = 10;
    hueLabel.Text = StringTable.GetString(356905067);
    // 
    // blueLabel
    // 
    blueLabel.AutoSize = true;
    blueLabel.Location = new Point(8, 160);
    blueLabel.Name = StringTable.GetString(356905059);
    blueLabel.Size = new Size(14, 13);
    blueLabel.TabIndex = 7;
    blueLabel.Text = StringTable.GetString(356905105);
    // 
    // greenLabel
    // 
    greenLabel.AutoSize = true;
    greenLabel.Location = new Point(8, 136);
    greenLabel.Name = StringTable.GetString(356905097);
    greenLabel.Size = new Size(15, 13);
    greenLabel.TabIndex = 5;
    greenLabel.Text = StringTable.GetString(356905151);
    // 
    // redLabel
    // 
    redLabel.AutoSize = true;
    redLabel.Location = new Point(8, 112);
    redLabel.Name = StringTable.GetString(356905143);
    redLabel.Size = new Size(15, 13);
    redLabel.TabIndex = 3;
    redLabel.Text = StringTable.GetString(356905125);
    // 
    // alphaLabel
    // 
    alphaLabel.AutoSize = true;
    alphaLabel.Location = new Point(8, 88);
    alphaLabel.Name = StringTable.GetString(356905181);
    alphaLabel.Size = new Size(14, 13);
    alphaLabel.TabIndex = 1;
    alphaLabel.Text = StringTable.GetString(356905155);
    // 
    // redSlider
    // 
    redSlider.Location = new Point(42, 110);
    redSlider.Maximum = new decimal(new int[] {
          255,
          0,
          0,
          0});
    redSlider.Name = StringTable.GetString(356905248);
    redSlider.Size = new Size(50, 20);
    redSlider.TabIndex = 4;
    redSlider.TextAlign = HorizontalAlignment.Right;
    redSlider.Value = new decimal(new int[] {
          255,
          0,
          0,
          0});
    // 
    // hexInput
    // 
    hexInput.ForeColor = SystemColors.GrayText;
    hexInput.Location = new Point(7, 276);
    hexInput.Name = StringTable.GetString(356905433);
    hexInput.Size = new Size(85, 20);
    hexInput.TabIndex = 17;
    hexInput.SetHint(string.Empty);
    hexInput.SetValueText(string.Empty);
    // 
    // hexSeparator
    // 
    hexSeparator.BorderStyle = BorderStyle.Fixed3D;
    hexSeparator.Location = new Point(3, 268);
    hexSeparator.Name = StringTable.GetString(356905385);
    hexSeparator.Size = new Size(89, 1);
    hexSeparator.TabIndex = 16;
    // 
    // greenSlider
    // 
    greenSlider.Location = new Point(42, 134);
    greenSlider.Maximum = new decimal(new int[] {
          255,
          0,
          0,
          0});
    greenSlider.Name = StringTable.GetString(356905299);
    greenSlider.Size = new Size(50, 20);
    greenSlider.TabIndex = 6;
    greenSlider.TextAlign = HorizontalAlignment.Right;
    greenSlider.Value = new decimal(new int[] {
          255,
          0,
          0,
          0});
    // 
    // hslSeparator
    // 
    hslSeparator.BorderStyle = BorderStyle.Fixed3D;
    hslSeparator.Location = new Point(3, 185);
    hslSeparator.Name = StringTable.GetString(356898001);
    hslSeparator.Size = new Size(89, 1);
    hslSeparator.TabIndex = 9;
    // 
    // saturationSlider
    // 
    saturationSlider.Location = new Point(42, 241);
    saturationSlider.Name = StringTable.GetString(356905358);
    saturationSlider.Size = new Size(50, 20);
    saturationSlider.TabIndex = 15;
    saturationSlider.TextAlign = HorizontalAlignment.Right;
    saturationSlider.Value = new decimal(new int[] {
          100,
          0,
          0,
          0});
    // 
    // blueSlider
    // 
    blueSlider.Location = new Point(42, 158);
    blueSlider.Maximum = new decimal(new int[] {
          255,
          0,
          0,
          0});
    blueSlider.Name = StringTable.GetString(356905282);
    blueSlider.Size = new Size(50, 20);
    blueSlider.TabIndex = 8;
    blueSlider.TextAlign = HorizontalAlignment.Right;
    blueSlider.Value = new decimal(new int[] {
          255,
          0,
          0,
          0});
    // 
    // lightnessSlider
    // 
    lightnessSlider.Location = new Point(42, 217);
    lightnessSlider.Name = StringTable.GetString(356905375);
    lightnessSlider.Size = new Size(50, 20);
    lightnessSlider.TabIndex = 13;
    lightnessSlider.TextAlign = HorizontalAlignment.Right;
    lightnessSlider.Value = new decimal(new int[] {
          100,
          0,
          0,
          0});
    // 
    // alphaSlider
    // 
    alphaSlider.Location = new Point(42, 86);
    alphaSlider.Maximum = new decimal(new int[] {
          255,
          0,
          0,
          0});
    alphaSlider.Name = StringTable.GetString(356905341);
    alphaSlider.Size = new Size(50, 20);
    alphaSlider.TabIndex = 2;
    alphaSlider.TextAlign = HorizontalAlignment.Right;
    alphaSlider.Value = new decimal(new int[] {
          255,
          0,
          0,
          0});
    // 
    // hueSlider
    // 
    hueSlider.Location = new Point(42, 193);
    hueSlider.Maximum = new decimal(new int[] {
          360,
          0,
          0,
          0});
    hueSlider.Name = StringTable.GetString(356905324);
    hueSlider.Size = new Size(50, 20);
    hueSlider.TabIndex = 11;
    hueSlider.TextAlign = HorizontalAlignment.Right;
    // 
    // ColorPickerControl
    // 
    this.AutoScaleDimensions = new SizeF(6F, 13F);
    this.AutoScaleMode = AutoScaleMode.Font;
    this.Controls.Add(this.channelPanel);
    this.Controls.Add(this.actionPanel);
    this.Controls.Add(this.viewPanel);
    this.Name = StringTable.GetString(356897986);
    this.Size = new Size(521, 350);
    viewPanel.ResumeLayout(false);
    actionPanel.ResumeLayout(false);
    channelPanel.ResumeLayout(false);
    channelPanel.PerformLayout();
    ((ISupportInitialize)(redSlider)).EndInit();
    ((ISupportInitialize)(greenSlider)).EndInit();
    ((ISupportInitialize)(saturationSlider)).EndInit();
    ((ISupportInitialize)(blueSlider)).EndInit();
    ((ISupportInitialize)(lightnessSlider)).EndInit();
    ((ISupportInitialize)(alphaSlider)).EndInit();
    ((ISupportInitialize)(hueSlider)).EndInit();
    this.ResumeLayout(false);
  }

  /// <summary>
  /// The base call must come first, because the action bar's palette is read back through
  /// GetContext.
  /// </summary>
  protected override void SetContext(ColorContext context) {
    base.SetContext(context);

    paletteToolbar.SetContext(context);

    actionBar.SetColors(GetContext().GetPalette());
  }

  protected override bool ProcessCmdKey(ref Message message, Keys keyData) {
    if (base.ProcessCmdKey(ref message, keyData)) return true;

    // When the palette toolbar takes the key, false is returned so normal key processing
    // continues.
    if (paletteToolbar.TryHandleKey(keyData)) return false;

    switch (keyData) {
      case Keys.Enter:
      case Keys.Space:
        // Enter and Space run the default action whenever focus is anywhere inside this control.
        if (this.ContainsFocus) {
          actionBar.PerformDefaultAction();
          return true;
        }
        break;
      case Keys.Back:
      case Keys.Delete:
        // Back and Delete remove entries only while the palette toolbar holds focus, so the same
        // keys still edit text in the hex box.
        if (paletteToolbar.ContainsFocus) {
          actionBar.RemoveSelected();
          return true;
        }
        break;
    }

    return false;
  }

  private void OnAlphaChanged(object sender, EventArgs e) {
    Color color = Color.FromArgb((int)alphaSlider.Value, (int)redSlider.Value, (int)greenSlider.Value, (int)blueSlider.Value);

    // Alpha does not change RGB or HSL, so only the swatch, palette and hex text are refreshed.
    ApplyColor(color, true, true, false, false, false, true);
  }

  private void OnRgbChanged(object sender, EventArgs e) {
    Color color = Color.FromArgb((int)alphaSlider.Value, (int)redSlider.Value, (int)greenSlider.Value, (int)blueSlider.Value);

    // The RGB sliders are the source here, so they and alpha are skipped and HSL is recomputed
    // from the new color.
    ApplyColor(color, true, true, false, false, true, true);
  }

  private void OnHslChanged(object sender, EventArgs e) {
    // The saturation and lightness sliders hold percentages and are scaled to 0 to 1. For example,
    // saturation 50 becomes 0.5, and hue passes through in degrees.
    Color color = ColorConverter.HslToColor((int)alphaSlider.Value, (double)hueSlider.Value, (double)saturationSlider.Value / 100d, (double)lightnessSlider.Value / 100d);

    ApplyColor(color, true, true, false, true, false, true);
  }

  private void OnHexCommitted(object sender, EventArgs e) {
    Color color = Color.Empty;

    // Text that fails to parse, or parses to an empty color, is ignored and every view keeps its
    // value. Hex is not rewritten, so the user's text stays as typed.
    if (ColorConverter.TryParseColor(hexInput.Text, out color) && !color.IsEmpty) ApplyColor(color, true, true, true, true, true, false);
  }

  private void OnPaletteColorPicked(object sender, EventArgs e) {
    // Every view except the palette toolbar, which supplied the color, is refreshed.
    ApplyColor(paletteToolbar.GetColor(), true, false, true, true, true, true);
  }

  private ColorPalette GetSelectedColors() {
    if (paletteToolbar.GetActiveView() != null && paletteToolbar.GetActiveView().Count > 0) {
      // More than 10 selected colors asks for confirmation. For example, with 12 selected the
      // count 12 is put in the message, and any answer but Yes returns an empty palette.
      if (paletteToolbar.GetActiveView().Count > 10) {
        string message = StringTable.GetString(356906442) + paletteToolbar.GetActiveView().Count.ToString() + StringTable.GetString(356906478);
        string caption = StringTable.GetString(356905997);

        if (MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return new ColorPalette();
      }

      return paletteToolbar.GetActiveView();
    }

    // With no active view, or an empty one, the action works on the current color alone.
    return new ColorPalette(new ColorItem((Color)colorSource.GetCurrentColor()));
  }

  private void OnActionBarColor(object sender, EventArgs e) {
    ApplyColor((Color)(ColorItem)sender, true, true, true, true, true, true);
  }

  public override void LoadCurrentColor() {
    ApplyColor(colorSource.GetCurrentColor(), true, true, true, true, true, true);

    // The action bar takes this control's background and is reloaded from colorSource's palette,
    // then its buttons are refreshed.
    actionBar.BackColor = this.BackColor;
    actionBar.SetColors(colorSource.GetPalette());
    actionBar.RefreshButtons();
  }

  /// <summary>
  /// isUpdating works as a reentrancy guard: setting slider values raises ValueChanged, which would
  /// call back here and loop without it.
  /// </summary>
  private void ApplyColor(Color color, bool updateSwatch, bool updatePalette, bool updateAlpha, bool updateRgb, bool updateHsl, bool updateHex) {
    if (isUpdating) return;
    isUpdating = true;

    colorSource.SetCurrentColor(color);

    if (updateSwatch) colorSwatch.SetColor(color);
    if (updatePalette) paletteToolbar.SetColor(color);
    if (updateAlpha) alphaSlider.Value = color.A;
    if (updateRgb) {
      redSlider.Value = color.R;
      greenSlider.Value = color.G;
      blueSlider.Value = color.B;
    }
    if (updateHsl) {
      double hue, saturation, lightness;

      ColorConverter.ColorToHsl(color, out hue, out saturation, out lightness);

      // The casts truncate. Lightness 0.497 becomes 49, not 50, so the sliders can show slightly
      // less than the computed value.
      hueSlider.Value = (int)hue;
      lightnessSlider.Value = (int)(100d * lightness);
      saturationSlider.Value = (int)(100d * saturation);
    }
    if (updateHex) hexInput.SetValueText(ColorConverter.ToHexString(color, true));

    isUpdating = false;
  }
}
