/*
 * Adds access, secret and request token strings and nullable token creation and expiration dates
 * to an identified persistent object.
 */
using NoteDeFraisPortable.Model;
using System;

namespace NoteDeFraisPortable.Model.DB
{
    public interface IWithToken : IWithId, IPersistentObject
    {
        string AccessToken { get; set; }
        string AccessTokenSecret { get; set; }
        string RequestToken { get; set; }
        DateTime? TokenExpirationDate { get; set; }
        DateTime? TokenCreationDate { get; set; }
    }
}
