/*
 * An operation fixed to the equality operator, so it renders as left = right with the chosen
 * separator and format.
 */
namespace NoteDeFraisPortable.Utils.MathematicalExpression
{
    public class MathEquation : MathOperation
    {
        public MathEquation(IMathematicalExpression leftHandSide, IMathematicalExpression rightHandSide, string seperator = " ", MathOperationFormat format = null)
                            : base(leftHandSide, rightHandSide, MathOperator.Equality, seperator, format)
        {
        }
    }
}
