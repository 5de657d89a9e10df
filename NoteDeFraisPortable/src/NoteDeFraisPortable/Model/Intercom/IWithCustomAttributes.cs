/*
 * Contract for objects that carry a mutable, string-keyed map of loosely typed custom attributes.
 */
using System.Collections.Generic;

namespace NoteDeFraisPortable.Model.Intercom
{
	public interface IWithCustomAttributes
	{
		Dictionary<string, object> custom_attributes { get; set; }
	}
}
