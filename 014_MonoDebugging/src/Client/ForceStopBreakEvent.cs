/*
 * A break event that carries the exception behind a forced stop.
 */
using System;

namespace Mono.Debugging.Client
{
  public class ForceStopBreakEvent : BreakEvent
  {
    public ForceStopBreakEvent(Exception exception) =>
      Exception = exception;

    public Exception Exception { get; }
  }
}
