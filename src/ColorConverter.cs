/*
 * Converts colors between RGB and the HSL, HSV, HSB, CMYK and Lab (through XYZ) models, and parses
 * and formats color text. Most conversions work on channels in 0..1 and hue in degrees; the
 * *ToColor and byte helpers scale by 255, round half up and build a System.Drawing.Color. A static
 * flag shared by RgbToHsl and HslToRgb bends hue through a piecewise-linear curve on the way in
 * and its inverse on the way out. Text parsing starts at TryParseColor, which tries separated
 * decimal parts, then HTML text, then a packed integer, then hex-only parsing through
 * TryParseHtmlColor.
 */
using System;
using System.Drawing;

public sealed class ColorConverter {
    /// <summary>
    /// Static and process-wide, starting as true: every caller and thread shares it. Changing it
    /// between an RgbToHsl call and the matching HslToRgb call breaks the round trip.
    /// </summary>
    private static bool applyHueCorrection = true;

    public static bool GetHueCorrection() {
        return applyHueCorrection;
    }

    public static void SetHueCorrection(bool enabled) {
        applyHueCorrection = enabled;
    }

    public static void ColorToHsl(Color color, out double h, out double s, out double l) {
        // Each byte is divided by 255.0 so the channels land in 0..1; alpha is not used.
        RgbToHsl(color.R / 255.0, color.G / 255.0, color.B / 255.0, out h, out s, out l);
    }

    public static void RgbToHsl(int red, int green, int blue, out double h, out double s, out double l) {
        RgbToHsl(red / 255.0, green / 255.0, blue / 255.0, out h, out s, out l);
    }

    /// <summary>
    /// Expects channels in 0..1 and returns hue in degrees within 0..360, with saturation and
    /// lightness in 0..1.
    /// </summary>
    public static void RgbToHsl(double r, double g, double b, out double h, out double s, out double l) {
        double max = r; if (max < g) { max = g; }
        if (max < b) { max = b; }
        double min = r; if (min > g) { min = g; }
        if (min > b) { min = b; }
        double d = max - min;

        l = (max + min) / 2;

        // A near-zero spread counts as grey: hue and saturation become 0, and the hue still goes
        // through the correction below, which maps 0 to 0.
        if (Math.Abs(d) < 0.00001) {
            s = 0;
            h = 0;
        } else {
            // Saturation
            if (l <= 0.5) {
                // For pure red (1,0,0): max 1, min 0, l 0.5, so s = 1 / 1 = 1.
                s = d / (max + min);
            } else {
                s = d / (2.0 - max - min);
            }
            // Each delta is how far that channel sits below the maximum, scaled by the spread, so
            // each lies in 0..1.
            double deltaR = (max - r) / d; double deltaG = (max - g) / d; double deltaB = (max - b) / d;

            // Hue
            if (r == max) {
                // Hue is first counted in 60-degree sextants. For r=1, g=0.5, b=0: d=1,
                // deltaG=0.5, deltaB=1, h=0.5, which becomes 30 degrees below.
                h = deltaB - deltaG;
            } else if (g == max) {
                h = 2.0 + deltaR - deltaB;
            } else {
                h = 4.0 + deltaG - deltaR;
            }
            h = h * 60.0;
            // The red branch can give down to -60 degrees, so negative hues are lifted into
            // 300..360.
            while (h > 360) { h -= 360.0; }
            while (h < 0) { h += 360.0; }
        }

        if (applyHueCorrection) {
            double[] sourceHues = new double[]
                     {  0.0,  30.0,  60.0,  90.0, 120.0, 150.0, 180.0, 210.0, 240.0, 270.0,  300.0, 330.0, 360.0 };
            double[] correctedHues = new double[]
                     {  0.0,  45.0, 120.0, 160.0, 180.0, 193.0, 204.0, 240.0, 261.0, 290.0,  312.0, 333.0, 360.0 };

            // Map the computed hue through the curve: a hue found at sourceHues[i] becomes
            // correctedHues[i]. For example, 30 becomes 45, and 15 becomes 22.5 by linear
            // interpolation. HslToRgb applies the inverse, so a round trip needs the flag to be
            // the same on both sides.
            h = interpolateArray(h, sourceHues, correctedHues);
        }
    }
    /// <summary>
    /// Alpha is passed through unchanged. Adding 0.5 before truncating rounds half up, so 0.5 gives
    /// 127.5 + 0.5 = 128. Color.FromArgb throws if a channel leaves 0..255, which is possible when
    /// s or l are outside 0..1.
    /// </summary>
    public static Color HslToColor(int alpha, double h, double s, double l) {
        double r, g, b;

        HslToRgb(h, s, l, out r, out g, out b);

        return Color.FromArgb(alpha, (int)(0.5 + r * 255.0), (int)(0.5 + g * 255.0), (int)(0.5 + b * 255.0));
    }

    /// <summary>
    /// Same half-up rounding as HslToColor, returning the three channel integers without building a
    /// Color.
    /// </summary>
    public static void HslToRgbBytes(double h, double s, double l, out int r, out int g, out int b) {
        double red, green, blue;

        HslToRgb(h, s, l, out red, out green, out blue);

        r = (int)(0.5 + red * 255.0);
        g = (int)(0.5 + green * 255.0);
        b = (int)(0.5 + blue * 255.0);
    }

    /// <summary>
    /// Expects hue in degrees. With correction on, the hue is first mapped back through the inverse
    /// curve, so 45 becomes 30 before the channels are computed.
    /// </summary>
    public static void HslToRgb(double h, double s, double l, out double r, out double g, out double b) {
        if (applyHueCorrection) {
            double[] sourceHues = new double[]
                     {  0.0,  30.0,  60.0,  90.0, 120.0, 150.0, 180.0, 210.0, 240.0, 270.0,  300.0, 330.0, 360.0 };
            double[] correctedHues = new double[]
                     {  0.0,  45.0, 120.0, 160.0, 180.0, 193.0, 204.0, 240.0, 261.0, 290.0,  312.0, 333.0, 360.0 };

            h = interpolateArray(h, correctedHues, sourceHues);
        }

        double p, q;
        // q is the highest channel value and p the lowest. For l=0.5 and s=1, q=1 and p=0.
        if (l <= 0.5) {
            q = l * (1 + s);
        } else {
            q = l + s - l * s;
        }
        p = 2 * l - q;

        // Achromatic case.
        if (s == 0) {
            r = l;
            g = l;
            b = l;
            return;
        }

        // Red reads the curve 120 degrees ahead and blue 120 behind; out-of-range angles are
        // wrapped in HueToChannel. For h=0, l=0.5, s=1: red angle 120 gives q=1, green 0 gives
        // p=0, blue 240 gives p=0, so the result is pure red.
        r = HueToChannel(p, q, h + 120.0);
        g = HueToChannel(p, q, h);
        b = HueToChannel(p, q, h - 120.0);
    }
    /// <summary>
    /// Traces a trapezoid over one turn: rises from p to q over 0..60, stays at q until 180, falls
    /// back to p by 240, and stays at p after that.
    /// </summary>
    private static double HueToChannel(double p, double q, double angle) {
        while (angle > 360) { angle -= 360; }
        while (angle < 0) { angle += 360; }

        if (angle < 60)
            return p + (q - p) * angle / 60;
        if (angle < 180)
            return q;
        if (angle < 240)
            return p + (q - p) * (240.0 - angle) / 60;
        return p;
    }
    /// <summary>
    /// Finds the first breakpoint at or above a and interpolates inside that segment. Values below
    /// x[0] are extrapolated along the first segment; values above the last breakpoint come back
    /// unchanged. x must be ascending and no longer than y. Inverse example, a=140 against the
    /// corrected table: the segment is 120..160, giving 60 + 30 * 20 / 40 = 75.
    /// </summary>
    private static double interpolateArray(double a, double[] x, double[] y) {
        for (int i = 1; i < x.Length; i++) {
            if (a <= x[i])
                return interpolatePoints(a, x[i - 1], x[i], y[i - 1], y[i]);
        }

        return a;
    }
    /// <summary>
    /// Straight line through (x1,y1) and (x2,y2). The tables used here are strictly increasing, so
    /// x2 - x1 is never zero.
    /// </summary>
    private static double interpolatePoints(double x, double x1, double x2, double y1, double y2) {
        return y1 + (y2 - y1) * (x - x1) / (x2 - x1);
    }

    //-----

    public static void ColorToHsb(Color color, out double source_hue, out double source_saturation, out double source_brightness) {
        // These are the System.Drawing Color methods: GetHue returns degrees, and GetSaturation
        // and GetBrightness return lightness-based values, not HSV ones. They match RgbToHsl
        // without hue correction.
        source_hue = color.GetHue();
        source_saturation = color.GetSaturation();
        source_brightness = color.GetBrightness();
    }

    //-----

    public static void RgbToHsv(double r, double g, double b, out double source_hue, out double source_saturation, out double source_value) {
        double max = r; if (max < g) { max = g; }
        if (max < b) { max = b; }
        double min = r; if (min > g) { min = g; }
        if (min > b) { min = b; }

        // Value is simply the largest channel; channels are expected in 0..1.
        source_value = max;

        double d = max - min;
        // A near-zero spread is grey: hue and saturation are 0, and value still carries the
        // brightness.
        if (Math.Abs(d) < 0.00001) {
            source_saturation = 0;
            source_hue = 0;
            return;
        }

        source_hue = 0;
        if (max == r) {
            // Red is the maximum, so hue spans -60..60 degrees. For r=1, g=0, b=0.5: 60 * (0 -
            // 0.5) / 1 = -30, which is wrapped to 330 below.
            source_hue = 60 * (g - b) / d;
        } else if (max == g) {
            source_hue = 60 * (b - r) / d + 120;
        } else if (max == source_value) // equal to V (i.e. max)
        {
            source_hue = 60 * (r - g) / d + 240;
        }

        // The guard keeps the division away from a zero maximum.
        source_saturation = (max == 0) ? (0) : (1.0 - (min / max));

        while (source_hue > 360) { source_hue -= 360.0; }
        while (source_hue < 0) { source_hue += 360.0; }
    }

    //-----

    public static void HsvToRgb(double h, double s, double v, out double r, out double g, out double b) {
        // Note: H is in degree units here (so not from 0 to 1, but from 0 to 360)

        // Achromatic case.
        if (0 == s) {
            r = v;
            g = v;
            b = v;
            return;
        }


        // Hue is split into six 60-degree sectors. For h=90: inputHue 1.5, sector 1, fraction 0.5.
        double inputHue = h / 60.0;

        int inputHueSectorStart = (int)Math.Floor(inputHue);
        double fractionalSector = inputHue - inputHueSectorStart;

        // p is the lowest channel, q falls and t rises across the sector. For h=90, s=1, v=1: p=0,
        // q=0.5, t=0.5, so case 1 gives (0.5, 1, 0).
        double p = v * (1 - s);
        double q = v * (1 - s * (fractionalSector));
        double t = v * (1 - s * (1 - fractionalSector));

        switch (inputHueSectorStart) {
        case 0:
        // Sector 6 covers a hue of exactly 360, and up to just below 420, treated like sector 0.
        case 6:
            r = v;
            g = t;
            b = p;
            return;
        case 1:
            r = q;
            g = v;
            b = p;
            return;
        case 2:
            r = p;
            g = v;
            b = t;
            return;
        case 3:
            r = p;
            g = q;
            b = v;
            return;
        case 4:
            r = t;
            g = p;
            b = v;
            return;
        // Takes sector 5, and also any hue below 0 or from 420 up, since the hue is not wrapped
        // first.
        default:
            r = v;
            g = p;
            b = q;
            return;
        }
    }

    /// <summary>
    /// Same half-up rounding to bytes as HslToColor, with alpha passed through.
    /// </summary>
    public static Color HsvToColor(int alpha, double h, double s, double v) {
        double r, g, b;

        HsvToRgb(h, s, v, out r, out g, out b);

        return Color.FromArgb(alpha, (int)(0.5 + r * 255.0), (int)(0.5 + g * 255.0), (int)(0.5 + b * 255.0));
    }

    //-----
    public static void RgbToCmyk(double r, double g, double b, out double source_cyan, out double source_magenta, out double source_yellow, out double source_key) {
        // Key is one minus the brightest channel. For r=0.2, g=0.4, b=0.6, key = 0.4.
        source_key = Math.Min(1.0 - r, Math.Min(1.0 - g, 1.0 - b));

        // Check for black...avoid divide by 0
        if (source_key == 1.0) {
            // Key reaches 1 only when all channels are 0, where the ink formulas would divide by
            // zero.
            source_cyan = source_magenta = source_yellow = 0;
            return;
        }

        // Inks are rescaled by the light left over after key, with the divisor floored at 0.001.
        // Continuing the example: scale 1/0.6 gives cyan 0.667, magenta 0.333 and yellow 0.
        double inkScale = 1.0 / Math.Max(0.001, 1.0 - source_key);

        source_cyan = (1.0 - r - source_key) * inkScale;
        source_magenta = (1.0 - g - source_key) * inkScale;
        source_yellow = (1.0 - b - source_key) * inkScale;
    }

    public static void CmykToRgb(double cyan, double magenta, double yellow, double key, out double r, out double g, out double b) {
        // Equivalent to (1 - cyan) * (1 - key), so cyan 0.667 with key 0.4 gives 0.2 again.
        // Nothing is clamped here.
        r = 1.0 - key - (cyan * (1.0 - key));
        g = 1.0 - key - (magenta * (1.0 - key));
        b = 1.0 - key - (yellow * (1.0 - key));
    }

    public static Color CmykToColor(int alpha, double cyan, double magenta, double yellow, double key) {
        double r, g, b;

        CmykToRgb(cyan, magenta, yellow, key, out r, out g, out b);

        return Color.FromArgb(alpha, (int)(0.5 + r * 255.0), (int)(0.5 + g * 255.0), (int)(0.5 + b * 255.0));
    }

    //-----

    //-----

    public static void XyzToRgb(double x, double y, double z, out double r, out double g, out double b) {
        double[] rgb = new double[3];

        // Linear sRGB from XYZ with white at Y=1; results may fall outside 0..1 for colors outside
        // the sRGB gamut.
        rgb[0] = x * 3.2410 - y * 1.5374 - z * 0.4986;
        rgb[1] = -x * 0.9692 + y * 1.8760 + z * 0.0416;
        rgb[2] = x * 0.0556 - y * 0.2040 + z * 1.0570;

        for (int i = 0; i < rgb.Length; i++) {
            // This is the sRGB transfer curve. The power branch only runs for values above the
            // threshold, so Math.Pow never sees a negative base.
            rgb[i] = rgb[i] <= 0.0031308 ? 12.92 * rgb[i] : 1.055 * Math.Pow(rgb[i], 1 / 2.4) - 0.055;
        }

        // Clamping after the curve sends negatives to 0 and overshoots to 1.
        r = Math.Max(0.0, Math.Min(1.0, rgb[0]));
        g = Math.Max(0.0, Math.Min(1.0, rgb[1]));
        b = Math.Max(0.0, Math.Min(1.0, rgb[2]));
    }
    public static void LabToXyz(double l, double a, double b, out double x, out double y, out double z) {
        // 6/29 is the CIE Lab threshold: above it the value is cubed, below it the linear segment
        // 3*(6/29)^2*(t - 4/29) is used. Results are scaled by the white point values shown.
        double eps2 = 6.0 / 29.0;

        double yr = (l + 16.0) / 116.0;
        double xr = yr + a / 500.0;
        double zr = yr - b / 200.0;

        x = xr > eps2 ? 0.9505 * (xr * xr * xr) : (xr - 4.0 / 29.0) * 3.0 * (eps2 * eps2) * 0.9505;
        y = yr > eps2 ? 1.0000 * (yr * yr * yr) : (yr - 4.0 / 29.0) * 3.0 * (eps2 * eps2) * 1.0000;
        z = zr > eps2 ? 1.0890 * (zr * zr * zr) : (zr - 4.0 / 29.0) * 3.0 * (eps2 * eps2) * 1.0890;

        // Each component is clamped between 0 and its white point value.
        x = Math.Max(0, Math.Min(0.9505, x));
        y = Math.Max(0, Math.Min(1.0000, y));
        z = Math.Max(0, Math.Min(1.0890, z));
    }
    /// <summary>
    /// Example: Lab (100, 0, 0) gives XYZ (0.9505, 1, 1.089), which the matrix turns into roughly
    /// (1.0002, 1.0001, 0.9999) and then clamps to white.
    /// </summary>
    public static void LabToRgb(double l, double a, double b, out double r, out double g, out double bb) {
        double x, y, z;
        LabToXyz(l, a, b, out x, out y, out z);
        XyzToRgb(x, y, z, out r, out g, out bb);
    }

    public static Color LabToColor(int alpha, double l, double a, double b) {
        double r, g, bb;

        LabToRgb(l, a, b, out r, out g, out bb);

        return Color.FromArgb(alpha, (int)(0.5 + r * 255.0), (int)(0.5 + g * 255.0), (int)(0.5 + bb * 255.0));
    }
    //-----
    // Default Color Parsing
    public static Color ParseColorOrDefault(string value, Color fallbackColor) {
        // Uses non-hex-only parsing and returns the fallback whenever parsing fails.
        Color tempColor = fallbackColor;
        if (TryParseHtmlColor(value, out tempColor, false))
            return tempColor;
        else
            return fallbackColor;
    }
    /// <summary>
    /// Tries three stages in order: ColorTranslator.FromHtml on the trimmed text, FromHtml again
    /// after adding a StringTable prefix, then manual hex splitting. Any exception, such as Trim on
    /// a null value, ends in the outer catch and returns false.
    /// </summary>
    public static bool TryParseHtmlColor(string value, out Color outColor, bool hexOnly) {
        outColor = Color.Empty;

        try {
            value = value.Trim();

            try {
                outColor = System.Drawing.ColorTranslator.FromHtml(value);
                return true;
            } catch { }

            // The prefix comes from StringTable and is added only when it is missing, so the retry
            // does not double it.
            if (!value.StartsWith(StringTable.Format("System_NeedsReview_9857178"))) {
                value = StringTable.Format("System_NeedsReview_9857178") + value;
            }

            try {
                outColor = System.Drawing.ColorTranslator.FromHtml(value);
                return true;
            } catch { }

            // Components missing from short inputs keep these defaults, and hexOnly chooses which
            // default applies.
            string redText = hexOnly ? StringTable.Format("System_NeedsReview_9748841") : String.Empty;
            string greenText = hexOnly ? StringTable.Format("System_NeedsReview_9748841") : String.Empty;
            string blueText = hexOnly ? StringTable.Format("System_NeedsReview_9748841") : String.Empty;

            if (value.Length > 0 && value[0] == '#') {
                value = value.Substring(1);
            }
            // Digits are taken from the right: the last two are blue, the two before are green,
            // and up to two more are red. "12345" gives red "1", green "23", blue "45". For eight
            // digits, the leading two are dropped.
            if (value.Length <= 2) {
                blueText = value;
            } else if (value.Length <= 4) {
                greenText = value.Substring(0, value.Length - 2);
                blueText = value.Substring(value.Length - 2, 2);
            } else {
                int strip = Math.Min(2, value.Length - 4);

                redText = value.Substring(value.Length - 4 - strip, strip);
                greenText = value.Substring(value.Length - 4, 2);
                blueText = value.Substring(value.Length - 2, 2);
            }

            int red = 0; int green = 0; int blue = 0;
            // Each piece has at most two hex digits, so no parsed value can exceed 255. The
            // three-argument FromArgb always makes the color opaque.
            if (int.TryParse(redText, System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo, out red)
                && int.TryParse(greenText, System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo, out green)
                && int.TryParse(blueText, System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo, out blue)) {
                outColor = Color.FromArgb(red, green, blue);
                return true;
            }
        } catch { }

        return false;
    }

    /// <summary>
    /// An empty color gives empty text. Translucent colors write alpha before RGB using a
    /// StringTable prefix and format. Opaque colors use the RGB-only format when forceAlpha is set,
    /// and otherwise ColorTranslator.ToHtml, which can return a color name instead of hex.
    /// </summary>
    public static String ToHexString(Color value, bool forceAlpha) {
        // I'm using HTML (hexadecimal) values
        if (value.IsEmpty) {
            return string.Empty;
        } else if (value.A < 255) {
            return StringTable.Format("System_NeedsReview_9857178") + value.A.ToString(StringTable.Format("System_NeedsReview_9748849")) +
                                   value.R.ToString(StringTable.Format("System_NeedsReview_9748849")) +
                                   value.G.ToString(StringTable.Format("System_NeedsReview_9748849")) +
                                   value.B.ToString(StringTable.Format("System_NeedsReview_9748849"));
 } else {
            if (forceAlpha) {
                return StringTable.Format("System_NeedsReview_9857178") + value.R.ToString(StringTable.Format("System_NeedsReview_9748849")) +
                                       value.G.ToString(StringTable.Format("System_NeedsReview_9748849")) +
                                       value.B.ToString(StringTable.Format("System_NeedsReview_9748849"));
            } else {
                return System.Drawing.ColorTranslator.ToHtml(value);
            }
        }
    }
    // Method to convert a html string into an
    // actual color (that supports arbitraty html)
    public static bool TryParseColor(string value, out Color valueOut) {

        valueOut = Color.Empty;

        // A null value returns false before any stage runs.
        if (value == null) { return false; }

        value = value.Trim();

        // 1st try: RGBA format
        try {
            // Only the first separator found in the order ',', '|', ';', ':', '/' is tried, so
            // "10;20,30" is split on commas. If that parse fails, control falls through to the
            // HTML stage.
            if (value.IndexOf(',') >= 0) {
                if (ParseColorSplit(value, ',', out valueOut))
                    return true;
            } else if (value.IndexOf('|') >= 0) {
                if (ParseColorSplit(value, '|', out valueOut))
                    return true;
            } else if (value.IndexOf(';') >= 0) {
                if (ParseColorSplit(value, ';', out valueOut))
                    return true;
            } else if (value.IndexOf(':') >= 0) {
                if (ParseColorSplit(value, ':', out valueOut))
                    return true;
            } else if (value.IndexOf('/') >= 0) {
                if (ParseColorSplit(value, '/', out valueOut))
                    return true;
            }
        } catch { }

        try {
            // standard html hex etc stuff (now that custom ones not matched)
            if (TryParseHtmlColor(value, out valueOut, false))
                return true;
        } catch { }

        // OK... so what if it's just a value?...
        try {
            // A plain number is read as a packed 0xAARRGGBB value: 255 gives transparent blue,
            // while -16777216 (0xFF000000) gives opaque black. NumberStyles.Number also accepts a
            // sign and thousands separators.
            int intValue = 0;
            if (int.TryParse(value,
                System.Globalization.NumberStyles.Number,
                System.Globalization.NumberFormatInfo.InvariantInfo, out intValue)) {
                valueOut = Color.FromArgb(intValue);
                return true;
            }
        } catch { }

        // Try hexadecimal strings
        try {
            // Last stage: hex-only splitting, which uses the hexOnly defaults for missing
            // components.
            if (TryParseHtmlColor(value, out valueOut, true))
                return true;
        } catch { }

        return false;
    }
    /// <summary>
    /// Splits into one to four decimal parts: four are read as alpha, red, green, blue, and fewer
    /// as red, green, blue with StringTable defaults filling the gaps. "128,255,0,0" gives
    /// half-transparent red. Parts outside 0..255 make Color.FromArgb throw, which is caught and
    /// returns false.
    /// </summary>
    private static bool ParseColorSplit(string value, char separator, out Color valueOut) {
        valueOut = Color.Empty;

        try {
            string[] values = value.Split(separator);

            // More than four parts is rejected outright.
            if (values == null || values.Length < 1 || values.Length > 4) return false;

            string alphaText = StringTable.Format("System_NeedsReview_9857193");
            string redText = StringTable.Format("System_NeedsReview_9748841");
            string greenText = StringTable.Format("System_NeedsReview_9748841");
            string blueText = StringTable.Format("System_NeedsReview_9748841");

            if (values.Length == 4) {
                // argb
                alphaText = values[0];
                redText = values[1];
                greenText = values[2];
                blueText = values[3];
            } else {
                // rgb
                redText = values[0];
                greenText = values.Length > 1 ? values[1] : StringTable.Format("System_NeedsReview_9748841");
                blueText = values.Length > 2 ? values[2] : StringTable.Format("System_NeedsReview_9748841");
            }

            //------
            int alpha = 255; int red = 0; int green = 0; int blue = 0;
            if (int.TryParse(alphaText, System.Globalization.NumberStyles.Number,
                             System.Globalization.NumberFormatInfo.InvariantInfo, out alpha)
                && int.TryParse(redText, System.Globalization.NumberStyles.Number,
                             System.Globalization.NumberFormatInfo.InvariantInfo, out red)
                && int.TryParse(greenText, System.Globalization.NumberStyles.Number,
                             System.Globalization.NumberFormatInfo.InvariantInfo, out green)
                && int.TryParse(blueText, System.Globalization.NumberStyles.Number,
                             System.Globalization.NumberFormatInfo.InvariantInfo, out blue)) {
                valueOut = Color.FromArgb(alpha, red, green, blue);
                return true;
            }
        } catch { }

        return false;
    }
}
