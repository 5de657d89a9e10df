namespace Bratera.Service.Common
{
    /// <summary>
    /// Interface that provide the strings' localizer.
    /// Use this class to retreive the texts that need to be localized
    /// </summary>
    public interface ILocalizerProvider
    {
        /// <summary>
        /// Looks up by language code, or by a context that also carries custom field names.
        /// </summary>
        ILocalizer GetLocalizer(string language);
		ILocalizer GetLocalizer(ILocalizationContext locContext);
	}
}
