/*
 * A decimal mileage term that appends its unit text directly after the number, with no space. For
 * example, 12.5 with "km" under the default "0.####" format gives "12.5km".
 */
using System;
using NoteDeFraisPortable.Utils.Mileage;
using NoteDeFraisPortable.Utils.MathematicalExpression;
using NoteDeFraisPortable.Utils;

using System.Linq.Expressions;
using System.Diagnostics.CodeAnalysis;

namespace NoteDeFraisPortable.Utils.Mileage
{
    public class DistanceTerm : MileageMathTerm
    {
        public DistanceTerm(decimal distance, string distanceUnit) : base(distance) { DistanceUnit = distanceUnit; }
        public string DistanceUnit { get; set; }
        public override string ToString(string format, IFormatProvider formatProvider)
        {
            return base.ToString(format, formatProvider) + DistanceUnit;
        }


    }
}
