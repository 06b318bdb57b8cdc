namespace Data_Archiver.Helpers
{
#region "Delegates"
    /// <summary>
    /// Signatures for SqlQueryBatch's ExecuteComplete and ProgressReported events.
    /// </summary>
    public delegate void SqlQueryBatchEventHandler(object sender, SqlQueryBatchEventArgs e);
    public delegate void SqlQueryProgressReportEventHandler(object sender, SqlQueryProgressReportEventArgs e);
#endregion
}
