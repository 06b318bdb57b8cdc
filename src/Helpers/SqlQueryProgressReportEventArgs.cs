using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Data_Archiver.Helpers
{
	/// <summary>
	/// Contains event data related to the progress of a SqlQuery.
	/// </summary>
	public class SqlQueryProgressReportEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the progress percentage.
		/// </summary>
		public int Percentage
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the current command text being executed.
		/// </summary>
		public string CommandText
		{
			get;
			private set;
		}
		
		/// <summary>
		/// Gets the current parameters being passed to the command.
		/// </summary>
		public IEnumerable<DbParameter> Parameters
		{
			// The two-argument constructor sets this to an empty array, not null.
			get;
			private set;
		}

		/// <summary>
		/// Establishes a new instance of this class.
		/// </summary>
		/// <param name="percentage">The progress percentage.</param>
		public SqlQueryProgressReportEventArgs(int percentage, string commandText) : this(percentage, commandText, new DbParameter[0])
		{
		}

		/// <summary>
		/// Establishes a new instance of this class.
		/// </summary>
		/// <param name="percentage">The progress percentage.</param>
		public SqlQueryProgressReportEventArgs(int percentage, string commandText, IEnumerable<DbParameter> parameters)
		{
			// Values are stored as given. Percentage is not checked against 0–100, and parameters
			// may be null when passed here.
			this.Percentage = percentage;
			this.CommandText = commandText;
			this.Parameters = parameters;
		}
	}
}
