/*
 * Names localization environments, Service 0 to Mail 4; WindowsPhone and Mail stay declared but
 * carry Obsolete.
 */
using System;

namespace NoteDeFraisPortable.Localization
{
    public enum LocalizationEnvironment
    {
        Service,
        Android,
        iOS,
        [Obsolete("No longer maintained.")]
        WindowsPhone,
        [Obsolete("No longer maintained.")]
        Mail
    }
}
