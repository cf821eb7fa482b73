public enum GradientMode
{
    Red, Green, Blue, Hue, Lightness, Saturation, Brightness
}
