// Stand-in for Mono.Android (not on this host): Android.Net.Uri, on System.Uri.
namespace Android.Net
{
    public abstract partial class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString)
        {
            return new StringUri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            // The path is joined without escaping, unlike Android's Uri.fromFile, which encodes
            // characters such as spaces in the string form.
            return new StringUri("file://" + file.AbsolutePath);
        }

        public abstract string Path { get; }

        public abstract string Scheme { get; }

        public string Authority
        {
            get { return System.Uri.TryCreate(ToString(), System.UriKind.Absolute, out var uri) ? uri.Authority : null; }
        }

        public string LastPathSegment
        {
            get
            {
                var path = Path;
                var segments = path?.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);
                return segments == null || segments.Length == 0 ? null : segments[segments.Length - 1];
            }
        }

        sealed class StringUri : Uri
        {
            readonly string text;

            internal StringUri(string text)
            {
                this.text = text;
            }

            public override string Path
            {
                get { return System.Uri.TryCreate(text, System.UriKind.Absolute, out var uri) ? System.Uri.UnescapeDataString(uri.AbsolutePath) : text; }
            }

            public override string Scheme
            {
                get { return System.Uri.TryCreate(text, System.UriKind.Absolute, out var uri) ? uri.Scheme : null; }
            }

            public override string ToString()
            {
                return text;
            }
        }
    }

    /// <summary>This host counts as connected, on a network that is not roaming.</summary>
    public partial class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo
        {
            get { return new NetworkInfo(); }
        }

        public Network ActiveNetwork
        {
            get { return new Network(); }
        }

        public NetworkCapabilities GetNetworkCapabilities(Network network)
        {
            return network == null ? null : new NetworkCapabilities();
        }
    }

    public partial class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected
        {
            get { return true; }
        }
    }

    public partial class Network : Java.Lang.Object
    {
    }

    public partial class NetworkCapabilities : Java.Lang.Object
    {
        public bool HasCapability(NetCapability capability)
        {
            // Every other capability reports false here, whatever the network.
            return capability == NetCapability.NotRoaming || capability == NetCapability.Internet;
        }
    }

    public enum NetCapability
    {
        Internet = 12,
        NotRoaming = 18,
    }
}
