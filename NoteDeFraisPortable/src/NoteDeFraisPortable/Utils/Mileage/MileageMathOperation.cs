/*
 * A binary math operation whose operands must both be mileage expressions; the overridden operand
 * setters throw otherwise. Formatting recurses through nested operations. Each operand is rendered
 * by GetOperandWrappedInParenthesisIfNeeded, which brackets a nested operation when precedence
 * requires it. The joined text then goes through Format when one is set. ConvertToCurrency
 * forwards the conversion to any operand that supports it, so one call on the root converts the
 * whole expression tree.
 */
using System;
using NoteDeFraisPortable.Utils.MathematicalExpression;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;

namespace NoteDeFraisPortable.Utils.Mileage
{
    /// <summary>
    /// This class is a constrained form for a MathOperation.as only MileageMathTerm instances are allowed
    /// 
    /// MileageMathTerm is defined as an implementation of the MathTerm where the values to handle are decimals (currency, mileage ...)
    /// <see cref="MileageMathTerm"/>
    /// <seealso cref="MileageMathOperation"/>
    /// <seealso cref="IMileageMathExpression"/>
    /// <seealso cref="MathOperation"/>
    /// </summary>
    /// 

    public class MileageMathOperation : MathOperation, IMileageMathExpression, IConvertibleToCurrency
    {
        //allow the implecit definition of mlieage operation
        public MileageMathOperation(IMileageMathExpression leftOperand, IMileageMathExpression rightOperand, MathOperator mathOperator, string seperator = " ", NoteDeFraisPortable.Utils.MathematicalExpression.MathOperationFormat format = null)
            : base(leftOperand, rightOperand, mathOperator, seperator, format)
        {
        }
        #region Mathematical operations
        /// <summary>
        /// <see cref="MileageMathOperation"/>
        /// taken care that only mileage math operands get in 
        /// </summary>
        public override IMathematicalExpression LeftOperand
        {
            get => base.LeftOperand;
            // Null is rejected here as well, because a null value fails the type test.
            set
            {
                if (!(value is IMileageMathExpression))
                {
                    throw new ArgumentException("The operand of a MileageMathOperation object should be of IMileageMathExpression type");
                }
                base.LeftOperand = value;
            }
        }
        public override IMathematicalExpression RightOperand
        {
            get => base.RightOperand;
            set
            {
                if (!(value is IMileageMathExpression))
                {
                    throw new ArgumentException("The operand of a MileageMathOperation object should be of IMileageMathExpression type");
                }
                base.RightOperand = value;
            }
        }
        #endregion

        /// <summary>
        /// formatValueOnly is passed down to every nested operation and decides how leaves are
        /// formatted. With the default separator " " and leaves 10 and 0.5, the text is "10", a
        /// space, the operator's text, a space, then "0.5".
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider, bool formatValueOnly)
        {
            IMileageMathExpression leftOperandExpression = LeftOperand as IMileageMathExpression;
            IMileageMathExpression rightOperandExpression = RightOperand as IMileageMathExpression;

            // An operand that is not a mileage expression, or is null, raises here rather than
            // producing partial text.
            if (leftOperandExpression == null || rightOperandExpression == null)
            {
                throw new Exception("Operands are of unsupported types");
            }

            string leftOperandString = GetOperandWrappedInParenthesisIfNeeded(leftOperandExpression, format, formatProvider, formatValueOnly);

            string rightOperandString = GetOperandWrappedInParenthesisIfNeeded(rightOperandExpression, format, formatProvider, formatValueOnly);

            string toConvert = leftOperandString + Seperator + Operator.ToString() + Seperator + rightOperandString;

            // Format is optional. Without it, the joined text is returned exactly as built.
            if (Format != null)
            {
                return Format.Format(toConvert);
            }
            else
            {
                return toConvert;
            }
        }
        /// <summary>
        /// With formatValueOnly false, each leaf is formatted with the caller's format string. The
        /// overloads below pass null for whichever argument is missing, so leaves fall back to
        /// their own defaults.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            return ToString(format, formatProvider, false);
        }

        public string ToString(string format)
        {
            return ToString(format, null);
        }

        public string ToString(IFormatProvider formatProvider)
        {
            return ToString(null, formatProvider);
        }


        /// <summary>
        /// Operands that do not implement IConvertibleToCurrency are skipped silently. Nested
        /// operations do implement it, so the call reaches every level of the tree.
        /// </summary>
        public void ConvertToCurrency(DateTime date, string toCurrency, ConversionStrategyDelegate conversionStrategy)
        {
            if (LeftOperand is IConvertibleToCurrency)
            {
                (LeftOperand as IConvertibleToCurrency).ConvertToCurrency(date, toCurrency, conversionStrategy);
            }
            if (RightOperand is IConvertibleToCurrency)
            {
                (RightOperand as IConvertibleToCurrency).ConvertToCurrency(date, toCurrency, conversionStrategy);
            }
        }

        private string GetOperandWrappedInParenthesisIfNeeded(IMileageMathExpression operand, string format, IFormatProvider formatProvider, bool formatValueOnly)
        {
            if (operand is MileageMathOperation)
            {
                MileageMathOperation formattableOperand = (MileageMathOperation)operand;

                // Precede decides whether this operator binds before the nested one. If it does,
                // parentheses are added here, unless the nested operation's own Format already
                // supplies a grouping symbol, which avoids doubled brackets.
                if (Operator.Precede(formattableOperand.Operator) && !formattableOperand.Format.HasGroupingSymbol())
                {
                    return "(" + formattableOperand.ToString(format, formatProvider, formatValueOnly) + ")";
                }
                else
                {
                    return formattableOperand.ToString(format, formatProvider, formatValueOnly);
                }
            }
            else
            {
                // When only values are formatted, ValueTerm leaves still get the caller's format
                // string. Other leaves use their provider-only ToString, so a DistanceTerm, for
                // example, keeps its default number format and its unit.
                if (formatValueOnly)
                {
                    if (operand is ValueTerm)
                    {
                        return ((IFormattable)operand).ToString(format, formatProvider);
                    }
                    else
                    {
                        return operand.ToString(formatProvider);
                    }
                }
                else return ((IFormattable)operand).ToString(format, formatProvider);
            }
        }
    }
}
