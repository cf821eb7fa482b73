using System;
using System.Drawing;
using System.Windows.Forms;

public class NamedColorBase : UserControl
{
    private EventHandler ColorChanged;
    protected bool isReadOnly;
    protected string displayName = string.Empty;
    protected ColorItem baseColor = (ColorItem)System.Drawing.Color.Black;

    /// <summary>
    /// Base for the named colour views; displayName is set by each subclass before its controls are
    /// built, and the colour starts as black.
    /// </summary>
    public NamedColorBase()
    {
    }

    protected virtual void OnBaseColorChanged(ColorItem color)
    {
    }
}
