/*
 * Leaf expression that prints its value with Value.ToString(), so a null reference-type value
 * throws.
 */
namespace NoteDeFraisPortable.Utils.MathematicalExpression
{
    public class MathTerm<T> : IMathematicalExpression
    {
        public MathTerm(T value)
        {
            Value = value;
        }

        public T Value { get; set; }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
