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
		NoDefaultValue,
		/// <summary>
		/// Names the callers use: Up and Down for a new rate above or below the default one, Both
		/// for no difference.
		/// </summary>
		Up = Higher,
		Down = Lower,
		Both = Same
	}
}
