/*
 * Holds the outcome of an attempt to exit Unity: a success flag, a reason and an exception.
 */
using System;

namespace JetBrains.Rider.Backend.Features.Unity
{
  public class ExitUnityResult
  {
    public bool IsSuccess;
    public string Reason;
    public Exception Exception;

    public ExitUnityResult(bool isSuccess, string reason, Exception exception)
    {
      IsSuccess = isSuccess;
      Reason = reason;
      Exception = exception;
    }
  }
}
