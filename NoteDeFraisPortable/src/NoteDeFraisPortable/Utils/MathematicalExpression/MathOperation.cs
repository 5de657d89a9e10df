/*
 * Binary expression node that renders as left operand, separator, operator symbol, separator and
 * right operand, then passes the text through its MathOperationFormat. A child operation is
 * wrapped in parentheses only when this node's operator strictly outranks the child's and the
 * child's own format adds no grouping symbol.
 */
namespace NoteDeFraisPortable.Utils.MathematicalExpression
{
    public class MathOperation : IMathematicalExpression
    {
        public MathOperation(IMathematicalExpression leftOperand, IMathematicalExpression rightOperand, MathOperator mathOperator, string seperator = " ", MathOperationFormat format = null)
        {
            LeftOperand = leftOperand;
            RightOperand = rightOperand;
            Operator = mathOperator;
            Seperator = seperator;
            // A null format is replaced by an empty one holding just {0}, so Format and
            // HasGroupingSymbol can be called on any operand built here.
            Format = format ?? new MathOperationFormat();
        }

        public virtual IMathematicalExpression LeftOperand { get; set; }
        public virtual IMathematicalExpression RightOperand { get; set; }
        public MathOperator Operator { get; set; }

        public string Seperator { get; set; }

        public MathOperationFormat Format { get; set; }

        public override string ToString()
        {
            string leftHandSide = GetOperandWrappedInParenthesisIfNeeded(LeftOperand);
            string rightHandSide = GetOperandWrappedInParenthesisIfNeeded(RightOperand);
            string operation = leftHandSide + Seperator + Operator.ToString() + Seperator + rightHandSide;
            return Format != null ? Format.Format(operation) : operation;
        }

        private string GetOperandWrappedInParenthesisIfNeeded(IMathematicalExpression operand)
        {
            var mathOperationOperand = operand as MathOperation;
            if (mathOperationOperand != null)
            {
                // Multiplying a + b by c gives (a + b) * c because 2 > 1. Adding a * b to c stays
                // a * b + c. An operand already formatted as (a + b) is not wrapped again.
                return Operator.Precede(mathOperationOperand.Operator) && !mathOperationOperand.Format.HasGroupingSymbol() ? "(" + mathOperationOperand.ToString() + ")" : mathOperationOperand.ToString();
            }
            return operand.ToString();
        }
    }
}
