/*
 * OpenOrCreate equals OpenIfExists (3), and OverwriteFile equals ReplaceExisting (1); no member is
 * 0.
 */
namespace Bratera.Service.Common.Model.File
{
    public enum CollisionOptions
    {
        ReplaceExisting = 1,
        FailIfExists = 2,
        OpenIfExists = 3,
        OpenOrCreate = OpenIfExists,
        OverwriteFile = ReplaceExisting,
    }
}
