namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// An answer given to a predefined question of an expense type.
    /// </summary>
    public class ExpenseTypeAnswer
    {
    }
}
