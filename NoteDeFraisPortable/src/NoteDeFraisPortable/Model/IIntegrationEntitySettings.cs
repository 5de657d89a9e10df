/*
 * Integration-linked settings entity: its own Guid Id, the Integration_Id it belongs to, and extra
 * data stored as a string.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public interface IIntegrationEntitySettings : IWithId, IPersistentObject
    {
        Guid Id { get; set; }
        Guid Integration_Id { get; set; }
        string ExtraDataStr { get; set; }
    }
}
