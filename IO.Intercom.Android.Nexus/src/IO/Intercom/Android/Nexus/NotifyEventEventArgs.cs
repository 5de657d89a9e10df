/*
 * Carries the NexusEvent from a listener's notifyEvent callback to C# event handlers.
 */
using System;

namespace IO.Intercom.Android.Nexus
{
	public class NotifyEventEventArgs : EventArgs
	{
		private NexusEvent p0;

		public NotifyEventEventArgs (NexusEvent p0)
		{
			this.p0 = p0;
		}

		public NexusEvent P0
		{
			get { return p0; }
		}
	}
}
