/*
 * Signs and checks dot-separated tokens through an IDigitalSignatureService. SignToken appends a
 * Base64 signature of the token's UTF-8 bytes. ValidateToken splits the token on dots and checks
 * the signature against the bytes of "header.body.".
 */
using System;
using System.Text;

namespace Bratera.Service.Common.Abstractions.Security
{
    public static class DigitalSignatureServiceExtensions
    {
        public static string SignToken(this IDigitalSignatureService signatureService, string unsignedToken)
        {
            var unsignedTokenBytes = Encoding.UTF8.GetBytes(unsignedToken);
            var signatureBytes = signatureService.Sign(unsignedTokenBytes);
            // The signature is appended with no separator of its own, so ValidateToken can only
            // split it off if the unsigned token already ends with a dot.
            return unsignedToken + Convert.ToBase64String(signatureBytes);
        }

        public static bool ValidateToken(this IDigitalSignatureService signatureService, string signedToken, out string unsignedToken)
        {
            // A token with fewer than three parts throws on indexing, and a malformed signature
            // throws FormatException in FromBase64String, so neither case returns false.
            var split = signedToken.Split('.');
            (var header, var body, var signature) = (split[0], split[1], split[2]);

            unsignedToken = header + "." + body + ".";
            var signatureBytes = Convert.FromBase64String(signature);
            var unsignedTokenBytes = Encoding.UTF8.GetBytes(unsignedToken);

            return signatureService.Validate(unsignedTokenBytes, signatureBytes);
        }
    }
}
