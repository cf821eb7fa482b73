using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Strip of actions on the favourites palette that the views share: it shows the palette's
/// colours, its add button adds the colours its selection provider gives, its remove button
/// removes the selected colour, and choosing a colour hands it to the colour-chosen handlers.
/// </summary>
public class ColorActionBar : UserControl
{
    public delegate ColorPalette ActionHandler();

    private SwatchPanel swatchPanel;
    private Button addButton;
    private Button removeButton;
    private ColorPalette colors = new ColorPalette();
    private EventHandler colorChosen;
    private ActionHandler selectionProvider;

    public ColorActionBar()
    {
        this.swatchPanel = new SwatchPanel();
        this.addButton = new Button();
        this.removeButton = new Button();
        this.swatchPanel.Dock = DockStyle.Fill;
        this.swatchPanel.AddSelectionChanged(new EventHandler(this.OnSwatchSelectionChanged));
        this.addButton.Dock = DockStyle.Right;
        this.addButton.Width = 26;
        this.addButton.Text = "+";
        this.addButton.Click += new EventHandler(this.OnAddClick);
        this.removeButton.Dock = DockStyle.Right;
        this.removeButton.Width = 26;
        this.removeButton.Text = "-";
        this.removeButton.Click += new EventHandler(this.OnRemoveClick);
        // The fill panel comes first so that the buttons, docked before it, keep the right edge.
        this.Controls.Add(this.swatchPanel);
        this.Controls.Add(this.addButton);
        this.Controls.Add(this.removeButton);
        this.RefreshButtons();
    }

    /// <summary>
    /// Gives the bar the palette it shows and changes; the selection is cleared.
    /// </summary>
    public void SetColors(ColorPalette colors)
    {
        this.colors = colors;
        this.swatchPanel.SetItems(colors);
        this.RefreshButtons();
    }

    /// <summary>
    /// Adds the given colours at the front of the palette, where the strip shows them first.
    /// </summary>
    public void AddPalette(ColorPalette palette)
    {
        this.colors.InsertRange(0, palette);
        this.swatchPanel.SetItems(this.colors);
        this.RefreshButtons();
    }

    /// <summary>
    /// Removes the selected colour from the palette.
    /// </summary>
    public void RemoveSelected()
    {
        int index = this.swatchPanel.GetSelectedIndex();
        if (index < 0 || index >= this.colors.Count)
        {
            return;
        }
        this.colors.RemoveAt(index);
        this.swatchPanel.SetItems(this.colors);
        this.RefreshButtons();
    }

    /// <summary>
    /// The add button's action: adds the colours the selection provider gives.
    /// </summary>
    public void PerformDefaultAction()
    {
        if (this.selectionProvider != null)
        {
            this.AddPalette(this.selectionProvider());
        }
    }

    public void AddColorChosenHandler(EventHandler handler)
    {
        this.colorChosen += handler;
    }

    /// <summary>
    /// Sets the method that gives the colours the add button takes.
    /// </summary>
    public void SetSelectionProvider(ActionHandler provider)
    {
        this.selectionProvider = provider;
        this.RefreshButtons();
    }

    /// <summary>
    /// Enables the add button when there is a selection provider and the remove button when a
    /// colour is selected.
    /// </summary>
    public void RefreshButtons()
    {
        int index = this.swatchPanel.GetSelectedIndex();
        this.addButton.Enabled = this.selectionProvider != null;
        this.removeButton.Enabled = index >= 0 && index < this.colors.Count;
    }

    /// <summary>
    /// A click on a colour chooses it: the colour-chosen handlers get it, with the ColorItem as sender.
    /// </summary>
    private void OnSwatchSelectionChanged(object sender, EventArgs e)
    {
        this.RefreshButtons();
        int index = this.swatchPanel.GetSelectedIndex();
        if (index >= 0 && index < this.colors.Count && this.colorChosen != null)
        {
            this.colorChosen(this.colors[index], EventArgs.Empty);
        }
    }

    private void OnAddClick(object sender, EventArgs e)
    {
        this.PerformDefaultAction();
    }

    private void OnRemoveClick(object sender, EventArgs e)
    {
        this.RemoveSelected();
    }
}
