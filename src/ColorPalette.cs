/*
 * Holds an ordered list of ColorItem entries with one display name for the whole set, and fills it
 * from several sources: explicit colours, a fixed table of sixteen basic colours, the framework's
 * known, system and professional colours, or a swatch or text file read by helper classes. Every
 * Add method appends and never removes duplicates, so calling two of them, or one twice, repeats
 * entries. Two private comparers give in-place sorts by colour order or by name. ToString returns
 * the palette name for display.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

public class ColorPalette : List<ColorItem>
{
	/// <summary>
	/// Starts empty and no constructor sets it, so a copied palette has no name until
	/// SetPaletteName is called.
	/// </summary>
	private string name = String.Empty;

	public ColorPalette()
	{
	}

	/// <summary>
	/// Wraps each colour in an unnamed ColorItem through AddColors; passing null fails as soon as
	/// the enumeration starts.
	/// </summary>
	public ColorPalette(IEnumerable<Color> colors)
	{
		this.AddColors(colors);
	}

	/// <summary>
	/// Copies the other palette's entries in their order, but the name stays empty rather than
	/// being taken from the source.
	/// </summary>
	public ColorPalette(ColorPalette palette)
	{
		this.AddRange(palette);
	}

	public ColorPalette(ColorItem item)
	{
		this.Add(item);
	}

	public string GetPaletteName()
	{
		return this.name;
	}

	public void SetPaletteName(string name)
	{
		this.name = name;
	}

	/// <summary>
	/// Returns the palette name, so anything that shows the palette through ToString displays an
	/// empty string until a name is set.
	/// </summary>
	public override string ToString()
	{
		return this.name;
	}

	/// <summary>
	/// Sorts in place with List.Sort, which is not stable, so entries that compare equal may swap
	/// places.
	/// </summary>
	public void SortByColor()
	{
		this.Sort(new ColorPalette.ColorOrderComparer());
	}

	/// <summary>
	/// Orders by ColorItem name using culture-sensitive String.Compare; a null name sorts before
	/// any other name.
	/// </summary>
	public void SortByName()
	{
		this.Sort(new ColorPalette.NameComparer());
	}

	public void AddNamed(string name, Color color)
	{
		this.Add(new ColorItem(name, color));
	}

	/// <summary>
	/// Appends in enumeration order with no de-duplication, using the single-argument ColorItem
	/// constructor, so this method supplies no names.
	/// </summary>
	public void AddColors(IEnumerable<Color> colors)
	{
		foreach (Color color in colors)
		{
			this.Add(new ColorItem(color));
		}
	}

	/// <summary>
	/// Appends sixteen opaque colours, since three-argument FromArgb sets alpha to 255. The first
	/// eight use only 0 and 128 per channel. The rest are the full-intensity primaries and their
	/// pairs, a 192 grey and white. Each name is looked up in StringTable by id.
	/// </summary>
	public void AddStandardColors()
	{
		this.AddNamed(StringTable.Get(356900901), Color.FromArgb(0, 0, 0));
		this.AddNamed(StringTable.Get(356900945), Color.FromArgb(0, 0, 128));
		this.AddNamed(StringTable.Get(356900929), Color.FromArgb(0, 128, 0));
		this.AddNamed(StringTable.Get(356900982), Color.FromArgb(128, 0, 0));
		this.AddNamed(StringTable.Get(356900961), Color.FromArgb(0, 128, 128));
		this.AddNamed(StringTable.Get(356901009), Color.FromArgb(128, 0, 128));
		this.AddNamed(StringTable.Get(356900996), Color.FromArgb(128, 128, 0));
		this.AddNamed(StringTable.Get(356901034), Color.FromArgb(128, 128, 128));
		this.AddNamed(StringTable.Get(356905583), Color.FromArgb(0, 0, 255));
		this.AddNamed(StringTable.Get(356905548), Color.FromArgb(0, 255, 0));
		this.AddNamed(StringTable.Get(356905507), Color.FromArgb(255, 0, 0));
		this.AddNamed(StringTable.Get(356901082), Color.FromArgb(0, 255, 255));
		this.AddNamed(StringTable.Get(356901073), Color.FromArgb(255, 0, 255));
		this.AddNamed(StringTable.Get(356901059), Color.FromArgb(255, 255, 0));
		this.AddNamed(StringTable.Get(356901116), Color.FromArgb(192, 192, 192));
		this.AddNamed(StringTable.Get(356901099), Color.FromArgb(255, 255, 255));
	}

	/// <summary>
	/// Relies on AliceBlue through YellowGreen forming one contiguous block of the KnownColor
	/// enumeration, so enumeration members outside that block, such as Transparent and the system
	/// colours, are not added.
	/// </summary>
	public void AddKnownColors()
	{
		for (int i = (int)KnownColor.AliceBlue; i <= (int)KnownColor.YellowGreen; i++)
		{
			// Goes through the implicit ColorItem conversion, so each entry keeps the known colour
			// itself rather than a plain ARGB value.
			this.Add(Color.FromKnownColor((KnownColor)i));
		}
	}

	public void AddSystemColors()
	{
		// These are added unnamed through AddColors, in the order listed here.
		Color[] collection = new Color[]
		{
			SystemColors.ActiveBorder,
			SystemColors.ActiveCaption,
			SystemColors.ActiveCaptionText,
			SystemColors.AppWorkspace,
			SystemColors.ButtonFace,
			SystemColors.ButtonHighlight,
			SystemColors.ButtonShadow,
			SystemColors.Control,
			SystemColors.ControlDark,
			SystemColors.ControlDarkDark,
			SystemColors.ControlLight,
			SystemColors.ControlLightLight,
			SystemColors.ControlText,
			SystemColors.Desktop,
			SystemColors.GradientActiveCaption,
			SystemColors.GradientInactiveCaption,
			SystemColors.GrayText,
			SystemColors.Highlight,
			SystemColors.HighlightText,
			SystemColors.HotTrack,
			SystemColors.InactiveBorder,
			SystemColors.InactiveCaption,
			SystemColors.InactiveCaptionText,
			SystemColors.Info,
			SystemColors.InfoText,
			SystemColors.Menu,
			SystemColors.MenuBar,
			SystemColors.MenuHighlight,
			SystemColors.MenuText,
			SystemColors.ScrollBar,
			SystemColors.Window,
			SystemColors.WindowFrame,
			SystemColors.WindowText
		};
		this.AddColors(collection);
	}

	/// <summary>
	/// Pairs each ProfessionalColors property with a StringTable name and appends 56 entries in the
	/// order listed.
	/// </summary>
	public void AddProfessionalColors()
	{
		this.AddNamed(StringTable.Get(356901095), ProfessionalColors.ButtonCheckedGradientBegin);
		this.AddNamed(StringTable.Get(356901636), ProfessionalColors.ButtonCheckedGradientEnd);
		this.AddNamed(StringTable.Get(356901671), ProfessionalColors.ButtonCheckedGradientMiddle);
		this.AddNamed(StringTable.Get(356901701), ProfessionalColors.ButtonCheckedHighlight);
		this.AddNamed(StringTable.Get(356901734), ProfessionalColors.ButtonCheckedHighlightBorder);
		this.AddNamed(StringTable.Get(356901765), ProfessionalColors.ButtonPressedBorder);
		this.AddNamed(StringTable.Get(356901795), ProfessionalColors.ButtonPressedGradientBegin);
		this.AddNamed(StringTable.Get(356901824), ProfessionalColors.ButtonPressedGradientEnd);
		this.AddNamed(StringTable.Get(356901859), ProfessionalColors.ButtonPressedGradientMiddle);
		this.AddNamed(StringTable.Get(356901377), ProfessionalColors.ButtonPressedHighlight);
		this.AddNamed(StringTable.Get(356901410), ProfessionalColors.ButtonPressedHighlightBorder);
		this.AddNamed(StringTable.Get(356901441), ProfessionalColors.ButtonSelectedBorder);
		this.AddNamed(StringTable.Get(356901484), ProfessionalColors.ButtonSelectedGradientBegin);
		this.AddNamed(StringTable.Get(356901506), ProfessionalColors.ButtonSelectedGradientEnd);
		this.AddNamed(StringTable.Get(356901538), ProfessionalColors.ButtonSelectedGradientMiddle);
		this.AddNamed(StringTable.Get(356901569), ProfessionalColors.ButtonSelectedHighlight);
		this.AddNamed(StringTable.Get(356901603), ProfessionalColors.ButtonSelectedHighlightBorder);
		this.AddNamed(StringTable.Get(356902151), ProfessionalColors.CheckBackground);
		this.AddNamed(StringTable.Get(356902185), ProfessionalColors.CheckPressedBackground);
		this.AddNamed(StringTable.Get(356902218), ProfessionalColors.CheckSelectedBackground);
		this.AddNamed(StringTable.Get(356902260), ProfessionalColors.GripDark);
		this.AddNamed(StringTable.Get(356902247), ProfessionalColors.GripLight);
		this.AddNamed(StringTable.Get(356902295), ProfessionalColors.ImageMarginGradientBegin);
		this.AddNamed(StringTable.Get(356902326), ProfessionalColors.ImageMarginGradientEnd);
		this.AddNamed(StringTable.Get(356902355), ProfessionalColors.ImageMarginGradientMiddle);
		this.AddNamed(StringTable.Get(356902387), ProfessionalColors.ImageMarginRevealedGradientBegin);
		this.AddNamed(StringTable.Get(356901898), ProfessionalColors.ImageMarginRevealedGradientEnd);
		this.AddNamed(StringTable.Get(356901935), ProfessionalColors.ImageMarginRevealedGradientMiddle);
		this.AddNamed(StringTable.Get(356901959), ProfessionalColors.MenuBorder);
		this.AddNamed(StringTable.Get(356902004), ProfessionalColors.MenuItemBorder);
		this.AddNamed(StringTable.Get(356902041), ProfessionalColors.MenuItemPressedGradientBegin);
		this.AddNamed(StringTable.Get(356902076), ProfessionalColors.MenuItemPressedGradientEnd);
		this.AddNamed(StringTable.Get(356902109), ProfessionalColors.MenuItemPressedGradientMiddle);
		this.AddNamed(StringTable.Get(356902129), ProfessionalColors.MenuItemSelected);
		this.AddNamed(StringTable.Get(356902680), ProfessionalColors.MenuItemSelectedGradientBegin);
		this.AddNamed(StringTable.Get(356902716), ProfessionalColors.MenuItemSelectedGradientEnd);
		this.AddNamed(StringTable.Get(356902738), ProfessionalColors.MenuStripGradientBegin);
		this.AddNamed(StringTable.Get(356902783), ProfessionalColors.MenuStripGradientEnd);
		this.AddNamed(StringTable.Get(356902810), ProfessionalColors.OverflowButtonGradientBegin);
		this.AddNamed(StringTable.Get(356902840), ProfessionalColors.OverflowButtonGradientEnd);
		this.AddNamed(StringTable.Get(356902872), ProfessionalColors.OverflowButtonGradientMiddle);
		this.AddNamed(StringTable.Get(356902911), ProfessionalColors.RaftingContainerGradientBegin);
		this.AddNamed(StringTable.Get(356902419), ProfessionalColors.RaftingContainerGradientEnd);
		this.AddNamed(StringTable.Get(356902449), ProfessionalColors.SeparatorDark);
		this.AddNamed(StringTable.Get(356902437), ProfessionalColors.SeparatorLight);
		this.AddNamed(StringTable.Get(356902478), ProfessionalColors.StatusStripGradientBegin);
		this.AddNamed(StringTable.Get(356902505), ProfessionalColors.StatusStripGradientEnd);
		this.AddNamed(StringTable.Get(356902538), ProfessionalColors.ToolStripBorder);
		this.AddNamed(StringTable.Get(356902588), ProfessionalColors.ToolStripContentPanelGradientBegin);
		this.AddNamed(StringTable.Get(356902613), ProfessionalColors.ToolStripContentPanelGradientEnd);
		this.AddNamed(StringTable.Get(356902636), ProfessionalColors.ToolStripDropDownBackground);
		this.AddNamed(StringTable.Get(356903170), ProfessionalColors.ToolStripGradientBegin);
		this.AddNamed(StringTable.Get(356903215), ProfessionalColors.ToolStripGradientEnd);
		this.AddNamed(StringTable.Get(356903242), ProfessionalColors.ToolStripGradientMiddle);
		this.AddNamed(StringTable.Get(356903284), ProfessionalColors.ToolStripPanelGradientBegin);
		this.AddNamed(StringTable.Get(356903306), ProfessionalColors.ToolStripPanelGradientEnd);
	}

	/// <summary>
	/// Reads the binary colour swatch file at the given path into this palette through
	/// ColorNameMatcher.
	/// </summary>
	public bool LoadSwatchFile(string path)
	{
		return new ColorNameMatcher().LoadPalette(path, this);
	}

	/// <summary>
	/// Reads the text palette file at the given path into this palette through ColorNameSearcher;
	/// true takes over the palette name from the file.
	/// </summary>
	public bool LoadTextFile(string path)
	{
		return new ColorNameSearcher().ReadPalette(path, this, true);
	}

	/// <summary>
	/// Orders by alpha, then hue, then saturation, then brightness; each later key is used only
	/// when all earlier ones tie.
	/// </summary>
	private sealed class ColorOrderComparer : IComparer<ColorItem>
	{
		public ColorOrderComparer()
		{
		}

		public int Compare(ColorItem x, ColorItem y)
		{
			// Alpha runs 0–255, so the plain subtraction cannot overflow. For example, alpha 128
			// against 255 gives -127, and the more transparent colour sorts first.
			if (x.GetColor().A != y.GetColor().A)
			{
				return x.GetColor().A - y.GetColor().A;
			}
			// Hue runs 0–360 and the difference is scaled by 1000 and truncated. Hues 120 and 240
			// give -120000, while hues less than 0.001 apart give 0 and fall through to
			// saturation.
			int difference = (int)(1000f * (x.GetColor().GetHue() - y.GetColor().GetHue()));
			if (difference != 0)
			{
				return difference;
			}
			// Saturation and brightness lie in 0–1, so scaling keeps three decimals: 0.5 against
			// 0.25 gives 250.
			difference = (int)(1000f * (x.GetColor().GetSaturation() - y.GetColor().GetSaturation()));
			if (difference != 0)
			{
				return difference;
			}
			return (int)(1000f * (x.GetColor().GetBrightness() - y.GetColor().GetBrightness()));
		}
	}

	private sealed class NameComparer : IComparer<ColorItem>
	{
		public NameComparer()
		{
		}

		public int Compare(ColorItem x, ColorItem y)
		{
			return String.Compare(x.GetName(), y.GetName());
		}
	}
}
