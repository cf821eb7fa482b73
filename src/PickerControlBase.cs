using System.Windows.Forms;

/// <summary>
/// Shared base for the picker panels; subclasses read the current colour through colorSource when a
/// shortcut adds it to a collection.
/// </summary>
public class PickerControlBase : UserControl
{
	protected ColorContext colorSource;
	protected bool isEnabled;

	public PickerControlBase()
	{
	}

	protected virtual void SetContext(ColorContext context)
	{
		colorSource = context;
	}

	public virtual void LoadCurrentColor()
	{
	}
}
