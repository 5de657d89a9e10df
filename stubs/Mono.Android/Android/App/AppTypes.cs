// Stand-in for Mono.Android (not on this host): Android.App's smaller types: the attributes that
// make the manifest, activity results, the action bar, services, notifications and pending intents.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public string Name { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public bool NoHistory { get; set; }

        public bool Exported { get; set; }

        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }

        public Android.Content.PM.LaunchMode LaunchMode { get; set; }

        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed partial class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public string Resource { get; set; }

        public string Value { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed partial class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; private set; }

        public string[] Categories { get; set; }

        public string DataMimeType { get; set; }

        public string DataScheme { get; set; }

        public string[] DataHosts { get; set; }

        public string[] DataPathPrefixes { get; set; }

        public bool AutoVerify { get; set; }

        public int Priority { get; set; }
    }

    public partial class Service : ContextWrapper
    {
        public Service()
        {
        }

        public Application Application
        {
            get { return ActivityHost.Application; }
        }
    }
}

namespace Android.App
{
    public partial class ActionBar : Java.Lang.Object
    {
        public virtual string Title { get; set; }

        public virtual string Subtitle { get; set; }

        public virtual float Elevation { get; set; }

        public bool IsShowing { get; private set; } = true;

        public virtual void Show()
        {
            IsShowing = true;
        }

        public virtual void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
        }

        public virtual void SetHomeButtonEnabled(bool enabled)
        {
        }

        public virtual void SetHomeAsUpIndicator(int resId)
        {
        }

        public virtual void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d)
        {
        }

        public virtual void SetStackedBackgroundDrawable(Android.Graphics.Drawables.Drawable d)
        {
        }
    }
}

namespace Android.App
{
    /// <summary>Keeps the app's notification channels; Notify raises the notification on the host's screen.</summary>
    public partial class NotificationManager : Java.Lang.Object
    {
        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();

        public IList<NotificationChannel> NotificationChannels
        {
            get { lock (channels) return channels.Values.ToList(); }
        }

        public bool AreNotificationsEnabled()
        {
            // Always true in this stub, whereas Android returns false when the user has blocked
            // the app's notifications.
            return true;
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            // A channel with an id already kept is replaced whole here, whereas Android keeps the
            // existing channel and updates only some of its settings, such as its name.
            lock (channels)
                channels[channel.Id] = channel;
        }

        public void Notify(int id, Notification notification)
        {
            // The id is ignored: each call raises a new notification, whereas Android replaces one
            // already posted with the same id.
            HostScreen.Show(new HostScreen.Shown("notification", notification.Title, notification.Text, notification.Actions));
        }

        /// <summary>
        /// Does nothing here, whereas Android removes the notification posted with that id.
        /// </summary>
        public void Cancel(int id)
        {
        }
    }

    public partial class NotificationChannel : Java.Lang.Object
    {
        /// <summary>
        /// The name is dropped, unlike Android's channel, which keeps it for display.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Importance = importance;
        }

        public string Id { get; private set; }

        public NotificationImportance Importance { get; private set; }

        public int LightColor { get; set; }

        public void EnableLights(bool lights)
        {
        }
    }

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
    }

    [Flags]
    public enum NotificationFlags
    {
        AutoCancel = 16,
    }

    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
    }
}

namespace Android.App
{
    public partial class Notification : Java.Lang.Object
    {
        public NotificationFlags Flags { get; set; }

        internal string Title { get; private set; }

        internal string Text { get; private set; }

        internal List<string> Actions { get; } = new List<string>();

        public partial class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();

            public Builder(Android.Content.Context context)
            {
            }

            public Builder SetContentTitle(string title)
            {
                notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Text = text;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                return this;
            }

            public Builder AddAction(Action action)
            {
                notification.Actions.Add(action.Title);
                return this;
            }

            public Builder SetDefaults(NotificationDefaults defaults)
            {
                return this;
            }

            public Builder SetStyle(BigTextStyle style)
            {
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                return this;
            }

            public Builder SetChannelId(string channelId)
            {
                return this;
            }

            public Notification Build()
            {
                return notification;
            }
        }

        public partial class Action : Java.Lang.Object
        {
            /// <summary>
            /// Only the title is kept; the icon and intent are dropped, so choosing the action
            /// sends nothing, unlike Android.
            /// </summary>
            public Action(int icon, string title, PendingIntent intent)
            {
                Title = title;
            }

            internal string Title { get; private set; }
        }

        public partial class BigTextStyle : Java.Lang.Object
        {
            public BigTextStyle BigText(string cs)
            {
                return this;
            }
        }
    }

    /// <summary>An intent kept for the system to send later; nothing sends it on this host.</summary>
    public partial class PendingIntent : Java.Lang.Object
    {
        PendingIntent()
        {
        }

        public static PendingIntent GetActivity(Android.Content.Context context, int requestCode, Android.Content.Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent();
        }

        public static PendingIntent GetBroadcast(Android.Content.Context context, int requestCode, Android.Content.Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent();
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        UpdateCurrent = 0x08000000,
        Immutable = 0x04000000,
    }
}

namespace Android.App
{
    /// <summary>The app's process as the system sees it: in the foreground while a screen is resumed.</summary>
    public partial class ActivityManager : Java.Lang.Object
    {
        public static void GetMyMemoryState(RunningAppProcessInfo outState)
        {
            // Reports only Foreground or Cached, from whether the current screen is resumed, where
            // Android has more levels.
            outState.Importance = ActivityHost.Current?.IsResumed == true ? Importance.Foreground : Importance.Cached;
        }

        public partial class RunningAppProcessInfo : Java.Lang.Object
        {
            public Importance Importance { get; set; }
        }
    }

    public enum Importance
    {
        Foreground = 100,
        Visible = 200,
        Cached = 400,
    }
}
