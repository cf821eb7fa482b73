/// <summary>The channel a gradient picker varies along its field.</summary>
public enum GradientMode
{
    Red, Green, Blue, Hue, Lightness, Saturation, Brightness
}
