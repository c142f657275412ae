// Stand-in for the vendor platform's exception helpers.
using System;
using System.Linq;

namespace JetBrains.Util
{
  public static class ExceptionEx
  {
    /// <summary>Whether the exception, or one it wraps, reports a cancelled operation.</summary>
    public static bool IsOperationCanceled(this Exception exception) => exception switch
    {
      null => false,
      OperationCanceledException => true,
      AggregateException aggregate => aggregate.InnerExceptions.Count > 0 && aggregate.InnerExceptions.All(IsOperationCanceled),
      _ => IsOperationCanceled(exception.InnerException)
    };
  }
}
