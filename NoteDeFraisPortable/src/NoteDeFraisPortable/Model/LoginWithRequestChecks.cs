/*
 * LoginWithRequestChecks adds a JSON text of RequestChecks entries to a Login. GetRequestChecks
 * parses that text into a new list on each call and SetRequestChecks replaces the text, so edits
 * to the list are kept only after a Set.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;
using Bratera.Service.Common.Model;

namespace NoteDeFraisPortable.Model
{
    public class LoginWithRequestChecks : Login
    {
        [DataMember]
        public string RequestChecksStr { get; set; }

        public List<RequestChecks> GetRequestChecks() => SerializationHelpers.FromSerializedString<List<RequestChecks>>(RequestChecksStr, SerializationType.Json);

        public void SetRequestChecks(List<RequestChecks> requestChecks) => RequestChecksStr = SerializationHelpers.ToSerializedString(requestChecks, SerializationType.Json, false);
    }
}
