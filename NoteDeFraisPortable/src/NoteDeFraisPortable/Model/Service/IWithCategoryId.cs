/*
 * Exposes an optional category id; null is a permitted result.
 */
using System;

namespace NoteDeFraisPortable.Model.Service
{
	public interface IWithCategoryId
	{
		Guid? GetCategoryIdIfNeeded();
	}
}
