/*
 * Starts as distance times rate. With a null or zero constant it stays that product. Otherwise the
 * constructor turns it into an addition whose left operand is the distance-times-rate product and
 * whose right operand is the constant.
 */
using NoteDeFraisPortable.Utils.MathematicalExpression;

namespace NoteDeFraisPortable.Utils.Mileage
{
    public class SimpleMileageExpression : MileageMathOperation
    {
        public SimpleMileageExpression(DistanceTerm distance, IMileageMathExpression rate, RateTerm constantValue) : base(distance, rate, MathOperator.Multiplication, " ")
        {
            if (constantValue != null && constantValue.Value != 0)
            {
                LeftOperand = new MileageMathOperation(distance, rate, MathOperator.Multiplication, " ");
                RightOperand = constantValue;
                Operator = MathOperator.Addition;
            }
        }
    }
}
