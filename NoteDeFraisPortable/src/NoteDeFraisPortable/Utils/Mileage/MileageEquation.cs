/*
 * An equality between two mileage expressions, formatted as the left side, the separator, the
 * equality operator's text, the separator, and the right side.
 */
namespace NoteDeFraisPortable.Utils.Mileage
{
    public class MileageEquation : MileageMathOperation
    {
        public MileageEquation(IMileageMathExpression leftHandSide, IMileageMathExpression rightHandSide, string seperator = " ", NoteDeFraisPortable.Utils.MathematicalExpression.MathOperationFormat format = null)
            : base(leftHandSide, rightHandSide, NoteDeFraisPortable.Utils.MathematicalExpression.MathOperator.Equality, seperator, format)
        {
        }
    }
}
