// Stand-in for the vendor platform's extension methods on exceptions.
using System;
using System.Linq;

namespace JetBrains.Util
{
  public static class ExceptionEx
  {
    /// <summary>True for a cancellation, also when it comes wrapped in an AggregateException.</summary>
    public static bool IsOperationCanceled(this Exception exception) => exception switch
    {
      null => false,
      OperationCanceledException => true,
      AggregateException aggregate => aggregate.InnerExceptions.Count > 0 && aggregate.InnerExceptions.All(IsOperationCanceled),
      _ => IsOperationCanceled(exception.InnerException)
    };

    /// <summary>Attaches the data the function gives (or what failed to give it), never failing itself.</summary>
    public static TException WithDataSafe<TException>(this TException exception, string key, Func<object> value) where TException : Exception
    {
      try
      {
        exception.Data[key] = value()?.ToString();
      }
      catch (Exception e)
      {
        exception.Data[key] = "(failed: " + e.Message + ")";
      }
      return exception;
    }

    /// <summary>Attaches data that logs and reports are to treat as sensitive.</summary>
    public static TException WithSensitiveData<TException>(this TException exception, string key, object value) where TException : Exception
    {
      exception.Data["Sensitive:" + key] = value;
      return exception;
    }
  }
}
