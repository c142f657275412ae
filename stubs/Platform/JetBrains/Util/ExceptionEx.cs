// Stand-in for the vendor platform's extension methods on exceptions.
using System;
using System.Linq;

namespace JetBrains.Util
{
  public static class ExceptionEx
  {
    /// <summary>The exception, with the value added to its data under the key.</summary>
    public static TException AddDataUnsafe<TException>(this TException exception, string key, object value) where TException : Exception
    {
      exception.Data[key] = value;
      return exception;
    }

    /// <summary>True for a cancellation, also when it comes wrapped in an AggregateException.</summary>
    public static bool IsOperationCanceled(this Exception exception) => exception switch
    {
      null => false,
      OperationCanceledException => true,
      AggregateException aggregate => aggregate.InnerExceptions.Count > 0 && aggregate.InnerExceptions.All(IsOperationCanceled),
      _ => IsOperationCanceled(exception.InnerException)
    };

    /// <summary>The exception's messages, its inner ones' after it, one a line.</summary>
    public static string FullMessage(this Exception exception)
    {
      var messages = new System.Collections.Generic.List<string>();
      for (var e = exception; e != null; e = e.InnerException) messages.Add(e.Message);
      return string.Join(Environment.NewLine, messages);
    }

    /// <summary>Attaches a value to the exception, with the text that tells of it.</summary>
    public static TException WithData<TException, TValue>(this TException exception, string key, TValue value, Func<TValue, string> present) where TException : Exception
    {
      exception.Data[key] = present(value);
      return exception;
    }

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
