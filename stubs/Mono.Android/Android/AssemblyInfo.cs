// Stand-in for Mono.Android (not on this host): the other stand-ins of Android libraries use the
// host's plain menu.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Xamarin.Google.Android.Material")]
