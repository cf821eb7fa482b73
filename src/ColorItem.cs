using System.Drawing;

/// <summary>
/// Value holder pairing a System.Drawing.Color with a display name; the parameterless constructor
/// leaves the colour as Color.Empty and the name null.
/// </summary>
public sealed class ColorItem
{
    protected Color Color; // 色
    protected string Name; // 色名

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ColorItem()
    {
    }
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ColorItem(Color color)
    {
        this.Color = color;
        // Color.Name gives the known-colour name for named colours and the hex ARGB text
        // otherwise, so this constructor never leaves the name null.
        this.Name = color.Name;
    }
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ColorItem(string name, Color color)
    {
        this.Color = color;
        this.Name = name;
    }
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ColorItem(string name, int argb)
    {
        // The int is read as packed ARGB, so an alpha byte of zero yields a fully transparent
        // colour.
        this.Color = Color.FromArgb(argb);
        this.Name = name;
    }

    /// <summary>
    /// Color 取得
    /// </summary>
    public Color GetColor()
    {
        return this.Color;
    }

    /// <summary>
    /// Color 設定
    /// </summary>
    public void SetColor(Color color)
    {
        this.Color = color;
    }

    /// <summary>
    /// A 値
    /// </summary>
    public int GetAlpha()
    {
        return this.Color.A;
    }

    /// <summary>
    /// R 値
    /// </summary>
    public int GetRed()
    {
        return this.Color.R;
    }

    /// <summary>
    /// G 値
    /// </summary>
    public int GetGreen()
    {
        return this.Color.G;
    }

    /// <summary>
    /// B 値
    /// </summary>
    public int GetBlue()
    {
        return this.Color.B;
    }

    /// <summary>
    /// 未定義か判定
    /// </summary>
    public bool IsEmpty()
    {
        return this.Color.IsEmpty;
    }

    /// <summary>
    /// 名称
    /// </summary>
    public string GetName()
    {
        return this.Name;
    }

    /// <summary>
    /// 名称
    /// </summary>
    public void SetName(string name)
    {
        this.Name = name;
    }

    /// <summary>
    /// 代入演算子
    /// </summary>
    public static implicit operator ColorItem(Color c)
    {
        return new ColorItem(c);
    }

    /// <summary>
    /// 代入演算子
    /// </summary>
    public static implicit operator Color(ColorItem c)
    {
        // Converting a null ColorItem throws NullReferenceException here rather than yielding
        // Color.Empty.
        return c.GetColor();
    }

    /// <summary>
    /// 文字列化
    /// </summary>
    public override string ToString()
    {
        // A null or empty name falls back to the bare Color text, so unnamed items still print
        // something.
        if (!string.IsNullOrEmpty(this.Name))
        {
            return this.Name + StringTable.amm(356903918) + this.Color.ToString();
        }
        return this.Color.ToString();
    }

    /// <summary>
    /// argb
    /// </summary>
    public int ToArgb()
    {
        return this.Color.ToArgb();
    }
}
