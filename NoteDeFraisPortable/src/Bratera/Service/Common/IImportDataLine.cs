/*
 * Imported line shape: the company id is non-nullable, while the import and user ids are nullable.
 */
using System;

namespace Bratera.Service.Common
{
	public interface IImportDataLine
	{
		DateTime CreationDate { get; set; }

		Guid? Import_Id { get; set; }

		Guid? User_Id { get; set; }

		Guid Company_Id { get; set; }

		string Details { get; set; }
	}
}
