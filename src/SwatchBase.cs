using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

public class SwatchBase : VirtualScrollPanel
{
    protected virtual void OnStyleChanged()
    {
    }

    protected virtual void EnsureStyles(Graphics g)
    {
    }

    protected virtual void ClearSelection()
    {
    }

    public virtual void SetItems(IEnumerable<SwatchItem> newItems, bool keepSelection, bool notify)
    {
    }
}
