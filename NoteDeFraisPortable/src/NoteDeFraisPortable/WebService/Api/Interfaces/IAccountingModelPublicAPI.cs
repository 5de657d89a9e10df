/*
 * Read shape of an accounting model: id, creation date, name and description.
 */
using System;
namespace NoteDeFraisPortable.WebService.Api.Interfaces;

public interface IAccountingModelPublicAPI
{
	Guid Id { get; set; }

	DateTime CreationDate { get; set; }

	string Name { get; set; }

	string Description { get; set; }
}
