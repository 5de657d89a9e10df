/*
 * Tests the serialization helpers and their JSON converters: invariant output under a
 * comma-decimal culture, VAT round trips through JSON and both XML modes, and tolerant reading of
 * nullable decimal arrays. It also covers dictionaries written as alternating key and value
 * arrays, equality and cloning through serialization, and UTC date parsing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using Xunit;

namespace NoteDeFraisPortable.Tests.Foundations
{
    public class SerializationTests
    {
        public class Sample
        {
            public decimal Amount { get; set; }
            public double Ratio { get; set; }
            public decimal? Missing { get; set; }
            public DateTime When { get; set; }
            public Dictionary<decimal, string> Labels { get; set; }
        }

        [Fact]
        public void Job_SerializedStringIsInvariantUnderACommaCulture()
        {
            // The culture is per-thread state, so it is switched to fr-FR only for this test and
            // restored in finally even when an assertion fails.
            var previous = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                var json = new Sample
                {
                    Amount = 1.5m,
                    Ratio = 0.25,
                    When = new DateTime(2020, 1, 1, 10, 0, 0, DateTimeKind.Utc),
                    Labels = new Dictionary<decimal, string> { { 2.5m, "a" } }
                }.ToSerializedString();

                // The amount, the double and the dictionary key all use a dot despite the French
                // culture, the null property is still written, and the UTC date keeps its Z
                // suffix.
                Assert.Equal("{\"Amount\":1.5,\"Ratio\":0.25,\"Missing\":null,\"When\":\"2020-01-01T10:00:00Z\",\"Labels\":{\"2.5\":\"a\"}}", json);
                // Reading the string back shows that the decimal key is also parsed invariantly.
                Assert.Equal(2.5m, json.FromSerializedString<Sample>().Labels.Keys.Single());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        [Theory]
        [InlineData(SerializationType.Json)]
        [InlineData(SerializationType.Xml)]
        [InlineData(SerializationType.XmlWithXmlSerializer)]
        public void VatRoundTripsThroughEveryFormat(SerializationType type)
        {
            // Values come before rates: 1 and 20 are the VAT amounts at rates 10 and 20, then 3 is
            // the tax-free amount and 2 the tips.
            var vat = new VAT(new[] { 1m, 20m }, new[] { 10m, 20m }, 3m, 2m);

            var back = vat.ToSerializedString(type).FromSerializedString<VAT>(type);

            Assert.Equal(vat.Rates, back.Rates);
            Assert.Equal(vat.Values, back.Values);
            Assert.Equal(3m, back.VatFreeAmount);
        }

        [Fact]
        public void NullableDecimalArrayConverter_ReadsNullsAsZeroAndNullArrayAsEmpty()
        {
            // A null element reads as 0 and a null array reads as an empty array rather than null.
            var vat = "{\"Rates\":[20,null],\"Values\":null}".FromSerializedString<VAT>();

            Assert.Equal(new[] { 20m, 0m }, vat.Rates);
            Assert.Empty(vat.Values);
        }

        [Theory]
        [InlineData("{\"Rates\":\"20\"}")] // rejected by the token check
        [InlineData("{\"Rates\":20}")]     // passes the check, then the array read fails
        public void NullableDecimalArrayConverter_RejectsNonArrays(string json)
        {
            Assert.Throws<JsonSerializationException>(() => json.FromSerializedString<VAT>());
        }

        [Fact]
        public void DictionaryAsArrayConverter_ReadsAlternatingKeysAndValues()
        {
            var converter = new DictionaryAsArrayJsonConverter();

            var dict = JsonConvert.DeserializeObject<Dictionary<int, string>>("[1,\"a\",2,\"b\"]", converter);

            Assert.Equal(new Dictionary<int, string> { { 1, "a" }, { 2, "b" } }, dict);
            // JSON null gives a null dictionary, a repeated key throws ArgumentException instead
            // of overwriting, and reading into a non-dictionary type also throws.
            Assert.Null(JsonConvert.DeserializeObject<Dictionary<int, string>>("null", converter));
            Assert.Throws<ArgumentException>(() => JsonConvert.DeserializeObject<Dictionary<int, string>>("[1,\"a\",1,\"b\"]", converter));
            Assert.Throws<ArgumentException>(() => converter.ReadJson(null, typeof(string), null, JsonSerializer.CreateDefault()));
        }

        [Fact]
        public void EquateAndCloneWithSerialization()
        {
            var vat = new VAT(20m, 20m);
            var clone = vat.CloneWithSerialization();

            Assert.NotSame(vat, clone);
            // Equality compares serialized forms, so the clone matches, a 20.5 first argument
            // differs, and null equals only null.
            Assert.True(vat.EquateWithSerialization(clone));
            Assert.False(vat.EquateWithSerialization(new VAT(20.5m, 20m)));
            Assert.False(vat.EquateWithSerialization(null));
            Assert.True(((VAT)null).EquateWithSerialization(null));
        }

        [Fact]
        public void ParseStringToDateTime_AssumesUtc()
        {
            // Text without a zone is read as UTC rather than local time, and unparsable text gives
            // null instead of throwing.
            var date = "2020-01-01 10:00".ParseStringToDateTime();

            Assert.Equal(new DateTime(2020, 1, 1, 10, 0, 0), date);
            Assert.Equal(DateTimeKind.Utc, date.Value.Kind);
            Assert.Null("not a date".ParseStringToDateTime());
        }
    }
}
