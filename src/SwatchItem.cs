using System;

/// <summary>One item of a swatch grid: the value it shows and whether it is selected.</summary>
public class SwatchItem
{
    public object Value { get; private set; }

    public bool IsSelected { get; set; }

    public SwatchItem(object value)
    {
        Value = value;
    }
}
