/*
 * ERROR and KO equal Error, Alert equals Warning, and Information equals Info; these are aliases,
 * not new states.
 */
namespace NoteDeFraisPortable.Device
{
    public enum ToastState
    {
        Success,
        Error,
        Info,
        Animate,
        JustInfo,
        ErrorConnection,
        Failed,
        OK,
        Warning,
        ERROR = Error,
        KO = Error,
        Alert = Warning,
        Information = Info
    }
}
