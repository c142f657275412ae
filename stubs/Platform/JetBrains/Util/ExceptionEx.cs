// Stand-in for the vendor platform's exception helpers.
using System;

namespace JetBrains.Util
{
  public static class ExceptionEx
  {
    /// <summary>Attaches data that logs and reports are to treat as sensitive.</summary>
    public static TException WithSensitiveData<TException>(this TException exception, string key, object value) where TException : Exception
    {
      exception.Data["Sensitive:" + key] = value;
      return exception;
    }
  }
}
