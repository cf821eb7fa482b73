using System.Windows.Forms;

/// <summary>
/// Shared base for the picker panels; subclasses read the current colour through colorSource when a
/// shortcut adds it to a collection.
/// </summary>
public class PickerControlBase : UserControl
{
	protected ColorContext colorSource;
	protected bool isUpdating;

	public PickerControlBase()
	{
	}

	/// <summary>
	/// Hands the view its context; the subclasses take it up in SetContext.
	/// </summary>
	public void SetColorMaker(ColorContext context)
	{
		SetContext(context);
	}

	public ColorContext GetContext()
	{
		return colorSource;
	}

	/// <summary>
	/// Fills the view from the context; called each time the view is shown.
	/// </summary>
	public void Populate()
	{
		LoadCurrentColor();
	}

	/// <summary>
	/// Called once the shown view has its final bounds; the views keep no state to reset.
	/// </summary>
	public void Reset()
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
