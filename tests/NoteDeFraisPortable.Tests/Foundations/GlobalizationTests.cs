/*
 * Checks the string extensions that turn three-letter codes and country names into ISO codes, and
 * the culture lookup of the localized resource manager. Blank, unknown and null input are pinned
 * alongside normal input.
 */
using System.Collections.Generic;
using Bratera.Foundations.Globalization;
using Xunit;

namespace NoteDeFraisPortable.Tests.Foundations
{
    public class GlobalizationTests
    {
        [Theory]
        [InlineData("deu", "DE")]   // read from the embedded list, case ignored
        [InlineData("fr", "fr")]    // two characters pass through unchecked
        [InlineData(" ", "")]
        [InlineData("ZZZ", null)]
        public void ToAlpha2FromIso3LetterName(string code, string expected)
        {
            // A blank code gives an empty string, but an unknown three-letter code gives null, so
            // callers must handle both results.
            Assert.Equal(expected, code.ToAlpha2FromIso3LetterName());
        }

        [Theory]
        [InlineData("france", "FR", "FRA")]       // English name
        [InlineData("Deutschland", "DE", "DEU")]  // native name
        [InlineData("Narnia", "Narnia", null)]    // alpha-2 keeps the input, alpha-3 gives null
        public void ToAlpha2AndToAlpha3_MatchCountryNames(string name, string alpha2, string alpha3)
        {
            Assert.Equal(alpha2, name.ToAlpha2());
            Assert.Equal(alpha3, name.ToAlpha3());
        }

        [Fact]
        public void GetCultureInfo_SwissFrenchUsesUsNumbers()
        {
            // The language is given upper-case and the country lower-case, yet the name stays
            // fr-FR while the number format switches to a dot separator.
            var swiss = BaseLocalizedResourceManager.GetCultureInfo("FR", "ch");
            var french = BaseLocalizedResourceManager.GetCultureInfo("fr");

            Assert.Equal("fr-FR", swiss.Name);
            Assert.Equal(".", swiss.NumberFormat.NumberDecimalSeparator);
            Assert.Equal(",", french.NumberFormat.NumberDecimalSeparator);
            Assert.Equal("sv-SE", BaseLocalizedResourceManager.GetCultureInfo("sv").Name);
        }

        [Fact]
        public void GetCultureInfo_NullGivesNullAndUnknownThrows()
        {
            // Null is passed through as null, but a language missing from the lookup throws
            // KeyNotFoundException instead of falling back to a default.
            Assert.Null(BaseLocalizedResourceManager.GetCultureInfo(null));
            Assert.Throws<KeyNotFoundException>(() => BaseLocalizedResourceManager.GetCultureInfo("ru"));
        }
    }
}
