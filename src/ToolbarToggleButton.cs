using System;
using System.Windows.Forms;

/// <summary>
/// Toolbar button that the main window checks to show which view is open; CustomToolStripRenderer
/// draws the checked one as a tab.
/// </summary>
public class ToolbarToggleButton : ToolStripButton
{
    /// <summary>
    /// The tab outline and the gap in the strip's bottom line span the whole strip, so the strip
    /// is repainted, not only this button.
    /// </summary>
    protected override void OnCheckedChanged(EventArgs e)
    {
        base.OnCheckedChanged(e);
        if (this.Owner != null)
        {
            this.Owner.Invalidate();
        }
    }
}
