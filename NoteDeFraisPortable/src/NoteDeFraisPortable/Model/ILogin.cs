/*
 * Login account contract on top of IWithId, covering mail, password hash, names, language,
 * failed-login bookkeeping and sessions. FullName has no setter.
 */
using System;
using System.Collections.Generic;
using NoteDeFraisPortable.Model;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    public interface ILogin : IWithId
    {
        string Mail { get; set; }

        string PasswordHash { get; set; }

        bool IsTest { get; set; }

        string Language { get; set; }

        string LastName { get; set; }

        string FirstName { get; set; }

        DateTime CreationDate { get; set; }

        string FullName { get; }

        int? InvalidLoginCount { get; set; }
        DateTime? LastInvalidLoginDate { get; set; }
        string SessionIdsStr { get; set; }
        /// <summary>
        /// Sessions are stored as the string SessionIdsStr and handed out as an int-keyed map whose
        /// dates may be null.
        /// </summary>
        Dictionary<int, DateTime?> GetSessionIds();

        bool? IsSSODisabled { get; set; }
    }
}
