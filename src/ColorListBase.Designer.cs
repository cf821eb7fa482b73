using System;
using System.Drawing;
using System.Windows.Forms;

public partial class ColorListBase
{
    /// <summary>
    /// Creates colorList and lets it fill the page.
    /// </summary>
    private void InitializeComponent()
    {
        this.colorList = new ColorListBox();
        this.SuspendLayout();
        // 
        // colorList
        // 
        this.colorList.Dock = DockStyle.Fill;
        this.colorList.IntegralHeight = false;
        this.colorList.Name = "colorList";
        this.colorList.TabIndex = 0;
        // 
        // ColorListBase
        // 
        this.Controls.Add(this.colorList);
        this.Name = "ColorListBase";
        this.Size = new Size(212, 115);
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Selection change: the selected entry becomes the page's colour.
    /// </summary>
    private void OnColorListSelectedIndexChanged(object sender, EventArgs e)
    {
        ColorListBox.ColorItem item = colorList.GetSelectedItem();
        if (item == null)
        {
            return;
        }
        baseColor = item.Color;
        NotifyColorChanged();
    }

    /// <summary>
    /// Selects the entry whose colour matches the page's colour (alpha aside), keeping the current
    /// entry when it already matches; with no match nothing is selected.
    /// </summary>
    private void SelectMatchingItem()
    {
        int rgb = baseColor.ToArgb() & 0xFFFFFF;
        ColorListBox.ColorItem selected = colorList.GetSelectedItem();
        if (selected != null && (selected.Color.ToArgb() & 0xFFFFFF) == rgb)
        {
            return;
        }
        int index = -1;
        for (int i = 0; i < colorList.Items.Count; i++)
        {
            if ((((ColorListBox.ColorItem)colorList.Items[i]).Color.ToArgb() & 0xFFFFFF) == rgb)
            {
                index = i;
                break;
            }
        }
        colorList.SelectedIndex = index;
    }

    protected override void OnBaseColorChanged(ColorItem color)
    {
        base.OnBaseColorChanged(color);
        SelectMatchingItem();
    }
}
