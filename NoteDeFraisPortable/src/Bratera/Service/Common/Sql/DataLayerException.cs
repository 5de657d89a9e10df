/*
 * Wraps data-access failures in a BrateraServerException subtype that carries a
 * DataLayerExceptionType category. FromSqlException does the translation: it maps known SQL Server
 * error numbers to categories and attaches the executed command text to the result.
 */
using System;
using Bratera.Service.Common.Exceptions;

namespace Bratera.Service.Common.Sql
{
	[Serializable]
	public class DataLayerException : BrateraServerException
	{
		public DataLayerException(
				DataLayerExceptionType type,
				string message,
				Exception innerException,
				string objectToAttach
			) : base(message, innerException, objectToAttach)
		{
			ExceptionType = type;
		}

		/// <summary>
		/// Leaves ExceptionType at the enum's default value, because only the typed constructor
		/// assigns it.
		/// </summary>
		public DataLayerException(
			string message,
			Exception innerException = null,
			object objectToAttach = null
		) : base(message, innerException, objectToAttach)
		{
		}

		protected DataLayerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		public DataLayerExceptionType ExceptionType { get; private set; }

		/// <summary>
		/// The command text is passed to the base class as the attached object, so callers can see
		/// which statement failed.
		/// </summary>
		public static DataLayerException FromSqlException(Exception ex, string commandText)
		{
			//Handle exceptions from SQL Server (contraints, network, protocol error...)
			if(ex is System.Data.SqlClient.SqlException)
			{
				System.Data.SqlClient.SqlException sqlException = (System.Data.SqlClient.SqlException)ex;

				// For example, Number 2627 gives UnicityConstraintViolation, and -2, -1 and 2 all
				// give NetworkError; any other number gives Unknown and keeps the server's own
				// message.
				switch(sqlException.Number)
				{
					case -2    : //SqlExceptionNumber.Error: 
					case -1    : //SqlExceptionNumber.InternalError: 
					case 2     :
						return new DataLayerException(DataLayerExceptionType.NetworkError, "Network or timeout error", sqlException, commandText);
						
					case 2627: //SqlExceptionNumber.ConstraintViolation: 
						return new DataLayerException(DataLayerExceptionType.UnicityConstraintViolation, "Contraint violation", sqlException, commandText);

					default:
						return new DataLayerException(DataLayerExceptionType.Unknown, sqlException.Message, sqlException, commandText);
				}
			}
			else
			{
				return new DataLayerException(DataLayerExceptionType.Unknown, ex.Message, ex, commandText);
			}
		}
	}
}
