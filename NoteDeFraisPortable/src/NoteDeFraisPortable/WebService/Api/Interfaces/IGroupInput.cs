/*
 * Name and description supplied for a group.
 */
namespace NoteDeFraisPortable.WebService.Api.Interfaces;

public interface IGroupInput
{
	string Name { get; set; }

	string Description { get; set; }
}
