/*
 * Exception carrying an optional string map of extra data for reporting.
 */
using System;
using System.Collections.Generic;

namespace NoteDeFraisPortable.Exceptions
{
	public class InfiniteLoopException : Exception
	{
		/// <summary>
		/// Never null: a null extraData argument leaves this empty dictionary in place.
		/// </summary>
		public Dictionary<string, string> ExtraData { get; private set; } = new Dictionary<string, string>();

		public InfiniteLoopException(string message, Dictionary<string, string> extraData = null) : base(message)
		{
			if (extraData != null)
			{
				ExtraData = extraData;
			}
		}
	}
}
