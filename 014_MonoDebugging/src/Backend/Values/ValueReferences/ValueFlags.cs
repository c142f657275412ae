using System;

namespace Mono.Debugging.Backend.Values.ValueReferences
{
  [Flags]
  public enum ValueFlags
  {
    None = 0,
    /// <summary>The value was captured by a closure or a state machine.</summary>
    CapturedValue = 1 << 0,
    /// <summary>The user may pin the value to the top of its parent's children.</summary>
    PinnableToTop = 1 << 1,
    NoChildren = 1 << 2,
    /// <summary>The value cannot be changed from the debugger.</summary>
    IsReadOnly = 1 << 3,
    ReadOnly = IsReadOnly,
    /// <summary>The value was added by a strategy of the debugger rather than read from the debuggee's own places.</summary>
    FromStrategy = 1 << 4
  }
}
