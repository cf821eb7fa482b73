/*
 * Hosts a palette navigator whose selector feeds an action bar, which asks GetSelectedColors for
 * the colours to act on. ProcessCmdKey turns Enter, Space, Backspace and Delete into action-bar
 * commands.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public sealed partial class ColorNavigatorControl : PickerControlBase
{
	private IContainer components;
	private Panel panelControls;
	private ColorSwatch colorPreview;
	private Panel palettePanel;
	private Panel miscPanel;
	private ColorActionBar actionBar;
	private Label label1;
	private Label label2;
	private Label label3;
	private Label label4;
	private PaletteSelector paletteSelector;

	public ColorNavigatorControl()
	{
		BuildLayout();
		actionBar.AddColorChosenHandler(new EventHandler(OnActionBarColor));
		actionBar.SetSelectionProvider(new ColorActionBar.ActionHandler(GetSelectedColors));
		paletteSelector.AddChangeListener(new EventHandler(OnPaletteSelectorChanged));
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
		if (base.ProcessCmdKey(ref msg, keyData))
		{
			return true;
		}
		// Keys the selector claims return false, so they go on to the focused selector instead of
		// being taken here.
		if (paletteSelector.AcceptsKey(keyData))
		{
			return false;
		}
		switch (keyData)
		{
			case Keys.Enter:
			case Keys.Space:
				if (ContainsFocus)
				{
					actionBar.PerformDefaultAction();
					return true;
				}
				break;
			case Keys.Back:
			case Keys.Delete:
				if (paletteSelector.ContainsFocus)
				{
					actionBar.RemoveSelected();
					return true;
				}
				break;
		}
		// The base has already declined the key by this point, so false is returned rather than
		// calling it again.
		return false;
	}
}
