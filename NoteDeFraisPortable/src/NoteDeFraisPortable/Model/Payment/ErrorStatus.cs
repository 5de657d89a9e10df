/*
 * Error categories numbered 0 to 7; Config is the default zero value.
 */
namespace NoteDeFraisPortable.Model.Payment
{
	public enum ErrorStatus
	{
		Config = 0,
        Amount = 1,
        Day = 2,
        Hour = 3,
        Nature = 4,
        Budget = 5,
        CardStatus = 6,
        CardAutoSuspended = 7,
    }
}
