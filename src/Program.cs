using System;
using System.Windows.Forms;

/// <summary>
/// The program's start: runs the invisible host form that starts the colour context.
/// </summary>
public static class Program
{
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        Application.Run(new HostForm());
    }
}
