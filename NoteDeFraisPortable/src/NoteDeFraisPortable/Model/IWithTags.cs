/*
 * Two contracts for identified, persistent objects: one holds its tag list directly, the other
 * carries an AssignTagsInput describing tag assignments.
 */
using System.Collections.Generic;
using Bratera.Service;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Model
{
    public interface IWithTags : IWithId, IPersistentObject
    {
        List<Tag> Tags { get; set; }
    }

    public interface IWithTagsAssignments : IWithId, IPersistentObject
    {
        AssignTagsInput AssignTagsInput { get; set; }
    }
}
