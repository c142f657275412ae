/*
 * Describes how a schema-compare operation ended, with a success flag, a cancellation flag and the
 * operation's event arguments. Success wraps the given arguments, while Failure passes the type's
 * default value in their place.
 */
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;

namespace Rider.SqlProj.Worker.SchemaComparison.Service
{
  internal readonly partial struct SchemaCompareOperationResult<TEventArgs> where TEventArgs : OperationEventArgs
  {
    public bool IsSuccess { get; }

    public bool IsCancelled { get; }

    public TEventArgs EventArgs { get; }

    public static SchemaCompareOperationResult<TEventArgs> Success(TEventArgs eventArgs)
    {
      return new SchemaCompareOperationResult<TEventArgs>(eventArgs);
    }

    public static SchemaCompareOperationResult<TEventArgs> Failure()
    {
      return new SchemaCompareOperationResult<TEventArgs>(default(TEventArgs));
    }
  }
}
