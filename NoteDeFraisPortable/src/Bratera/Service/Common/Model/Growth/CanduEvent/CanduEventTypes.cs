/*
 * Holds event type names as string constants; the only one defined is the identify event.
 */
namespace Bratera.Service.Common.Model.Growth.CanduEvent
{
    /// <summary>
    /// see https://help.candu.ai/fr/support/solutions/articles/47001122495-comment-identifier-l-utilisateur-
    /// </summary>
    public static class CanduEventTypes
    {
        public const string Identify = "identify";
    }
}
