// Stand-in for the Android system's side of an app (not on this host): what lies outside the app. An
// intent that names no component goes to another app (a camera, a gallery, a file picker, a browser,
// a mail app): none is installed here, so a request for a result stays pending until a driver hands it
// the result a picker would (ReturnResult) or the user comes back without one (back: Result.Canceled);
// one that asks for no result is noted and in front until back. Also the empty menu Android hands a
// screen's OnCreateOptionsMenu.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public static partial class ActivityHost
    {
        static readonly List<OutsideRequest> outsideRequests = new List<OutsideRequest>();
        static readonly List<OutsideRequest> openedOutside = new List<OutsideRequest>();

        /// <summary>An intent for another app: what the app asked for, and who waits for its result.</summary>
        public sealed class OutsideRequest
        {
            internal OutsideRequest(Intent intent, Activity caller, int requestCode)
            {
                Intent = intent;
                Caller = caller;
                RequestCode = requestCode;
            }

            public Intent Intent { get; }

            public Activity Caller { get; }

            public int RequestCode { get; }

            /// <summary>Whether the caller waits for a result (a request code of its own), or opened the app for none.</summary>
            public bool AsksForResult
            {
                get { return RequestCode >= 0 && Caller != null; }
            }

            /// <summary>The intent a chooser offers, else the intent itself.</summary>
            public Intent Target
            {
                get { return Intent.Action == Intent.ActionChooser ? Intent.GetParcelableExtra(Intent.ExtraIntent) as Intent ?? Intent : Intent; }
            }
        }

        /// <summary>The other apps in front, oldest first: requests for a result not answered yet, and apps opened for none.</summary>
        public static IReadOnlyList<OutsideRequest> OutsideRequests
        {
            get { lock (sync) return outsideRequests.ToArray(); }
        }

        /// <summary>The intents for another app that asked for no result since the last call, oldest first.</summary>
        public static IReadOnlyList<OutsideRequest> TakeOpenedOutside()
        {
            lock (sync)
            {
                var taken = openedOutside.ToArray();
                openedOutside.Clear();
                return taken;
            }
        }

        /// <summary>Gives a pending request its result, as the other app does when it finishes.</summary>
        public static void ReturnResult(OutsideRequest request, Result result, Intent data)
        {
            lock (sync)
            {
                if (!outsideRequests.Remove(request))
                    return;
            }
            if (request.AsksForResult)
                request.Caller.PerformActivityResult(request.RequestCode, result, data);
        }

        // StartActivity of an intent naming no component: Android hands it to another app.
        static bool StartOutside(Intent intent, Activity caller, int requestCode)
        {
            var request = new OutsideRequest(intent, caller, requestCode);
            lock (sync)
            {
                outsideRequests.Add(request);
                if (!request.AsksForResult)
                    openedOutside.Add(request);
            }
            return true;
        }

        /// <summary>An empty menu, for a screen's options menu: Android makes one and hands it to OnCreateOptionsMenu.</summary>
        public static IMenu NewMenu()
        {
            return new MenuStandIn();
        }
    }
}
