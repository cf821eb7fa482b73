/*
 * Provides a colour-entry view that takes colours from an image viewer and two numeric up-downs
 * and collects chosen colours in an action bar. The constructor wires the viewer's load, colour
 * and pick events and both up-downs to handlers, then shows the picked colour once. ProcessCmdKey
 * handles the keyboard: Enter or Space saves the context's current colour to the action bar,
 * Backspace or Delete removes the action bar's selection while the viewer has focus, and arrows
 * move the pick point.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed partial class ColorEntryControl : PickerControlBase
{
	private IContainer components;
	private Panel panelControls;
	private NumericUpDown numericUpDown1;
	private Label label1;
	private ColorSwatch colorPreview;
	private Panel palettePanel;
	private Panel miscPanel;
	private ColorActionBar actionBar;
	private ImageViewerForm imageViewer;
	private Label label2;
	private Label label3;
	private NumericUpDown numericUpDown2;
	private Label label4;
	private Label label5;
	private Label label6;
	private Label label7;

	public ColorEntryControl()
	{
		InitializeComponent();
		actionBar.AddColorChosenHandler(new EventHandler(OnActionRequested));
		imageViewer.AddImageLoadedHandler(new EventHandler(OnImageLoaded));
		imageViewer.AddColorChanged(new EventHandler(OnPickedColorChanged));
		imageViewer.AddColorPickedHandler(new EventHandler(OnPickPointChanged));
		// Both up-downs report to the same handler, so a change to either one runs the same
		// update.
		numericUpDown1.ValueChanged += new EventHandler(OnNumericValueChanged);
		numericUpDown2.ValueChanged += new EventHandler(OnNumericValueChanged);
		// Called once after the handlers are attached so the picked colour is shown from the
		// start.
		ShowPickedColor();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
	{
		switch (keyData)
		{
			case Keys.Enter:
			case Keys.Space:
				// ContainsFocus is true when focus is anywhere inside this control, so the key is
				// taken from any child. The colour comes from the context handed in through
				// SetColorMaker.
				if (ContainsFocus)
				{
					actionBar.AddPalette(new ColorPalette(new ColorItem((Color)colorSource.GetCurrentColor())));
					return true;
				}
				break;
			case Keys.Back:
			case Keys.Delete:
				if (imageViewer.ContainsFocus)
				{
					actionBar.RemoveSelected();
					return true;
				}
				break;
			case Keys.Left:
			case Keys.Up:
			case Keys.Right:
			case Keys.Down:
			case Keys.Shift | Keys.Left:
			case Keys.Shift | Keys.Up:
			case Keys.Shift | Keys.Right:
			case Keys.Shift | Keys.Down:
			case Keys.Control | Keys.Left:
			case Keys.Control | Keys.Up:
			case Keys.Control | Keys.Right:
			case Keys.Control | Keys.Down:
				// Arrow keys with or without Shift or Control are consumed only when the viewer
				// has focus and MovePickPoint reports it handled the key; otherwise normal
				// navigation runs.
				if (imageViewer.ContainsFocus && MovePickPoint(keyData))
				{
					return true;
				}
				break;
		}
		return base.ProcessCmdKey(ref msg, keyData);
	}
}
