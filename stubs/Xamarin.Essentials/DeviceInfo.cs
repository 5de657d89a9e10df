// Stand-in for Xamarin.Essentials (not served usable here): the device answers as an Android one of no known model or version.
using System;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;

        public static string Model => "unknown";

        public static Version Version { get; } = new Version(0, 0);

        public static string VersionString => Version.ToString();
    }

    /// <summary>
    /// Offers only Android and iOS here; the Essentials DevicePlatform also has others, such as UWP
    /// and Unknown, and a Create method.
    /// </summary>
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string name;

        private DevicePlatform(string name)
        {
            this.name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => string.Equals(name, other.name, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => name == null ? 0 : name.GetHashCode();

        public override string ToString() => name ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }
}
