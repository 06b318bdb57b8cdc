/*
 * Hands a batch's success flag and result object to event handlers; only the constructor sets
 * them.
 */
using System;

namespace Data_Archiver.Helpers
{
	public class SqlQueryBatchEventArgs : EventArgs
	{
		public bool IsSuccess
		{
			get;
			private set;
		}

		public object Result
		{
			get;
			private set;
		}

		public SqlQueryBatchEventArgs(bool isSuccess, object result)
		{
			this.IsSuccess = isSuccess;
			this.Result = result;
		}
	}
}
