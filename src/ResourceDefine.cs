public class ResourceDefine
{
    /// <summary>
    /// TextManager loads "Language/" + LanguageType + "LanguageString".
    /// </summary>
    public const string LanguageType = "English";
}
