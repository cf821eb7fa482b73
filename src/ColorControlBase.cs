using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

public class ColorControlBase : Control
{
    protected virtual void PaintControl(Graphics g)
    {
    }
}
