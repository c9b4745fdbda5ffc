/*
 * Gathers diagnostics for user feedback: the SQLite engine version of the main database and a text
 * dump of the newest application log rows.
 */
using System.Linq;
using System.Text;

namespace OrmTest
{
	public static class UserFeedbackLogic
	{
		private const int LogRowsToSend = 500;

		public static string GetSqLiteVersion()
		{
			lock (DbContext.Locker)
			{
				return DbContext.DB.ExecuteScalar<string>("select sqlite_version()");
			}
		}

		/// <summary>
		/// The latest application log rows, oldest first, one a line.
		/// </summary>
		public static string GetLogForSend()
		{
			var log = DbContext.LogDB;
			ApplicationLog[] rows;
			// Locks on the log connection itself, not on DbContext.Locker.
			lock (log)
			{
				// Taking newest-first by Id caps the dump at 500 rows; Reverse then restores
				// oldest-first order.
				rows = log.Table<ApplicationLog>().OrderByDescending(x => x.Id).Take(LogRowsToSend).ToArray();
			}

			var text = new StringBuilder();
			foreach (var row in rows.Reverse())
			{
				text.Append(row.TimeStamp.ToString("u")).Append(' ').Append(row.Level).Append(' ').Append(row.Logger)
					.Append(' ').Append(row.Message);
				if (!string.IsNullOrEmpty(row.ExceptionInfo))
					text.Append(' ').Append(row.ExceptionInfo);
				text.AppendLine();
			}
			return text.ToString();
		}
	}
}
