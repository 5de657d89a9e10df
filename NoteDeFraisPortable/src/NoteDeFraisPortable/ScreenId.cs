namespace NoteDeFraisPortable
{
    /// <summary>
    /// Names of the screens given to IBrateraNavigation.NavigateTo.
    /// </summary>
    public static class ScreenId
    {
        public const string Login = "Login";
        public const string Main = "Main";
    }
}
