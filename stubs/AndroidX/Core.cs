// Stand-in for AndroidX Core (Xamarin.AndroidX.Core, not served off an Android SDK): the compat
// helpers the app calls.
namespace AndroidX.Core.Content
{
    public static partial class ContextCompat
    {
        public static int GetColor(Android.Content.Context context, int id)
        {
            return context.Resources.GetColor(id, context.Theme);
        }

        public static Android.Graphics.Drawables.Drawable GetDrawable(Android.Content.Context context, int id)
        {
            return context.Resources.GetDrawable(id);
        }
    }
}

namespace AndroidX.Core.Graphics
{
    public static partial class BlendModeColorFilterCompat
    {
        public static Android.Graphics.ColorFilter CreateBlendModeColorFilterCompat(int color, BlendModeCompat blendModeCompat)
        {
            // This stub ignores the color and the mode, whereas AndroidX's filter tints with that
            // color in that mode.
            return new Android.Graphics.ColorFilter();
        }
    }

    public enum BlendModeCompat
    {
        SrcIn = 5,
    }
}

namespace AndroidX.Core.App
{
    public sealed partial class NotificationManagerCompat : Java.Lang.Object
    {
        readonly Android.App.NotificationManager manager;

        NotificationManagerCompat(Android.App.NotificationManager manager)
        {
            this.manager = manager;
        }

        public static NotificationManagerCompat From(Android.Content.Context context)
        {
            return new NotificationManagerCompat((Android.App.NotificationManager)context.GetSystemService(Android.Content.Context.NotificationService));
        }

        public bool AreNotificationsEnabled()
        {
            return manager.AreNotificationsEnabled();
        }
    }
}

namespace AndroidX.Core.Widget
{
    public partial class ContentLoadingProgressBar : Android.Widget.ProgressBar
    {
        public ContentLoadingProgressBar(Android.Content.Context context)
            : base(context)
        {
        }
    }
}

namespace AndroidX.Core.Content
{
    /// <summary>Shares the app's files under content://AUTHORITY/PATH; nothing else reads them on this host.</summary>
    public partial class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Android.Content.Context context, string authority, Java.IO.File file)
        {
            // This stub appends the raw path, whereas AndroidX maps the file through the
            // provider's configured roots and throws when none holds it.
            return Android.Net.Uri.Parse("content://" + authority + file.AbsolutePath);
        }
    }
}
