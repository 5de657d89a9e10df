namespace NoteDeFraisPortable.Utils.MathematicalExpression
{
    /// <summary>
    /// A node of an expression tree (an operation or a term); it prints through ToString.
    /// </summary>
    public interface IMathematicalExpression
    {
    }
}
