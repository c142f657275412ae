/*
 * Byte flags for the two kinds of queued task; All combines both.
 */
using System;

namespace Threading
{
  [Flags]
  public enum QueuedDebuggerTaskType : byte
  {
    RuntimeEvent = 1 << 0,
    UserRequest = 1 << 1,
    All = RuntimeEvent | UserRequest
  }
}
