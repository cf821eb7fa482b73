using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Scrolling panel of SwatchItems placed by the layout engine. The selection is kept on the items
/// themselves; the panel tracks the item under the mouse (hot) and the one pressed, and a left
/// click selects the item under it.
/// </summary>
public class SwatchBase : VirtualScrollPanel
{
    protected IList<SwatchItem> items = new List<SwatchItem>();
    /// <summary>
    /// Index of the item under the mouse, -1 for none.
    /// </summary>
    protected int hotIndex = -1;
    /// <summary>
    /// Index of the item the left button went down on, -1 once it is released.
    /// </summary>
    protected int pressedIndex = -1;
    private EventHandler selectionChanged;
    /// <summary>
    /// Cleared by OnStyleChanged so the next paint takes the colours over again.
    /// </summary>
    private bool stylesReady;

    public IList<SwatchItem> GetItems()
    {
        return items;
    }

    /// <summary>
    /// A new list of the selected indices in ascending order; the caller may change it.
    /// </summary>
    public List<int> GetSelectedIndices()
    {
        List<int> indices = new List<int>();
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].IsSelected)
            {
                indices.Add(i);
            }
        }
        return indices;
    }

    public void AddSelectionChanged(EventHandler handler)
    {
        selectionChanged += handler;
    }

    protected void OnSelectionChanged()
    {
        if (selectionChanged != null)
        {
            selectionChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Replaces the items. With keepSelection the new items at the previously selected indices are
    /// selected; otherwise nothing is. The change event is raised only when notify is set and the
    /// number of selected items changed.
    /// </summary>
    public virtual void SetItems(IEnumerable<SwatchItem> newItems, bool keepSelection, bool notify)
    {
        List<int> oldSelection = GetSelectedIndices();
        ClearSelection();
        items = new List<SwatchItem>(newItems);
        hotIndex = -1;
        pressedIndex = -1;
        if (keepSelection)
        {
            foreach (int index in oldSelection)
            {
                if (index < items.Count)
                {
                    items[index].IsSelected = true;
                }
            }
        }
        SetItemCount(items.Count);
        Invalidate();
        if (notify && GetSelectedIndices().Count != oldSelection.Count)
        {
            OnSelectionChanged();
        }
    }

    protected virtual void ClearSelection()
    {
        foreach (SwatchItem item in items)
        {
            item.IsSelected = false;
        }
    }

    /// <summary>
    /// Called for a left click on the item at index (-1 for empty space): selects only that item
    /// and raises the change event.
    /// </summary>
    protected virtual void SelectAt(int index)
    {
        ClearSelection();
        if (index >= 0)
        {
            items[index].IsSelected = true;
        }
        Invalidate();
        OnSelectionChanged();
    }

    /// <summary>
    /// Index of the item at a point in client coordinates, or -1.
    /// </summary>
    protected int IndexAt(Point location)
    {
        UpdateLayout();
        // Item bounds are in content coordinates; AutoScrollPosition is zero or negative.
        Point point = new Point(location.X - AutoScrollPosition.X, location.Y - AutoScrollPosition.Y);
        for (int i = 0; i < items.Count; i++)
        {
            if (Layout.GetItemBounds(i).Contains(point))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Marks the colours as changed; the next paint takes them over in EnsureStyles.
    /// </summary>
    protected virtual void OnStyleChanged()
    {
        stylesReady = false;
    }

    /// <summary>
    /// Called before each paint: the background and selection colours of the panel follow
    /// BackColor and the system highlight colour.
    /// </summary>
    protected virtual void EnsureStyles(Graphics g)
    {
        if (stylesReady)
        {
            return;
        }
        Colors.BackgroundColor = BackColor;
        Colors.SelectionColor = SystemColors.Highlight;
        stylesReady = true;
    }

    protected override void OnBackColorChanged(EventArgs e)
    {
        base.OnBackColorChanged(e);
        OnStyleChanged();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        EnsureStyles(e.Graphics);
        base.OnPaint(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        int index = IndexAt(e.Location);
        if (index != hotIndex)
        {
            hotIndex = index;
            Invalidate();
        }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        if (hotIndex != -1)
        {
            hotIndex = -1;
            Invalidate();
        }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        if (e.Button != MouseButtons.Left)
        {
            return;
        }
        Focus();
        pressedIndex = IndexAt(e.Location);
        SelectAt(pressedIndex);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        if (pressedIndex != -1)
        {
            pressedIndex = -1;
            Invalidate();
        }
    }
}
