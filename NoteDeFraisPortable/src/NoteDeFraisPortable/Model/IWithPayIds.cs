/*
 * Six pay-id strings. IWithROPayIds only reads them, while IWithPayIds redeclares each with new
 * and a setter, so one get/set property per id satisfies both interfaces.
 */
namespace NoteDeFraisPortable.Model
{
    public interface IWithROPayIds
    {
        string PayId { get; }

        string PayId2 { get; }

        string PayId3 { get; }

        string PayId4 { get; }

        string PayId5 { get; }

        string PayId6 { get; }
    }

    public interface IWithPayIds : IWithROPayIds
    {
        new string PayId { get; set; }

        new string PayId2 { get; set; }

        new string PayId3 { get; set; }

        new string PayId4 { get; set; }

        new string PayId5 { get; set; }

        new string PayId6 { get; set; }
    }
}
