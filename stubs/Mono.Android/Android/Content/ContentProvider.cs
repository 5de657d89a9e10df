// Stand-in for Mono.Android (not on this host): Android.Content.ContentProvider and the attribute that
// puts one in the manifest. The stand-in host (Android.App.ActivityHost) starts the providers when the
// process starts, before the application's OnCreate, as Android does; libraries use one to start
// themselves (Firebase does).
using System;

namespace Android.Content
{
    public abstract partial class ContentProvider : Java.Lang.Object
    {
        public Context Context
        {
            get { return Android.App.Application.Context; }
        }

        public abstract bool OnCreate();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ContentProviderAttribute : Attribute
    {
        public ContentProviderAttribute(string[] authorities)
        {
            Authorities = authorities;
        }

        public string[] Authorities { get; private set; }
    }
}
