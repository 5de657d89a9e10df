/*
 * Maps a card merchant category code to a primitive expense category. During type initialization,
 * a semicolon-separated CSV embedded in the assembly is read into a static dictionary keyed by
 * code. When a code is missing from that table, lookups fall back to fixed code ranges for
 * airlines, car rentals and hotels.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace NoteDeFraisPortable.Helpers
{
    public static class PaymentMccHelpers
    {
        private static Dictionary<int, Tuple<string, string>> LoadMccTable()
        {
            var result = new Dictionary<int, Tuple<string, string>>(1000);

            var currentAssembly = typeof(PaymentMccHelpers).Assembly;

            // The resource is found by name suffix. First throws if no resource matches, and that
            // exception makes the class's type initialization fail.
            var inputStream = currentAssembly.GetManifestResourceStream(
                          currentAssembly.GetManifestResourceNames()
                                         .First(n => n.EndsWith(".PaymentAllMCCs.csv")));
            using (inputStream)
            using (var sr = new StreamReader(inputStream))
            {
                // The first line is the csv header
                sr.ReadLine();

                while (!sr.EndOfStream)
                {
                    var line = sr.ReadLine();
                    if (string.IsNullOrWhiteSpace(line)) { continue; }
                    // Each row holds code, English label and category. Extra columns are ignored,
                    // while a row with fewer than three fields throws.
                    string[] tabl = line.Split(';');
                    var mccStr = tabl[0];
                    var labelEn = tabl[1];
                    var primitiveCategory = tabl[2];
                    var mcc = int.Parse(mccStr, NumberStyles.Integer, CultureInfo.InvariantCulture);

                    // The indexer assignment lets a later duplicate code overwrite an earlier one
                    // instead of throwing.
                    result[mcc] = new Tuple<string, string>(primitiveCategory, labelEn);
                }
            }

            return result;
        }

        /// <summary>
        /// Item1 is the category and Item2 the English label.
        /// </summary>
        private static Dictionary<int, Tuple<string, string>> mccToPrimitiveAndLabel = LoadMccTable();

        public static string GetPrimitiveCategoryFromMCCAndMerchantName(int mcc, string merchantName)
        {
            if (mcc < 701)
            {
                // Sentinel value that should never match (https://en.wikipedia.org/wiki/Merchant_category_code)
                return null;
            }

            // The ranges are consulted only for codes absent from the table, so a table row inside
            // 3000–3999 takes priority. Example: 3100 missing from the table gives "flight".
            if (!mccToPrimitiveAndLabel.TryGetValue(mcc, out var primitiveAndLabel))
            {
                if (mcc >= 3000 && mcc <= 3350)
                {
                    // The MCC range from 3000 to 3350 is actually airline names
                    return "flight";
                }

                if (mcc >= 3351 && mcc <= 3500)
                {
                    // The MCC range from 3351 to 3500 is actually car rentals names
                    return "rentalcar";
                }

                if (mcc >= 3501 && mcc <= 3999)
                {
                    // The MCC range from 3501 to 3999 is actually hotel names
                    return "hotel";
                }

                return null;
            }
            else if (mcc == 4722 && merchantName != null && merchantName.ToLowerInvariant().Contains(Constants.Airbnb))
            {
                return "lodging";
            }

            // A blank category in the CSV becomes null rather than an empty string.
            if (string.IsNullOrWhiteSpace(primitiveAndLabel.Item1))
            {
                return null;
            }

            return primitiveAndLabel.Item1;
        }
    }
}
