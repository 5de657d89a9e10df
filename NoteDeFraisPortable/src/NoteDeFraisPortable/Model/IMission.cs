/*
 * Contract for a persisted, identifiable object that carries a name.
 */
namespace NoteDeFraisPortable.Model
{
    public interface IMission : IWithId, IPersistentObject
    {
        string Name { get; set; }
    }
}
