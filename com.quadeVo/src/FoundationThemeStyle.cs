namespace com.quadeVo
{
    /// <summary>
    /// The app's styles for the shared dialogs.
    /// </summary>
    public static class FoundationThemeStyle
    {
        public const int ProgressBarThemeRes = Resource.Style.CameraProgressDialog;
    }
}
