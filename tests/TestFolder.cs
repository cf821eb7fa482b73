using System;
using System.IO;

/// <summary>Makes an empty folder under the temp folder for one test.</summary>
public static class TestFolder
{
    public static string Create()
    {
        string folder = Path.Combine(Path.GetTempPath(), "colorpicker-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }
}
