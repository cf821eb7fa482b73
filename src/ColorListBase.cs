/*
 * Base for colour lists; the matching item is selected before the change handler is attached, so
 * that first selection raises no change.
 */
using System;
using System.Windows.Forms;

public partial class ColorListBase : NamedColorBase
{
    protected ColorListBox colorList;

    public ColorListBase()
    {
        InitializeComponent();
        SelectMatchingItem();
        colorList.SelectedIndexChanged += new EventHandler(OnColorListSelectedIndexChanged);
    }
}
