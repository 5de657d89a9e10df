namespace NoteDeFraisPortable.Helpers
{
	/// <summary>
	/// NoDefaultValue is returned when there is no default rate to compare.
	/// </summary>
	public enum ExchangeRateComparisonResult
	{
		/// <summary>
		/// Value 0.
		/// </summary>
		Same,
		/// <summary>
		/// Value 1.
		/// </summary>
		Higher,
		/// <summary>
		/// Value 2.
		/// </summary>
		Lower,
		/// <summary>
		/// Value 3.
		/// </summary>
		NoDefaultValue
	}
}
