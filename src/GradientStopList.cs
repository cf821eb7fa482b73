using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

public class GradientStopList : List<GradientStopList.GradientStop>
{
    public class GradientStop
    {
    }
}
