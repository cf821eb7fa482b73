// Stand-in for the program's hidden string table. The real table is not part of this source; this
// class returns placeholder text only: "s" and the number for an int key, the key itself for Format.
public static class StringTable
{
    public static string amm(int id)
    {
        return "s" + id;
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
