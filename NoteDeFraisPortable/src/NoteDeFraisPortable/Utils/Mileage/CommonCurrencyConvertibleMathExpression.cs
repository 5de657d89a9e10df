/*
 * Contracts for mileage expressions that can be formatted and converted between currencies through
 * a caller-supplied strategy.
 */
using System;

using NoteDeFraisPortable.Utils.MathematicalExpression;

namespace NoteDeFraisPortable.Utils.Mileage
{
	/// <summary>
	/// Arguments are the amount, the date used for conversion, then the target currency before the
	/// source currency.
	/// </summary>
	public delegate decimal ConversionStrategyDelegate(decimal valueToConvert, DateTime date, string toCurrency, string fromCurrency);

	public interface IConvertibleToCurrency
	{
		void ConvertToCurrency(DateTime date, string toCurrency, ConversionStrategyDelegate conversionStrategy);
	}

	public interface IMileageMathExpression : IMathematicalExpression, IFormattable
	{
		string ToString(string format);
		string ToString(IFormatProvider formatProvider);
	}
}
