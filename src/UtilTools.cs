using System.Globalization;

public class UtilTools
{
    /// <summary>
    /// Concatenates the parts, e.g. ("Tables/", "SpinnerProperty") gives "Tables/SpinnerProperty".
    /// </summary>
    public static string StringBuilder(params object[] args)
    {
        return string.Concat(args);
    }

    /// <summary>
    /// "3" gives 3, "-1" gives -1; anything that is not a whole number gives 0.
    /// </summary>
    public static int IntParse(string value)
    {
        int result;
        return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
    }
}
