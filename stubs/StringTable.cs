// Stand-in for the program's hidden string table. The real table is not part of this source; this
// class returns placeholder text only: "s" and the number for an int key (with "|*.*" after it for the one
// file-dialog filter), the key itself for Format.
public static class StringTable
{
    /// <summary>
    /// The one text the program uses as a file-dialog filter; its placeholder gets the filter's shape.
    /// </summary>
    private const int FileFilterId = 356908307;

    public static string amm(int id)
    {
        return id == FileFilterId ? "s" + id + "|*.*" : "s" + id;
    }

    public static string Get(int id)
    {
        return amm(id);
    }

    public static string GetString(int id)
    {
        return amm(id);
    }

    public static string Format(string key)
    {
        return key;
    }
}
