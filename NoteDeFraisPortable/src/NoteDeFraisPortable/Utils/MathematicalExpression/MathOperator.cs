/*
 * The constructor is private, so the only operators are these five static instances. Each carries
 * a precedence level and its printed symbol: 0 for equality, 1 for addition and subtraction, 2 for
 * multiplication and division. Precede is a strict comparison, so operators of the same level
 * never precede each other.
 */
namespace NoteDeFraisPortable.Utils.MathematicalExpression
{ 
    public class MathOperator
    {
        public static readonly MathOperator Equality       = new MathOperator(0, '=');
        public static readonly MathOperator Addition       = new MathOperator(1, '+');
        public static readonly MathOperator Substraction   = new MathOperator(1, '-');
        public static readonly MathOperator Multiplication = new MathOperator(2, '*');
        public static readonly MathOperator Division       = new MathOperator(2, '/');

        private readonly int precedence;
        private readonly char symbol;

        private MathOperator(int precedence, char symbol)
        {
            this.precedence = precedence;
            this.symbol = symbol;
        }

        public override string ToString()
        {
            return symbol.ToString();
        }

        public bool Precede(MathOperator mathOperator)
        {
            return precedence > mathOperator.precedence;
        }
    }
}
