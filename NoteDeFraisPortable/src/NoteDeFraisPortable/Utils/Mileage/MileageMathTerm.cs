using System;
using NoteDeFraisPortable.Utils.MathematicalExpression;

namespace NoteDeFraisPortable.Utils.Mileage
{
    /// <summary>
    /// This class handles primitive values for mileage
    /// unlike other instances of  MathematicalExpression inside that namespace this is not a generic type instance
    /// but typed with decimal values
    /// <see cref="MileageMathTerm" />
    /// <seealso cref="MileageMathOperation"/>
    /// </summary>
    /// 
    public class MileageMathTerm : MathTerm<decimal>, IMileageMathExpression
    {

        #region Constructors

        // This is to facilitate values to be defined just by setting them as operands in expressions
        public MileageMathTerm(decimal value) : base(value) { }

        #endregion

        #region Collaborator methods 

        /// <summary>
        /// Up to four decimals with no trailing zeros, for example 12.50 gives "12.5" and 3 gives
        /// "3".
        /// </summary>
        public static readonly string DefaultNumericFormat = "0.####";

        /// <summary>
        /// <see cref="ToString(string,IFormatProvider)" />
        /// <seealso cref="MileageMathOperation"/>
        /// </summary>
        /// <returns> A string containing the MileageMathTerm value as a string</returns>
        public override string ToString()
        {
            // Uses the default format and the current culture.
            return this.ToString(null, null);
        }

        //<remarks> treathement of the unit for the frontend has moved to the specific case of distances</remarks>
        public virtual string ToString(string format, IFormatProvider formatProvider)
        {
            string TermElement = this.Value.ToString(format ?? DefaultNumericFormat, formatProvider);
            return TermElement;
        }


        public string ToString(string format)
        {
            return this.ToString(format, null);

        }

        public string ToString(IFormatProvider formatProvider)
        {
            return this.ToString(null, formatProvider);

        }

        #endregion
    }


}
