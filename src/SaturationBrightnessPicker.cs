/*
 * Draws a generated gradient bitmap stretched over the client area and lets the mouse pick a point
 * in it as two fractions. Configure stores the mode, the color and the three values, releases the
 * cached bitmap and restarts the debouncer, whose trigger only invalidates; a paint finding no
 * bitmap builds one through CreateGradientImage. While a button is held, the mouse hides the
 * cursor and turns the pointer position into clamped 0..1 values. It then raises the value-changed
 * event and repaints, and the paint draws a crosshair at those values.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

/// <summary>
/// Area that collects mouse input for setting color values over a 
/// generated two-axis color gradient image.
/// </summary>
public sealed class SaturationBrightnessPicker : ColorControlBase
{
	/// <summary>
	/// Picks two values in 0..1 from mouse position over a gradient bitmap; the third value,
	/// _fixedValue, fixes the remaining channel and is set only through Configure.
	/// </summary>
	private EventHandler _valueChanged;

	/// <summary>
	/// Cached gradient; when it is null, the next paint rebuilds it from the current mode, color
	/// and fixed value.
	/// </summary>
	private Bitmap _Image;

	/// <summary>
	/// Largest pixel index on each axis, not the size: the bitmap is one pixel larger each way,
	/// e.g. 360 by 256 in the HSL modes.
	/// </summary>
	private int _ImageWidth = 1;

	private int _ImageHeight = 1;

	private GradientMode _mode = GradientMode.Hue;

	private Color _color = Color.White;

	/// <summary>
	/// -1 means unset, and any value outside 0..1 suppresses the crosshair.
	/// </summary>
	private double _xValue = -1.0;

	private double _yValue = -1.0;

	private double _fixedValue = -1.0;

	/// <summary>
	/// Mirrors whether Cursor.Hide is in effect, so that Hide and Show calls stay paired.
	/// </summary>
	private bool _bMouseCursorIsVisible = true;

	private Debouncer _repaintDebouncer = new Debouncer(10);

	/// <summary>
	/// Default construction.
	/// </summary>
	public SaturationBrightnessPicker()
	{
		_repaintDebouncer.AddTriggeredHandler(new EventHandler(OnTimerCallback));
	}

	/// <summary>
	/// Synchronized locks on the instance, so concurrent subscribe and unsubscribe calls cannot
	/// lose a handler.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddValueChanged(EventHandler handler)
	{
		_valueChanged += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveValueChanged(EventHandler handler)
	{
		_valueChanged -= handler;
	}

	private void OnValueChanged()
	{
		if (_valueChanged != null)
		{
			_valueChanged.Invoke(this, null);
		}
	}

	public GradientMode GetMode()
	{
		return _mode;
	}

	public double GetXValue()
	{
		return _xValue;
	}

	public double GetYValue()
	{
		return _yValue;
	}

	public double GetFixedValue()
	{
		return _fixedValue;
	}

	protected override void PaintControl(Graphics g)
	{
		try
		{
			if (ClientSize.Width < 1 || ClientSize.Height < 1)
			{
				return;
			}
			if (_Image == null)
			{
				CreateGradientImage();
			}
			if (_Image != null)
			{
				// The checkerboard shows through wherever the gradient alpha, taken from _color,
				// is below 255. Nearest-neighbor scaling keeps the stretched bitmap's pixels as
				// hard blocks.
				GraphicsHelper.FillCheckerboardRectangle(g, ClientRectangle);
				g.PixelOffsetMode = PixelOffsetMode.HighQuality;
				g.InterpolationMode = InterpolationMode.NearestNeighbor;
				g.SmoothingMode = SmoothingMode.None;
				g.DrawImage(_Image, ClientRectangle);
				DrawCrosshair(g);
			}
		}
		catch
		{
		}
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);
		ProcessMouseEvent(e);
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);
		ProcessMouseEvent(e);
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);
		ProcessMouseEvent(e);
	}

	protected override void OnMouseLeave(EventArgs e)
	{
		base.OnMouseLeave(e);
		if (!_bMouseCursorIsVisible)
		{
			_bMouseCursorIsVisible = true;
			Cursor.Show();
		}
	}

	private void OnTimerCallback(object sender, EventArgs args)
	{
		Invalidate();
	}

	public void Configure(GradientMode mode, Color color, double xValue, double yValue, double fixedValue)
	{
		_mode = mode;
		_color = color;
		_xValue = xValue;
		_yValue = yValue;
		_fixedValue = fixedValue;
		// The cached gradient depends on every value set here, so it is released, and the
		// debouncer's trigger then invalidates the control.
		BitmapHelper.DisposeBitmap(ref _Image, true);
		_repaintDebouncer.Restart();
	}

	private void DrawCrosshair(Graphics g)
	{
		// Fractions map to client pixels, e.g. width 200 and x 0.5 give Left + 100. White lines
		// with black dotted lines over them run from each edge toward the point and leave a gap,
		// and the point is boxed in a white square and a black square.
		if (0.0 <= _xValue && 0.0 <= _yValue && 1.0 >= _xValue && 1.0 >= _yValue)
		{
			int iX = (int)(ClientRectangle.Left + ClientRectangle.Width * _xValue);
			int iY = (int)(ClientRectangle.Top + ClientRectangle.Height * _yValue);
			int iThickness = 2;
			g.PixelOffsetMode = PixelOffsetMode.Default;
			Pen pen = new Pen(Color.Black);
			pen.DashStyle = DashStyle.Dot;
			g.DrawLine(Pens.White, ClientRectangle.Left, iY, iX - iThickness, iY);
			g.DrawLine(Pens.White, ClientRectangle.Right, iY, iX + iThickness, iY);
			g.DrawLine(pen, ClientRectangle.Left, iY, iX - iThickness - 1, iY);
			g.DrawLine(pen, ClientRectangle.Right, iY, iX + iThickness + 1, iY);
			g.DrawLine(Pens.White, iX, ClientRectangle.Top, iX, iY - iThickness);
			g.DrawLine(Pens.White, iX, ClientRectangle.Bottom, iX, iY + iThickness);
			g.DrawLine(pen, iX, ClientRectangle.Top, iX, iY - iThickness - 1);
			g.DrawLine(pen, iX, ClientRectangle.Bottom, iX, iY + iThickness + 1);
			// Only the pen created here is disposed; Pens.White and Pens.Black are shared system
			// pens.
			pen.Dispose();
			g.DrawRectangle(Pens.White, iX - iThickness, iY - iThickness, iThickness * 2, iThickness * 2);
			g.DrawRectangle(Pens.Black, iX - iThickness - 1, iY - iThickness - 1, iThickness * 2 + 2, iThickness * 2 + 2);
		}
	}

	private void ProcessMouseEvent(MouseEventArgs me)
	{
		// Without a pressed button or a built bitmap, the values stay as they are and a hidden
		// cursor is shown again.
		if (me.Button == MouseButtons.None || _Image == null)
		{
			if (!_bMouseCursorIsVisible)
			{
				Cursor.Show();
				_bMouseCursorIsVisible = true;
			}
			return;
		}
		if (_bMouseCursorIsVisible)
		{
			Cursor.Hide();
			_bMouseCursorIsVisible = false;
		}
		// Dividing by width minus one maps the last pixel column to exactly 1, e.g. X = Left + 199
		// in a 200-wide area gives 199/199. Math.Max keeps a 1-pixel width from dividing by zero.
		_xValue = (double)(me.Location.X - ClientRectangle.Left) / (double)Math.Max(1, ClientRectangle.Width - 1);
		_yValue = (double)(me.Location.Y - ClientRectangle.Top) / (double)Math.Max(1, ClientRectangle.Height - 1);
		// Pointer positions outside the control during a drag are clamped to its edges.
		_xValue = Math.Max(0.0, Math.Min(1.0, _xValue));
		_yValue = Math.Max(0.0, Math.Min(1.0, _yValue));
		OnValueChanged();
		Invalidate();
	}

	private unsafe bool CreateGradientImage()
	{
		try
		{
			if (_Image == null)
			{
				// The HSL modes get 360 columns, where most of them use the column index as hue in
				// degrees. The channel modes get 256 columns, and there are always 256 rows.
				_ImageWidth = 359;
				_ImageHeight = 255;
				if (_mode == GradientMode.Red || _mode == GradientMode.Green || _mode == GradientMode.Blue)
				{
					_ImageWidth = 255;
				}
				_Image = new Bitmap(_ImageWidth + 1, _ImageHeight + 1);
				if (_Image != null)
				{
					BitmapData bitmapData = _Image.LockBits(new Rectangle(0, 0, _ImageWidth + 1, _ImageHeight + 1), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
					byte* pRow = (byte*)bitmapData.Scan0;
					int iAlpha = _color.A;
					int iRed = 0;
					int iGreen = 0;
					int iBlue = 0;
					// _fixedValue in 0..1 becomes the fixed channel byte, so 0.5 gives 127.
					int iFlat = (int)(255.0 * _fixedValue);
					double dH = 0.0;
					double dS = 0.0;
					double dL = 0.0;
					for (int j = 0; j <= _ImageHeight; j++)
					{
						byte* pX = pRow;
						for (int i = 0; i <= _ImageWidth; i++)
						{
							switch (_mode)
							{
							case GradientMode.Red:
								// Each channel mode keeps one channel at iFlat, raises another
								// with the column and lowers the third from top to bottom.
								iRed = iFlat;
								iBlue = i;
								iGreen = 255 - j;
								break;
							case GradientMode.Green:
								iRed = 255 - j;
								iBlue = i;
								iGreen = iFlat;
								break;
							case GradientMode.Blue:
								iRed = i;
								iGreen = 255 - j;
								iBlue = iFlat;
								break;
							case GradientMode.Hue:
								// In Hue mode _fixedValue is passed directly as the hue, while
								// the other HSL modes use the column index i in degrees.
								dH = _fixedValue;
								dL = (double)i / (double)_ImageWidth;
								// Row 0 is the top, so saturation runs from 1 in the top row to 0
								// in the bottom row.
								dS = 1.0 - (double)j / (double)_ImageHeight;
								break;
							case GradientMode.Lightness:
								dH = i;
								dL = _fixedValue;
								dS = 1.0 - (double)j / (double)_ImageHeight;
								break;
							case GradientMode.Saturation:
								dH = i;
								dL = 1.0 - (double)j / (double)_ImageHeight;
								dS = _fixedValue;
								break;
							case GradientMode.Brightness:
								dH = i;
								dL = _fixedValue;
								dS = 1.0 - (double)j / (double)_ImageHeight;
								break;
							}
							// The channel modes already hold their bytes, and the HSL modes
							// convert here. Bytes are written in blue, green, red, alpha order,
							// which is the in-memory layout of Format32bppArgb.
							if (_mode != GradientMode.Red && _mode != GradientMode.Green && _mode != GradientMode.Blue)
							{
								ColorConverter.HslToRgbBytes(dH, dS, dL, out iRed, out iGreen, out iBlue);
							}
							*(pX++) = (byte)iBlue;
							*(pX++) = (byte)iGreen;
							*(pX++) = (byte)iRed;
							*(pX++) = (byte)iAlpha;
						}
						// Rows advance by Stride, which can include padding past the pixels
						// written.
						pRow += bitmapData.Stride;
					}
					_Image.UnlockBits(bitmapData);
				}
			}
		}
		catch
		{
		}
		// Exceptions are swallowed, so the caller learns only whether _Image is set.
		return null != _Image;
	}
}
