using System.Text;
using Bratera.Foundations.DotNetExtensions;
using Xunit;

namespace NoteDeFraisPortable.Tests.Foundations
{
    public class StringTests
    {
        [Theory]
        [InlineData("john.doe@example.com", true)]
        [InlineData("john@localhost", false)]        // domain needs two labels
        [InlineData("-jo-.hn--@example.com", true)]  // the local part may hold hyphens anywhere
        [InlineData("john@-example.com", false)]     // a domain label starts with a hyphen
        [InlineData("john@example-.com", false)]     // a domain label ends with a hyphen
        [InlineData("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa@example.com", false)] // 65 before '@'
        [InlineData(" ", false)]
        public void IsValidEmail(string email, bool expected)
        {
            Assert.Equal(expected, email.IsValidEmail());
        }

        [Theory]
        [InlineData("so<b", true, 2)]    // 's' and 'o' only move the scan on
        [InlineData("<!x", true, 0)]
        [InlineData("&#60;", true, 0)]
        [InlineData("&amp;", false, -1)]
        [InlineData("a < b", false, -1)]
        [InlineData("x<", false, -1)]    // a trigger as last char is safe
        public void IsDangerousString(string s, bool expected, int index)
        {
            Assert.Equal(expected, StringHelpers.IsDangerousString(s, out var matchIndex));
            if (expected)
                Assert.Equal(index, matchIndex);
        }

        [Fact]
        public void RemoveDiacritics_DropsMarksAndFoldsCompatibilityForms()
        {
            Assert.Equal("Creme brulee fin", StringHelpers.RemoveDiacritics("Crème brûlée ﬁn"));
        }

        [Fact]
        public void RemoveDiacritics_Extension_UsesBestFitOfTheHebrewCodePage()
        {
            // The program's startup has to register this provider on .NET (Mono had the code pages built in).
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            Assert.Equal("Orleans", "Orléans".RemoveDiacritics());
            Assert.True("l'été".EqualsWithoutSymbolsAndDiacritics("LETE"));
        }

        [Theory]
        [InlineData("abcdef", 3, "abc")]
        [InlineData("ab", 3, "ab")]
        [InlineData(null, 3, null)]
        public void Truncate(string input, int max, string expected)
        {
            Assert.Equal(expected, input.Truncate(max));
        }

        [Theory]
        [InlineData("abcdef", 5, true, "ab...")]
        [InlineData("abcdef", 5, false, "abcde")]
        [InlineData("abcdef", 2, true, "...")]
        [InlineData("abc", 5, true, "abc")]
        [InlineData(null, 5, true, "")]
        public void TruncateString(string input, int max, bool dots, string expected)
        {
            Assert.Equal(expected, StringHelpers.TruncateString(input, max, dots));
        }

        [Fact]
        public void SplitToChunks_LastChunkHoldsTheRestAndNullGivesOneNullChunk()
        {
            Assert.Equal(new[] { "ab", "cd", "e" }, "abcde".SplitToChunks(2));
            Assert.Equal(new string[] { null }, ((string)null).SplitToChunks(2));
            Assert.Empty("".SplitToChunks(2));
        }

        [Theory]
        [InlineData("francais", true)]  // any value may hold the text, accents ignored
        [InlineData("xyz", false)]
        [InlineData("", false)]
        public void ContainsAll(string text, bool expected)
        {
            Assert.Equal(expected, StringHelpers.ContainsAll(text, "Anglais", "Français"));
        }

        [Theory]
        [InlineData("{\"a\":1}", true)]
        [InlineData(" [1,2] ", true)]
        [InlineData("1", false)]      // bare scalar
        [InlineData("{a:}", false)]   // parse error
        public void IsValidJson(string json, bool expected)
        {
            Assert.Equal(expected, StringHelpers.IsValidJson(json));
        }
    }
}
