/*
 * Keeps a set of IThemableView observers that NotifyObservers, taking no arguments, reaches.
 */
namespace NoteDeFraisPortable.Mobile.Utils
{
    public interface ICompanyThemeHandler
    {
        void ObserveThemeChanges(IThemableView observer);

        void IgnoreThemeChanges(IThemableView observer);

        void NotifyObservers();
    }
}
