/*
 * Shows a colour dialog in which four 0–255 channel sliders, a preview swatch and one of six
 * switchable pages all edit the same colour, with the swatch holding the current value. A slider
 * change rebuilds the swatch colour and pushes it to the shown page. A page change sets the swatch
 * and then the sliders. Both paths then hand the colour to the ColorContext, and the updating flag
 * keeps these programmatic updates from re-entering the handlers. SetContext must come before
 * LoadFromContext, and closing the form stores the page index and window position before closing
 * the context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
public sealed class ColorPickerForm : Form
{
	private IContainer components;

	private Label redLabel;

	private ChannelSlider redSlider;

	private ChannelSlider greenSlider;

	private Label greenLabel;

	private ChannelSlider blueSlider;

	private Label blueLabel;

	private ChannelSlider alphaSlider;

	private Label alphaLabel;

	private ColorSwatch colorSwatch;

	private ToolStrip toolStrip;

	private ColorMenuStrip pageMenu;

	private Panel pagePanel;

	private Label separatorLabel;

	private Button actionButton;

	private ColorContext context;

	private bool updating;

	public ColorPickerForm()
	{
		this.InitializeComponent();
		this.Icon = ImageResources.GetAppIcon();
		this.toolStrip.Renderer = new PlainToolStripRenderer();
		// All four sliders get the same drop-down and tick setup.
		this.alphaSlider.GetDropDown().Configure(45, 150, true);
		this.alphaSlider.GetDropDown().GetTrackBar().TickFrequency = 15;
		this.redSlider.GetDropDown().Configure(45, 150, true);
		this.redSlider.GetDropDown().GetTrackBar().TickFrequency = 15;
		this.greenSlider.GetDropDown().Configure(45, 150, true);
		this.greenSlider.GetDropDown().GetTrackBar().TickFrequency = 15;
		this.blueSlider.GetDropDown().Configure(45, 150, true);
		this.blueSlider.GetDropDown().GetTrackBar().TickFrequency = 15;
		this.redSlider.ValueChanged += delegate(object sender, EventArgs e)
		{
			this.OnChannelValueChanged(sender, e);
		};
		this.greenSlider.ValueChanged += delegate(object sender, EventArgs e)
		{
			this.OnChannelValueChanged(sender, e);
		};
		this.blueSlider.ValueChanged += delegate(object sender, EventArgs e)
		{
			this.OnChannelValueChanged(sender, e);
		};
		this.alphaSlider.ValueChanged += delegate(object sender, EventArgs e)
		{
			this.OnChannelValueChanged(sender, e);
		};
		this.actionButton.Click += delegate(object sender, EventArgs e)
		{
			this.OnActionButtonClick(sender, e);
		};
		// Runs after the slider and button handlers are attached, and ends by showing the first
		// page.
		this.InitializePages();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		// The pages ride in the menu items' Tag, out of the control tree while not shown.
		if (disposing)
		{
			foreach (ToolStripItem item in this.pageMenu.DropDownItems)
			{
				((Control)item.Tag).Dispose();
			}
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ColorPickerForm));
		this.redLabel = new Label();
		this.redSlider = new ChannelSlider();
		this.greenSlider = new ChannelSlider();
		this.greenLabel = new Label();
		this.blueSlider = new ChannelSlider();
		this.blueLabel = new Label();
		this.alphaSlider = new ChannelSlider();
		this.alphaLabel = new Label();
		this.toolStrip = new ToolStrip();
		this.pageMenu = new ColorMenuStrip();
		this.pagePanel = new Panel();
		this.separatorLabel = new Label();
		this.colorSwatch = new ColorSwatch();
		this.actionButton = new Button();
		this.redSlider.BeginInit();
		this.greenSlider.BeginInit();
		this.blueSlider.BeginInit();
		this.alphaSlider.BeginInit();
		this.toolStrip.SuspendLayout();
		base.SuspendLayout();
		this.redLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.redLabel.AutoSize = true;
		this.redLabel.Location = new Point(235, 95);
		this.redLabel.Name = StringTable.Get(356903800);
		this.redLabel.Size = new Size(15, 13);
		this.redLabel.TabIndex = 3;
		this.redLabel.Text = StringTable.Get(356905125);
		this.redSlider.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.redSlider.Location = new Point(256, 93);
		this.redSlider.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
		this.redSlider.Name = StringTable.Get(356905248);
		this.redSlider.Size = new Size(50, 20);
		this.redSlider.TabIndex = 4;
		this.redSlider.TextAlign = HorizontalAlignment.Right;
		this.redSlider.Value = new decimal(new int[] { 255, 0, 0, 0 });
		this.greenSlider.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.greenSlider.Location = new Point(256, 117);
		this.greenSlider.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
		this.greenSlider.Name = StringTable.Get(356905299);
		this.greenSlider.Size = new Size(50, 20);
		this.greenSlider.TabIndex = 6;
		this.greenSlider.TextAlign = HorizontalAlignment.Right;
		this.greenSlider.Value = new decimal(new int[] { 255, 0, 0, 0 });
		this.greenLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.greenLabel.AutoSize = true;
		this.greenLabel.Location = new Point(235, 119);
		this.greenLabel.Name = StringTable.Get(356903782);
		this.greenLabel.Size = new Size(15, 13);
		this.greenLabel.TabIndex = 5;
		this.greenLabel.Text = StringTable.Get(356905151);
		this.blueSlider.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.blueSlider.Location = new Point(256, 141);
		this.blueSlider.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
		this.blueSlider.Name = StringTable.Get(356905282);
		this.blueSlider.Size = new Size(50, 20);
		this.blueSlider.TabIndex = 8;
		this.blueSlider.TextAlign = HorizontalAlignment.Right;
		this.blueSlider.Value = new decimal(new int[] { 255, 0, 0, 0 });
		this.blueLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.blueLabel.AutoSize = true;
		this.blueLabel.Location = new Point(235, 143);
		this.blueLabel.Name = StringTable.Get(356903820);
		this.blueLabel.Size = new Size(14, 13);
		this.blueLabel.TabIndex = 7;
		this.blueLabel.Text = StringTable.Get(356905105);
		this.alphaSlider.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.alphaSlider.Location = new Point(256, 69);
		this.alphaSlider.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
		this.alphaSlider.Name = StringTable.Get(356905341);
		this.alphaSlider.Size = new Size(50, 20);
		this.alphaSlider.TabIndex = 2;
		this.alphaSlider.TextAlign = HorizontalAlignment.Right;
		this.alphaSlider.Value = new decimal(new int[] { 255, 0, 0, 0 });
		this.alphaLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.alphaLabel.AutoSize = true;
		this.alphaLabel.Location = new Point(235, 71);
		this.alphaLabel.Name = StringTable.Get(356903713);
		this.alphaLabel.Size = new Size(14, 13);
		this.alphaLabel.TabIndex = 1;
		this.alphaLabel.Text = StringTable.Get(356905155);
		this.toolStrip.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		this.toolStrip.AutoSize = false;
		this.toolStrip.Dock = DockStyle.None;
		this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
		this.toolStrip.Items.AddRange(new ToolStripItem[]
		{
			this.pageMenu
		});
		this.toolStrip.Location = new Point(8, 10);
		this.toolStrip.Name = StringTable.Get(356905211);
		this.toolStrip.Padding = new System.Windows.Forms.Padding(5, 1, 1, 1);
		this.toolStrip.RenderMode = ToolStripRenderMode.System;
		this.toolStrip.Size = new Size(221, 27);
		this.toolStrip.TabIndex = 9;
		this.pageMenu.Image = (Image)componentResourceManager.GetObject(StringTable.Get(356904050));
		this.pageMenu.ImageTransparentColor = Color.Magenta;
		this.pageMenu.Name = StringTable.Get(356904091);
		this.pageMenu.Size = new Size(77, 22);
		this.pageMenu.Text = StringTable.Get(356904078);
		this.pagePanel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
		this.pagePanel.Location = new Point(13, 46);
		this.pagePanel.Name = StringTable.Get(356904121);
		this.pagePanel.Size = new Size(212, 115);
		this.pagePanel.TabIndex = 11;
		this.separatorLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
		this.separatorLabel.BorderStyle = BorderStyle.Fixed3D;
		this.separatorLabel.Location = new Point(8, 171);
		this.separatorLabel.Name = StringTable.Get(356904109);
		this.separatorLabel.Size = new Size(298, 2);
		this.separatorLabel.TabIndex = 12;
		this.colorSwatch.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
		this.colorSwatch.SetBorderStyle(Border3DStyle.SunkenOuter);
		this.colorSwatch.Location = new Point(238, 8);
		this.colorSwatch.Name = StringTable.Get(356905419);
		this.colorSwatch.SetColor(Color.Black);
		this.colorSwatch.Size = new Size(68, 50);
		this.colorSwatch.TabIndex = 10;
		this.actionButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.actionButton.Location = new Point(231, 182);
		this.actionButton.Name = StringTable.Get(356904150);
		this.actionButton.Size = new Size(75, 23);
		this.actionButton.TabIndex = 0;
		this.actionButton.Text = StringTable.Get(356904187);
		this.actionButton.UseVisualStyleBackColor = true;
		base.AutoScaleDimensions = new SizeF(6f, 13f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.ClientSize = new Size(314, 213);
		base.Controls.Add(this.pagePanel);
		base.Controls.Add(this.colorSwatch);
		base.Controls.Add(this.toolStrip);
		base.Controls.Add(this.redSlider);
		base.Controls.Add(this.redLabel);
		base.Controls.Add(this.greenLabel);
		base.Controls.Add(this.separatorLabel);
		base.Controls.Add(this.alphaSlider);
		base.Controls.Add(this.greenSlider);
		base.Controls.Add(this.alphaLabel);
		base.Controls.Add(this.actionButton);
		base.Controls.Add(this.blueLabel);
		base.Controls.Add(this.blueSlider);
		base.FormBorderStyle = FormBorderStyle.FixedDialog;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = StringTable.Get(356904170);
		this.Text = StringTable.Get(356907221);
		this.redSlider.EndInit();
		this.greenSlider.EndInit();
		this.blueSlider.EndInit();
		this.alphaSlider.EndInit();
		this.toolStrip.ResumeLayout(false);
		this.toolStrip.PerformLayout();
		base.ResumeLayout(false);
		base.PerformLayout();
	}

	public ColorContext GetContext()
	{
		return this.context;
	}

	public void SetContext(ColorContext context)
	{
		this.context = context;
	}

	public void LoadFromContext()
	{
		if (this.context == null)
		{
			return;
		}
		// Held while the swatch, sliders and page are filled, so the slider ValueChanged events
		// raised by UpdateChannels do not send the colour back to the context.
		this.updating = true;
		// An empty stored origin means no position was saved, so Windows picks the location.
		if (!this.context.Store.GetPickerSettings().GetOrigin().IsEmpty)
		{
			base.StartPosition = FormStartPosition.Manual;
			base.Location = this.context.Store.GetPickerSettings().GetOrigin();
		}
		else
		{
			base.StartPosition = FormStartPosition.WindowsDefaultLocation;
		}
		this.colorSwatch.SetColor(this.context.GetCurrentColor());
		this.UpdateChannels();
		this.UpdateCurrentPage();
		this.updating = false;
		int pageIndex = this.context.Store.GetPickerSettings().GetIndex();
		// A stored index outside the menu range, such as -1, leaves the first page shown.
		if (pageIndex >= 0 && pageIndex < this.pageMenu.DropDownItems.Count)
		{
			this.pageMenu.SetCheckedItem(this.pageMenu.DropDownItems[pageIndex]);
			this.OnPageItemClicked(this, new ToolStripItemClickedEventArgs(this.pageMenu.GetSelectedItem()));
		}
	}

	public void Reset()
	{
	}

	protected override void OnFormClosed(FormClosedEventArgs e)
	{
		base.OnFormClosed(e);
		if (this.context != null)
		{
			// Saved before CloseContext so the next LoadFromContext can restore the same page and
			// window position.
			this.context.Store.GetPickerSettings().SetIndex(this.pageMenu.GetSelectedIndex());
			this.context.Store.GetPickerSettings().SetOrigin(base.Location);
			this.context.CloseContext();
		}
	}

	protected override bool ProcessDialogKey(Keys keyData)
	{
		// Ctrl+Tab cycles through the pages; returning true keeps the key from reaching the
		// default dialog handling.
		if (keyData == (Keys.Control | Keys.Tab))
		{
			this.pageMenu.SelectNext();
			return true;
		}
		return base.ProcessDialogKey(keyData);
	}

	private void OnPageItemClicked(object sender, ToolStripItemClickedEventArgs e)
	{
		if (e.ClickedItem == null || e.ClickedItem.Tag == null)
		{
			return;
		}
		// Any exception during the switch is swallowed, leaving whatever state had been reached.
		try
		{
			// Casts each menu item to ToolStripMenuItem, and only the clicked item stays checked.
			foreach (ToolStripMenuItem menuItem in this.pageMenu.DropDownItems)
			{
				menuItem.Checked = (menuItem == e.ClickedItem);
			}
			NamedColorBase page = (NamedColorBase)e.ClickedItem.Tag;
			page.Bounds = this.pagePanel.ClientRectangle;
			page.Dock = DockStyle.Fill;
			// The new page is appended after the old one, which stays at index 0 for the focus
			// check below.
			this.pagePanel.Controls.Add(page);
			// Mono leaves the keys with a removed page that held the focus, so the new page takes it.
			if (this.pagePanel.Controls[0].ContainsFocus)
			{
				page.SelectNextControl(null, true, true, true, false);
			}
			// Removing from the front leaves the new page alone at index 0, where
			// UpdateCurrentPage looks for it.
			while (this.pagePanel.Controls.Count > 1)
			{
				this.pagePanel.Controls.RemoveAt(0);
			}
			// Gives the new page the swatch colour so it matches the sliders.
			page.SetColor(this.colorSwatch.GetColor());
		}
		catch
		{
		}
	}

	private void OnChannelValueChanged(object sender, EventArgs e)
	{
		if (this.updating)
		{
			return;
		}
		this.updating = true;
		// Slider decimals are cast to int. For example, alpha 128 with red 255, green 0 and blue 0
		// gives a half-transparent red.
		this.colorSwatch.SetColor(Color.FromArgb((int)this.alphaSlider.Value, (int)this.redSlider.Value, (int)this.greenSlider.Value, (int)this.blueSlider.Value));
		this.UpdateCurrentPage();
		this.NotifyContext();
		this.updating = false;
	}

	private void OnPageColorChanged(object sender, EventArgs e)
	{
		if (sender == null || !(sender is NamedColorBase))
		{
			return;
		}
		if (this.updating)
		{
			return;
		}
		NamedColorBase page = (NamedColorBase)sender;
		this.updating = true;
		// A page without alpha keeps the slider's alpha. With alpha at 128 and the page giving
		// opaque red, the swatch becomes (128, 255, 0, 0).
		if (page.HasAlpha())
		{
			this.colorSwatch.SetColor(page.GetColor());
		}
		else
		{
			this.colorSwatch.SetColor(Color.FromArgb((int)this.alphaSlider.Value, page.GetColor()));
		}
		this.UpdateChannels();
		this.NotifyContext();
		this.updating = false;
	}

	private void OnActionButtonClick(object sender, EventArgs e)
	{
		if (this.context != null)
		{
			this.context.ShowViewerView();
		}
	}

	private void InitializePages()
	{
		this.pageMenu.DropDownItems.Clear();
		this.AddPage(new ColorPickerPanel());
		this.AddPage(new HuePickerPanel());
		this.AddPage(new HexColorInputControl());
		this.AddPage(new SystemColorList());
		this.AddPage(new KnownColorList());
		this.AddPage(new WebSafeColorList());
		this.pageMenu.DropDownItemClicked += delegate(object sender, ToolStripItemClickedEventArgs e)
		{
			this.OnPageItemClicked(sender, e);
		};
		this.OnPageItemClicked(this, new ToolStripItemClickedEventArgs(this.pageMenu.DropDownItems[0]));
	}

	private void AddPage(NamedColorBase page)
	{
		// The order of the AddPage calls fixes the menu indices that OnFormClosed saves and
		// LoadFromContext restores.
		ToolStripItem menuItem = this.pageMenu.DropDownItems.Add(page.GetDisplayName());
		page.AddColorChanged(delegate(object sender, EventArgs e)
		{
			this.OnPageColorChanged(sender, e);
		});
		menuItem.Tag = page;
	}

	private void UpdateChannels()
	{
		this.redSlider.Value = this.colorSwatch.GetColor().R;
		this.greenSlider.Value = this.colorSwatch.GetColor().G;
		this.blueSlider.Value = this.colorSwatch.GetColor().B;
		this.alphaSlider.Value = this.colorSwatch.GetColor().A;
	}

	private void UpdateCurrentPage()
	{
		try
		{
			if (this.pagePanel.Controls.Count < 1)
			{
				return;
			}
			// Assumes the shown page is the only control, at index 0; any exception from the cast
			// or SetColor is swallowed.
			NamedColorBase page = (NamedColorBase)this.pagePanel.Controls[0];
			page.SetColor(this.colorSwatch.GetColor());
		}
		catch
		{
		}
	}

	private void NotifyContext()
	{
		if (this.context != null)
		{
			this.context.SetCurrentColor(this.colorSwatch.GetColor());
		}
	}
}
