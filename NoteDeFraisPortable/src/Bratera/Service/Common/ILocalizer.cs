namespace Bratera.Service.Common
{
    /// <summary>
    /// null => not localized in this language
    /// </summary>
    public interface ILocalizer
	{
		string Language { get; }

		/// <summary>
		/// args fill the placeholders of the localized string.
		/// </summary>
		string GetLocalizedString(string key, params object[] args);

	}
}
