using System;
using System.Drawing;
using System.Windows.Forms;

public sealed partial class ColorNavigatorControl
{
    /// <summary>
    /// Builds the controls: the preview with the chosen colour's name and code on the left, the
    /// palette selector on the right and the action bar along the bottom.
    /// </summary>
    private void BuildLayout()
    {
        panelControls = new Panel();
        colorPreview = new ColorSwatch();
        label1 = new Label();
        label2 = new Label();
        label3 = new Label();
        label4 = new Label();
        palettePanel = new Panel();
        paletteSelector = new PaletteSelector();
        miscPanel = new Panel();
        actionBar = new ColorActionBar();
        panelControls.SuspendLayout();
        palettePanel.SuspendLayout();
        miscPanel.SuspendLayout();
        SuspendLayout();

        // panelControls
        panelControls.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        panelControls.Controls.Add(colorPreview);
        panelControls.Controls.Add(label1);
        panelControls.Controls.Add(label2);
        panelControls.Controls.Add(label3);
        panelControls.Controls.Add(label4);
        panelControls.Location = new Point(3, 3);
        panelControls.Size = new Size(96, 306);
        panelControls.TabIndex = 0;

        // colorPreview
        colorPreview.SetBorderStyle(Border3DStyle.Flat);
        colorPreview.SetBorderVisible(true);
        colorPreview.SetColor(Color.Black);
        colorPreview.Location = new Point(3, 3);
        colorPreview.Size = new Size(89, 73);
        colorPreview.TabStop = false;

        // label1: separator under the preview
        label1.BorderStyle = BorderStyle.Fixed3D;
        label1.Location = new Point(3, 82);
        label1.Size = new Size(89, 1);

        // label2: name of the chosen colour
        label2.AutoEllipsis = true;
        label2.Location = new Point(3, 89);
        label2.Size = new Size(89, 15);

        // label3: code of the chosen colour
        label3.Location = new Point(3, 107);
        label3.Size = new Size(89, 15);

        // label4: separator at the bottom
        label4.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        label4.BorderStyle = BorderStyle.Fixed3D;
        label4.Location = new Point(4, 302);
        label4.Size = new Size(89, 1);

        // palettePanel
        palettePanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        palettePanel.Controls.Add(paletteSelector);
        palettePanel.Location = new Point(101, 3);
        palettePanel.Size = new Size(417, 306);
        palettePanel.TabIndex = 1;

        // paletteSelector
        paletteSelector.Dock = DockStyle.Fill;
        paletteSelector.TabIndex = 0;

        // miscPanel
        miscPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        miscPanel.Controls.Add(actionBar);
        miscPanel.Location = new Point(3, 315);
        miscPanel.Padding = new Padding(3);
        miscPanel.Size = new Size(515, 32);
        miscPanel.TabIndex = 2;

        // actionBar
        actionBar.Dock = DockStyle.Fill;
        actionBar.TabStop = false;

        // ColorNavigatorControl
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(panelControls);
        Controls.Add(palettePanel);
        Controls.Add(miscPanel);
        Size = new Size(521, 350);
        panelControls.ResumeLayout(false);
        palettePanel.ResumeLayout(false);
        miscPanel.ResumeLayout(false);
        ResumeLayout(false);
    }

    /// <summary>
    /// Shows the current colour and gives the action bar the context's colours each time the view is
    /// put on screen.
    /// </summary>
    public override void LoadCurrentColor()
    {
        ShowColor(colorSource.GetCurrentColor());

        actionBar.SetColors(colorSource.GetPalette());
        actionBar.RefreshButtons();
    }

    /// <summary>
    /// Raised by the palette selector when its chosen colour changes; that colour becomes the
    /// current colour.
    /// </summary>
    private void OnPaletteSelectorChanged(object sender, EventArgs e)
    {
        ColorItem color = paletteSelector.GetColor();
        colorSource.SetCurrentColor(color);
        ShowColor(color);
    }

    /// <summary>
    /// Raised by the action bar with the chosen colour as sender; it becomes the current colour.
    /// </summary>
    private void OnActionBarColor(object sender, EventArgs e)
    {
        ColorItem color = (ColorItem)sender;
        colorSource.SetCurrentColor(color);
        ShowColor(color);
    }

    /// <summary>
    /// Gives the action bar the colours chosen in the palette selector.
    /// </summary>
    private ColorPalette GetSelectedColors()
    {
        return paletteSelector.GetSelectedColors();
    }

    private void ShowColor(ColorItem color)
    {
        colorPreview.SetColor(color);
        label2.Text = color.GetName();
        label3.Text = ColorConverter.ToHexString(color, true);
    }
}
