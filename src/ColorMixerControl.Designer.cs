using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed partial class ColorMixerControl
{
	/// <summary>
	/// The mode item shown now; null until the first mode is chosen.
	/// </summary>
	private ToolStripItem modeItem;

	private void InitializeComponent()
	{
		panelControls = new Panel();
		colorPreview = new ColorSwatch();
		label1 = new Label();
		label2 = new Label();
		label3 = new Label();
		label4 = new Label();
		label5 = new Label();
		label6 = new Label();
		label7 = new Label();
		slider_Hue = new ChannelSlider();
		slider_Saturation = new ChannelSlider();
		slider_Light_Level = new ChannelSlider();
		slider_Light_Intensity = new ChannelSlider();
		slider_Red = new ChannelSlider();
		slider_Green = new ChannelSlider();
		slider_Blue = new ChannelSlider();
		labelColorType = new Label();
		labelColorCode = new Label();
		swatchStrip = new ColorSwatchStrip();
		menuStrip2 = new ToolStrip();
		modeMenu = new ColorMenuStrip();
		menuItem1 = new ToolStripMenuItem();
		menuItem2 = new ToolStripMenuItem();
		menuItem3 = new ToolStripMenuItem();
		separator1 = new ToolStripSeparator();
		menuItem4 = new ToolStripMenuItem();
		menuItem5 = new ToolStripMenuItem();
		menuItem6 = new ToolStripMenuItem();
		menuItem7 = new ToolStripMenuItem();
		menuItem8 = new ToolStripMenuItem();
		separator2 = new ToolStripSeparator();
		menuItem9 = new ToolStripMenuItem();
		palettePanel = new Panel();
		miscPanel = new Panel();
		myColorSelector = new ColorActionBar();
		panelControls.SuspendLayout();
		menuStrip2.SuspendLayout();
		miscPanel.SuspendLayout();
		((ISupportInitialize)(slider_Red)).BeginInit();
		((ISupportInitialize)(slider_Green)).BeginInit();
		((ISupportInitialize)(slider_Blue)).BeginInit();
		((ISupportInitialize)(slider_Hue)).BeginInit();
		((ISupportInitialize)(slider_Saturation)).BeginInit();
		((ISupportInitialize)(slider_Light_Level)).BeginInit();
		((ISupportInitialize)(slider_Light_Intensity)).BeginInit();
		this.SuspendLayout();
		//
		// panelControls
		//
		panelControls.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)));
		panelControls.Controls.Add(this.colorPreview);
		panelControls.Controls.Add(this.label1);
		panelControls.Controls.Add(this.slider_Hue);
		panelControls.Controls.Add(this.label2);
		panelControls.Controls.Add(this.slider_Saturation);
		panelControls.Controls.Add(this.label3);
		panelControls.Controls.Add(this.slider_Light_Level);
		panelControls.Controls.Add(this.label4);
		panelControls.Controls.Add(this.slider_Light_Intensity);
		panelControls.Controls.Add(this.labelColorType);
		panelControls.Controls.Add(this.label5);
		panelControls.Controls.Add(this.slider_Red);
		panelControls.Controls.Add(this.label6);
		panelControls.Controls.Add(this.slider_Green);
		panelControls.Controls.Add(this.label7);
		panelControls.Controls.Add(this.slider_Blue);
		panelControls.Controls.Add(this.labelColorCode);
		panelControls.Controls.Add(this.swatchStrip);
		panelControls.Location = new Point(3, 3);
		panelControls.Name = "panelControls";
		panelControls.Size = new Size(96, 306);
		panelControls.TabIndex = 0;
		//
		// colorPreview
		//
		colorPreview.SetBorderStyle(Border3DStyle.Flat);
		colorPreview.Location = new Point(3, 3);
		colorPreview.Name = "colorPreview";
		colorPreview.SetColor(Color.Black);
		colorPreview.SetBorderVisible(true);
		colorPreview.Size = new Size(89, 60);
		colorPreview.TabIndex = 0;
		colorPreview.TabStop = false;
		//
		// label1
		//
		label1.AutoSize = false;
		label1.Location = new Point(8, 74);
		label1.Name = "label1";
		label1.Size = new Size(34, 13);
		label1.TabIndex = 1;
		label1.Text = StringTable.GetString(356905067);
		//
		// slider_Hue
		//
		slider_Hue.Location = new Point(42, 72);
		slider_Hue.Maximum = new decimal(360);
		slider_Hue.Name = "slider_Hue";
		slider_Hue.Size = new Size(50, 20);
		slider_Hue.TabIndex = 2;
		//
		// label2
		//
		label2.AutoSize = false;
		label2.Location = new Point(8, 98);
		label2.Name = "label2";
		label2.Size = new Size(34, 13);
		label2.TabIndex = 3;
		label2.Text = StringTable.GetString(356904999);
		//
		// slider_Saturation
		//
		slider_Saturation.Location = new Point(42, 96);
		slider_Saturation.Maximum = new decimal(100);
		slider_Saturation.Name = "slider_Saturation";
		slider_Saturation.Size = new Size(50, 20);
		slider_Saturation.TabIndex = 4;
		//
		// label3
		//
		label3.AutoSize = false;
		label3.Location = new Point(8, 122);
		label3.Name = "label3";
		label3.Size = new Size(34, 13);
		label3.TabIndex = 5;
		label3.Text = StringTable.GetString(356905037);
		//
		// slider_Light_Level
		//
		slider_Light_Level.Location = new Point(42, 120);
		slider_Light_Level.Maximum = new decimal(100);
		slider_Light_Level.Name = "slider_Light_Level";
		slider_Light_Level.Size = new Size(50, 20);
		slider_Light_Level.TabIndex = 6;
		//
		// label4
		//
		label4.AutoSize = false;
		label4.Location = new Point(8, 146);
		label4.Name = "label4";
		label4.Size = new Size(34, 13);
		label4.TabIndex = 7;
		label4.Text = "V";
		//
		// slider_Light_Intensity
		//
		slider_Light_Intensity.Location = new Point(42, 144);
		slider_Light_Intensity.Maximum = new decimal(100);
		slider_Light_Intensity.Name = "slider_Light_Intensity";
		slider_Light_Intensity.Size = new Size(50, 20);
		slider_Light_Intensity.TabIndex = 8;
		//
		// labelColorType
		//
		labelColorType.BorderStyle = BorderStyle.Fixed3D;
		labelColorType.Location = new Point(3, 172);
		labelColorType.Name = "labelColorType";
		labelColorType.Size = new Size(89, 1);
		labelColorType.TabIndex = 9;
		//
		// label5
		//
		label5.AutoSize = false;
		label5.Location = new Point(8, 187);
		label5.Name = "label5";
		label5.Size = new Size(34, 13);
		label5.TabIndex = 10;
		label5.Text = StringTable.GetString(356905125);
		//
		// slider_Red
		//
		slider_Red.Location = new Point(42, 185);
		slider_Red.Maximum = new decimal(255);
		slider_Red.Name = "slider_Red";
		slider_Red.Size = new Size(50, 20);
		slider_Red.TabIndex = 11;
		//
		// label6
		//
		label6.AutoSize = false;
		label6.Location = new Point(8, 211);
		label6.Name = "label6";
		label6.Size = new Size(34, 13);
		label6.TabIndex = 12;
		label6.Text = StringTable.GetString(356905151);
		//
		// slider_Green
		//
		slider_Green.Location = new Point(42, 209);
		slider_Green.Maximum = new decimal(255);
		slider_Green.Name = "slider_Green";
		slider_Green.Size = new Size(50, 20);
		slider_Green.TabIndex = 13;
		//
		// label7
		//
		label7.AutoSize = false;
		label7.Location = new Point(8, 235);
		label7.Name = "label7";
		label7.Size = new Size(34, 13);
		label7.TabIndex = 14;
		label7.Text = StringTable.GetString(356905105);
		//
		// slider_Blue
		//
		slider_Blue.Location = new Point(42, 233);
		slider_Blue.Maximum = new decimal(255);
		slider_Blue.Name = "slider_Blue";
		slider_Blue.Size = new Size(50, 20);
		slider_Blue.TabIndex = 15;
		//
		// labelColorCode
		//
		labelColorCode.BorderStyle = BorderStyle.Fixed3D;
		labelColorCode.Location = new Point(3, 258);
		labelColorCode.Name = "labelColorCode";
		labelColorCode.Size = new Size(89, 1);
		labelColorCode.TabIndex = 16;
		//
		// swatchStrip
		//
		swatchStrip.ForeColor = SystemColors.GrayText;
		swatchStrip.Location = new Point(7, 268);
		swatchStrip.Name = "swatchStrip";
		swatchStrip.Size = new Size(85, 20);
		swatchStrip.TabIndex = 17;
		swatchStrip.SetHint(string.Empty);
		swatchStrip.SetValueText(string.Empty);
		//
		// menuStrip2
		//
		menuStrip2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
		menuStrip2.Dock = DockStyle.None;
		menuStrip2.GripStyle = ToolStripGripStyle.Hidden;
		menuStrip2.Items.AddRange(new ToolStripItem[] {
			this.modeMenu});
		menuStrip2.Location = new Point(101, 3);
		menuStrip2.Name = "menuStrip2";
		menuStrip2.Size = new Size(417, 25);
		menuStrip2.TabIndex = 1;
		//
		// modeMenu
		//
		modeMenu.DropDownItems.AddRange(new ToolStripItem[] {
			this.menuItem1,
			this.menuItem2,
			this.menuItem3,
			this.separator1,
			this.menuItem4,
			this.menuItem5,
			this.menuItem6,
			this.menuItem7,
			this.menuItem8,
			this.separator2,
			this.menuItem9});
		modeMenu.ImageTransparentColor = Color.Magenta;
		modeMenu.Name = "modeMenu";
		modeMenu.SetCheckedItem(null);
		modeMenu.Size = new Size(60, 22);
		//
		// menuItem1 to menuItem7: the gradient picker, its fixed channel in Tag
		//
		menuItem1.Name = "menuItem1";
		menuItem1.Tag = GradientMode.Red;
		menuItem1.Text = StringTable.GetString(356905125);
		menuItem2.Name = "menuItem2";
		menuItem2.Tag = GradientMode.Green;
		menuItem2.Text = StringTable.GetString(356905151);
		menuItem3.Name = "menuItem3";
		menuItem3.Tag = GradientMode.Blue;
		menuItem3.Text = StringTable.GetString(356905105);
		separator1.Name = "separator1";
		menuItem4.Name = "menuItem4";
		menuItem4.Tag = GradientMode.Hue;
		menuItem4.Text = StringTable.GetString(356905067);
		menuItem5.Name = "menuItem5";
		menuItem5.Tag = GradientMode.Saturation;
		menuItem5.Text = StringTable.GetString(356904999);
		menuItem6.Name = "menuItem6";
		menuItem6.Tag = GradientMode.Lightness;
		menuItem6.Text = StringTable.GetString(356905037);
		menuItem7.Name = "menuItem7";
		menuItem7.Tag = GradientMode.Brightness;
		menuItem7.Text = "Brightness";
		//
		// menuItem8: the saturation pad; menuItem9: the colour bar
		//
		menuItem8.Name = "menuItem8";
		menuItem8.Text = "Hue and saturation";
		separator2.Name = "separator2";
		menuItem9.Name = "menuItem9";
		menuItem9.Text = "Colour wheel";
		//
		// palettePanel
		//
		palettePanel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
		palettePanel.Location = new Point(101, 31);
		palettePanel.Name = "palettePanel";
		palettePanel.Size = new Size(417, 278);
		palettePanel.TabIndex = 2;
		//
		// miscPanel
		//
		miscPanel.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
		miscPanel.Controls.Add(this.myColorSelector);
		miscPanel.Location = new Point(3, 315);
		miscPanel.Name = "miscPanel";
		miscPanel.Padding = new Padding(3);
		miscPanel.Size = new Size(515, 32);
		miscPanel.TabIndex = 3;
		//
		// myColorSelector
		//
		myColorSelector.Dock = DockStyle.Fill;
		myColorSelector.Location = new Point(3, 3);
		myColorSelector.Name = "myColorSelector";
		myColorSelector.Size = new Size(509, 26);
		myColorSelector.TabIndex = 0;
		myColorSelector.TabStop = false;
		//
		// ColorMixerControl
		//
		this.AutoScaleDimensions = new SizeF(6F, 13F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.Controls.Add(this.panelControls);
		this.Controls.Add(this.menuStrip2);
		this.Controls.Add(this.palettePanel);
		this.Controls.Add(this.miscPanel);
		this.Name = "ColorMixerControl";
		this.Size = new Size(521, 350);
		panelControls.ResumeLayout(false);
		panelControls.PerformLayout();
		menuStrip2.ResumeLayout(false);
		menuStrip2.PerformLayout();
		miscPanel.ResumeLayout(false);
		((ISupportInitialize)(slider_Red)).EndInit();
		((ISupportInitialize)(slider_Green)).EndInit();
		((ISupportInitialize)(slider_Blue)).EndInit();
		((ISupportInitialize)(slider_Hue)).EndInit();
		((ISupportInitialize)(slider_Saturation)).EndInit();
		((ISupportInitialize)(slider_Light_Level)).EndInit();
		((ISupportInitialize)(slider_Light_Intensity)).EndInit();
		this.ResumeLayout(false);
	}

	public override void LoadCurrentColor()
	{
		ApplyColor(colorSource.GetCurrentColor(), null);

		myColorSelector.BackColor = this.BackColor;
		myColorSelector.SetColors(colorSource.GetPalette());
		myColorSelector.RefreshButtons();
	}

	private void OnHueValueChanged(object sender, EventArgs e)
	{
		// Saturation and lightness sliders hold percentages, so 50 becomes 0.5.
		ApplyColor(ColorConverter.HslToColor(255, (double)slider_Hue.Value, (double)slider_Saturation.Value / 100d, (double)slider_Light_Level.Value / 100d), sender);
	}

	private void OnChannelValueChanged(object sender, EventArgs e)
	{
		ApplyColor(Color.FromArgb((int)slider_Red.Value, (int)slider_Green.Value, (int)slider_Blue.Value), sender);
	}

	/// <summary>
	/// Saturation and lightness are HSL values; the intensity slider is the HSV value, which keeps
	/// the HSV hue and saturation of the current colour.
	/// </summary>
	private void OnSaturationValueChanged(object sender, EventArgs e)
	{
		if (sender != slider_Light_Intensity)
		{
			OnHueValueChanged(sender, e);
			return;
		}
		double hue, saturation, value;
		ColorConverter.RgbToHsv((double)slider_Red.Value / 255d, (double)slider_Green.Value / 255d, (double)slider_Blue.Value / 255d, out hue, out saturation, out value);
		ApplyColor(ColorConverter.HsvToColor(255, hue, saturation, (double)slider_Light_Intensity.Value / 100d), sender);
	}

	private void OnSwatchTextCommitted(object sender, EventArgs e)
	{
		Color color;
		// Text that is no colour, or the empty colour, changes nothing.
		if (ColorConverter.TryParseColor(swatchStrip.Text, out color) && !color.IsEmpty)
		{
			ApplyColor(color, swatchStrip);
		}
	}

	/// <summary>
	/// Gives the colour the gradient shows under its cross: the two picked values in 0..1 (the
	/// vertical one from the top) and the fixed channel, as the picker paints them.
	/// </summary>
	private void OnWheelColorChanged(object sender, EventArgs e)
	{
		double x = colorWheel.GetXValue();
		double y = colorWheel.GetYValue();
		double value = colorWheel.GetFixedValue();
		int across = (int)Math.Round(255d * x);
		int down = 255 - (int)Math.Round(255d * y);
		int flat = (int)(255d * value);
		Color color;
		switch (colorWheel.GetMode())
		{
			case GradientMode.Red:
				color = Color.FromArgb(flat, down, across);
				break;
			case GradientMode.Green:
				color = Color.FromArgb(down, flat, across);
				break;
			case GradientMode.Blue:
				color = Color.FromArgb(across, down, flat);
				break;
			case GradientMode.Hue:
				color = ColorConverter.HslToColor(255, value, 1d - y, x);
				break;
			case GradientMode.Saturation:
				color = ColorConverter.HslToColor(255, Math.Round(359d * x), value, 1d - y);
				break;
			default:
				// Lightness and Brightness are painted alike, with the fixed value as lightness.
				color = ColorConverter.HslToColor(255, Math.Round(359d * x), 1d - y, value);
				break;
		}
		ApplyColor(color, colorWheel);
	}

	private void OnBarColorChanged(object sender, EventArgs e)
	{
		ApplyColor(colorBar.GetSelectedColor(), colorBar);
	}

	private void OnPadColorChanged(object sender, EventArgs e)
	{
		ApplyColor(saturationPad.GetSelectedColor(), saturationPad);
	}

	private void OnActionInvoked(object sender, EventArgs e)
	{
		ApplyColor((ColorItem)sender, null);
	}

	/// <summary>
	/// A slider that gets the focus shows the gradient of its own channel.
	/// </summary>
	private void OnChannelGotFocus(object sender, EventArgs e)
	{
		ToolStripItem item = null;
		if (sender == slider_Red) item = menuItem1;
		else if (sender == slider_Green) item = menuItem2;
		else if (sender == slider_Blue) item = menuItem3;
		else if (sender == slider_Hue) item = menuItem4;
		else if (sender == slider_Saturation) item = menuItem5;
		else if (sender == slider_Light_Level) item = menuItem6;
		else if (sender == slider_Light_Intensity) item = menuItem7;
		if (item != null)
		{
			ShowMode(item, false);
		}
	}

	private void OnModeMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
	{
		ShowMode(e.ClickedItem, false);
	}

	/// <summary>
	/// The colours the action bar's add button takes: the current colour.
	/// </summary>
	private ColorPalette GetCurrentColorPalette()
	{
		return new ColorPalette(new ColorItem((Color)colorSource.GetCurrentColor()));
	}

	/// <summary>
	/// The mode menu's caption for a mode item's text, without its mnemonic mark.
	/// </summary>
	private string StripMnemonic(string text)
	{
		return text.Replace("&", string.Empty);
	}

	/// <summary>
	/// Shows the picker of a mode item in palettePanel and checks the item; an item that is no mode
	/// (a separator) is ignored, and the mode shown now is set again only when forced.
	/// </summary>
	private void ShowMode(ToolStripItem item, bool force)
	{
		if (item == modeItem && !force)
		{
			return;
		}
		Control picker = null;
		if (item == menuItem8) picker = saturationPad;
		else if (item == menuItem9) picker = colorBar;
		else if (item != null && item.Tag is GradientMode) picker = colorWheel;
		if (picker == null)
		{
			return;
		}
		modeItem = item;
		modeMenu.SetCheckedItem(item);
		modeMenu.Text = StripMnemonic(item.Text);
		if (picker == colorWheel)
		{
			ConfigureGradient((GradientMode)item.Tag, colorPreview.GetColor());
		}
		if (!palettePanel.Controls.Contains(picker))
		{
			palettePanel.Controls.Clear();
			picker.Dock = DockStyle.Fill;
			palettePanel.Controls.Add(picker);
		}
	}

	/// <summary>
	/// Sets the gradient picker to a mode with the fixed channel and the cross of a colour, in the
	/// values OnWheelColorChanged reads back.
	/// </summary>
	private void ConfigureGradient(GradientMode mode, Color color)
	{
		double hue, saturation, lightness;
		ColorConverter.ColorToHsl(color, out hue, out saturation, out lightness);
		double across = Math.Min(1d, hue / 359d);
		switch (mode)
		{
			case GradientMode.Red:
				colorWheel.Configure(mode, color, color.B / 255d, 1d - color.G / 255d, color.R / 255d);
				break;
			case GradientMode.Green:
				colorWheel.Configure(mode, color, color.B / 255d, 1d - color.R / 255d, color.G / 255d);
				break;
			case GradientMode.Blue:
				colorWheel.Configure(mode, color, color.R / 255d, 1d - color.G / 255d, color.B / 255d);
				break;
			case GradientMode.Hue:
				colorWheel.Configure(mode, color, lightness, 1d - saturation, hue);
				break;
			case GradientMode.Saturation:
				colorWheel.Configure(mode, color, across, 1d - lightness, saturation);
				break;
			default:
				colorWheel.Configure(mode, color, across, 1d - saturation, lightness);
				break;
		}
	}

	/// <summary>
	/// Makes a colour the current one and shows it everywhere but in the control it came from
	/// (source), so a slider or picker is not moved under the mouse. isUpdating stops the value
	/// changes made here from coming back.
	/// </summary>
	private void ApplyColor(Color color, object source)
	{
		if (isUpdating) return;
		isUpdating = true;

		colorSource.SetCurrentColor(color);
		colorPreview.SetColor(color);

		slider_Red.Value = color.R;
		slider_Green.Value = color.G;
		slider_Blue.Value = color.B;

		double hue, saturation, lightness;
		ColorConverter.ColorToHsl(color, out hue, out saturation, out lightness);
		// The HSL sliders are not rewritten from one of them, nor the hue from the intensity, so
		// rounding cannot move them.
		if (source != slider_Hue && source != slider_Saturation && source != slider_Light_Level)
		{
			if (source != slider_Light_Intensity) slider_Hue.Value = (int)hue;
			slider_Saturation.Value = (int)(100d * saturation);
			slider_Light_Level.Value = (int)(100d * lightness);
		}
		if (source != slider_Light_Intensity)
		{
			slider_Light_Intensity.Value = 100 * Math.Max(color.R, Math.Max(color.G, color.B)) / 255;
		}

		if (source != swatchStrip) swatchStrip.SetValueText(ColorConverter.ToHexString(color, true));
		if (source != colorWheel) ConfigureGradient(colorWheel.GetMode(), color);
		if (source != colorBar) colorBar.SelectColor(color);
		if (source != saturationPad) saturationPad.SetSelectedColor(color);

		isUpdating = false;
	}
}
