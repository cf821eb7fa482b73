using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed partial class ColorEntryControl
{
	private void InitializeComponent()
	{
		panelControls = new Panel();
		colorPreview = new ColorSwatch();
		label1 = new Label();
		numericUpDown1 = new NumericUpDown();
		label2 = new Label();
		numericUpDown2 = new NumericUpDown();
		label3 = new Label();
		label4 = new Label();
		label5 = new Label();
		label6 = new Label();
		label7 = new Label();
		palettePanel = new Panel();
		imageViewer = new ImageViewerForm();
		miscPanel = new Panel();
		actionBar = new ColorActionBar();
		panelControls.SuspendLayout();
		palettePanel.SuspendLayout();
		miscPanel.SuspendLayout();
		((ISupportInitialize)(numericUpDown1)).BeginInit();
		((ISupportInitialize)(numericUpDown2)).BeginInit();
		this.SuspendLayout();
		//
		// panelControls
		//
		panelControls.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)));
		panelControls.Controls.Add(this.colorPreview);
		panelControls.Controls.Add(this.label1);
		panelControls.Controls.Add(this.numericUpDown1);
		panelControls.Controls.Add(this.label2);
		panelControls.Controls.Add(this.numericUpDown2);
		panelControls.Controls.Add(this.label3);
		panelControls.Controls.Add(this.label4);
		panelControls.Controls.Add(this.label5);
		panelControls.Controls.Add(this.label6);
		panelControls.Controls.Add(this.label7);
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
		colorPreview.Size = new Size(89, 73);
		colorPreview.TabIndex = 0;
		colorPreview.TabStop = false;
		//
		// label1
		//
		label1.AutoSize = false;
		label1.Location = new Point(8, 88);
		label1.Name = "label1";
		label1.Size = new Size(34, 13);
		label1.TabIndex = 1;
		label1.Text = "X";
		//
		// numericUpDown1: the picking point's X
		//
		numericUpDown1.Location = new Point(42, 86);
		numericUpDown1.Maximum = new decimal(0);
		numericUpDown1.Name = "numericUpDown1";
		numericUpDown1.Size = new Size(50, 20);
		numericUpDown1.TabIndex = 2;
		//
		// label2
		//
		label2.AutoSize = false;
		label2.Location = new Point(8, 112);
		label2.Name = "label2";
		label2.Size = new Size(34, 13);
		label2.TabIndex = 3;
		label2.Text = "Y";
		//
		// numericUpDown2: the picking point's Y
		//
		numericUpDown2.Location = new Point(42, 110);
		numericUpDown2.Maximum = new decimal(0);
		numericUpDown2.Name = "numericUpDown2";
		numericUpDown2.Size = new Size(50, 20);
		numericUpDown2.TabIndex = 4;
		//
		// label3
		//
		label3.BorderStyle = BorderStyle.Fixed3D;
		label3.Location = new Point(3, 140);
		label3.Name = "label3";
		label3.Size = new Size(89, 1);
		label3.TabIndex = 5;
		//
		// label4 to label7: the colour as text, then its red, green and blue
		//
		label4.AutoSize = true;
		label4.Location = new Point(8, 150);
		label4.Name = "label4";
		label4.TabIndex = 6;
		label5.AutoSize = true;
		label5.Location = new Point(8, 172);
		label5.Name = "label5";
		label5.TabIndex = 7;
		label6.AutoSize = true;
		label6.Location = new Point(8, 194);
		label6.Name = "label6";
		label6.TabIndex = 8;
		label7.AutoSize = true;
		label7.Location = new Point(8, 216);
		label7.Name = "label7";
		label7.TabIndex = 9;
		//
		// palettePanel
		//
		palettePanel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
		palettePanel.Controls.Add(this.imageViewer);
		palettePanel.Location = new Point(101, 3);
		palettePanel.Name = "palettePanel";
		palettePanel.Size = new Size(417, 306);
		palettePanel.TabIndex = 1;
		//
		// imageViewer
		//
		imageViewer.Dock = DockStyle.Fill;
		imageViewer.Location = new Point(0, 0);
		imageViewer.Name = "imageViewer";
		imageViewer.Size = new Size(417, 306);
		imageViewer.TabIndex = 0;
		//
		// miscPanel
		//
		miscPanel.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
		miscPanel.Controls.Add(this.actionBar);
		miscPanel.Location = new Point(3, 315);
		miscPanel.Name = "miscPanel";
		miscPanel.Padding = new Padding(3);
		miscPanel.Size = new Size(515, 32);
		miscPanel.TabIndex = 2;
		//
		// actionBar
		//
		actionBar.Dock = DockStyle.Fill;
		actionBar.Location = new Point(3, 3);
		actionBar.Name = "actionBar";
		actionBar.Size = new Size(509, 26);
		actionBar.TabIndex = 0;
		actionBar.TabStop = false;
		//
		// ColorEntryControl
		//
		this.AutoScaleDimensions = new SizeF(6F, 13F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.Controls.Add(this.panelControls);
		this.Controls.Add(this.palettePanel);
		this.Controls.Add(this.miscPanel);
		this.Name = "ColorEntryControl";
		this.Size = new Size(521, 350);
		panelControls.ResumeLayout(false);
		panelControls.PerformLayout();
		palettePanel.ResumeLayout(false);
		miscPanel.ResumeLayout(false);
		((ISupportInitialize)(numericUpDown1)).EndInit();
		((ISupportInitialize)(numericUpDown2)).EndInit();
		this.ResumeLayout(false);
	}

	/// <summary>
	/// After an image loads, the X and Y fields reach to its last column and row (0 without an
	/// image); isUpdating keeps a value cut by the new maximum from moving the point. The pixel at the
	/// point, kept inside the new image, is then picked.
	/// </summary>
	private void OnImageLoaded(object sender, EventArgs e)
	{
		Bitmap image = imageViewer.GetImage();
		isUpdating = true;
		numericUpDown1.Maximum = image == null ? 0 : image.Width - 1;
		numericUpDown2.Maximum = image == null ? 0 : image.Height - 1;
		isUpdating = false;
		imageViewer.SetSelectedPoint(imageViewer.GetSelectedPoint());
	}

	/// <summary>
	/// Moves the picking point by an arrow key, one pixel or ten with Shift or Control; false
	/// while no image is shown.
	/// </summary>
	private bool MovePickPoint(Keys keyData)
	{
		if (imageViewer.GetImage() == null)
		{
			return false;
		}
		int step = (keyData & (Keys.Shift | Keys.Control)) != 0 ? 10 : 1;
		Point point = imageViewer.GetSelectedPoint();
		switch (keyData & Keys.KeyCode)
		{
			case Keys.Left:
				point.X -= step;
				break;
			case Keys.Right:
				point.X += step;
				break;
			case Keys.Up:
				point.Y -= step;
				break;
			case Keys.Down:
				point.Y += step;
				break;
			default:
				return false;
		}
		imageViewer.SetSelectedPoint(point);
		return true;
	}

	public override void LoadCurrentColor()
	{
		ShowColor(colorSource.GetCurrentColor());

		actionBar.BackColor = this.BackColor;
		actionBar.SetColors(colorSource.GetPalette());
		actionBar.RefreshButtons();
	}

	/// <summary>
	/// The action bar's chosen colour (the sender) becomes the current colour.
	/// </summary>
	private void OnActionRequested(object sender, EventArgs e)
	{
		colorSource.SetCurrentColor((ColorItem)sender);
		ShowColor((ColorItem)sender);
	}

	/// <summary>
	/// Shows the viewer's picked colour.
	/// </summary>
	private void ShowPickedColor()
	{
		ShowColor(imageViewer.GetColor());
	}

	/// <summary>
	/// A picked pixel becomes the current colour.
	/// </summary>
	private void OnPickedColorChanged(object sender, EventArgs e)
	{
		colorSource.SetCurrentColor(imageViewer.GetColor());
		ShowPickedColor();
	}

	/// <summary>
	/// Shows the picking point in the X and Y fields without moving it again.
	/// </summary>
	private void OnPickPointChanged(object sender, EventArgs e)
	{
		isUpdating = true;
		numericUpDown1.Value = imageViewer.GetSelectedPoint().X;
		numericUpDown2.Value = imageViewer.GetSelectedPoint().Y;
		isUpdating = false;
	}

	private void OnNumericValueChanged(object sender, EventArgs e)
	{
		if (isUpdating || imageViewer.GetImage() == null)
		{
			return;
		}
		imageViewer.SetSelectedPoint(new Point((int)numericUpDown1.Value, (int)numericUpDown2.Value));
	}

	/// <summary>
	/// Shows a colour in the preview and as text: its code, then red, green and blue.
	/// </summary>
	private void ShowColor(Color color)
	{
		colorPreview.SetColor(color);
		label4.Text = ColorConverter.ToHexString(color, true);
		label5.Text = StringTable.GetString(356905125) + " " + color.R;
		label6.Text = StringTable.GetString(356905151) + " " + color.G;
		label7.Text = StringTable.GetString(356905105) + " " + color.B;
	}
}
