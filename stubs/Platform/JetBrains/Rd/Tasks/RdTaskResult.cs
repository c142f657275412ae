// Stand-in for the vendor platform's RdTaskResult: how a call ended, with its value or its fault.
using System;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;

namespace JetBrains.Rd.Tasks
{
  public class RdTaskResult<T> : IPrintable
  {
    private RdTaskResult(RdTaskStatus status, T result, RdFault error)
    {
      Status = status;
      Result = result;
      Error = error;
    }

    public RdTaskStatus Status { get; }
    public T Result { get; }
    public RdFault Error { get; }

    public static RdTaskResult<T> Success(T result) => new RdTaskResult<T>(RdTaskStatus.Success, result, null);
    public static RdTaskResult<T> Cancelled() => new RdTaskResult<T>(RdTaskStatus.Canceled, default, null);
    public static RdTaskResult<T> Faulted(Exception exception) => new RdTaskResult<T>(RdTaskStatus.Faulted, default, exception as RdFault ?? new RdFault(exception));

    public T Unwrap()
    {
      switch (Status)
      {
        case RdTaskStatus.Success: return Result;
        case RdTaskStatus.Canceled: throw new OperationCanceledException("The call was canceled");
        default: throw Error;
      }
    }

    public void Print(PrettyPrinter printer)
    {
      printer.Print(Status.ToString());
      if (Status == RdTaskStatus.Success)
      {
        printer.Print(" :: ");
        Result.PrintEx(printer);
      }
      else if (Status == RdTaskStatus.Faulted)
      {
        printer.Print(" :: " + Error.ReasonMessage);
      }
    }

    public override string ToString() => Status + (Status == RdTaskStatus.Faulted ? ": " + Error.ReasonMessage : Status == RdTaskStatus.Success ? ": " + Result : "");
  }
}
