/*
 * Exception that carries the id of a process that has exited.
 */
using System;

namespace JetBrains.ClrStack.Worker;

public class ProcessHasExitedException : Exception
{
    public ProcessHasExitedException(long pid) { Pid = pid; }

    public long Pid { get; }
}
