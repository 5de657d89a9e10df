/*
 * Keeps a composite format string that starts as {0}, and each AddParenthesis or AddBrackets call
 * adds one grouping pair on the outside. AddParenthesis then AddBrackets yields [({0})].
 * HasGroupingSymbol is a length test: anything longer than the three characters of {0} holds a
 * pair. RemoveOuterGroupingSymbol strips only the outermost pair, and Format substitutes the
 * rendered operation into the string.
 */
using System.Text;

namespace NoteDeFraisPortable.Utils.MathematicalExpression
{
    public class MathOperationFormat
    {
        private readonly StringBuilder format = null;

        public MathOperationFormat()
        {
            format = new StringBuilder("{0}");
        }

        public void AddParenthesis()
        {
            format.Insert(0, '(');
            format.Append(')');
        }

        public void AddBrackets()
        {
            format.Insert(0, '[');
            format.Append(']');
        }

        public void RemoveOuterGroupingSymbol()
        {
            if (HasGroupingSymbol())
            {
                format.Remove(0, 1);
                format.Remove(format.Length - 1, 1);
            }    
        }

        public bool HasGroupingSymbol()
        {
            return format.Length > 3;
        }

        public string Format(string mathOperationStr)
        {
            return string.Format(format.ToString(), mathOperationStr);
        }
    }
}
