/*
 * Hosts a colour mixer in which seven channel sliders, a wheel, a colour bar and a saturation pad
 * feed their own change handlers, and chosen colours collect in an action bar. The constructor
 * configures the sliders, wires every handler and builds the wheel, bar and pad in code. OnLoad
 * then starts the view in menuItem4's mode. ProcessDialogKey maps Enter, Space, Backspace, Delete
 * and Ctrl+Tab to saving the context's current colour, removing the action bar's selection or
 * stepping the mode menu.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed partial class ColorMixerControl : PickerControlBase
{
	private SaturationBrightnessPicker colorWheel;
	private ColorBarControl colorBar;
	private SaturationPicker saturationPad;
	private IContainer components;
	private Panel panelControls;
	private ChannelSlider slider_Red;
	private ChannelSlider slider_Green;
	private ChannelSlider slider_Blue;
	private ChannelSlider slider_Hue;
	private ChannelSlider slider_Saturation;
	private ChannelSlider slider_Light_Intensity;
	private ChannelSlider slider_Light_Level;
	private Label labelColorCode;
	private Label labelColorType;
	private ColorSwatchStrip swatchStrip;
	private ColorSwatch colorPreview;
	private Panel palettePanel;
	private Panel miscPanel;
	private ColorActionBar myColorSelector;
	private ToolStrip menuStrip2;
	private Label label1;
	private Label label2;
	private Label label3;
	private Label label4;
	private Label label5;
	private Label label6;
	private Label label7;
	private ColorMenuStrip modeMenu;
	private ToolStripMenuItem menuItem1;
	private ToolStripMenuItem menuItem2;
	private ToolStripMenuItem menuItem3;
	private ToolStripSeparator separator1;
	private ToolStripMenuItem menuItem4;
	private ToolStripMenuItem menuItem5;
	private ToolStripMenuItem menuItem6;
	private ToolStripMenuItem menuItem7;
	private ToolStripMenuItem menuItem8;
	private ToolStripSeparator separator2;
	private ToolStripMenuItem menuItem9;

	public ColorMixerControl()
	{
		InitializeComponent();

		// The two arrays are parallel: tickFrequencies[i] belongs to sliders[i]. Hue and the RGB
		// sliders tick every 15, Saturation every 18 and both light sliders every 5, so reordering
		// one array means reordering the other.
		ChannelSlider[] sliders = { slider_Hue, slider_Red, slider_Green, slider_Blue, slider_Saturation, slider_Light_Level, slider_Light_Intensity };
		int[] tickFrequencies = { 15, 15, 15, 15, 18, 5, 5 };
		for (int i = 0; i < sliders.Length; i++)
		{
			sliders[i].GetDropDown().Configure(45, 150, true);
			sliders[i].GetDropDown().GetTrackBar().TickFrequency = tickFrequencies[i];
		}

		slider_Hue.ValueChanged += new EventHandler(OnHueValueChanged);
		slider_Red.ValueChanged += new EventHandler(OnChannelValueChanged);
		slider_Green.ValueChanged += new EventHandler(OnChannelValueChanged);
		slider_Blue.ValueChanged += new EventHandler(OnChannelValueChanged);
		// Saturation and both light sliders share one handler, as do red, green and blue; hue has
		// its own.
		slider_Saturation.ValueChanged += new EventHandler(OnSaturationValueChanged);
		slider_Light_Intensity.ValueChanged += new EventHandler(OnSaturationValueChanged);
		slider_Light_Level.ValueChanged += new EventHandler(OnSaturationValueChanged);

		foreach (ChannelSlider slider in sliders)
		{
			slider.GotFocus += new EventHandler(OnChannelGotFocus);
		}
		modeMenu.DropDownItemClicked += new ToolStripItemClickedEventHandler(OnModeMenuItemClicked);

		swatchStrip.SetHint(StringTable.GetString(356905246));
		swatchStrip.SetCommitHandler(new EventHandler(OnSwatchTextCommitted));

		// The wheel, bar and pad are built here with TabStop off, so Tab skips them. They can
		// still take focus, which ProcessDialogKey tests.
		colorWheel = new SaturationBrightnessPicker();
		colorWheel.TabStop = false;
		colorWheel.AddValueChanged(new EventHandler(OnWheelColorChanged));
		colorWheel.Configure(GradientMode.Hue, Color.White, -1.0, -1.0, 0.0);

		colorBar = new ColorBarControl();
		colorBar.TabStop = false;
		colorBar.AddColorChanged(new EventHandler(OnBarColorChanged));

		saturationPad = new SaturationPicker();
		saturationPad.TabStop = false;
		saturationPad.AddColorChangedHandler(new EventHandler(OnPadColorChanged));

		myColorSelector.AddColorChosenHandler(new EventHandler(OnActionInvoked));
		myColorSelector.SetSelectionProvider(new ColorActionBar.ActionHandler(GetCurrentColorPalette));
	}

	#region Methods
	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		// The caption is menuItem4's text passed through StripMnemonic, and ShowMode then shows
		// that mode, so the control opens in menuItem4's mode.
		modeMenu.Text = StripMnemonic(menuItem4.Text);
		ShowMode(menuItem4, true);
	}
	protected override void OnBackColorChanged(EventArgs e)
	{
		base.OnBackColorChanged(e);
		menuStrip2.BackColor = BackColor;
		// The renderer is given the colour when it is built, so a new one is made on each change
		// to keep the strip matching.
		menuStrip2.Renderer = new BackgroundToolStripRenderer(menuStrip2.BackColor);
	}
	protected override bool ProcessDialogKey(Keys keyData)
	{
		switch(keyData)
		{
			case Keys.Enter:
				if(ContainsFocus)
				{
					myColorSelector.AddPalette(new ColorPalette(new ColorItem((Color)colorSource.GetCurrentColor())));
					return true;
				}
				break;
			case Keys.Space:
				// Space saves only while a picker has focus, so elsewhere it goes on to normal
				// handling; Enter saves from anywhere inside the control.
				if(colorWheel.ContainsFocus || colorBar.ContainsFocus || saturationPad.ContainsFocus)
				{
					myColorSelector.AddPalette(new ColorPalette(new ColorItem((Color)colorSource.GetCurrentColor())));
					return true;
				}
				break;
			case Keys.Back:
			case Keys.Delete:
				// Limited to the pickers, so Backspace and Delete still reach other child
				// controls.
				if(colorWheel.ContainsFocus || colorBar.ContainsFocus || saturationPad.ContainsFocus)
				{
					myColorSelector.RemoveSelected();
					return true;
				}
				break;
			case Keys.Control | Keys.Tab:
				// Ctrl+Tab is always consumed and moves the mode menu to its next item.
				modeMenu.SelectNext();
				return true;
		}
		return base.ProcessDialogKey(keyData);
	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	#endregion
}
