/*
 * Keeps a SqlConnection and its SqlTransaction together so callers can finish the transaction and
 * release both through one object. Commit or Rollback ends the transaction and clears IsStillOpen;
 * Dispose then disposes any unfinished transaction without committing it, along with the
 * connection.
 */
using System;
using System.Data.SqlClient;

namespace Bratera.Service.Common.Sql
{
	/// <summary>
	/// Only created to have a compatible transaction implementation in both mobile and .net when using Sql component directly
	/// </summary>
	public class SqlTransactionWrapper : IDisposable
	{
		public SqlTransactionWrapper(SqlConnection connection, SqlTransaction transaction)
		{
			Connection = connection;
			Transaction = transaction;
			IsStillOpen = true;
		}

		public SqlConnection Connection { get; private set; }

		public SqlTransaction Transaction { get; private set; }

		public bool IsStillOpen { get; private set; }

		public void Commit()
		{
			// Once Transaction is cleared, later Commit or Rollback calls do nothing, so finishing
			// twice does not throw.
			if(Transaction != null)
			{
				Transaction.Commit();
				Transaction.Dispose();

				this.Transaction = null;
				this.IsStillOpen = false;
			}
		}

		public void Rollback()
		{
			if(Transaction != null)
			{
				Transaction.Rollback();
				Transaction.Dispose();

				this.Transaction = null;
				this.IsStillOpen = false;
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if(Transaction != null)
			{
				Transaction.Dispose();
				Transaction = null;
				IsStillOpen = false;
			}

			// Only Dispose releases the connection; Commit and Rollback leave it in place.
			if(Connection != null)
			{
				Connection.Dispose();
				Connection = null;
			}
		}
	}
}
