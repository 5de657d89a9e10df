/*
 * Assembles a mileage amount equation step by step. Each AddMileageExpression overload adds a
 * distance-times-rate term to LeftHandSide, with a constant added when one is given. SetValue
 * supplies the monetary result, and BuildEquation joins both sides into a MileageEquation.
 * Currency and DistanceUnit, set at construction, label every term the builder creates. Clear
 * resets the equation parts but keeps the currency and unit, so one builder can be reused.
 */
using System;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Utils.MathematicalExpression;

namespace NoteDeFraisPortable.Utils.Mileage
{
    public class MileageValueEquationBuilder
    {
        public MileageValueEquationBuilder(string currency, string distanceUnit)
        {
            Currency = currency;
            DistanceUnit = distanceUnit;
        }

        public MileageMathOperation LeftHandSide { get; set; }
        public MonetaryTerm Value { get; set; }
        public string Currency { get; set; }
        public string DistanceUnit { get; set; }
        public decimal? ElectricCarIncreasePercentage { get; set; }

        /// <summary>
        /// The first expression becomes LeftHandSide as it is. Later ones are wrapped in
        /// parentheses and added, and a lone simple expression on the left is parenthesized too,
        /// giving (d1 * r1) + (d2 * r2). An existing sum is not wrapped again, so the chain stays
        /// flat.
        /// </summary>
        public void AddMileageExpression(SimpleMileageExpression mileageExpression)
        {
            if (LeftHandSide == null)
            {
                LeftHandSide = mileageExpression;
            }
            else
            {
                if (LeftHandSide is SimpleMileageExpression && !LeftHandSide.Format.HasGroupingSymbol())
                {
                    LeftHandSide.Format.AddParenthesis();
                }
                mileageExpression.Format.AddParenthesis();
                LeftHandSide = new MileageMathOperation(LeftHandSide, mileageExpression, MathOperator.Addition);
            }
        }

        /// <summary>
        /// Wraps plain numbers in unit- and currency-labelled terms; a zero constant leaves a bare
        /// product, as SimpleMileageExpression shows.
        /// </summary>
        public void AddMileageExpression(decimal distance, decimal rate, decimal constantValue)
        {
            var distanceTerm = new DistanceTerm(distance, DistanceUnit);
            var rateTerm = new RateTerm(rate, Currency);
            var constantTerm = new RateTerm(constantValue, Currency);

            SimpleMileageExpression mileageExpression = new SimpleMileageExpression(distanceTerm, rateTerm, constantTerm);
            AddMileageExpression(mileageExpression);
        }

        /// <summary>
        /// Used when the rate is itself an expression; the zero constant keeps the result a plain
        /// distance-times-rate product.
        /// </summary>
        public void AddMileageExpression(decimal distance, IMileageMathExpression rate)
        {
            var distanceTerm = new DistanceTerm(distance, DistanceUnit);
            var constantTerm = new RateTerm(0, Currency);
            SimpleMileageExpression mileageExpression = new SimpleMileageExpression(distanceTerm, rate, constantTerm);
            AddMileageExpression(mileageExpression);
        }

        /// <summary>
        /// When distance matches the cumulated distance per EqualsDecimalsWithPrecision, the table
        /// rate and constant apply directly. Otherwise the constant is spread over the cumulated
        /// distance into an effective per-unit rate that multiplies distance.
        /// </summary>
        public void AddMileageExpression(decimal distance, decimal cumulatedDistance, decimal mileageTableRate, decimal mileageTableConstant)
        {
            if (distance.EqualsDecimalsWithPrecision(cumulatedDistance))
            {
                AddMileageExpression(distance, mileageTableRate, mileageTableConstant);
            }
            else
            {
                var rate = GetRateEquationBasedOnCummulatedDistance(cumulatedDistance, mileageTableRate, mileageTableConstant);
                AddMileageExpression(distance, rate);
            }
        }

        /// <summary>
        /// The equation's right-hand side, labelled with the builder currency.
        /// </summary>
        public void SetValue(decimal value)
        {
        	Value = new ValueTerm(value, Currency);
        }

        public MileageEquation BuildEquation()
        {
            // Throws unless both LeftHandSide and Value are set.
            if (!IsValid())
            {
                throw new Exception("Cannot build equation: the value of the equation or the left hand side of the assigment is missing");
            }
            // The property keeps the unmultiplied expression and only the returned equation gets
            // the multiplier, so building again does not stack it. The grouping added to
            // LeftHandSide's format persists, but the HasGroupingSymbol check stops it being added
            // twice.
            var leftHandSide = LeftHandSide;

            if (!ElectricCarIncreasePercentage.IsNullOrZero())
            {
                // A single expression gets parentheses and a sum that already holds parenthesized
                // parts gets brackets, as in [(d1 * r1) + (d2 * r2)] * 1.2.
                if (!LeftHandSide.Format.HasGroupingSymbol())
                {
                    if (LeftHandSide is SimpleMileageExpression)
                    {
                        LeftHandSide.Format.AddParenthesis();
                    }
                    else
                    {
                        LeftHandSide.Format.AddBrackets();
                    }
                }
                // A 20 percent increase gives 1 + 20 / 100 = 1.2.
                decimal multiplyer = 1 + ElectricCarIncreasePercentage.Value / 100;
                leftHandSide = new MileageMathOperation(LeftHandSide, new MileageMathTerm(multiplyer), MathOperator.Multiplication, " ");
            }

            return new MileageEquation(leftHandSide, Value);
        }

        /// <summary>
        /// With a zero constant the table rate is used as it is. Otherwise the result is (cumulated
        /// × rate + constant) ÷ cumulated, wrapped in parentheses. For example, cumulated 1000,
        /// rate 0.3 and constant 400 give (300 + 400) / 1000 = 0.7 per unit.
        /// </summary>
        public IMileageMathExpression GetRateEquationBasedOnCummulatedDistance(decimal cummulatedDistance, decimal mileageTableRate, decimal mileageTableConstantValue)
        {
            if (mileageTableConstantValue == 0)
            {
                return new RateTerm(mileageTableRate, Currency);
            }
            else
            {
                var cummulatedDistanceTerm = new DistanceTerm(cummulatedDistance, DistanceUnit);
                MileageMathOperation mileageEquation = new SimpleMileageExpression(cummulatedDistanceTerm, new RateTerm(mileageTableRate, Currency), new RateTerm(mileageTableConstantValue, Currency));
                mileageEquation = new MileageMathOperation(mileageEquation, cummulatedDistanceTerm, MathOperator.Division);
                mileageEquation.Format.AddParenthesis();
                return mileageEquation;
            }
        }

        /// <summary>
        /// Currency and DistanceUnit are left untouched.
        /// </summary>
        public void Clear()
        {
            LeftHandSide = null;
            Value = null;
            ElectricCarIncreasePercentage = null;
        }

        public bool IsValid()
        {
            return LeftHandSide != null && Value != null;
        }
    }
}
