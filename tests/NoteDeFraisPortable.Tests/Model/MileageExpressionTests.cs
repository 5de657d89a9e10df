/*
 * Checks how mileage allowance equations are printed and how the expression tree groups
 * operations. A MileageValueEquationBuilder collects one or more legs (distance and rate with a
 * constant, or a part of a cumulated distance), takes the final value, and BuildEquation gives an
 * equation that is then printed. The math tests build MathOperation trees directly to show when
 * parentheses or brackets appear, and the last test reads a yearly bike allowance from a JSON
 * setting.
 */
using System.Collections.Generic;
using System.Globalization;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Utils.MathematicalExpression;
using NoteDeFraisPortable.Utils.Mileage;
using Xunit;

namespace NoteDeFraisPortable.Tests.Model
{
    public class MileageExpressionTests
    {
        /// <summary>
        /// Printing with the invariant culture keeps the expected strings independent of the
        /// machine's culture, with dots as decimal separators.
        /// </summary>
        private static string Print(MileageEquation equation) => equation.ToString(null, CultureInfo.InvariantCulture);

        [Fact]
        public void Job_MileageEquationShowsDistanceTimesRatePlusConstantEqualsValue()
        {
            var builder = new MileageValueEquationBuilder("EUR", "km");
            // 100 km at 0.3 plus a constant 5: 100 × 0.3 + 5 = 35, the value set next.
            builder.AddMileageExpression(100m, 0.3m, 5m);
            builder.SetValue(35m);

            Assert.Equal("100km * 0.3 + 5 = 35 EUR", Print(builder.BuildEquation()));
        }

        [Fact]
        public void SeveralLegsAreGroupedAndTheElectricUpliftMultipliesTheirBracketedSum()
        {
            // A 20 percent uplift prints as the factor 1.2: (100 × 0.3 + 50 × 0.2) × 1.2 = 40 ×
            // 1.2 = 48.
            var builder = new MileageValueEquationBuilder("EUR", "km") { ElectricCarIncreasePercentage = 20m };
            builder.AddMileageExpression(100m, 0.3m, 0m);
            builder.AddMileageExpression(50m, 0.2m, 0m);
            builder.SetValue(48m);

            Assert.Equal("[(100km * 0.3) + (50km * 0.2)] * 1.2 = 48 EUR", Print(builder.BuildEquation()));
        }

        [Fact]
        public void PartOfACumulatedDistanceIsPaidAtTheTableTotalOverTheCumulatedDistance()
        {
            var partial = new MileageValueEquationBuilder("EUR", "km");
            // 1000 km out of a cumulated 6000 km, rate 0.3, constant 1000: the table total 6000 ×
            // 0.3 + 1000 = 2800 over 6000 km is about 0.4667 per km, so 1000 km comes to 466.67.
            partial.AddMileageExpression(1000m, 6000m, 0.3m, 1000m);
            partial.SetValue(466.67m);
            var whole = new MileageValueEquationBuilder("EUR", "km");
            whole.AddMileageExpression(6000m, 6000m, 0.3m, 1000m);
            whole.SetValue(2800m);

            Assert.Equal("1000km * ((6000km * 0.3 + 1000) / 6000km) = 466.67 EUR", Print(partial.BuildEquation()));
            // When the part is the whole cumulated distance, the ratio form is dropped and the
            // plain formula is printed.
            Assert.Equal("6000km * 0.3 + 1000 = 2800 EUR", Print(whole.BuildEquation()));
        }

        [Fact]
        public void EquationWithoutValueCannotBeBuilt()
        {
            var builder = new MileageValueEquationBuilder("EUR", "km");
            builder.AddMileageExpression(100m, 0.3m, 0m);

            // BuildEquation throws when SetValue was never called.
            Assert.Throws<System.Exception>(() => builder.BuildEquation());
        }

        [Fact]
        public void Job_OperationsGetParenthesesOnlyUnderATighterOperator()
        {
            var sum = new MathOperation(new MathTerm<int>(1), new MathTerm<int>(2), MathOperator.Addition);
            var product = new MathOperation(new MathTerm<int>(1), new MathTerm<int>(2), MathOperator.Multiplication);

            // Multiplication binds tighter, so a sum beneath it is wrapped and a product beneath
            // an addition is not.
            Assert.Equal("(1 + 2) * 3", new MathOperation(sum, new MathTerm<int>(3), MathOperator.Multiplication).ToString());
            Assert.Equal("1 * 2 + 3", new MathOperation(product, new MathTerm<int>(3), MathOperator.Addition).ToString());
            Assert.Equal("1 + 2 = 3", new MathEquation(sum, new MathTerm<int>(3)).ToString());
        }

        [Fact]
        public void AnOperationAlreadyGroupedIsNotWrappedTwice()
        {
            // The sum carries its own parentheses and brackets, so the outer multiplication adds
            // no grouping of its own; removing the outer symbol leaves only the parentheses.
            var format = new MathOperationFormat();
            format.AddParenthesis();
            format.AddBrackets();
            var sum = new MathOperation(new MathTerm<int>(1), new MathTerm<int>(2), MathOperator.Addition, " ", format);

            Assert.Equal("[(1 + 2)] * 3", new MathOperation(sum, new MathTerm<int>(3), MathOperator.Multiplication).ToString());
            format.RemoveOuterGroupingSymbol();
            Assert.Equal("(1 + 2) * 3", new MathOperation(sum, new MathTerm<int>(3), MathOperator.Multiplication).ToString());
        }

        [Fact]
        public void BikeAllowanceOfAYearWithoutItsOwnEntryIsThatOfTheNewestYearBefore()
        {
            // Allowances keyed by year: 2021 has no entry and takes 2020's 300, while 2024 takes
            // 500 from 2022, the newest year before it.
            var settings = new Dictionary<string, string> { ["MobilityAllowance"] = "{\"2020\":300,\"2022\":500}" };

            Assert.Equal(300m, ComputesMileage.GetMobilityAllowanceFranceOnly(settings, 2021));
            Assert.Equal(500m, ComputesMileage.GetMobilityAllowanceFranceOnly(settings, 2024));
        }
    }
}
