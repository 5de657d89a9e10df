/*
 * Shared compile-time constants: a 4096 buffer size, a default chunk size of 1000, a default
 * offset, minutes per hour and a namespace name.
 */
namespace Bratera.Helpers
{
    public static class FoundationsConstants
    {
        public const int BufferSize = 4096;

        public const double DefaultOffsetForOldInvoices = 2.0;
        public const int DefaultChunkSize = 1000;

        public const int MinutesInOneHour = 60;

        public const string FoundationsExtensionsNamespaceName = "Bratera.Foundations.DotNetExtensions";
    }
}
