using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;

namespace Rider.SqlProj.Worker.SchemaComparison.Service
{
  internal readonly partial struct SchemaCompareOperationResult<TEventArgs> where TEventArgs : OperationEventArgs
  {
    /// <summary>
    /// No event means the operation failed before it completed; a completed one succeeded when the
    /// tools say so, and was cancelled when its result flags say so.
    /// </summary>
    private SchemaCompareOperationResult(TEventArgs eventArgs)
    {
      EventArgs = eventArgs;
      IsSuccess = eventArgs is { Success: true };
      IsCancelled = eventArgs != null && (eventArgs.ResultFlags & OperationResultFlags.Cancelled) != 0;
    }
  }
}
