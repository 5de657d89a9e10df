/*
 * Chooses whether an email subscription change includes or excludes, with implicit values 0 and 1.
 */
namespace NoteDeFraisPortable.WebService.Api.Input;

public enum EmailsSubscriptionOperationType
{
	Include,
	Exclude,
}
