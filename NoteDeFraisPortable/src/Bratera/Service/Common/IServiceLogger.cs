using Bratera.Service.Common.Requests;
using Bratera.Foundations.Logger;
using NoteDeFraisPortable.Model;
using System;
using System.Collections.Generic;

namespace Bratera.Service.Common
{
	/// <summary>
	///   Basic interface for any Logger wanting to use the platform.
	///   Any Logger must implement this interface.
	/// </summary>
	[Obsolete("Prefer using the new Bratera.Foundations.Logger.ILogger interface")]
	public interface IServiceLogger
    {
		#region Propreties

		ILogger InnerLogger { get; }

		#endregion

		#region Traces

		/// <summary>
		///   Keep track of any regular trace
		/// </summary>
		/// <param name="trace"></param>
		void TrackTrace(string trace);
		/// <summary>
		/// Same as the single-argument overload, with an explicit severity.
		/// </summary>
		void TrackTrace(string trace, LogSeverityLevel severityLevel);

		void TrackError(string trace);
		void TrackException(Exception exception);
		/// <summary>
		/// The attached object is logged together with the exception for context.
		/// </summary>
		void TrackException(Exception exception, object objToAttach);
		/// <summary>
		/// customProperties is optional and may be null.
		/// </summary>
		void TrackEvent(EventSource eventSource, EventAction action, string objectName, Dictionary<string, string> customProperties = null);
		void TrackEvent(EventSource eventSource, EventAction action, string objectName, object objectToAdd, Dictionary<string, string> customProperties = null);
		/// <summary>
		/// Records a SQL call with its outcome and how long it took.
		/// </summary>
		void TrackSqlDependency(string query, bool success, TimeSpan duration);
		#endregion
	}

}
