/*
 * Keeps a group of invoice tax text boxes in step with each other: a total value box, a single tax
 * amount and rate pair, arrays of per-line amount and rate boxes, a VAT-free amount box and a tips
 * box. The constructor subscribes to their events. Editing the rate recomputes the amount, editing
 * the amount while a pair box is focused recomputes the rate, and editing the total or any
 * per-line box rebuilds a VAT object to refresh the pair and colour the boxes Valid, Warning or
 * Error. Handlers detach each other's subscriptions around their own writes so the amount and rate
 * pair does not update itself in a loop. SetFromInvoice loads an invoice's currency, country and
 * tax data, and SetLineCount switches between the single-pair layout and the multi-line layout;
 * RateResult separately holds a rate screen choice and a date seeded from a device setting.
 */
namespace Bratera.Mobile
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    using NoteDeFraisPortable.Model;

    [DataContract(Namespace = @"http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VATMobileHelper
    {
        public readonly ITextBox TVA0Box;
        public readonly ITextBox Rate0Box;
        public readonly ITextBox ValueBox;
        public readonly ITextBox VatFreeAmountBox;
        public readonly ITextBox TipsBox;
        public readonly ITextBox[] TVABoxes;
        public readonly ITextBox[] RateBoxes;
        /// <summary>
        /// Number of active tax lines: 1 means the TVA0Box/Rate0Box pair is edited, more means the
        /// first TVAlines entries of TVABoxes and RateBoxes are used. It bounds the loops that
        /// index both arrays, so it must not exceed either array's length.
        /// </summary>
        public int TVAlines { get; private set; }
        private readonly IViewModel model;
        /// <summary>
        /// Currency and country are set only by SetCurrencyAndCountry or SetFromInvoice and stay
        /// null until then, yet they are passed to every formatting and compatibility call.
        /// </summary>
        private string invoiceCurrency;
        private string invoiceCountry;

        /// <summary>
        /// The two arrays are indexed with the same position everywhere, so they must be the same
        /// length. tvaLines is stored as is, without the clearing and read-only handling that
        /// SetLineCount applies. TipsBox gets no handler, so a tips change only counts once another
        /// event rebuilds the VAT.
        /// </summary>
        public VATMobileHelper(IViewModel model, ITextBox value, ITextBox tva0Box, ITextBox rate0Box, ITextBox[] tvaBoxes, ITextBox[] rateBoxes, int tvaLines, ITextBox vatFreeAmount, ITextBox tips)
        {
            this.model = model;
            this.ValueBox = value;
            this.TVA0Box = tva0Box;
            this.Rate0Box = rate0Box;
            this.TVABoxes = tvaBoxes;
            this.RateBoxes = rateBoxes;
            this.TVAlines = tvaLines;
            this.VatFreeAmountBox = vatFreeAmount;
            this.TipsBox = tips;

            TVA0Box.TextChanged += this.TVA0Box_TextChanged;
            TVA0Box.FocusChanged += this.TVA0Box_FocusChanged;

            Rate0Box.TextChanged += this.Rate0Box_TextChanged;
            Rate0Box.FocusChanged += this.Rate0Box_FocusChanged;

            ValueBox.TextChanged += this.Value_TextChanged;

            VatFreeAmountBox.TextChanged += this.VatFreeAmount_TextChanged;

            foreach (var box in tvaBoxes)
            {
                box.TextChanged += this.SubValues_TextChanged;
            }
            foreach (var box in rateBoxes)
            {
                box.TextChanged += this.SubValues_TextChanged;
            }
            // The pair starts editable and Valid whatever tvaLines is; SetLineCount makes it
            // read-only when more than one line is active.
            TVA0Box.SetReadOnly(false);
            Rate0Box.SetReadOnly(false);
            TVA0Box.SetValid(TextBoxValidity.Valid);
            Rate0Box.SetValid(TextBoxValidity.Valid);
        }

        /// <summary>
        /// Focus is recorded on the box so CanAutoCalculateTVARate can tell a user edit from a
        /// programmatic write.
        /// </summary>
        private void Rate0Box_FocusChanged(bool isFocused)
        {
            Rate0Box.IsFocused = isFocused;
        }

        private void TVA0Box_FocusChanged(bool isFocused)
        {
            TVA0Box.IsFocused = isFocused;
        }

        /// <summary>
        /// The pair is first re-derived from the lines; then, with isFromVatBox false, the amount
        /// is recomputed from the rate when the rate parses.
        /// </summary>
        private void Value_TextChanged()
        {
            SubValues_TextChanged();
            ComputeRateAndUpdateText(false);
        }

        private void VatFreeAmount_TextChanged()
        {
            ComputeVatValueAndUpdateText();
        }

        /// <summary>
        /// Static, so the lock is shared by every instance; only TVA0Box_TextChanged takes it.
        /// </summary>
        private static object objectToLock = new object();

        /// <summary>
        /// Runs only when both a VAT can be built and the total parses. The rate is compared at 1
        /// digit, so a 0.1 difference triggers a rewrite, while the amount is compared at the
        /// currency's digit count. Writing TVA0Box here fires TVA0Box_TextChanged without the skip
        /// flag, and that handler recomputes the rate only if a pair box has focus.
        /// </summary>
        private void SubValues_TextChanged()
        {
            var vat = RecomputeVat();
            decimal? valueFromValueField = this.GetValueFromValueField();
            if (valueFromValueField != null && vat != null)
            {
                // On essaye d'abord de forcer les champs TVA à avoir des valeurs cohérentes.
                this.UpdateTextIfChanged(this.Rate0Box, vat.GetAvgRate(valueFromValueField.Value), 1);
                this.UpdateTextIfChanged(this.TVA0Box, vat.GetComputedTVA(), ViewModel.GetCurrencyDigitsCount(invoiceCurrency));
                this.SetVatValidity(vat, valueFromValueField);
            }
        }

        /// <summary>
        /// value must hold a number because .Value is read directly. A null compatibility result
        /// maps to Warning, true to Valid and false to Error, applied to the pair and all active
        /// lines.
        /// </summary>
        public void SetVatValidity(VAT vat, decimal? value)
        {
            var vatCompatibilityStatus = vat.IsCompatibleWithTTCValue(value.Value, invoiceCurrency, invoiceCountry, false);
            if (vatCompatibilityStatus == null)
                SetAllValidity(TextBoxValidity.Warning);
            else if (vatCompatibilityStatus.Value)
                SetAllValidity(TextBoxValidity.Valid);
            else
                SetAllValidity(TextBoxValidity.Error);
        }

        private void SetAllValidity(TextBoxValidity validity)
        {
            TVA0Box.SetValid(validity);
            Rate0Box.SetValid(validity);
            for (int i = 0; i < TVAlines; i++)
            {
                TVABoxes[i].SetValid(validity);
                RateBoxes[i].SetValid(validity);
            }
        }

        /// <summary>
        /// Returns null whenever the model cannot parse the text, including an empty box, so
        /// callers treat "no total" and "bad total" alike.
        /// </summary>
        private decimal? GetValueFromValueField()
        {
            if (model.TryParseDecimal(ValueBox.Text, out decimal valueFromValueField))
                return valueFromValueField;
            return null;
        }

        /// <summary>
        /// The callback gets true when the VAT-free box holds a number the model can parse.
        /// </summary>
        public void SetVatFreeAmountFields(Action<bool> showOrHideVatFreeAmount)
        {
            var vatFreeAmountfromVatFreeAmountField = GetValueFromVatFreeAmountField();
            showOrHideVatFreeAmount(vatFreeAmountfromVatFreeAmountField != null);
        }

        public decimal? GetValueFromVatFreeAmountField()
        {
            if (model.TryParseDecimal(VatFreeAmountBox.Text, out decimal valueFromVatFreeAmountField))
                return valueFromVatFreeAmountField;
            return null;
        }

        public decimal? GetValueFromTipsField()
        {
            if (model.TryParseDecimal(TipsBox.Text, out decimal valueFromVatFreeAmountField))
                return valueFromVatFreeAmountField;
            return null;
        }

        /// <summary>
        /// Without the detach, writing the computed amount would fire TVA0Box_TextChanged, which
        /// could recompute the rate and fire this handler again. The handler is reattached once the
        /// computation returns.
        /// </summary>
        private void Rate0Box_TextChanged()
        {
            //On enlève l'autre handler sur le changement de valeur à TVA0box pour éviter de rentrer dans la mise à jour
            // TVA0Box <-> Rate0box.
            TVA0Box.TextChanged -= this.TVA0Box_TextChanged;

            ComputeVatValueAndUpdateText();
            this.TVA0Box.TextChanged += this.TVA0Box_TextChanged;
        }

        /// <summary>
        /// Writes only when the values differ by at least 10^-digits. With 2 digits, a box showing
        /// 12.34 and a new value of 12.343 differ by 0.003 &lt; 0.01, so nothing is written and no
        /// TextChanged fires. The skip flag is set before the write so the resulting event can see
        /// it.
        /// </summary>
        private void UpdateTextIfChanged(ITextBox txtBox, decimal tvaVal, int roundingDigitsCount, bool shouldSkipTextChangedEvent = false)
        {
            if (AreDifferentValues(txtBox.Text, tvaVal, roundingDigitsCount))
            {
                txtBox.ShouldSkipTextChangedEvent = shouldSkipTextChangedEvent;
                txtBox.Text = model.TryProcessDecimalToString(tvaVal, invoiceCurrency);
            }
        }

        /// <summary>
        /// With true, both boxes are coloured from whether the rate text parses to a non-negative
        /// number. With false, both take the result of GetVatFieldsValidity.
        /// </summary>
        public void SetFieldValidation(bool isRateValidation)
        {
            if (isRateValidation)
            {
                Rate0Box.SetValid(model.TryParseDecimal(Rate0Box.Text, out decimal rd) && rd >= 0 ? TextBoxValidity.Valid : TextBoxValidity.Error);
                TVA0Box.SetValid(model.TryParseDecimal(Rate0Box.Text, out var rd2) && rd2 >= 0 ? TextBoxValidity.Valid : TextBoxValidity.Error);
            }
            else
            {
                var validity = GetVatFieldsValidity();
                Rate0Box.SetValid(validity);
                TVA0Box.SetValid(validity);
            }
        }

        /// <summary>
        /// A null total makes the lifted comparison vatValue &gt;= 0 false, so a missing total
        /// always yields Error even when the amount is fine.
        /// </summary>
        private TextBoxValidity GetVatFieldsValidity()
        {
            var vatValue = GetValueFromValueField();

            if (model.TryParseDecimal(TVA0Box.Text, out var vatAmmount) &&
                vatValue >= 0 && vatAmmount >= 0)
                return TextBoxValidity.Valid;

            return TextBoxValidity.Error;
        }

        /// <summary>
        /// Detaching the rate handler stops a rate written by ComputeRateAndUpdateText from
        /// recomputing the amount. The skip flag is consumed and reset here, so one programmatic
        /// write with skip set suppresses exactly one recomputation. Validation runs on every
        /// change, skipped or not.
        /// </summary>
        private void TVA0Box_TextChanged()
        {
            lock (objectToLock)
            {
                this.Rate0Box.TextChanged -= this.Rate0Box_TextChanged;

                if (!TVA0Box.ShouldSkipTextChangedEvent &&
                    CanAutoCalculateTVARate())
                    ComputeRateAndUpdateText(true);
                TVA0Box.ShouldSkipTextChangedEvent = false;
                this.Rate0Box.TextChanged += this.Rate0Box_TextChanged;
                SetFieldValidation(false);
            }
        }

        /// <summary>
        /// Handles a change of the rate which will also modify the TVA amount in the TVA0Box.
        /// </summary>
        public void ComputeVatValueAndUpdateText()
        {
            bool isTVA0BoxTextValid = model.TryParseDecimal(Rate0Box.Text, out decimal vatRateInput);

            decimal? valeurFromValueField = GetValueFromValueField();

            // The amount is derived only when the rate parses to a non-negative number and the
            // total parses.
            if (isTVA0BoxTextValid && valeurFromValueField != null && vatRateInput >= 0)
            {
                // On applique le taux à la valeur TTC.
                var valFromVatFreeAmountField = GetValueFromVatFreeAmountField();
                var vatValue = VAT.GetVatValueFromRateAndCurrency(vatRateInput, valeurFromValueField, invoiceCurrency, valFromVatFreeAmountField);
                // A negative product means opposite signs. For example, total 100 with VAT-free -5
                // gives -500 and marks everything Error. A null VAT-free amount makes the product
                // null and the comparison false, so it never triggers the error.
                if ((valeurFromValueField * vatValue) < 0 ||
                    (valeurFromValueField * valFromVatFreeAmountField) < 0)
                {
                    SetAllValidity(TextBoxValidity.Error);
                }
                else
                {
                    this.UpdateTextIfChanged(this.TVA0Box, vatValue, ViewModel.GetCurrencyDigitsCount(invoiceCurrency));
                    // A single line only needs the rate marked Valid. With several lines, the VAT
                    // is rebuilt from the line boxes to check it against the total.
                    if (TVAlines == 1)
                    {
                        Rate0Box.SetValid(TextBoxValidity.Valid);
                    }
                    else
                    {
                        SetVatValidity(RecomputeVat(), valeurFromValueField);
                    }
                }

            }
            //On ne peut pas calculer le montant à partir du taux.
            else
            {
                // An empty rate clears the amount, and that write fires TVA0Box_TextChanged. A
                // non-empty unusable rate with a total present is an Error; without a total, the
                // entered values are still range-checked.
                if (string.IsNullOrEmpty(Rate0Box.Text))
                {
                    this.TVA0Box.Text = "";
                    Rate0Box.SetValid(TextBoxValidity.Valid);

                }
                else if (valeurFromValueField != null)
                    Rate0Box.SetValid(TextBoxValidity.Error);
                else
                    // On teste la validité pour les taux de TVA saisi quand même.
                    this.SetFieldValidation(true);
            }
        }

        private void ComputeRateAndUpdateText(bool isFromVatBox)
        {
            decimal? valueFromValueField = this.GetValueFromValueField();
            decimal? valueFromVatFreeAmountField = GetValueFromVatFreeAmountField();
            // A missing VAT-free amount counts as 0 in the base below.
            valueFromVatFreeAmountField = valueFromVatFreeAmountField ?? 0;
            // On vérifie que la TVA n'est pas plus élevée que la valeur: on refuse de changer le taux si la TVA est toujours plus élevée malgré le changement.
            if (model.TryParseDecimal(TVA0Box.Text, out decimal vat0) &&
                valueFromValueField != null &&
                Math.Abs((decimal)valueFromValueField) - Math.Abs((decimal)valueFromVatFreeAmountField) > Math.Abs(vat0))
            {
                // When called from the amount box, the typed amount is kept. Otherwise, if the
                // rate parses, the amount is recomputed from it; if not, the typed amount stays.
                var vatValue = isFromVatBox || !model.TryParseDecimal(Rate0Box.Text, out var rate) ? vat0 : VAT.GetVatValueFromRateAndCurrency(rate, valueFromValueField, invoiceCurrency, valueFromVatFreeAmountField);

                // The skip flag is passed so the TextChanged this write raises does not recompute
                // the rate a second time.
                UpdateTextIfChanged(TVA0Box, vatValue, ViewModel.GetCurrencyDigitsCount(invoiceCurrency), true);

                if (isFromVatBox)
                {
                    // rate = 100·|amount| / (|total| − |VAT-free| − |amount|), rounded to 1
                    // decimal away from zero. For total 120, VAT-free 0 and amount 20, this gives
                    // 100·20/100 = 20.0. The guard above keeps the denominator positive.
                    var computedRate = Math.Round(100m * Math.Abs(vatValue) / (Math.Abs((decimal)valueFromValueField) - Math.Abs((decimal)valueFromVatFreeAmountField) - Math.Abs(vatValue)), 1, MidpointRounding.AwayFromZero);

                    UpdateTextIfChanged(Rate0Box, computedRate, ViewModel.GetCurrencyDigitsCount(invoiceCurrency));
                    TVA0Box.SetValid(TextBoxValidity.Valid);
                }


            }
            else
            {
                // The guard failed, for example because the amount is not below total minus
                // VAT-free, so a typed amount is flagged as a Warning rather than changing the
                // rate.
                if (valueFromValueField != null && !string.IsNullOrEmpty(TVA0Box.Text))
                    TVA0Box.SetValid(TextBoxValidity.Warning);
            }
        }

        /// <summary>
        /// With 2 digits the threshold is 1/10^2 = 0.01. Text the model cannot parse always counts
        /// as different, so it gets overwritten.
        /// </summary>
        private bool AreDifferentValues(string str, decimal val, int roundingDigitsCount)
        {
            decimal threshold = 1m / (decimal)Math.Pow(10, roundingDigitsCount);

            if (model.TryParseDecimal(str, out decimal str_val))
                return Math.Abs(val - str_val) >= threshold;

            return true;
        }

        /// <summary>
        /// Must run, or SetFromInvoice must, before any handler formats or validates, since both
        /// read these fields.
        /// </summary>
        public void SetCurrencyAndCountry(string currency, string country)
        {
            this.invoiceCurrency = currency;
            this.invoiceCountry = country;
        }

        public void SetFromInvoice(Invoice invoice)
        {
            this.invoiceCurrency = invoice.Currency;
            this.invoiceCountry = invoice.MerchantCountry;

            var vat = invoice.GetVAT();

            if (vat != null)
            {
                var values = vat.Values;
                var rates = vat.Rates;
                var vatFreeAmount = vat.VatFreeAmount;
                var tips = vat.Tips;
                // Line count is capped at the number of rate boxes. rates is indexed with the same
                // positions as values, so it must be at least as long.
                int tvasCount = Math.Min(values.Length, RateBoxes.Length);

                SetLineCount(tvasCount, invoiceIsReadOnly: invoice.IsReadOnly);

                // The total is read from ValueBox, not from the invoice, so that box must already
                // be filled for the average rate and the validity check. Setting VatFreeAmountBox
                // below fires ComputeVatValueAndUpdateText while the rate handler is still
                // attached.
                decimal? value = GetValueFromValueField();
                VatFreeAmountBox.Text = vatFreeAmount != null ? model.TryProcessDecimalToString(vatFreeAmount.Value, invoice.Currency) : string.Empty;
                TipsBox.Text = tips != null ? model.TryProcessDecimalToString(tips.Value, invoice.Currency) : string.Empty;
                // Detached so writing the rate below does not recompute the amount over the loaded
                // value.
                this.Rate0Box.TextChanged -= this.Rate0Box_TextChanged;

                //Permet d'afficher tous les VAT à plat si on en a qu'un seul
                TVA0Box.Text = model.TryProcessDecimalToString(values.Length == 1 ? values[0] : vat.GetComputedTVA(), invoiceCurrency);

                // A single rate is shown as is. Several rates are averaged against the total, and
                // without a total the rate shown is 0.
                decimal vatRate = 0m;
                if (rates.Length == 1)
                {
                    vatRate = rates[0];
                }
                else if (value != null)
                {
                    vatRate = vat.GetAvgRate(value.Value);
                }
                Rate0Box.Text = SetRateBoxStr(vatRate, invoiceCountry, invoiceCurrency, model.User.Language);

                // Per-line boxes are filled only for two or more lines; with one line the pair
                // alone shows the data.
                if (tvasCount >= 2)
                {
                    for (int i = 0; i < tvasCount; i++)
                    {
                        TVABoxes[i].Text = model.TryProcessDecimalToString(values[i], invoiceCurrency);
                        RateBoxes[i].Text = SetRateBoxStr(rates[i], invoiceCountry, invoiceCurrency, model.User.Language);
                    }
                }
                SetVatValidity(vat, value);
                this.Rate0Box.TextChanged += this.Rate0Box_TextChanged;
            }
            else
            {
                int currentTaxLinesCount = 1;
                SetLineCount(currentTaxLinesCount, invoiceIsReadOnly: invoice.IsReadOnly);
            }
        }

        /// <summary>
        /// Vérifie que le pays de la facture n'est pas US ou CANADA.
        /// </summary>
        /// <param name="rate">Le taux TVA</param>
        /// <param name="invoiceCountry">Le pays de la facture</param>
        /// <param name="invoiceCurrency">La devise choisie</param>
        /// <param name="userLanguage">La langue choisie par l'utilisateur dans les settings</param>
        public string SetRateBoxStr(decimal rate, string invoiceCountry, string invoiceCurrency, string userLanguage)
        {
            // Countries other than CA and US are formatted with the user's language and culture,
            // passing 2 as the final argument. CA and US use the model's plain formatting.
            if (!"CA".Equals(invoiceCountry, StringComparison.OrdinalIgnoreCase) && !"US".Equals(invoiceCountry, StringComparison.OrdinalIgnoreCase))
                return ViewModelHelpers.TryProcessDecimalToString(rate, invoiceCurrency, userLanguage, model.User.GetCulture(), 2);
            else
                return model.TryProcessDecimalToString(rate);
        }

        public void SetLineCount(int tvaLines, int? numRowToDelete = null, bool invoiceIsReadOnly = false)
        {
            if (this.TVAlines != tvaLines)
            {
                // Going from 1 to 2 lines with an empty first row copies the pair into row 0, so
                // the entered amount and rate are kept.
                if (this.TVAlines == 1 && tvaLines == 2 && string.IsNullOrEmpty(this.TVABoxes[0].Text))
                {
                    this.TVABoxes[0].Text = this.TVA0Box.Text;
                    this.RateBoxes[0].Text = this.Rate0Box.Text;
                }
                else if (numRowToDelete != null && numRowToDelete < this.TVAlines - 1)
                {
                    // Deleting a row shifts the later rows up by one. For example, with 3 lines,
                    // deleting row 0 and passing tvaLines 2 copies row 1 into row 0 and row 2 into
                    // row 1.
                    for (int i = (int)numRowToDelete; i < tvaLines; i++)
                    {
                        this.TVABoxes[i].Text = this.TVABoxes[i + 1].Text;
                        this.RateBoxes[i].Text = this.RateBoxes[i + 1].Text;
                    }
                }
                // Going back to one line copies row 0 into the pair, which becomes editable again
                // below.
                if (this.TVAlines == 2 && tvaLines == 1)
                {
                    this.TVA0Box.Text = this.TVABoxes[0].Text;
                    this.Rate0Box.Text = this.RateBoxes[0].Text;
                }
            }
            this.TVAlines = tvaLines;
            // With several lines the pair only shows totals, so it is read-only, and the rate box
            // is hidden.
            Rate0Box.SetReadOnly(invoiceIsReadOnly || tvaLines > 1);
            Rate0Box.SetVisible(tvaLines == 1, false);
            TVA0Box.SetReadOnly(invoiceIsReadOnly || tvaLines > 1);

            // One line clears every row. Otherwise rows from tvaLines onward are cleared; with 2
            // lines, rows 2 and up are cleared.
            int firstLineToClear = tvaLines == 1 ? 0 : tvaLines;

            for (int i = firstLineToClear; i < this.TVABoxes.Length; i++)
            {
                this.TVABoxes[i].Text = "";
                this.RateBoxes[i].Text = "";
            }

            if (firstLineToClear == 4)
            {
                this.TVABoxes[firstLineToClear - 1].Text = "";
                this.RateBoxes[firstLineToClear - 1].Text = "";
            }

            // A read-only invoice locks every row. Nothing here unlocks them when the flag is
            // false.
            if (invoiceIsReadOnly)
            {
                for (int i = 0; i < this.TVABoxes.Length; i++)
                {
                    this.TVABoxes[i].SetReadOnly(true);
                    this.RateBoxes[i].SetReadOnly(true);
                }
            }
        }

        /// <summary>
        /// If TVA or Rate box is focused it means the user is typing TVA or Rate and we should automatically calculate the other field.
        /// </summary>
        private bool CanAutoCalculateTVARate()
        {
            return Rate0Box.IsFocused || TVA0Box.IsFocused;
        }

        public VAT RecomputeVat()
        {
            var listTVAs = new List<decimal>();
            var listRates = new List<decimal>();
            decimal tvaVal;
            decimal rateVal;
            decimal vatFreeAmount;
            decimal tips;
            bool tipsParsable = model.TryParseDecimal(TipsBox.Text, out tips);
            // tipsFree holds the VAT-free box text, with a null text turned into an empty string.
            string tipsFree = string.IsNullOrEmpty(VatFreeAmountBox.Text) ? string.Empty : VatFreeAmountBox.Text;
            bool vatFreeAmountParsable = model.TryParseDecimal(tipsFree, out vatFreeAmount);
            VatFreeAmountBox.SetValid(vatFreeAmountParsable ? TextBoxValidity.Valid : TextBoxValidity.Warning);
            if (TVAlines > 1)
            {
                for (int i = 0; i < TVAlines; i++)
                {
                    // An empty amount counts as correct for both boxes on that row, so a rate is
                    // only demanded where an amount was typed.
                    bool tvaOk = model.TryParseDecimal(TVABoxes[i].Text, out tvaVal) || string.IsNullOrEmpty(TVABoxes[i].Text);
                    bool rateOk = model.TryParseDecimal(RateBoxes[i].Text, out rateVal) || string.IsNullOrEmpty(TVABoxes[i].Text);
                    TVABoxes[i].SetValid(tvaOk && rateOk ? TextBoxValidity.Valid : TextBoxValidity.Error);
                    RateBoxes[i].SetValid(tvaOk && rateOk ? TextBoxValidity.Valid : TextBoxValidity.Error);
                    listTVAs.Add(tvaVal);
                    listRates.Add(rateVal);
                }
                // For several lines, an unparsable VAT-free amount becomes 0 and unparsable tips
                // become null.
                return new VAT(listTVAs.ToArray(), listRates.ToArray(), vatFreeAmountParsable ? vatFreeAmount : (decimal?)0, tipsParsable ? tips : (decimal?)null);
            }
            else
            {
                // A single-line VAT is built when either pair box has text, or the VAT-free amount
                // or tips parse.
                if (!(string.IsNullOrEmpty(TVA0Box.Text) && string.IsNullOrEmpty(Rate0Box.Text)) ||
                    vatFreeAmountParsable || tipsParsable)
                {
                    bool tvaOk = model.TryParseDecimal(TVA0Box.Text, out tvaVal);
                    bool rateOk = model.TryParseDecimal(Rate0Box.Text, out rateVal);
                    TVA0Box.SetValid(tvaOk && rateOk ? TextBoxValidity.Valid : TextBoxValidity.Warning);
                    Rate0Box.SetValid(tvaOk && rateOk ? TextBoxValidity.Valid : TextBoxValidity.Warning);
                    // When the pair is incomplete and both VAT-free and tips are zero, there is
                    // nothing to build, so null is returned.
                    if ((!tvaOk || !rateOk) && vatFreeAmount == 0 && tips == 0) return null;
                    // The VAT-free amount is null only when its box is empty, unlike the
                    // multi-line case, which uses 0.
                    return new VAT(tvaVal, rateVal, string.IsNullOrEmpty(tipsFree) ? (decimal?)null : vatFreeAmount, tipsParsable ? tips : (decimal?)null);
                }
                else
                {
                    // With everything empty, no VAT exists and the pair and total are all reset to
                    // Valid.
                    TVA0Box.SetValid(TextBoxValidity.Valid);
                    Rate0Box.SetValid(TextBoxValidity.Valid);
                    ValueBox.SetValid(TextBoxValidity.Valid);
                    return null;
                }
            }
        }
    }

    /// <summary>
    /// Holds the outcome of a rate screen: which screen, which choice code, and an optional date
    /// for showing a pop-up.
    /// </summary>
    public class RateResult
    {
        public RateScreenType Type { get; set; }

        public RateChoiceCode Code { get; set; }

        public DateTime? DateToShow { get; set; }

        public RateResult(RateScreenType type, RateChoiceCode code)
        {
            Type = type;
            Code = code;
        }

        public RateResult()
        {

        }

        public RateResult(RateScreenType type, DateTime dateToShow)
        {
            Type = type;
            DateToShow = dateToShow;

        }

        /// <summary>
        /// Always resets to the first screen. A stored date is parsed back, and falls back to the
        /// current UTC time when parsing fails. Without a stored value, a date seven days ahead is
        /// used and saved as a localized short date, so later calls read that same date back.
        /// </summary>
        public void PopulateRateResultDataFromStorage()
        {
            Type = RateScreenType.FirstScreen;
            if (ViewModel.Current.Device.GetSetting("valueDateToShowPopUp") != null)
            {
                DateTime? showDate = ViewModelHelpers.TryFromLocalizedShortDateString(ViewModel.Current.Device.GetSetting("valueDateToShowPopUp"));
                DateToShow = showDate != null ? showDate.GetValueOrDefault() : DateTime.UtcNow;
            }
            else
            {
                DateTime showDate = DateTime.UtcNow.AddDays(7);
                DateToShow = showDate;
                ViewModel.Current.Device.SetSetting("valueDateToShowPopUp", ViewModelHelpers.ToLocalizedShortDateString(showDate, "d"));
            }
        }
    }
}
