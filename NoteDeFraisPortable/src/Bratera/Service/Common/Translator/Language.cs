namespace Bratera.Service.Common.Translator
{
    /// <summary>
    /// The languages a text can be translated to.
    /// </summary>
    public enum Language
    {
        French,
        English,
        German,
        Spanish,
        Italian,
        Portuguese,
        Dutch,
        Polish,
        Swedish,
        Czech,
    }

    public enum TextType
    {
        Plain,
    }
}
