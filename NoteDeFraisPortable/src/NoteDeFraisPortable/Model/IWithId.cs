/*
 * Adds a settable Guid Id to IPersistentObject for identified persistent objects.
 */
using Bratera.Service.Common;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;
using System;

namespace NoteDeFraisPortable.Model
{
    public interface IWithId : IPersistentObject
    {
        Guid Id { get; set; }

    }
}
