using System;
using System.Drawing;
using System.Windows.Forms;

public class NamedColorBase : UserControl
{
    private EventHandler ColorChanged;
    protected bool isReadOnly;
    protected string displayName = string.Empty;
    protected ColorItem baseColor = System.Drawing.Color.Black;

    /// <summary>
    /// Base for the named colour views; displayName is set by each subclass before its controls are
    /// built, and the colour starts as black.
    /// </summary>
    public NamedColorBase()
    {
    }

    public string GetDisplayName()
    {
        return displayName;
    }

    public void AddColorChanged(EventHandler handler)
    {
        ColorChanged += handler;
    }

    /// <summary>
    /// Raises ColorChanged with this view as sender; the subclasses call it after a pick has
    /// changed baseColor.
    /// </summary>
    protected void NotifyColorChanged()
    {
        if (ColorChanged != null)
        {
            ColorChanged(this, null);
        }
    }

    public ColorItem GetColor()
    {
        return baseColor;
    }

    /// <summary>
    /// Sets the colour from outside and lets the subclass show it; does not raise ColorChanged.
    /// </summary>
    public void SetColor(ColorItem color)
    {
        baseColor = color;
        OnBaseColorChanged(color);
    }

    protected virtual void OnBaseColorChanged(ColorItem color)
    {
    }

    /// <summary>
    /// False: the views pick opaque colours, so the caller keeps its own alpha.
    /// </summary>
    public virtual bool HasAlpha()
    {
        return false;
    }
}
