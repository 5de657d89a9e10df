/*
 * Attaches a string, stored read-only in ResourceId, to whatever it decorates.
 */
using System;

namespace NoteDeFraisPortable.Model
{
	public class EnumStringToDisplayAttribute : Attribute
	{
		public EnumStringToDisplayAttribute(string resourceId)
		{
			ResourceId = resourceId;
		}

		public string ResourceId { get; private set; }
	}
}
