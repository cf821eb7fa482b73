/*
 * Disposes a bitmap passed by ref, sets the caller's variable to null, and can force a garbage
 * collection afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Bitmap 補助
/// </summary>
public sealed class BitmapHelper
{
    public BitmapHelper()
    {
    }

    /// <summary>
    /// Bitmap Dispose
    /// </summary>
    public static void DisposeBitmap(ref Bitmap image, bool isGC)
    {
        try
        {
			// A null variable is skipped, and only the optional collection runs.
			if ( image != null ){
				image.Dispose();
				GC.SuppressFinalize(image);
				image = null;
			}
			
            if (isGC)
            {
                GC.Collect();
            }
        }
        catch
        {
        }
    }
}
