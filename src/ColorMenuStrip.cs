using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Drop-down button that keeps one of its menu items checked: a click checks the clicked item, and
/// SelectNext (Ctrl+Tab) moves the check on to the next item as if it had been clicked.
/// </summary>
public class ColorMenuStrip : ToolStripDropDownButton
{
    /// <summary>
    /// Checks the given item and unchecks the others; null unchecks all. No click is raised.
    /// </summary>
    public void SetCheckedItem(ToolStripItem item)
    {
        foreach (ToolStripItem entry in this.DropDownItems)
        {
            ToolStripMenuItem menuItem = entry as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuItem.Checked = (entry == item);
            }
        }
    }

    /// <summary>
    /// The checked item, or null when none is checked.
    /// </summary>
    public ToolStripItem GetSelectedItem()
    {
        int index = this.GetSelectedIndex();
        return index < 0 ? null : this.DropDownItems[index];
    }

    /// <summary>
    /// Index of the checked item in DropDownItems, or -1 when none is checked.
    /// </summary>
    public int GetSelectedIndex()
    {
        for (int i = 0; i < this.DropDownItems.Count; i++)
        {
            ToolStripMenuItem menuItem = this.DropDownItems[i] as ToolStripMenuItem;
            if (menuItem != null && menuItem.Checked)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Moves the check to the next menu item after the checked one, skipping separators and
    /// wrapping to the first, and raises DropDownItemClicked for it so the owner acts on it.
    /// </summary>
    public void SelectNext()
    {
        int count = this.DropDownItems.Count;
        int index = this.GetSelectedIndex();
        for (int step = 1; step <= count; step++)
        {
            ToolStripItem item = this.DropDownItems[(index + step) % count];
            if (item is ToolStripMenuItem)
            {
                this.OnDropDownItemClicked(new ToolStripItemClickedEventArgs(item));
                return;
            }
        }
    }

    protected override void OnDropDownItemClicked(ToolStripItemClickedEventArgs e)
    {
        if (e.ClickedItem is ToolStripMenuItem)
        {
            this.SetCheckedItem(e.ClickedItem);
        }
        base.OnDropDownItemClicked(e);
    }
}
