namespace XamlForms
{
    /// <summary>
    /// Names of the pages the navigation service opens by name.
    /// </summary>
    public enum NavigationPageName
    {
        Main,
        GoToAccessDelegatePage
    }
}
